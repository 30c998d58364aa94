/*
 * Instantiates the legendVehicle prefab at the given index, using the prefab's own pose.
 */
using UnityEngine;

public class specialOfferCameraScript : MonoBehaviour {

    public GameObject[] legendVehicle;

	public void setLegend(int legendID) 
    {
        Instantiate(legendVehicle[legendID]);
	}
}
