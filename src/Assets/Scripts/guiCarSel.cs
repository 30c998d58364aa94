/*
 * Runs the car selection screen's immediate-mode GUI. Each frame, Update copies the current car's
 * name, description, rarity and key flag from the carSelector on controller, picking the arrays by
 * its collection value 0, 1 or 2, and OnGUI draws from those copies. Awake hands screen objects to
 * the Purchaser found by tag before Start runs. With the key set, a play button stores the car and
 * collection in PlayerPrefs, then fades and loads Scene1; without it, Purchaser.tekoop is set
 * true. Two boxes slide by target, which Update eases while moveGui is set.
 */
using UnityEngine;
using System.Collections;

public class guiCarSel : MonoBehaviour {



	public Transform unibill;

	public GUIStyle stylePlay;
	public GUIStyle styleEmpty;

	public GUIStyle styleName;
	public GUIStyle styleName2;
	public GUIStyle styleName3;
	public GUIStyle styleText1;
	public GUIStyle styleText2;

	public GameObject controller;

	public string carname;
	public string description;
	public string rarity;

	public int selectedCar;
	public bool key;

	/// <summary>
	/// X and Y cache the screen size once in Start, so layout and font sizes do not follow a later
	/// resolution change.
	/// </summary>
	private int X;
	private int Y;

	private bool moveGui;

	/// <summary>
	/// Horizontal offset for the two sliding boxes: styleText1 moves by +target and styleText2 by
	/// -target, so they travel in opposite directions. It starts at X, off-screen.
	/// </summary>
	private float target;

	public Transform camm;

	public GameObject btnSound;
	private	int unlockedAmount;


	public GameObject loadingPanel;
	public GameObject textPanel;
	public GameObject textObj;

	/// <summary>
	/// Compared as a string in Update; any value other than "in" or "out" leaves target unchanged.
	/// </summary>
	string moveDir = "out";

	void Start (){			
		unlockedAmount = amountUnlocked ();
		X = Screen.width;
		Y = Screen.height;
				
		// Font sizes use integer division of the width: on a 1920-pixel screen, 1920/30 = 64 and
		// 1920/45 = 42.
		styleName.fontSize = X/30;
		styleName2.fontSize = X/45;
		styleName3.fontSize = X/45;
		styleEmpty.fontSize = X/45;
		
		target = X;

		// Easing in Update scales by Time.deltaTime, which stays zero if timeScale is 0.
		Time.timeScale = 1f;
		
		btnSound = GameObject.FindGameObjectWithTag("btnSound");

	}
	/// <summary>
	/// Awake runs before Start, so Purchaser is wired before any frame. An object tagged unibill
	/// must exist, or FindGameObjectWithTag returns null and .transform throws.
	/// </summary>
	void Awake(){
		unibill = GameObject.FindGameObjectWithTag("unibill").transform;
		unibill.GetComponent<Purchaser>().carSelector = controller;
		unibill.GetComponent<Purchaser>().isGameScene = false;
		unibill.GetComponent<Purchaser>().loadingPanel = loadingPanel;
		unibill.GetComponent<Purchaser>().purchasePanel = textPanel;
		unibill.GetComponent<Purchaser>().purchaseText = textObj;
		unibill.GetComponent<Purchaser>().addCash = false;
	}
		
	void Update () {
		
		// For any other collection value, carname and description keep their previous values.
		if( controller.GetComponent<carSelector>().collection == 0) {
			carname = controller.GetComponent<carSelector>().carName[controller.GetComponent<carSelector>().selectedCar];
			description = controller.GetComponent<carSelector>().carDescription[controller.GetComponent<carSelector>().selectedCar];
		} else if( controller.GetComponent<carSelector>().collection == 1) {
			carname = controller.GetComponent<carSelector>().carName2[controller.GetComponent<carSelector>().selectedCar];
			description = controller.GetComponent<carSelector>().carDescription2[controller.GetComponent<carSelector>().selectedCar];
		} else if( controller.GetComponent<carSelector>().collection == 2) {
			carname = controller.GetComponent<carSelector>().carName3[controller.GetComponent<carSelector>().selectedCar];
			description = controller.GetComponent<carSelector>().carDescription3[controller.GetComponent<carSelector>().selectedCar];
		}

		rarity = controller.GetComponent<carSelector>().rarity;

		selectedCar = controller.GetComponent<carSelector>().selectedCar;
		

		if( controller.GetComponent<carSelector>().collection == 0) {
			key = controller.GetComponent<carSelector>().key[selectedCar];
		} else if( controller.GetComponent<carSelector>().collection == 1) {
			key = controller.GetComponent<carSelector>().key2[selectedCar];
		} else if( controller.GetComponent<carSelector>().collection == 2) {
			key = controller.GetComponent<carSelector>().key3[selectedCar];
		}


		if( Input.GetKeyDown( KeyCode.Escape)) {
			StartCoroutine(LoadMainScene());
		}
		
		if( moveGui){

			if(moveDir == "in"){
				// Each frame moves target by deltaTime*7 of the remaining distance: at 60 fps
				// about 12%, so from -X it closes in on 0 within a fraction of a second.
				target = Mathf.Lerp( target , 0f, Time.deltaTime * 7 );
			}
			if(moveDir == "out"){
				target = Mathf.Lerp( target, X, Time.deltaTime * 2 );
			}

		}

	}

