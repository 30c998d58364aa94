using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class trafficManager : MonoBehaviour {

	public GameObject[] trafficCar;	//traffic car prefabs, tagged _trafficCar
	public int trafficMax;			//max traffic cars in game
	public bool gameStarted = false;
	//list for caching
	private List<GameObject> trafficList;

	// Use this for initialization
	void Start () {
		trafficList = new List<GameObject>();
		for(int i = 0; i < trafficMax; i++)
		{
			GameObject temp = Instantiate(trafficCar[i % trafficCar.Length]);
			temp.SetActive(false);
			trafficList.Add(temp);
		}
	}

	//puts a car on each connected side of the road piece (0 = +z, 1 = +x, 2 = -z, 3 = -x), one a frame
	public IEnumerator placeTraffic(Transform road){
		if(!gameStarted){
			yield break;
		}
		for(int i = 0; i < 4; i++)
		{
			if(road.gameObject.GetComponent<omgevingValues>().connectedTo[i])
			{
				GameObject car = getTrafficCar(road);
				car.transform.position = road.position + Quaternion.Euler(0, i * 90, 0) * new Vector3(3.2f, 0.5f, 16f);
				car.transform.eulerAngles = new Vector3(0, i * 90, 0);
				car.SetActive(true);
				yield return new WaitForEndOfFrame();
			}
		}
	}

	//a free car, or else the one farthest from the new road piece
	GameObject getTrafficCar(Transform road){
		GameObject farthest = trafficList[0];
		foreach(GameObject car in trafficList)
		{
			if(!car.activeInHierarchy)
			{
				return car;
			}
			if(Vector3.Distance(car.transform.position, road.position) > Vector3.Distance(farthest.transform.position, road.position))
			{
				farthest = car;
			}
		}
		farthest.SetActive(false);
		return farthest;
	}
}
