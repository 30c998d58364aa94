/*
 * Keeps an endless world streamed around the player car. Nine ground tiles sit in a three-by-three
 * grid, and when the car gets more than 76.8 units from a tile along x or z, that tile jumps 153.6
 * units to the far side. Each move picks a road piece whose edge values match the neighbouring
 * tiles, textures it for the current environment, may add traffic, a roadblock and a coin, and
 * then swaps the tile's old buildings for new ones. Buildings come from pools created inactive in
 * Start and are afterwards only activated and deactivated, with each slot's active buildings
 * tracked for later release. The environment chosen in omgevingSoort changes at most once per
 * switchTime seconds and applies to every tile built afterwards.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class omgevingManager : MonoBehaviour {
	//timing to switch omgeving
	public float switchTime = 60f;
	
	// Objects
	public Transform trafficManager;
	public Transform policeArmyManager;
	
	// Game states
	public bool gameStarted = false;
	/// <summary>
	/// False while Start builds the first nine tiles, so each buildOmgeving call runs to completion
	/// inside StartCoroutine. Once true, every placed building costs one frame.
	/// </summary>
	public bool canYield = false;
	/// <summary>
	/// While true, Update stops moving tiles.
	/// </summary>
	public bool gameOver = false;
	
	// Money
	private bool zetMunt = false;
	
	// Environment 
	public Transform[] omgeving;
	/// <summary>
	/// Its position drives every tile move and both roadblock distance checks.
	/// </summary>
	public Transform mainCar;
	public Texture[] texDessert;
	public Texture[] texGrass;
	public Texture[] texNormal;
	/// <summary>
	/// These four neighbours belong to the tile being moved. moveOmgeving writes them just before
	/// pickRandomRoad reads them, and null means no tile was found on that side.
	/// </summary>
	private Transform omgevingLeft;
	private Transform omgevingRight;
	private Transform omgevingUp;
	private Transform omgevingDown;
	public Transform[] munt;
	public Transform[] newRoad;
	public Transform[] wegdeel;
	public Transform[] wegdeelStart;
	
	// bool's for deciding the environment
	public bool[] omgevingSoort;
	/// <summary>
	/// Time.time of the last environment pick, compared in checkToSwitchOmgeving.
	/// </summary>
	private float lastSwitch = 0f;
	
	// Random numbers
	private List<int> randomLijst;
	
	// Building lists
	private List<GameObject> gebouwen1;
	private List<GameObject> gebouwenhoek1;
	private List<GameObject> gebouwenrecht1;
	private List<GameObject> gebouwen4;
	private List<GameObject> gebouwen9;
	private List<GameObject> gebouwenLang;

	// Building numbers
	public int gebouwen1Amound = 400;
	public int gebouwenhoek1Amound = 100;
	public int gebouwenrecht1Amound = 100;
	public int gebouwen4Amound = 100;
	public int gebouwen9Amound = 100;
	public int randomNrAmound = 1000;
	public int gebouwenLangAmound = 100;

	// Building prefabs
	public GameObject[] gebouw1;
	public GameObject[] gebouwhoek1;
	public GameObject[] gebouwrecht1;
	public GameObject[] gebouw4;
	public GameObject[] gebouw9;
	public GameObject[] gebouwLang;
	
	//Desert buildings
	private List<GameObject> gebouwen1Woestijn;
	private List<GameObject> gebouwen1WoestijnRock;
	private List<GameObject> gebouwen4Woestijn;
	public GameObject[] gebouw1Woestijn;
	public GameObject[] gebouw1WoestijnRock;
	public GameObject[] gebouw4Woestijn;
	public int gebouwen1AmoundWoestijn = 400;
	public int gebouwen4AmoundWoestijn = 100;
	
	//Land buildings
	private List<GameObject> gebouwen1Land;
	private List<GameObject> gebouwen1LandRock;
	private List<GameObject> gebouwen4Land;
	public GameObject[] gebouw1Land;
	public GameObject[] gebouw1LandRock;
	public GameObject[] gebouw4Land;
	public int gebouwen1AmoundLand = 400;
	public int gebouwen4AmoundLand = 100;
	
	// used building lists
	private List<GameObject>[] gebruikteGebouwen = new List<GameObject>[9];
	
	//random numbers
	private int randomNr;
	/// <summary>
	/// Start index of the round-robin scan over the city 2x2 pool in zetGebouwNeerStad.
	/// </summary>
	private int building4Nr;
	
	public int availablePolice;
	
	/// <summary>
	/// switchOmgeving runs first so that omgevingSoort has a true entry before giveTexture and
	/// buildOmgeving read it. The pools, the random list and the nine per-slot lists must also
	/// exist before any tile is built.
	/// </summary>
	void Start () { 
		switchOmgeving();
		cacheStad();
		cacheWoestijn();
		cacheLand();
		
		randomLijst = new List<int>();
		for(int i = 0; i < 9; i++){
			gebruikteGebouwen[i] = new List<GameObject>();
		}
		// Values are 0 to 19. buildOmgeving consumes them in order through randomNr and wraps
		// around, so building choices repeat after randomNrAmound buildable cells, counted across
		// all tiles.
		for(int i = 0; i < randomNrAmound; i++){
			//makes the random numbers
			int r = Random.Range(0,20);
			randomLijst.Add(r);
		}
		
		findGameObjects();  
		// Slot i pairs tile omgeving[i] with road piece newRoad[i] and building list
		// gebruikteGebouwen[i]. Both arrays need at least nine entries.
		for(int i = 0; i < 9; i++){
			newRoad[i].gameObject.SetActive(true);
			newRoad[i].position = new Vector3(omgeving[i].position.x, omgeving[i].position.y + 0.5f, omgeving[i].position.z);
			giveTexture(newRoad[i].gameObject);
			StartCoroutine(buildOmgeving(newRoad[i], i));
		} 
		// Set only after the loop, so the nine initial tiles are fully built without yielding
		// before the first frame.
		canYield = true;
	}
	
	/// <summary>
	/// Every pool entry is a randomly chosen prefab instance kept inactive. Pool sizes cap how many
	/// buildings of a kind can be active at once; when a pool has no inactive entry, the cell is
	/// silently left empty.
	/// </summary>
	void cacheStad(){
		// Buildings in the city
		gebouwen1 = new List<GameObject>();
		gebouwenhoek1 = new List<GameObject>();
		gebouwenrecht1 = new List<GameObject>();
		gebouwen4 = new List<GameObject>();
		gebouwen9 = new List<GameObject>();
		gebouwenLang = new List<GameObject>();
		
		for(int i = 0; i < gebouwen1Amound; i++){
			int g = Random.Range(0,gebouw1.Length);
			GameObject gebouw = Instantiate(gebouw1[g]);
			gebouw.SetActive(false);
			gebouwen1.Add(gebouw);
		}

		for(int i = 0; i < gebouwenhoek1Amound; i++){
			int g = Random.Range(0,gebouwhoek1.Length);
			GameObject gebouw = Instantiate(gebouwhoek1[g]);
			gebouw.SetActive(false);
			gebouwenhoek1.Add(gebouw);
		}

		for(int i = 0; i < gebouwenrecht1Amound; i++){
			// Always instantiates the first prefab of gebouwrecht1.
			GameObject gebouw = Instantiate(gebouwrecht1[0]);
			gebouw.SetActive(false);
			gebouwenrecht1.Add(gebouw);
		}
		
		for(int i = 0; i < gebouwen4Amound; i++){
			int g = Random.Range(0,gebouw4.Length);
			GameObject gebouw = Instantiate(gebouw4[g]);
			gebouw.SetActive(false);
			gebouwen4.Add(gebouw);
		}
		
		for(int i = 0; i < gebouwen9Amound; i++){
			int g = Random.Range(0,gebouw9.Length);
			GameObject gebouw = Instantiate(gebouw9[g]);
			gebouw.SetActive(false);
			gebouwen9.Add(gebouw);
		}
		
		for(int i = 0; i < gebouwenLangAmound; i++){
			int g = Random.Range(0,gebouwLang.Length);
			GameObject gebouw = Instantiate(gebouwLang[g]);
			gebouw.SetActive(false);
			gebouwenLang.Add(gebouw);
		}
	}
	
	/// <summary>
	/// Values 0 to 19 with r == 15 make about 1 in 20 entries a rock prefab. Rocks go into the same
	/// gebouwen1Woestijn pool, so they are placed like any 1x1 building.
	/// </summary>
	void cacheWoestijn(){
		// Buildings in the desert
		gebouwen1Woestijn = new List<GameObject>();
		gebouwen1WoestijnRock = new List<GameObject>();
		gebouwen4Woestijn = new List<GameObject>();
		
		for(int i = 0; i < gebouwen1AmoundWoestijn; i++){
			int r = Random.Range(0,20);
			GameObject gebouw;
			if(r != 15){
				int g = Random.Range(0,gebouw1Woestijn.Length);
				gebouw = Instantiate(gebouw1Woestijn[g]);
			}
			else{
				int g = Random.Range(0,gebouw1WoestijnRock.Length);
				gebouw = Instantiate(gebouw1WoestijnRock[g]);
			}
			gebouw.SetActive(false);
			gebouwen1Woestijn.Add(gebouw);
		}
		
		for(int i = 0; i < gebouwen4AmoundWoestijn; i++){
			int g = Random.Range(0,gebouw4Woestijn.Length);
			GameObject gebouw = Instantiate(gebouw4Woestijn[g]);
			gebouw.SetActive(false);
			gebouwen4Woestijn.Add(gebouw);
		}
	}
	
	/// <summary>
	/// Same scheme as cacheWoestijn, using the land prefabs.
	/// </summary>
	void cacheLand(){
		// Buildings in the country
		gebouwen1Land = new List<GameObject>();
		gebouwen1LandRock = new List<GameObject>();
		gebouwen4Land = new List<GameObject>();
		
		for(int i = 0; i < gebouwen1AmoundLand; i++){
			int r = Random.Range(0,20);
			GameObject gebouw;
			if(r != 15){
				int g = Random.Range(0,gebouw1Land.Length);
				gebouw = Instantiate(gebouw1Land[g]);
			}
			else{
				int g = Random.Range(0,gebouw1LandRock.Length);
				gebouw = Instantiate(gebouw1LandRock[g]);
			}
			gebouw.SetActive(false);
			gebouwen1Land.Add(gebouw);
		}
		
		for(int i = 0; i < gebouwen4AmoundLand; i++){
			int g = Random.Range(0,gebouw4Land.Length);
			GameObject gebouw = Instantiate(gebouw4Land[g]);
			gebouw.SetActive(false);
			gebouwen4Land.Add(gebouw);
		}
	}
	
	// count down to switch environment
	void checkToSwitchOmgeving() {
		// Example: with switchTime 60 and lastSwitch 10, a switch happens only once Time.time
		// exceeds 70.
		if( Time.time > lastSwitch + switchTime) {
			switchOmgeving();
		}
	}
	
	// choose the next environment
	void switchOmgeving() {
		lastSwitch = Time.time;
		
		// reset
		for(int i = 0; i < omgevingSoort.Length; i ++){
			omgevingSoort[i] = false;
		}
		
		// pick a new one
		int r = Random.Range(0, omgevingSoort.Length);
		omgevingSoort[r] = true;
	}
	
	void findGameObjects() {
	}
		
	void Update () {
		if(!gameOver){
			checkOmgeving();
		}
	}
	
	void checkPosition(){
		Invoke("checkPosition",0.3f);
	}
	
	void checkOmgeving() {
		for(int i = 0; i < 9; i++) {
			// The 76.8 threshold is half of the 153.6 jump. Example: tile at x 0 with the car at
			// 76.9 moves to 153.6, leaving a difference of -76.7, so it does not jump straight
			// back. A diagonal move can call moveOmgeving twice for one tile in a frame.
			if(mainCar.position.x - omgeving[i].position.x > 76.8f) {
				moveOmgeving(i, 1, 'x');
			}
			if(mainCar.position.x - omgeving[i].position.x < -76.8f) {
				moveOmgeving(i, -1, 'x');
			}
			if(mainCar.position.z - omgeving[i].position.z > 76.8f) {
				moveOmgeving(i, 1, 'z');
			}
			if(mainCar.position.z - omgeving[i].position.z < -76.8f) {
				moveOmgeving(i, -1, 'z');
			}
		}
	}
	
	/// <summary>
	/// Moves slot i one grid span along x or z, then rebuilds its content around the new position.
	/// Only one axis is handled per call.
	/// </summary>
	void moveOmgeving(int i, int plusMinus, char xz) {
		if(xz == 'x') {
			omgeving[i].position = new Vector3(omgeving[i].position.x + (153.6f * plusMinus), omgeving[i].position.y, omgeving[i].position.z);
		}
		else if(xz == 'z') {
			omgeving[i].position = new Vector3(omgeving[i].position.x, omgeving[i].position.y, omgeving[i].position.z + (153.6f * plusMinus));
		}
		
		//find neighbouring road pieces
		omgevingLeft = findOmgeving(omgeving[i], 'l');
		omgevingRight = findOmgeving(omgeving[i], 'r');
		omgevingUp = findOmgeving(omgeving[i], 'u');
		omgevingDown = findOmgeving(omgeving[i], 'd');
		
		// move the new side piece and place a new side piece
		newRoad[i].gameObject.GetComponent<omgevingValues>().notAvailable = false;
		newRoad[i].transform.position = new Vector3(0, 500, 0);	//out of the way
		newRoad[i].gameObject.SetActive(false);
		newRoad[i] = pickRandomRoad(0);
		// Marks the piece in use so pickRandomRoad rejects it for other slots.
		newRoad[i].gameObject.GetComponent<omgevingValues>().notAvailable = true;
		newRoad[i].position = new Vector3(omgeving[i].position.x, omgeving[i].position.y + 0.5f, omgeving[i].position.z);
		newRoad[i].gameObject.SetActive(true);
		// Traffic and roadblocks are added only when cell [4,4] of the piece is not building
		// ground.
		if(!newRoad[i].gameObject.GetComponent<omgevingValues>().bouwGrond[4,4]){
			//place traffic on the new side piece
			StartCoroutine(trafficManager.GetComponent<trafficManager>().placeTraffic(newRoad[i]));
			//place roadblock
			if(xz == 'x'){
				// Uses a lateral distance under 30, so only a tile in the car's own row (tiles are
				// 8 cells of 6.4 = 51.2 apart) gets a roadblock. connectedTo[1] is checked before
				// [3], so at most one roadblock is placed per move.
				if(Mathf.Abs(omgeving[i].position.z - mainCar.position.z) < 30){
					if(newRoad[i].gameObject.GetComponent<omgevingValues>().connectedTo[1]){
						policeArmyManager.gameObject.GetComponent<policeAndArmyManager>().addRoadBlock(omgeving[i],90,20);
					}
					else if(newRoad[i].gameObject.GetComponent<omgevingValues>().connectedTo[3]){
						policeArmyManager.gameObject.GetComponent<policeAndArmyManager>().addRoadBlock(omgeving[i],90,-20);
					}
				}
			}
			else if(xz == 'z'){
				// Mirror of the x case, using connectedTo[0] then [2] and angle 0.
				if(Mathf.Abs(omgeving[i].position.x - mainCar.position.x) < 30){
					if(newRoad[i].gameObject.GetComponent<omgevingValues>().connectedTo[0]){
						policeArmyManager.gameObject.GetComponent<policeAndArmyManager>().addRoadBlock(omgeving[i],0,20);
					}
					else if(newRoad[i].gameObject.GetComponent<omgevingValues>().connectedTo[2]){
						policeArmyManager.gameObject.GetComponent<policeAndArmyManager>().addRoadBlock(omgeving[i],0,-20);
					}
				}
			}
		}
		giveTexture(newRoad[i].gameObject);
		
		//spawn money on new side piece
		if(zetMunt){
			// If every coin is already active, getMunt returns null and no coin is placed.
			Transform money = getMunt();
			if(money != null){
				money.position = newRoad[i].position;
			}
		}
		// Flipped on every move, so coins land on every second moved tile. removeOmgevingOld must
		// start before buildOmgeving: it copies and clears slot i's list before its first yield,
		// so the new buildings added to that list are not removed.
		zetMunt = !zetMunt;

		// remove old items
		StartCoroutine(removeOmgevingOld(i));
		
		//randomize buildings
		StartCoroutine(buildOmgeving(newRoad[i], i));
		
		//give old omgeving the same connectedTo2 as the new one
		for(int j = 0; j < 4; j++){
			// Copies the edge values onto the slot transform, because findOmgeving returns
			// omgeving transforms and pickRandomRoad reads connectedTo2 from them.
			omgeving[i].gameObject.GetComponent<omgevingValues>().connectedTo2[j] = newRoad[i].gameObject.GetComponent<omgevingValues>().connectedTo2[j]; 
		}
	}
	
	/// <summary>
	/// Shape 0 leaves the road untouched; shape n uses texture index n-1 from the current
	/// environment's array. The tag is set alongside the texture.
	/// </summary>
	private void giveTexture(GameObject road){
		int shape = road.GetComponent<omgevingValues>().shape;
		if(shape != 0){
			if(omgevingSoort[0]){
				road.GetComponent<Renderer>().material.mainTexture = texNormal[shape-1];
				road.tag = "Untagged";
			}
			if(omgevingSoort[1]){
				road.GetComponent<Renderer>().material.mainTexture = texDessert[shape-1];
				road.tag = "sand";
			}
			if(omgevingSoort[2]){
				road.GetComponent<Renderer>().material.mainTexture = texGrass[shape-1];
				road.tag = "grass";
			}
		}
	}
	
	/// <summary>
	/// Returns the first inactive coin, already activated, or null when none is free.
	/// </summary>
	private Transform getMunt(){
		for(int i = 0; i < munt.Length; i++){
			if(!munt[i].gameObject.activeInHierarchy){
				munt[i].gameObject.SetActive(true);
				return munt[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Draws a random piece from wegdeelStart before gameStarted and from wegdeel afterwards, then
	/// rejects it if another slot holds it or if any existing neighbour's facing edge value differs
	/// from the candidate's opposite edge. Index 0 faces up, 1 right, 2 down and 3 left.
	/// </summary>
	private Transform pickRandomRoad(int tries){
		Transform looseOmgeving = null;
		if(!gameStarted){
			int randomNr = Random.Range(0, wegdeelStart.Length);
			looseOmgeving = wegdeelStart[randomNr];
		}
		else{
			int randomNr = Random.Range(0, wegdeel.Length);
			looseOmgeving = wegdeel[randomNr];
		}
		bool correct = true;
		
		if(looseOmgeving.gameObject.GetComponent<omgevingValues>().notAvailable){
			correct = false;
		}
		
		if(omgevingLeft){
			if(correct){
				// Example: the left neighbour's right edge connectedTo2[1] = 1 requires the
				// candidate's left edge connectedTo2[3] = 1.
				int omgevingLeftConnect = omgevingLeft.gameObject.GetComponent<omgevingValues>().connectedTo2[1];
				if(tries > 100 && omgevingLeftConnect == 2){ // when too many tiles are tries, dead end will reduce back to straight
					omgevingLeftConnect = 0;
				}
				if(omgevingLeftConnect != looseOmgeving.gameObject.GetComponent<omgevingValues>().connectedTo2[3]){
					correct = false;
				}
				if(omgevingLeftConnect == 2){
					// A neighbour edge of 2 gives the timed environment switch a chance to fire,
					// on every attempt that reaches this check.
					checkToSwitchOmgeving();
				}
			}
		}
		if(omgevingRight){
			if(correct){
				int omgevingRightConnect = omgevingRight.gameObject.GetComponent<omgevingValues>().connectedTo2[3];
				if(tries > 100 && omgevingRightConnect == 2){ // when too many tiles are tries, dead end will reduce back to straight
					omgevingRightConnect = 0;
				}
				if(omgevingRightConnect != looseOmgeving.gameObject.GetComponent<omgevingValues>().connectedTo2[1]){
					correct = false;
				}
				if(omgevingRightConnect == 2){
					checkToSwitchOmgeving();
				}
			}
		}
		if(omgevingUp){
			if(correct){
				int omgevingUpConnect = omgevingUp.gameObject.GetComponent<omgevingValues>().connectedTo2[2];
				if(tries > 100 && omgevingUpConnect == 2){ // when too many tiles are tries, dead end will reduce back to straight
					omgevingUpConnect = 0;
				}
				if(omgevingUpConnect != looseOmgeving.gameObject.GetComponent<omgevingValues>().connectedTo2[0]){
					correct = false;
				}
				if(omgevingUpConnect == 2){
					checkToSwitchOmgeving();
				}
			}
		}
		if(omgevingDown){
			if(correct){
				int omgevingDownConnect = omgevingDown.gameObject.GetComponent<omgevingValues>().connectedTo2[0];
				if(tries > 100 && omgevingDownConnect == 2){ // when too many tiles are tries, dead end will reduce back to straight
					omgevingDownConnect = 0;
				}
				if(omgevingDownConnect != looseOmgeving.gameObject.GetComponent<omgevingValues>().connectedTo2[2]){
					correct = false;
				}
				if(omgevingDownConnect == 2){
					checkToSwitchOmgeving();
				}
			}
		}
		// Retries by recursion with a raised count until a candidate passes. After 100 tries,
		// edges of value 2 are matched as 0.
		if(!correct){
			return pickRandomRoad(tries + 1);
		}
		else{
			return looseOmgeving;
		}
	}
	
	/// <summary>
	/// Returns the first tile strictly on the given side within 60 units, with an exactly equal
	/// other coordinate. At a spacing of 51.2, only the adjacent tile qualifies.
	/// </summary>
	private Transform findOmgeving(Transform deOmgeving, char richting) {
		Transform looseOmgeving = null;
		float osX = deOmgeving.transform.position.x;
		float osZ =	deOmgeving.transform.position.z;
		switch(richting) {
			case 'l':
				for(int i = 0; i < 9 && looseOmgeving == null; i++) {
					if(omgeving[i].transform.position.x < osX && omgeving[i].transform.position.x > osX-60) {
						if(omgeving[i].transform.position.z == osZ && omgeving[i] != deOmgeving) {
							looseOmgeving = omgeving[i];
						}
					}
				}
				break;
			case 'r':
				for(int i = 0; i < 9 && looseOmgeving == null; i++) {
					if(omgeving[i].transform.position.x > osX && omgeving[i].transform.position.x < osX+60) {
						if(omgeving[i].transform.position.z == osZ && omgeving[i] != deOmgeving) {
							looseOmgeving = omgeving[i];
						}
					}
				}
				break;
			case 'u':
				for(int i = 0; i < 9 && looseOmgeving == null; i++) {
					if(omgeving[i].transform.position.z > osZ && omgeving[i].transform.position.z < osZ+60) {
						if(omgeving[i].transform.position.x == osX && omgeving[i] != deOmgeving) {
							looseOmgeving = omgeving[i];
						}
					}
				}
				break;
			case 'd':
				for(int i = 0; i < 9 && looseOmgeving == null; i++) {
					if(omgeving[i].transform.position.z < osZ && omgeving[i].transform.position.z > osZ-60) {
						if(omgeving[i].transform.position.x == osX && omgeving[i] != deOmgeving) {
							looseOmgeving = omgeving[i];
						}
					}
				}
				break;
		}
		return looseOmgeving;
	}
	
	IEnumerator buildOmgeving(Transform deOmgeving, int p){
		// Works on a copy so that cells claimed by 2x2 buildings do not change the road piece's
		// own bouwGrond.
		bool[,] bouwGrond = new bool[8,8];
		for(int l = 0; l < 8; l++){
			for(int n = 0; n < 8; n++){
				bouwGrond[l,n] = deOmgeving.gameObject.GetComponent<omgevingValues>().bouwGrond[l,n];
			}
		}
		
		for(int j = 0; j < 8; j++){
			for(int k = 0; k < 8; k++){
				if(bouwGrond[j,k]){
					// randomNr is shared by all running buildOmgeving coroutines.
					int building = randomLijst[randomNr];
					randomNr++;
					if(randomNr > randomLijst.Count-1){
						randomNr = 0;
					}
					
					int grootte = 0;
					int rotation = 0;
					float xExtra = 0;
					float zExtra = 0;
					bool hoek = false;
					bool recht = false;
					// A 2x2 needs rows and columns 1 to 5, a random value below 5 (5 of the 20
					// values), and free cells to the right, below and diagonally. Edge rows and
					// columns never hold a 2x2.
					if(j<6 && k<6 && j>0 && k>0 && building < 5 && bouwGrond[j+1,k] && bouwGrond[j,k+1] && bouwGrond[j+1,k+1]){
						grootte = 4;
						// In the desert, values 0 to 2 fall back to 1x1, so only values 3 and 4
						// give a 2x2 there.
						if(omgevingSoort[1] && building < 3){
							grootte = 1;
						}
						// The block spans k..k+1 and j..j+1, so the sides tested are k+2, k-1, j+2
						// and j-1. The first non-buildable side sets rotation and pivot offset.
						if(!bouwGrond[j,k+2] && grootte == 4){
							rotation = -90;
							zExtra = -6.4f;
						}
						else if(!bouwGrond[j,k-1] && grootte == 4){
							rotation = 90;
							xExtra = 6.4f;
						}
						else if(!bouwGrond[j+2,k] && grootte == 4){
							//rotation naar rechts zonder xExtra en zExtra
						}
						else if(!bouwGrond[j-1,k] && grootte == 4){
							rotation = 180;
							xExtra = 6.4f;
							zExtra = -6.4f;
						}
						else{
							grootte = 1;
						}
						// Clears the three extra cells so the loop does not place buildings on
						// them.
						if(grootte == 4){
							bouwGrond[j+1,k] = false;
							bouwGrond[j,k+1] = false;
							bouwGrond[j+1,k+1] = false;
						}
					}
					// legpunt
					else if(j>0 && j<7 && k>0 && k<7){
						// Two non-buildable orthogonal neighbours set recht, with the rotation
						// chosen by which pair is open.
						if(!bouwGrond[j+1,k] && !bouwGrond[j,k+1]){
							recht = true;
						}
						else if(!bouwGrond[j+1,k] && !bouwGrond[j,k-1]){
							recht = true;
							rotation = 90;
						}
						else if(!bouwGrond[j-1,k] && !bouwGrond[j,k+1]){
							recht = true;
							rotation = -90;
						}
						else if(!bouwGrond[j-1,k] && !bouwGrond[j,k-1]){
							recht = true;
							rotation = 180;
						}
						else if(!bouwGrond[j+1,k+1] && bouwGrond[j+1,k] && bouwGrond[j,k+1]){
							recht = true;
							rotation = 180;
						}
						else if(!bouwGrond[j+1,k-1] && bouwGrond[j+1,k] && bouwGrond[j,k-1]){
							recht = true;
							rotation = -90;
						}
						else if(!bouwGrond[j-1,k+1] && bouwGrond[j-1,k] && bouwGrond[j,k+1]){
							recht = true;
							rotation = 90;
						}
						else if(!bouwGrond[j-1,k-1] && bouwGrond[j-1,k] && bouwGrond[j,k-1]){
							recht = true;
							rotation = 0;
						}
						else if(!bouwGrond[j+1,k] && bouwGrond[j,k-1] && bouwGrond[j,k+1]){
							hoek = true;
							rotation = -90;
						}
						else if(!bouwGrond[j-1,k] && bouwGrond[j,k+1] && bouwGrond[j,k-1]){
							hoek = true;
							rotation = 90;
						}
						else if(!bouwGrond[j,k+1] && bouwGrond[j-1,k] && bouwGrond[j+1,k]){
							hoek = true;
							rotation = 180;
						}
						else if(!bouwGrond[j,k-1] && bouwGrond[j+1,k] && bouwGrond[j-1,k]){
							hoek = true;
							rotation = 0;
						}
						
						grootte = 1;
					}
					else if(j == 0 && k>0 && k<7){
						if(!bouwGrond[j,k+1] && !bouwGrond[j+1,k+1]){
							hoek = true;
							rotation = 180;
						}
						else if(!bouwGrond[j,k-1] && !bouwGrond[j+1,k-1]){
							hoek = true;
							rotation = 0;
						}
                                                grootte = 1;
					}
					else if(j == 7 && k>0 && k<7){
						if(!bouwGrond[j,k+1] && !bouwGrond[j-1,k+1]){
							hoek = true;
							rotation = 180;
						}						
						else if(!bouwGrond[j,k-1] && !bouwGrond[j-1,k-1]){
							hoek = true;
							rotation = 0;
						}
						grootte = 1;
					}
					else if(k == 0 && j>0 && j<7){						
						if(!bouwGrond[j+1,k] && !bouwGrond[j+1,k+1]){
							hoek = true;
							rotation = -90;
						}
						else if(!bouwGrond[j-1,k] && !bouwGrond[j-1,k+1]){
							hoek = true;
							rotation = 90;
						}
						grootte = 1;
					}
					else if(k == 7 && j>0 && j<7){
						if(!bouwGrond[j-1,k] && !bouwGrond[j-1,k-1]){
							hoek = true;
							rotation = -90;
						}
						else if(!bouwGrond[j+1,k] && !bouwGrond[j+1,k-1]){
							hoek = true;
							rotation = 90;
						}
						grootte = 1;
					}
					else if(j>0 && j<7 && k>0 && k<7){
						if(!bouwGrond[j+1,k]){
							recht = true;
						}
						else if(!bouwGrond[j-1,k]){
							recht = true;
							rotation = 90;
						}
						else if(!bouwGrond[j,k+1]){
							recht = true;
							rotation = -90;
						}
						else if(!bouwGrond[j,k-1]){
							recht = true;
							rotation = 180;
						}
						grootte = 1;
					}
					else{
						grootte = 1;
					}
					
					// grootte is at least 1 here for every buildable cell, so each such cell leads
					// to one placement attempt.
					if(grootte > 0){
						if(omgevingSoort[0]){
							zetGebouwNeerStad(j,k,deOmgeving,p,grootte,rotation,xExtra,zExtra,hoek,recht);
						}
						else if(omgevingSoort[1]){
							zetGebouwNeerWoestijn(j,k,deOmgeving,p,grootte,rotation,xExtra,zExtra,hoek,recht);
						}
						else if(omgevingSoort[2]){
							zetGebouwNeerLand(j,k,deOmgeving,p,grootte,rotation,xExtra,zExtra,hoek,recht);
						}
						if(canYield){
							yield return new WaitForEndOfFrame();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Called with (row, column) as (i, j), so the column maps to x and the row to -z. Example: row
	/// 0, column 0 gives x = tile.x + 3.2 - 25.6 = tile.x - 22.4 and z = tile.z - 3.2 + 25.6 =
	/// tile.z + 22.4. Here hoek and recht are ignored, and rotation applies only to 2x2 buildings.
	/// </summary>
	private void zetGebouwNeerWoestijn(int i, int j, Transform deOmgeving, int p, int grootte, int rotation, float xExtra, float zExtra, bool hoek, bool recht){
		//plaats het gebouw
		#region
		Vector3 positie = new Vector3(deOmgeving.transform.position.x+3.2f+((j-4)*6.4f)+xExtra,deOmgeving.transform.position.y,deOmgeving.transform.position.z-3.2f-((i-4)*6.4f)+zExtra);
		//maak een 1x1 gebouw
		if(grootte == 1){
			// Takes the first inactive pool entry and records it under slot p for later removal.
			for(int k = 0; k < gebouwen1Woestijn.Count; k++){
				if(!gebouwen1Woestijn[k].activeInHierarchy){
					gebouwen1Woestijn[k].transform.position = positie;
					gebouwen1Woestijn[k].SetActive(true);
					gebruikteGebouwen[p].Add(gebouwen1Woestijn[k]);
					break;
				}
			}
		}
		//maak een 2x2 gebouw
		else if(grootte == 4){
				for(int k = 0; k < gebouwen4Woestijn.Count; k++){
					if(!gebouwen4Woestijn[k].activeInHierarchy){
						gebouwen4Woestijn[k].transform.position = positie;
						gebouwen4Woestijn[k].transform.eulerAngles = new Vector3(0,rotation,0);
						gebouwen4Woestijn[k].SetActive(true);
						gebruikteGebouwen[p].Add(gebouwen4Woestijn[k]);
						break;
					}
				}
		}
		#endregion
	}
	
	/// <summary>
	/// Same placement as the desert version, drawing from the land pools.
	/// </summary>
	private void zetGebouwNeerLand(int i, int j, Transform deOmgeving, int p, int grootte, int rotation, float xExtra, float zExtra, bool hoek, bool recht){
		//plaats het gebouw
		#region
		Vector3 positie = new Vector3(deOmgeving.transform.position.x+3.2f+((j-4)*6.4f)+xExtra,deOmgeving.transform.position.y,deOmgeving.transform.position.z-3.2f-((i-4)*6.4f)+zExtra);
		//maak een 1x1 gebouw
		if(grootte == 1){
			for(int k = 0; k < gebouwen1Land.Count; k++){
				if(!gebouwen1Land[k].activeInHierarchy){
					gebouwen1Land[k].transform.position = positie;
					gebouwen1Land[k].SetActive(true);
					gebruikteGebouwen[p].Add(gebouwen1Land[k]);
					break;
				}
			}
		}
		//maak een 2x2 gebouw
		else if(grootte == 4){
				for(int k = 0; k < gebouwen4Land.Count; k++){
					if(!gebouwen4Land[k].activeInHierarchy){
						gebouwen4Land[k].transform.position = positie;
						gebouwen4Land[k].transform.eulerAngles = new Vector3(0,rotation,0);
						gebouwen4Land[k].SetActive(true);
						gebruikteGebouwen[p].Add(gebouwen4Land[k]);
						break;
					}
				}
		}
		#endregion
	}
	
	/// <summary>
	/// Same position formula as the other zetGebouwNeer methods. For 1x1 buildings, hoek takes the
	/// corner pool and recht takes the straight pool, both rotated; a plain 1x1 keeps its prefab
	/// rotation.
	/// </summary>
	private void zetGebouwNeerStad(int i, int j, Transform deOmgeving, int p, int grootte, int rotation, float xExtra, float zExtra, bool hoek, bool recht){
		//plaats het gebouw
		#region
		Vector3 positie = new Vector3(deOmgeving.transform.position.x+3.2f+((j-4)*6.4f)+xExtra,deOmgeving.transform.position.y,deOmgeving.transform.position.z-3.2f-((i-4)*6.4f)+zExtra);
		//maak een 1x1 gebouw
		if(grootte == 1){
			//gebouw
			if(!hoek && !recht){
				for(int k = 0; k < gebouwen1.Count; k++){
					if(!gebouwen1[k].activeInHierarchy){
						gebouwen1[k].transform.position = positie;
						gebouwen1[k].SetActive(true);
						gebruikteGebouwen[p].Add(gebouwen1[k]);
						break;
					}
				}
			}
			//gebouwhoek
			
			else if(!recht){
				for(int k = 0; k < gebouwenhoek1.Count; k++){
					if(!gebouwenhoek1[k].activeInHierarchy){
						gebouwenhoek1[k].transform.position = positie;
						gebouwenhoek1[k].transform.eulerAngles = new Vector3(0,rotation,0);
						gebouwenhoek1[k].SetActive(true);
						gebruikteGebouwen[p].Add(gebouwenhoek1[k]);
						break;
					}
				}
			}
			else{
				//gebouwrecht
				for(int k = 0; k < gebouwenrecht1.Count; k++){
					if(!gebouwenrecht1[k].activeInHierarchy){
						gebouwenrecht1[k].transform.position = positie;
						gebouwenrecht1[k].transform.eulerAngles = new Vector3(0,rotation,0);
						gebouwenrecht1[k].SetActive(true);
						gebruikteGebouwen[p].Add(gebouwenrecht1[k]);
						break;
					}
				}
			}
		}
		
		//maak een 2x2 gebouw
		else if(grootte == 4){
			// Starts scanning at building4Nr and wraps around. Example: with 100 entries and
			// building4Nr 98, the order is 98, 99, 0, 1 and so on.
			for(int n = 0; n < gebouwen4.Count; n++){
				int k = (building4Nr + n) % gebouwen4.Count;
				if(!gebouwen4[k].activeInHierarchy){
					gebouwen4[k].transform.position = positie;
					gebouwen4[k].transform.eulerAngles = new Vector3(0,rotation,0);
					gebouwen4[k].SetActive(true);
					gebruikteGebouwen[p].Add(gebouwen4[k]);
					break;
				}
			}
			// Advances even when no free entry was found, so successive 2x2 buildings start from
			// different pool entries.
			building4Nr++;
			if(building4Nr > gebouwen4.Count-1){
				building4Nr = 0;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Detaches slot p's list at once, then deactivates its buildings one per frame. Until that
	/// finishes, those buildings are still active and cannot be reused by the pools.
	/// </summary>
	IEnumerator removeOmgevingOld(int p){
		List<GameObject> removebuildings = new List<GameObject>();
		for(int j = 0; j < gebruikteGebouwen[p].Count; j++){
			removebuildings.Add(gebruikteGebouwen[p][j]);
		}
		// Clearing before the first yield keeps buildings that buildOmgeving adds afterwards out
		// of this removal.
		gebruikteGebouwen[p].Clear();
		for(int j = 0; j < removebuildings.Count; j++){
			removebuildings[j].SetActive(false);
			yield return new WaitForEndOfFrame();
		}
	}	
}
