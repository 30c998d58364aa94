/*
 * Spawns police and army vehicles around the player's car to match the star count read from the
 * GUI. Start fills inactive pools for four vehicle kinds and four roadblock kinds. checkValues
 * then sets target amounts for the star level, starts spawn routines and calls itself again every
 * two seconds. Each routine subtracts the active vehicles found by tag and activates free pooled
 * ones, one per frame, at corners from getSpawnPoint; helicopters are instantiated instead.
 * addRoadBlock is public and places pooled roadblocks using the block amounts checkValues last
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class policeAndArmyManager : MonoBehaviour {

    public Transform mainCar;       //main car played by user

    //european vehicles
    public GameObject police;       //police car
    public GameObject policeHeli;   //police helicopter
    public GameObject swat;         //swat truck
    //US vehicles
    public GameObject armyJeep;     //army jeep
    public GameObject armyHeli;     //army helicopter
    public GameObject tank;         //tank
	//roadblock vehicles
	public GameObject roadBlockPolice;
	public GameObject roadBlockSwat;
	public GameObject roadBlockJeep;
	public GameObject roadBlockTank;
	//lists for caching
	private List<GameObject> policeList;
	private List<GameObject> swatList;
	private List<GameObject> jeepList;
	private List<GameObject> tankList;
	private List<GameObject> blockPoliceList;
	private List<GameObject> blockSwatList;
	private List<GameObject> blockJeepList;
	private List<GameObject> blockTankList;
	//max instantiated values
	public int policeMax;           //max policecars in game
	public int swatMax;             //max swat trucks in game
	public int jeepMax;             //max jeep cars in game
	public int tankMax;             //max tanks in game
	public int blockPoliceMax;
	public int blockSwatMax;
	public int blockJeepMax;
	public int blockTankMax;
    //values
    public int policeAmount;        //amount of police cars
	public int	policeHeliAmount;   //amount of police helis
	public int swatAmount;          //amount of swat trucks
	public int armyJeepAmount;      //amount of army jeeps
	public int armyHeliAmount;      //amount of army helis
	public int tankAmount;          //amount of tanks
	public int blockPoliceAmount;
	public int blockSwatAmount;
	public int blockJeepAmount;
	public int blockTankAmount;

	public GameObject GuiObject;	//for the stars
	/// <summary>
	/// Current signs of the spawn offset, stepped by getSpawnPoint on each call.
	/// </summary>
	private int xDir = 1;
	private int zDir = 1;
    // Use this for initialization
    void Start ()
	{
        // checkValues reads GUIScript from this object at once, so an object tagged mainGui must
        // exist when Start runs.
        GuiObject = GameObject.FindGameObjectWithTag("mainGui");
		// Pools are filled before checkValues starts the routines that search them.
		cacheVehicles();
		checkValues();
	}

	private void cacheVehicles(){

		policeList = new List<GameObject>();
		swatList = new List<GameObject>();
		jeepList = new List<GameObject>();
		tankList = new List<GameObject>();
		blockPoliceList = new List<GameObject>();
		blockSwatList = new List<GameObject>();
		blockJeepList = new List<GameObject>();
		blockTankList = new List<GameObject>();

		for(int i=0;i < policeMax;i++)
		{
			GameObject temp = Instantiate(police);
			temp.SetActive(false);
			policeList.Add(temp);
		}

		for(int i=0;i < swatMax;i++)
		{
			GameObject temp = Instantiate(swat);
			temp.SetActive(false);
			swatList.Add(temp);
		}

		for(int i=0;i < jeepMax;i++)
		{
			GameObject temp = Instantiate(armyJeep);
			temp.SetActive(false);
			jeepList.Add(temp);
		}

		for(int i=0;i < tankMax;i++)
		{
			GameObject temp = Instantiate(tank);
			temp.SetActive(false);
			tankList.Add(temp);
		}

		for(int i=0;i < blockPoliceMax;i++)
		{
			GameObject temp = Instantiate(roadBlockPolice);
			temp.SetActive(false);
			blockPoliceList.Add(temp);
		}

		for(int i=0;i < blockSwatMax;i++)
		{
			GameObject temp = Instantiate(roadBlockSwat);
			temp.SetActive(false);
			blockSwatList.Add(temp);
		}

		for(int i=0;i < blockJeepMax;i++)
		{
			GameObject temp = Instantiate(roadBlockJeep);
			temp.SetActive(false);
			blockJeepList.Add(temp);
		}

		for(int i=0;i < blockTankMax;i++)
		{
			GameObject temp = Instantiate(roadBlockTank);
			temp.SetActive(false);
			blockTankList.Add(temp);
		}



	}

	private void checkValues(){
		// Read anew every cycle, so spawning follows star changes within about two seconds.
		int stars = GuiObject.GetComponent<GUIScript>().aantalSterren; //get aantal sterren uit de gui

		// Stars 1 to 4 use police, helicopter and swat units; 5 and 6 switch to army units, and 5
		// zeroes the police amounts it stops using.
		if (stars == 1) {
			policeAmount = 2;
			StartCoroutine(getPoliceCarAmount(policeAmount));
		} else if (stars == 2) {
			policeAmount = 4;
			policeHeliAmount = 1;
			blockPoliceAmount = 1;
			getPoliceHeliAmount (policeHeliAmount);
			StartCoroutine(getPoliceCarAmount (policeAmount));
		} else if (stars == 3) {
			swatAmount = 2;
			blockPoliceAmount = 0;
			blockSwatAmount = 1;
			StartCoroutine(getSwatAmount (swatAmount));
			getPoliceHeliAmount (policeHeliAmount);
			StartCoroutine(getPoliceCarAmount (policeAmount));
		} else if (stars == 4) {
			swatAmount = 4;
			policeAmount = 3;
			StartCoroutine(getSwatAmount (swatAmount));
			getPoliceHeliAmount (policeHeliAmount);
			StartCoroutine(getPoliceCarAmount (policeAmount));
		}else if (stars == 5) {
			policeHeliAmount = 0;
			swatAmount = 2;
			policeAmount = 0;
			tankAmount = 1;
			armyJeepAmount = 4;
			armyHeliAmount = 1;
			blockSwatAmount = 0;
			blockJeepAmount = 1;
			StartCoroutine(getSwatAmount(swatAmount));
			StartCoroutine(getArmyJeepAmount(armyJeepAmount));
			getArmyHeliAmount (armyHeliAmount);
		}else if (stars == 6) {
			tankAmount = 3;
			armyJeepAmount = 4;
			blockJeepAmount = 0;
			blockTankAmount = 1;
			StartCoroutine(getSwatAmount(swatAmount));
			StartCoroutine(getArmyJeepAmount(armyJeepAmount));
			getArmyHeliAmount(armyHeliAmount);
			StartCoroutine(getTankAmount(tankAmount));
		}
		// Reschedules itself, so the routines rerun every two seconds and top vehicles back up to
		// the targets; other star values spawn nothing but keep the loop running.
		Invoke ("checkValues", 2f);
	}

    IEnumerator getPoliceCarAmount(int amount)
    {
        // The tag search finds only active objects, so inactive pooled cars don't count; for
        // example, a target of 4 with 3 active gives 1 activation, and a negative result skips the
        // loop.
        amount -= GameObject.FindGameObjectsWithTag("_policeCar").Length; //takes into account already spawned

        for (int i = 0; i < amount; i++)
        {
			// Reuses the first inactive car; if the pool is exhausted, this pass activates
			// nothing.
			for (int j = 0; j < policeList.Count; j++)
			{
				if(!policeList[j].activeInHierarchy)
				{
					// Ten units further along negative z than the corner from getSpawnPoint, reset
					// to face world forward.
					policeList[j].transform.position = getSpawnPoint () + Vector3.forward * -10;
					policeList[j].transform.eulerAngles = new Vector3(0, 0, 0);
					policeList[j].SetActive(true);
					break;
				}
			}

            // Activates at most one vehicle per frame.
            yield return new WaitForEndOfFrame();
        }
    }

    void getPoliceHeliAmount(int amount)
    {
        // Helicopters are created with Instantiate rather than taken from a pool.
        amount -= GameObject.FindGameObjectsWithTag("_heliPolice").Length; //takes into account already spawned
        for (int i = 0; i < amount; i++)
        {
            Instantiate(policeHeli, getSpawnPoint() + Vector3.forward * -10, Quaternion.identity);
        }
    }

    IEnumerator getSwatAmount(int amount)
    {
        amount -= GameObject.FindGameObjectsWithTag("_swat").Length; //takes into account already spawned

        for (int i = 0; i < amount; i++)
        {
			for(int j = 0; j < swatList.Count; j++)
			{
				if(!swatList[j].activeInHierarchy)
				{
					swatList[j].transform.position = getSpawnPoint() + Vector3.forward * -10;
					swatList[j].transform.eulerAngles = new Vector3(0, 0, 0);
					swatList[j].SetActive(true);
					break;
				}
			}
			
			yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator getArmyJeepAmount(int amount)
    {
        amount -= GameObject.FindGameObjectsWithTag("_armyJeep").Length; //takes into account already spawned

        for (int i = 0; i < amount; i++)
        {
			for (int j = 0; j < jeepList.Count; j++)
			{
				if(!jeepList[j].activeInHierarchy)
				{
					jeepList[j].transform.position = getSpawnPoint() + Vector3.forward * -10;
					jeepList[j].transform.eulerAngles = new Vector3(0, 0, 0);
					jeepList[j].SetActive(true);
					break;
				}
			}
			yield return new WaitForEndOfFrame();
        }
    }

    void getArmyHeliAmount(int amount)
    {
        amount -= GameObject.FindGameObjectsWithTag("_heliArmy").Length; //takes into account already spawned
        for (int i = 0; i < amount; i++)
        {
            Instantiate(armyHeli, getSpawnPoint() + Vector3.forward * -10, Quaternion.identity);
        }

        //delete allready existing ps heli
        if (GameObject.FindGameObjectWithTag("_heliPolice"))
        {
            Destroy(GameObject.FindGameObjectWithTag("_heliPolice"));
        }
    }

    IEnumerator getTankAmount(int amount)
    {
        amount -= GameObject.FindGameObjectsWithTag("_tank").Length; //takes into account already spawned

        for (int i = 0; i < amount; i++)
        {
			
			for (int j = 0; j < tankList.Count; j++)
			{
				if(!tankList[j].activeInHierarchy)
				{
					tankList[j].transform.position = getSpawnPoint() + Vector3.forward * -10;
					tankList[j].transform.eulerAngles = new Vector3(0, 0, 0);
					tankList[j].SetActive(true);
					break;
				}
			}
            yield return new WaitForEndOfFrame();
        }
    }

	/// <summary>
	/// For each roadblock type, activates as many pooled blocks as its current amount on the given
	/// road, all at the same spot. rotation becomes the Y angle: 0 offsets along z by direction,
	/// and any other value offsets along x, with jeep and tank blocks on -x. For example, rotation
	/// 90 with direction 5 puts police and swat blocks 5 units along +x and jeep and tank blocks 5
	/// units along -x.
	/// </summary>
	public void addRoadBlock(Transform road, int rotation, int direction)
	{
		Debug.Log ("add roadblock");
		// Block amounts come from checkValues; before its first cycle they hold the Inspector
		// values.
		for (int i = 0; i < blockPoliceAmount; i++)
		{
			for(int j = 0; j < blockPoliceList.Count; j++)
			{
				if(!blockPoliceList[j].activeInHierarchy)
				{
					if(rotation == 0)
					{
						blockPoliceList[j].transform.position = road.transform.position + new Vector3(0, 0.29f, direction);
					}else
					{
						blockPoliceList[j].transform.position = road.transform.position + new Vector3(direction, 0.29f, 0);
					}
					blockPoliceList[j].transform.eulerAngles = new Vector3(0, rotation, 0);

					blockPoliceList[j].SetActive(true);
					break;
				}
			}
		}
		for (int i = 0; i < blockSwatAmount; i++)
		{
			for(int j = 0; j < blockSwatList.Count; j++)
			{
				if(!blockSwatList[j].activeInHierarchy)
				{
					if(rotation == 0)
					{
						blockSwatList[j].transform.position = road.transform.position + new Vector3(0, 0.29f, direction);
					}else
					{
						blockSwatList[j].transform.position = road.transform.position + new Vector3(direction, 0.29f, 0);
					}
					blockSwatList[j].transform.eulerAngles = new Vector3(0, rotation, 0);
					blockSwatList[j].SetActive(true);
					break;
				}
			}
		}
		for (int i = 0; i < blockJeepAmount; i++)
		{
			for(int j = 0; j < blockJeepList.Count; j++)
			{
				if(!blockJeepList[j].activeInHierarchy)
				{
					if(rotation == 0)
					{
						blockJeepList[j].transform.position = road.transform.position + new Vector3(0, 0.29f, direction);
					}else
					{
						blockJeepList[j].transform.position = road.transform.position + new Vector3(-direction, 0.29f, 0);
					}
					blockJeepList[j].transform.eulerAngles = new Vector3(0, rotation, 0);
					blockJeepList[j].SetActive(true);
					break;
				}
			}
		}
		for (int i = 0; i < blockTankAmount; i++)
		{
			for(int j = 0; j < blockTankList.Count; j++)
			{
				if(!blockTankList[j].activeInHierarchy)
				{
					if(rotation == 0)
					{
						blockTankList[j].transform.position = road.transform.position + new Vector3(0, 0.29f, direction);
					}else
					{
						blockTankList[j].transform.position = road.transform.position + new Vector3(-direction, 0.29f, 0);
					}
					blockTankList[j].transform.eulerAngles = new Vector3(0, rotation, 0);
					blockTankList[j].SetActive(true);
					break;
				}
			}
		}
		
		
	}
	
	/// <summary>
	/// Steps the offset signs through the corners (+,-), (-,-), (-,+), (+,+) and then repeats,
	/// flipping x when the signs differ and z when they match. Consecutive spawns therefore land 20
	/// units from the car on each diagonal in turn.
	/// </summary>
	Vector3 getSpawnPoint(){
		
		if(xDir == 1 && zDir == -1 || xDir == -1 && zDir == 1){
			xDir *= -1;
		}else{
			zDir *= -1;
		}
		Vector3 temp;
		// Uses the car's localPosition with a fixed height of 0.29, the same height used for
		// roadblocks.
		temp = new Vector3 (mainCar.localPosition.x + 20 * xDir, 0.29f, mainCar.localPosition.z + 20 * zDir);
		return temp;
	}
}
