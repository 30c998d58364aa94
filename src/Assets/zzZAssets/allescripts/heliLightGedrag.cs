using UnityEngine;

public class heliLightGedrag : MonoBehaviour {

    public Transform mainCar;

    void Start () {
        // Needs an object tagged mainCar to exist when Start runs.
        mainCar = GameObject.FindGameObjectWithTag("mainCar").transform; // zoek de huidige subauto
    }
	
	void Update () {
        transform.LookAt(mainCar); // kijken naar de subauto
    }
}