	/// <summary>
	/// target jumps to -X and then eases toward 0. After 3 seconds moveFalse clears moveGui, which
	/// stops the easing and lets OnGUI draw the buttons and labels again.
	/// </summary>
	void moveIn(){

		moveDir = "in";
		moveGui = true;
		Invoke("moveFalse", 3f);
		target = -(X);
		
	}
	
	void moveFalse() {

		moveGui = false;

	}

	IEnumerator LoadMainScene() {
		
		moveIn();
		unibill.GetComponent<Purchaser>().tekoop = false;
		// Waits for the returned fade time plus 0.2 seconds so the fade completes before Scene1
		// loads.
		float fadeTime = camm.GetComponent<cameraScript>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime + 0.2f);
		
		Application.LoadLevel("Scene1");
	}

	/// <summary>
	/// Counts the PlayerPrefs entries equal to 1 across three prefixes and indices 0–29, giving 0
	/// to 90. Missing keys read as 0.
	/// </summary>
	int amountUnlocked() {

		int localscore = 0;

		for ( int g = 0; g < 30; g++) {

			if( PlayerPrefs.GetInt("carLock" + g.ToString("F0")) == 1)
				localscore++;
			if( PlayerPrefs.GetInt("2carLock" + g.ToString("F0")) == 1)
				localscore++;
			if( PlayerPrefs.GetInt("3carLock" + g.ToString("F0")) == 1)
				localscore++;

		}

		return localscore;
	}

	void OnGUI () {


		// While the boxes move, the buttons and labels are hidden.
		if( !moveGui){

			if(controller.GetComponent<carSelector>().collection == 0)
			{
			
			if( key) {
					// Anchors the play button in the bottom-right corner: X/7 wide, X/14 high, and
					// inset Y/50 from the right and bottom edges.
					if (GUI.Button (new Rect(X - X/7 - Y/50, Y - X/14 - Y/50, X/7, X/14), string.Empty, stylePlay)) {
				
					
					btnSound.GetComponent<AudioSource>().Play();
					PlayerPrefs.SetInt ("car", selectedCar);
					PlayerPrefs.SetInt ("collection", 0);
				
					StartCoroutine(LoadMainScene());
				}
					// Runs on every OnGUI event while key is set, not only on a click.
					unibill.gameObject.GetComponent<Purchaser>().tekoop=false;

			} else {
				unibill.gameObject.GetComponent<Purchaser>().tekoop=true;
			}


			} 
			
			else if( controller.GetComponent<carSelector>().collection == 1)
			{
			
			if( key) {
					if (GUI.Button (new Rect(X - X/7 - Y/50, Y - X/14 - Y/50, X/7, X/14), string.Empty, stylePlay)) {
				
					
					btnSound.GetComponent<AudioSource>().Play();
					PlayerPrefs.SetInt ("car", selectedCar);
					PlayerPrefs.SetInt ("collection", 1);
				
					StartCoroutine(LoadMainScene());
				}
					unibill.gameObject.GetComponent<Purchaser>().tekoop=false;


			} else {
			
				unibill.gameObject.GetComponent<Purchaser>().tekoop=true;

			}
			
			} 
			
			else if( controller.GetComponent<carSelector>().collection == 2)
			{
			
			if( key) {
					if (GUI.Button (new Rect(X - X/7 - Y/50, Y - X/14 - Y/50, X/7, X/14), string.Empty, stylePlay)) {
				
					btnSound.GetComponent<AudioSource>().Play();
					PlayerPrefs.SetInt ("car", selectedCar);
					PlayerPrefs.SetInt ("collection", 2);
				
					StartCoroutine(LoadMainScene());
				}
					unibill.gameObject.GetComponent<Purchaser>().tekoop=false;

			} else {
				unibill.gameObject.GetComponent<Purchaser>().tekoop=true;
			}

			}

			
			GUI.Box( new Rect( X/20, Y/15, X / 10,X/20), "" + carname, styleName);
			GUI.Box( new Rect( X - X/20 - X/10, Y/15 - Y/120, X / 10,X/20), "" + description, styleName3);
			GUI.Box( new Rect( X/20, Y/8, X / 10,X/20), "" + rarity, styleName2);

			// The count is computed once in Start, so it does not change during the scene.
			GUI.Box( new Rect( X/20, Y - Y/50 - X/20, X / 10,X/20), ""  + unlockedAmount + "*90" , styleName2);

		}
		

		// Drawn whether or not moveGui is set.
		GUI.Box( new Rect( X/2 - Y / 6  + target, Y/3 - Y/13, Y / 3, Y / 12), "" , styleText1);
		GUI.Box( new Rect( X/2 - Y / 8  - target, Y/3, Y / 4, Y / 12), "" , styleText2);

	}

}
