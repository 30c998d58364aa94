using UnityEngine;
using ParticlePlayground;

public class eventManager : MonoBehaviour {

	public Transform unibill;
	public Transform admob;
	public Transform GPGS;

	public Transform omgevingManager;
	public Transform GUIObject;
	public Transform policeCar;
	public Transform mainCamera;
	public Transform mainCar;
	public Transform trafficManager;

	public bool gameStarted = false;

	int X = 0;
	int Y = 0;

	void Start () {

		// Screen size is read only once here, so the touch zones below keep the size the screen
		// had at start.
		X = Screen.width;
		Y = Screen.height;

		// Objects are created only when none with the tag exists, so a second copy is never added
		// next to one already present.
		if (!GameObject.FindGameObjectWithTag("admob")) { Instantiate(admob); }
		if (!GameObject.FindGameObjectWithTag("gpgs")) { Instantiate(GPGS); }

			//less calculations
			if ( PlayerPrefs.GetInt("settings") == 1 || PlayerPrefs.GetInt("battery") == 1 )
				Time.fixedDeltaTime = 0.03f;
			else
				Time.fixedDeltaTime = 0.02f;
	}



	void Update () {
	
		// Escape restarts after game over, pauses while playing, and quits the app on the start
		// screen.
		if (Input.GetKeyDown (KeyCode.Escape)) {

			if (GUIObject.GetComponent<GUIScript>().GameOver == true){ //when game is ended
				GUIObject.GetComponent<GUIScript>().loading = true;
				StartCoroutine(GUIObject.GetComponent<GUIScript>().RestartLevel());
			}
			else if (omgevingManager.GetComponent<omgevingManager>().gameStarted ){ //when playing normally
				GUIObject.GetComponent<GUIScript>().togglePause();
			}
			else{ //when not yet started
				Application.Quit();
			}
		}
		
		
		//check for screentouch
		if ( !omgevingManager.GetComponent<omgevingManager>().gameStarted && !GUIObject.GetComponent<GUIScript>().hideGui){
			if (Input.touchCount > 0)
			{
				//check for every touch
				for( int i =0; i < Input.touchCount; i++ )
				{
					Touch touch = Input.GetTouch(i);
			
					if (touch.phase == TouchPhase.Began)
					{
						
						//check if the press was inside or outside the navigation keys/bar;
						if ((touch.position.x > X/7+Y/50 && touch.position.x < X-(X/7+Y/50) ) || touch.position.y > X/14+Y/50) {
							
							if ( !GUIObject.GetComponent<GUIScript>().settings
							    &&  !GUIObject.GetComponent<GUIScript>().everPlayMenu){
								
								gameStarted = true;
								omgevingManager.GetComponent<omgevingManager>().gameStarted = true;
									
								//set the default values of the police car based on the car you drive
								mainCar.gameObject.GetComponent<vehicleBehaviour>().setValues();
								
								
								//move the start button out of focus if start button is not another button;
								if ( !GUIObject.GetComponent<GUIScript>().start ){ 
									GUIObject.GetComponent<GUIScript>().moveOut(); 
									GUIObject.GetComponent<GUIScript>().addSter(); //add a ster
								}
								
								mainCamera.GetComponent<cameraScript>().startGame();
								
								policeCar.gameObject.SetActive(true);
								// The police car is placed 35 units further along z than the
								// player's car.
								policeCar.position = new Vector3(policeCar.position.x, policeCar.position.y, mainCar.position.z+35);
								trafficManager.GetComponent<trafficManager>().gameStarted = true;
								// Only the first qualifying touch starts the game. The outer
								// gameStarted check stops later frames from starting it again.
								break;
							}
						}
					}
				}
			}
		}
	}
}
