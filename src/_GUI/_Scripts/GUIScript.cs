/*
 * Runs the in-game HUD, game-over screen, free-gift and reward flow of a Unity scene, drawing most
 * of it with immediate-mode OnGUI and mirroring money and score into two uGUI Text objects. Start
 * links this object to tagged scene objects, reads saved state from PlayerPrefs and sizes fonts to
 * the screen; initialize then starts the intro count-up. Update eases shared float fields (target,
 * moveFloat1–4, scaler), and OnGUI multiplies them into its rectangles to slide panels in and out.
 * gameOver saves the best score and starts showGameOverGui once, which then sets the panel flags
 * that guiMover reacts to in a timed order. Coins go straight into the PlayerPrefs "money" key,
 * while the money field is animated toward it separately for display.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;
using UnityEngine.Advertisements;

public class GUIScript : MonoBehaviour {

	/// <summary>
	/// Set true in Start when PlayerPrefs "canCollectPi" is 1; OnGUI shows the leaderboard button
	/// only while it is true.
	/// </summary>
	public bool allowCollectionPI;
	public Texture2D redLight;
	public Texture2D blueLight;
	/// <summary>
	/// Toggle state for the four light loops; indexes 0 to 3 are read, so the array needs at least
	/// four entries.
	/// </summary>
	public bool[] lightBool;
	/// <summary>
	/// True while the uGUI star row is blinking; stopBlinking clears it 2.5 s after a blink cycle
	/// starts.
	/// </summary>
	bool starsBlinking = false;
	/// <summary>
	/// Star objects that positionStars activates in order; the parent of stars[0] is the object
	/// that is blinked and re-centred.
	/// </summary>
	public GameObject [] stars;
	public int starsAmount = 0;
	/// <summary>
	/// Upper limit for starsAmount in addStar.
	/// </summary>
	public int maxPossibleStars = 7;
	public AudioSource gameMusic;
	private bool canAddStar = true;
	public Texture2D earnBlue;
	public Texture2D earnOrange;
	public Texture2D winBLue;
	public Texture2D winOrange;
	public Texture2D carBlue;
	public Texture2D carOrange;
	public Texture2D blueEmpty;
	public Texture2D orangeEmpty;
	public GUIStyle pauseBtn;
	/// <summary>
	/// Flipped by togglePause; while true, OnGUI draws the grey overlay and the resume button.
	/// </summary>
	private bool pause = false;
	public string leaderboardid;


	/// <summary>
	/// Calls addSter five times, 20 seconds apart, so the last star arrives 100 s of scaled time
	/// after the start; each call raises aantalSterren by one.
	/// </summary>
	IEnumerator addStarByTime(){
		yield return new WaitForSeconds (20);
		addSter ();
		yield return new WaitForSeconds (20);
		addSter ();
		yield return new WaitForSeconds (20);
		addSter ();
		yield return new WaitForSeconds (20);
		addSter ();
		yield return new WaitForSeconds (20);
		addSter ();
	}

	/// <summary>
	/// Time.timeScale is global and outlives a scene load, so it is reset to 1 here after the slow
	/// motion or pause of the previous round. getPrefs runs before initialize so that saved money
	/// and settings are in place before the count-up coroutine reads money.
	/// </summary>
	private void Start(){
		Debug.Log ("startGUI");
		// The purchaser object is optional here; when found, it receives the panels it uses to
		// show loading and purchase text in this scene.
		unibill = GameObject.FindGameObjectWithTag("unibill");
		if (unibill != null) {
			unibill.GetComponent<Purchaser> ().isGameScene = true;
			unibill.GetComponent<Purchaser> ().loadingPanel = loadingPanel;
			unibill.GetComponent<Purchaser> ().purchasePanel = textPanel;
			unibill.GetComponent<Purchaser> ().purchaseText = textObj;
			unibill.GetComponent<Purchaser> ().gameGUI = gameObject;
		}
		// Gives the tagged ad object a reference back to this GUI object.
		adcolonyObj = GameObject.FindGameObjectWithTag ("adcolonyObj");
		adcolonyObj.GetComponent<adcolonyAds> ().GUIObject = gameObject;
		// Each light loop reschedules itself with Invoke at its own period (0.5, 0.4, 0.45 and
		// 0.35 s), so the four sets drift out of step.
		animZwaailichtSet1 ();
		animZwaailichtSet2 ();
		animZwaailichtSet3 ();
		animZwaailichtSet4 ();
		Debug.Log ("can show promo?");
		// The "canShowPromo" key is set to 1 here, so this branch runs at most once across
		// sessions; it clears hideGui and deactivates promoGUI.
		if (PlayerPrefs.GetInt ("canShowPromo") == 0&&showPromoGUI) {
			Debug.LogError ("Studio-show promo");
			hideGui = false;
			PlayerPrefs.SetInt ("canShowPromo", 1);
			promoGUI.SetActive (false);
		}
		if (PlayerPrefs.GetInt ("canCollectPi") == 1) {
			allowCollectionPI = true;
		}
		// admob is assigned only when a tagged object exists; otherwise it keeps its Inspector
		// value.
		if (GameObject.FindGameObjectWithTag ("admob")) {
			admob = GameObject.FindGameObjectWithTag ("admob").transform;
		}

		getPrefs ();
		initialize ();
		Time.timeScale = 1;
		changeCarSelColor ();
		// Leaderboard sign-in is attempted only when the "canCollectPi" flag is 1.
		if (PlayerPrefs.GetInt ("canCollectPi") == 1) {
			authenticatePlayerForLeaderboards();
		}

	}
	public void sceduleNotification(float timeInMinutes){
	}

	/// <summary>
	/// Signs in through Unity's Social API; the callback only logs the result, and nothing else
	/// waits on it.
	/// </summary>
	private void authenticatePlayerForLeaderboards()
	{
		Social.localUser.Authenticate ((bool success) => {
		if (success) {
			UnityEngine.Debug.Log ("Authentication successful");
			UnityEngine.Debug.Log ("Username: " + Social.localUser.userName + 
			"\nUser ID: " + Social.localUser.id + 
			"\nIsUnderage: " + Social.localUser.underage); 
		}
		else
		UnityEngine.Debug.Log ("Authentication failed");
	});
	}

	/// <summary>
	/// Dismisses the promo the same way closePromoLink does, then opens the store page in the
	/// browser.
	/// </summary>
	public void openPromoLink(){
		promoGUI.SetActive (false);
		hideGui = false;
		PlayerPrefs.SetInt ("canShowPromo", 1);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.promo");
	}
	public void closePromoLink(){
		promoGUI.SetActive (false);
		hideGui = false;
		PlayerPrefs.SetInt ("canShowPromo", 1);
	}
	/// <summary>
	/// Reached through HandleRewardedVideo. It grants 20 coins through the count-up coroutine and
	/// restores volume only when sound is on, undoing the mute from OnVideoStarted.
	/// </summary>
	public void giveReward(){
		Debug.Log ("Video is klaar");
		StartCoroutine (addRewardCoins ( 20));
		if (sound) {
			AudioListener.volume = 1;
		}
	}

	/// <summary>
	/// Makes the gift available at once and restarts the timer by saving the current time as a
	/// DateTime.ToBinary string in "sysString", the format setupNotififations parses back.
	/// </summary>
	private void setupInvoked(){
		sceduleNotification (360.0f);
		freeGift = true;
		PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
		PlayerPrefs.SetInt ("firstPlay3", 1);
	}

	/// <summary>
	/// Derives the free-gift countdown from the time saved in "sysString". Example: 2 h 25 min
	/// elapsed gives TotalHours 2.41, so timeleftHour = 4 - 2 = 2, and Minutes 25, so
	/// timeleftMinute = 60 - 26 = 34. Because Minutes is 0 to 59, timeleftMinute stays between 0
	/// and 59, so freeGift is set only once timeleftHour goes negative, which means after 5 whole
	/// hours (5 h 10 min gives 4 - 5 = -1).
	/// </summary>
	private void setupNotififations(){
		// On the very first run a timestamp is stored before it is read below, so Convert.ToInt64
		// always has a saved value at that point.
		if (PlayerPrefs.GetInt("firstPlay") == 0) {
			PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
			PlayerPrefs.SetInt ("firstPlay", 1);
		}
		currentDate = System.DateTime.Now; //get current time
		if (PlayerPrefs.GetInt ("firstPlay") == 1) {
			long temp = Convert.ToInt64(PlayerPrefs.GetString("sysString"));
			DateTime oldDate = DateTime.FromBinary(temp);
			print ("oldDate: " + oldDate);

			TimeSpan difference = currentDate.Subtract(oldDate);
			print ("Difference: " + difference);
			timeleftHour = 4 - (int)difference.TotalHours;
			timeleftMinute = 60 - (difference.Minutes + 1);
			if (timeleftHour <= 0 && timeleftMinute < 0 ||timeleftHour < 0 ) {
				freeGift = true;
			}
			// Pads to two digits for the "h#mm" label, e.g. 7 becomes "07".
			if (timeleftMinute < 10) {
				timeleftMin = "0" + timeleftMinute.ToString ("F0");
			} else {
				timeleftMin = timeleftMinute.ToString ("F0");
			}
		}
	}

	/// <summary>
	/// On the first launch it seeds 100 coins and unlocks car 0. It then loads the best score, and
	/// the mute and battery flags, swapping each button style to the orange texture that marks that
	/// setting as active.
	/// </summary>
	private void getPrefs(){
		if (PlayerPrefs.GetInt ("firstGame") == 0) {
			PlayerPrefs.SetInt ("firstGame", 1);
			PlayerPrefs.SetInt ("money", 100);
			PlayerPrefs.SetInt ("carLock0", 1);
		}
		bestScore = PlayerPrefs.GetInt ("bestScore");
		if (PlayerPrefs.GetInt ("mute") == 0) {
			sound = true;
		} else {
			sound = false;
			styleMute.normal.background = orangeEmpty;
		}
		// Only the flag and the button texture are restored here; the quality level itself is
		// changed only in toggleBattery.
		if (PlayerPrefs.GetInt ("battery") == 1) {
			battery = true;
			styleGraphics.normal.background = orangeEmpty;
		}
	}

	private void resetPrefs(){
		PlayerPrefs.SetInt ("money", 10);
	}

	public Texture2D stopBtnTex;
	public Texture2D recordBtnTex;
	public Texture2D faceOnTex;
	public Texture2D faceOffTex;
	public GUIStyle everPlayBtn;
	public GUIStyle recordBtn;
	public GUIStyle shareBtn;
	public GUIStyle videosBtn;
	public GUIStyle faceCamBtn;
	public bool everPlayMenu = false;
	public bool canShowEveryPlay;
	public GUIStyle everPlayText;

	bool faceCamPermissionGranted = false;
	bool startFaceCamWhenPermissionGranted  = false;

	/////////////STYLES
	public GUIStyle styleCar;
	public GUIStyle stylePlay;
	public GUIStyle styleEmpty;
	public GUIStyle styleSettings;
	public GUIStyle styleLeaderboard;
	public GUIStyle styleEarn;
	public GUIStyle styleWin;
	public GUIStyle styleKado;
	public GUIStyle styleRecord;
	public GUIStyle styleText1;
	public GUIStyle styleText2;
	public GUIStyle styleSter;
	public GUIStyle[] styleSterAnim;
	public GUIStyle styleMoneyText;
	public GUIStyle styleMoneyText2;
	public GUIStyle styleMoney;
	public GUIStyle styleGameOverText;
	public GUIStyle styleScore;
	public GUIStyle styleStroke;
	public GUIStyle styleStroke2;
	public GUIStyle styleStroke3;
	public GUIStyle styleGameOverTextStroke;
	public GUIStyle btnR;
	public GUIStyle BtnL;
	public GUIStyle transGrey;
	public GUIStyle styleReturn;
	public GUIStyle settingsText;
	public GUIStyle policyText;
	public GUIStyle styleMute;
	public GUIStyle styleGraphics;
	public bool sound;
	public bool battery;
	public GUIStyle guiColor1;
	public GUIStyle guiColor1b;
	public GUIStyle guiColor2;

	///////VALUES
	public int aantalSterren;
	/// <summary>
	/// Remaining visibility toggles for flashSterren; addSter sets it to 8.
	/// </summary>
	public int aantalFlashes;
	public int money;
	public int score;
	public GameObject mainCanvas;
	/// <summary>
	/// Last values written to the Text objects, so Update rewrites a label only when the value has
	/// changed.
	/// </summary>
	private int oldMoney;
	private int oldScore;
	bool canShowVungle;
	bool canShowAdcolony;
	bool canShowUnityAds;
	/// <summary>
	/// Time.time of the last score tick; 0 means the round has not started, and moveOut sets it.
	/// </summary>
	float scoreCounter;
	public bool newBest;
	private int bestScore;
	public Transform audioLuisteraar;
	public bool colorBool;
	public bool carSelBool;
	public bool settings;
	public bool GameOver;
	public bool gameOverGui1;
	public bool gameOverGui2;
	public bool gameOverGui3;
	public bool gameOverGui4;
	public bool showTextGameOver;
	public bool hideSterren;
	public GameObject mainCam;
	public int coinsEarned;
	public bool showEarned;
	float scaler;
	public bool loading;

	/// <summary>
	/// Chooses the free-gift panel in OnGUI; setupNotififations and setupInvoked set it, and
	/// showGift clears it.
	/// </summary>
	public bool freeGift;
	bool moveGui;
	public bool start;
	/// <summary>
	/// Horizontal offset of the two title boxes in OnGUI; moveIn starts it at -X and eases it to 0,
	/// and moveOut eases it toward X.
	/// </summary>
	float target;
	public Transform camm;
	public GameObject btnSound, slideInSound,wastedSound,hooraySound,addMoneySound,drumRollSound;
	public Transform admob;
	/// <summary>
	/// Screen size captured once in initialize; every OnGUI rectangle and font size is derived from
	/// these two values.
	/// </summary>
	private int X, Y;
	int timeleftHour;
	int timeleftMinute;
	string  timeleftMin;

	public bool hideGui;
	public GameObject kado;
	GameObject present;
	/// <summary>
	/// While true, Update eases the present's scale toward targetVariable and shakeKado keeps
	/// choosing new random targets.
	/// </summary>
	bool kadoMove;
	int winAmount;
	bool showWinAmount;

	public GUIStyle styleWinStroke;
	public GUIStyle styleWinText;
	private DateTime currentDate;
	private DateTime oldDate;
	public GameObject promoGUI;
	public bool showPromoGUI = true;

	public GameObject unibill;
	public GameObject loadingPanel;
	public GameObject textPanel;
	public GameObject textObj;

	public bool restoring;
	public bool specialOffer = false;
	public string specialOfferPrice;
	public RenderTexture specialOfferCameraTex;

	public GameObject specialOfferCamera;
	public int legendID;
	public GameObject adcolonyObj;

	public GameObject vungleObj;
	private string placementID;

	public GameObject scoreObj;
	public GameObject moneyObj;
	public GameObject zwaaiObj;
	/// <summary>
	/// Font sizes follow the screen through integer division: with Y = 1080, money and score text
	/// get 1080/15 = 72 px and the win amount gets 1080/8 = 135 px, while the game-over text scales
	/// with the width instead. For moveFloat1 to 3, a value of 1 means that panel is pushed
	/// off-screen and 0 means it is in place. moveFloat4 scales the panel buttons, so starting it
	/// at 0 keeps them at zero size until guiMover grows them.
	/// </summary>
	private void initialize(){
		Debug.Log ("initialising");
		Resources.UnloadUnusedAssets ();
		Debug.Log ("unloaded resources");
		moveFloat1 = 1;
		moveFloat2 = 1;
		moveFloat3 = 1;
		moveFloat4 = 0;
		X = Screen.width;
		Y = Screen.height;
		styleMoneyText.fontSize = Y / 15;
		styleMoneyText2.fontSize = Y / 15;
		styleStroke.fontSize = Y / 15;
		styleStroke2.fontSize = Y / 15;
		styleStroke3.fontSize = Y / 15;
		styleScore.fontSize = Y / 15;
		styleGameOverText.fontSize = X / 15;
		styleGameOverTextStroke.fontSize = X / 15;
		settingsText.fontSize = Y / 20;
		styleEmpty.fontSize = Y/20;
		policyText.fontSize = Y / 40;
		everPlayText.fontSize = Y / 30;
		styleWinStroke.fontSize = Y / 8;
		styleWinText.fontSize = Y / 8;
		guiColor1.fontSize = Y / 15;
		guiColor1b.fontSize = Y / 15;

		StartCoroutine (getValues ());
		btnSound = GameObject.FindGameObjectWithTag ("btnSound");
		slideInSound = GameObject.FindGameObjectWithTag ("slideInSound");
		wastedSound = GameObject.FindGameObjectWithTag ("wastedSound");
		hooraySound = GameObject.FindGameObjectWithTag ("openSound");
		addMoneySound = GameObject.FindGameObjectWithTag ("addMoneySound");
		drumRollSound = GameObject.FindGameObjectWithTag ("drumRoll");
		// With the flag set, Unity Ads is initialised with one game id string. Otherwise it is
		// initialised with another, after GDPR metadata with consent false has been registered, so
		// that metadata is in place before Initialize.
		if (PlayerPrefs.GetInt ("canCollectPi") == 1) {
			if (Advertisement.isSupported) {
				Advertisement.Initialize ("UNITY_ADS_GAME_ID_CONSENT", false);
			} else {
				Debug.Log ("Platform not supported");
			}
		} else {
			MetaData gdprMetaData = new MetaData ("gdpr");
			gdprMetaData.Set ("consent", false);
			Advertisement.SetMetaData (gdprMetaData);
			if (Advertisement.isSupported) {
				Advertisement.Initialize ("UNITY_ADS_GAME_ID", false);
			} else {
				Debug.Log ("Platform not supported");
			}
		}
		Debug.Log ("initialising complete");
	}


	void preLoadApplovin(){
		AppLovin.PreloadInterstitial (null);
	}
	/// <summary>
	/// Intro count: score runs from 10 down to 0 at 0.01 s per step, then money rises in ten steps
	/// of stored/10, one every 0.2 s. The last line snaps to the exact stored value, so the
	/// remainder lost to integer division still shows: 257 stored gives ten steps of 25 (250), then
	/// 257.
	/// </summary>
	IEnumerator getValues(){
		int temp = PlayerPrefs.GetInt ("money");
		for(int i = 10; i >= 0;i--){
			score = i;
			yield return new WaitForSeconds (0.01f);
		}
		for(int i = 0; i < 10;i++){

			money = money+ temp / 10;
			yield return new WaitForSeconds (0.2f);
		}
		money = PlayerPrefs.GetInt ("money");
	}
	/// <summary>
	/// Uses scaled deltaTime throughout, so every easing here slows during slow motion and stops
	/// while paused.
	/// </summary>
	void Update(){
		if (money != oldMoney) {
			oldMoney = money;
			moneyObj.GetComponent<Text> ().text = money.ToString ();
		}
		if (score != oldScore) {
			oldScore = score;
			scoreObj.GetComponent<Text> ().text = score.ToString ();
		}
		if (kadoMove) {
			targetKado = Mathf.Lerp (targetKado, targetVariable, Time.deltaTime * 10);
			present.transform.localScale = new Vector3 (targetKado, targetKado, targetKado);
		}

		// Adds one point per second of scaled time once moveOut has set scoreCounter, and stops
		// when GameOver becomes true.
		if (scoreCounter > 0 && Time.time - scoreCounter > 1 &&!GameOver) {
			scoreCounter = Time.time;
			addScore (1);
		}

		// moveGui stays true for only 3 s after moveIn or moveOut, when moveFalse clears it, so
		// target freezes wherever it has reached by then.
		if (moveGui) {
			if (moveDir == "in") {
				target = Mathf.Lerp(target, 0, Time.deltaTime * 7);
			}
			if (moveDir == "out") {
				target = Mathf.Lerp(target, X, Time.deltaTime * 2);
			}

		}
		if (GameOver) {
			scaler = Mathf.Lerp (scaler, scaleTarget, Time.deltaTime * 20);
		}

			guiMover ();
	}
	public float scaleTarget = 10;
	/// <summary>
	/// Any amount other than 5 counts as 1, so a pickup adds either 1 or 5 coins, both to the
	/// displayed field and to the stored total.
	/// </summary>
	public void addMunt(int aantal){
		if (aantal != 5) {
			aantal = 1;
		}
		money = money + aantal;
		PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + aantal);
	}

	/// <summary>
	/// Each star raises the threshold for the next: with 1 star, reaching 30 gives the second, then
	/// 80, 150, 250 and 400. Example: at 2 stars, score 79→80 calls addSter, aantalSterren becomes
	/// 3 and the next check waits for 150. With 0 or more than 5 stars, nothing is added here.
	/// </summary>
	public void addScore(int amount){
		if (!GameOver) {
			score = score + amount;
			if (aantalSterren == 1) {
				if (score >= 30) {
					addSter ();
				}
			} else if (aantalSterren == 2) {
				if (score >= 80) {
					addSter ();
				}
			} else if (aantalSterren == 3) {
				if (score >= 150) {
					addSter ();
				}
			} else if (aantalSterren == 4) {
				if (score >= 250) {
					addSter ();
				}
			} else if (aantalSterren == 5) {
				if (score >= 400) {
					addSter ();
				}
			} 
		}
	}
	/// <summary>
	/// Lowers the volume by one fifth per second of scaled time, about 5 s at normal speed; at a
	/// timeScale of 0.2 the same fade lasts about 25 s of real time.
	/// </summary>
	IEnumerator fadeMusic(){
		while (gameMusic.volume > 0) {
			gameMusic.volume = gameMusic.volume - Time.deltaTime / 5;
			yield return new WaitForEndOfFrame ();
		}
	}

	public string gameOverText = "busted";
	/// <summary>
	/// canshowGameOverGui lets the game-over sequence start only once per scene load. A repeated
	/// call still replaces the text, starts another music fade and recomputes the gift timer.
	/// </summary>
	public void gameOver(string text){
		Debug.LogError ("Studio-GuiScript-GameOver");
		StartCoroutine (fadeMusic ());
		setupNotififations ();
		showTextGameOver = true;
		if (score > bestScore) {
			newBest = true;
			bestScore = score;
			PlayerPrefs.SetInt ("bestScore", score);
			// Reports to the leaderboard only when the score is a new best and the "canCollectPi"
			// flag is 1.
			if (PlayerPrefs.GetInt ("canCollectPi") == 1) {
				Social.Active.ReportScore (score, "LEADERBOARD_ID", (bool success) => {
					Debug.Log (success ? "Reported score successfully" : "Failed to report score");
				});
			}
		}
		mainCam.GetComponent <cameraScript> ().targetSize = 5;
		mainCam.GetComponent <cameraScript> ().zoomSpeed = 1.2f;
		gameOverText = text;
		GameOver = true;
		mainCam.GetComponent<CC_Vintage> ().enabled = true;
		if (canshowGameOverGui) {
			StartCoroutine (showGameOverGui ());
			canshowGameOverGui = false;
		}
	}

	/// <summary>
	/// Steps timeScale down by 0.02 every 0.05 s of scaled time, stopping at 0.2 or as soon as the
	/// game-over text is hidden.
	/// </summary>
	IEnumerator makeSlowMotion(){
		while (Time.timeScale > 0.2f && showTextGameOver) {
			Time.timeScale = Time.timeScale - 0.02f;
			yield return new WaitForSeconds (0.05f);
		}
	}

	private bool showSterren = true;
	private float moveFloat1 = 1f;
	private float moveFloat2 = 1f;
	private float moveFloat3 = 1f;
	private float moveFloat4 = 1f;
	/// <summary>
	/// Runs every frame from Update. Each gameOverGui flag, once set by showGameOverGui, starts one
	/// easing: the top panel slides in (moveFloat2 → 0) while the game-over text slides away again
	/// (moveFloat1 → 1), then the lower panel and bottom buttons (moveFloat3 → 0), then the buttons
	/// grow (moveFloat4 → 1).
	/// </summary>
	private void guiMover(){
		if (gameOverGui1) {
			moveFloat2 = Mathf.Lerp (moveFloat2, 0, Time.deltaTime * 5);
			moveFloat1 = Mathf.Lerp (moveFloat1, 1, Time.deltaTime * 3);
		}
		if (gameOverGui2) {
			moveFloat3 = Mathf.Lerp (moveFloat3, 0, Time.deltaTime * 5);
		}
		if (gameOverGui4) {
			moveFloat4 = Mathf.Lerp (moveFloat4, 1, Time.deltaTime * 10);

		}
	}

	/// <summary>
	/// Setting moveFloat1 to 0 puts the game-over text on-screen at once, before guiMover later
	/// eases it away.
	/// </summary>
	private void showGameOverText(){
		Debug.Log ("show game over text void");
		wastedSound.GetComponent<AudioSource> ().Play ();
		Debug.Log ("played wasted sound");
		moveFloat1 = 0;
		showTextGameOver = true;
		Time.timeScale = 0.2f;
		StartCoroutine (makeSlowMotion ());
		changeTextColor ();
	}
	/// <summary>
	/// Swaps the car button texture every 0.4 s; once start is true it stops rescheduling itself,
	/// so the blinking ends when the round begins.
	/// </summary>
	private void changeCarSelColor(){
		carSelBool = !carSelBool;
		if (carSelBool) {
			styleCar.normal.background = carBlue;
		} else {
			styleCar.normal.background = carOrange;
		}
		if (!start) {
			Invoke ("changeCarSelColor", .4f);
		}
	}
	/// <summary>
	/// Started from showGameOverText and reschedules itself every 0.4 s for the rest of the scene,
	/// alternating the text colour and the earn/win button textures.
	/// </summary>
	private void changeTextColor(){
		colorBool = !colorBool;
		if (colorBool) {
			guiColor1.normal.textColor = Color.black;
			styleEarn.normal.background = earnOrange;
			styleWin.normal.background = winOrange;

		} else {
			guiColor1.normal.textColor =Color.yellow;
			styleEarn.normal.background = earnBlue;
			styleWin.normal.background = winBLue;
		}
		Invoke ("changeTextColor", .4f);
	}
	/// <summary>
	/// Maps 0–8 onto three key prefixes and cars 27–29: legendNumber / 3 selects the prefix ("",
	/// "2", "3") and legendNumber % 3 selects the car, so 4 reads "2carLock28". A number outside
	/// 0–8 logs a message and returns false.
	/// </summary>
	private bool legendAlreadyUnlocked(int legendNumber){
		bool isUnlocked = false;
		switch (legendNumber) {
		case 0:
			if (PlayerPrefs.GetInt ("carLock27") == 1) {
				isUnlocked = true;
			}
			break;
		case 1:
			if (PlayerPrefs.GetInt ("carLock28") == 1) {
				isUnlocked = true;
			}
			break;
		case 2:
			if (PlayerPrefs.GetInt ("carLock29") == 1) {
				isUnlocked = true;
			}
			break;
		case 3:
			if (PlayerPrefs.GetInt ("2carLock27") == 1) {
				isUnlocked = true;
			}
			break;
		case 4:
			if (PlayerPrefs.GetInt ("2carLock28") == 1) {
				isUnlocked = true;
			}
			break;
		case 5:
			if (PlayerPrefs.GetInt ("2carLock29") == 1) {
				isUnlocked = true;
			}
			break;
		case 6:
			if (PlayerPrefs.GetInt ("3carLock27") == 1) {
				isUnlocked = true;
			}
			break;
		case 7:
			if (PlayerPrefs.GetInt ("3carLock28") == 1) {
				isUnlocked = true;
			}
			break;
		case 8:
			if (PlayerPrefs.GetInt ("3carLock29") == 1) {
				isUnlocked = true;
			}
			break;
		default:
			Debug.Log ("something is wrong here");
			break;
		}
		return isUnlocked;
	}
	/// <summary>
	/// Returns true if any of the same nine keys is still 0, meaning at least one of those cars is
	/// locked.
	/// </summary>
	private bool checkIfLegendAvailable(){
		bool isAvailable = false;

		for (int i = 27; i < 30;i++) {
			if (PlayerPrefs.GetInt ("carLock" + i) == 0) {
				isAvailable = true;
			}
			if (PlayerPrefs.GetInt ("2carLock" + i) == 0) {
				isAvailable = true;
			}
			if (PlayerPrefs.GetInt ("3carLock" + i) == 0) {
				isAvailable = true;
			}
		}
		return isAvailable;
	}
	/// <summary>
	/// Random.Range with int arguments excludes the maximum, so draws are 0–8; a number already in
	/// the list causes another draw.
	/// </summary>
	private int pickLegendNumber(List<int> notAvailable){
		int tempNumber = UnityEngine.Random.Range (0, 9);
		for (int i = 0; i < notAvailable.Count; i++) {
			if (notAvailable [i] == tempNumber) {
				return pickLegendNumber(notAvailable);
			}
		}
		return tempNumber;
	}
	/// <summary>
	/// Each draw is added to notAvailable, so it is never tried twice. Only the first call checks
	/// that any car is still locked; if none is, it turns specialOffer off and returns 100.
	/// Otherwise it keeps drawing until it finds a locked car: if only index 5 is locked, every
	/// unlocked index drawn is added to the list until 5 comes up.
	/// </summary>
	private int pickLegendToPurchase(bool needToCheck,List<int> notAvailable){
	
		int legendaryNumber = pickLegendNumber (notAvailable);
		notAvailable.Add (legendaryNumber);
		if (needToCheck) {
			if (!checkIfLegendAvailable ()) {
				specialOffer = false;
				Debug.Log ("all legendaries unlocked");
				return 100;
			} else if (legendAlreadyUnlocked (legendaryNumber)) {
				return pickLegendToPurchase (false, notAvailable);
			}
		} else {
			if (legendAlreadyUnlocked (legendaryNumber)) {
				return pickLegendToPurchase (false, notAvailable);
			}
		}
		return legendaryNumber;
	}
	bool canshowGameOverGui = true;
	/// <summary>
	/// A roll of 0–14 out of 0–99 gives a 15% chance of a special offer. The waits use scaled time,
	/// so the 0.8 s wait after slow motion starts at timeScale 0.2 lasts about 4 s of real time,
	/// until timeScale is set back to 1. The panel flags are then set 0.15, 0.2 and 0.3 s apart, so
	/// each slide starts after the one before.
	/// </summary>
	private IEnumerator showGameOverGui(){
		if (UnityEngine.Random.Range (0, 100) < 15) {
			specialOffer = true;
			List<int> notAvailable = new List<int> ();
			legendID = pickLegendToPurchase (true, notAvailable);
		}
		Debug.Log ("routine showgameover started");
		yield return new WaitForSeconds (.6f);
		showGameOverText ();
		yield return new WaitForSeconds (.8f);
		mainCanvas.GetComponent<Animator>().SetTrigger("gameOverGui");
		// The score label is moved to the top centre for the game-over layout.
		scoreObj.GetComponent<RectTransform>().anchorMin = new Vector2(.5f, 1);
		scoreObj.GetComponent<RectTransform>().anchorMax = new Vector2 (.5f, 1);
		scoreObj.GetComponent<RectTransform> ().pivot = new Vector2 (.5f, .5f);
		scoreObj.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		gameOverGui1 = true;
		showTextGameOver = false; 
		Time.timeScale = 1;
		hideSterren = true;
		yield return new WaitForSeconds (.05f);
			// The "ads" counter stops at 2: stored values 0 and 1 only increment it, so the first
			// two game-overs show no interstitial and every later one does.
			if (PlayerPrefs.GetInt ("ads") > 1) {
				GalriTraUtils.THIS.ShowAdsInterstitial ();
			} else {
				PlayerPrefs.SetInt ("ads", PlayerPrefs.GetInt ("ads") + 1);
			}
		if (specialOffer) {
			// The offer price is read from index 27 of the purchaser's price list, and the offer
			// camera renders the chosen car into specialOfferCameraTex for OnGUI to draw.
			specialOfferPrice = unibill.GetComponent<Purchaser> ().collection1Price [27];
			specialOfferCamera.SetActive (true);
			specialOfferCamera.GetComponent<specialOfferCameraScript> ().setLegend (legendID);
		}
		slideInSound.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (.15f);
		gameOverGui2 = true;
		slideInSound.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (.2f);
		gameOverGui3 = true;
		yield return new WaitForSeconds (.3f);
		gameOverGui4 = true;
	}

	public void addSter(){
		aantalSterren++;
		aantalFlashes = 8;
		flashSterren ();
	}
	/// <summary>
	/// Eight toggles, 0.3 s apart, make four off/on cycles over about 2.4 s; an even count leaves
	/// showSterren as it was before the flashing.
	/// </summary>
	private void flashSterren(){
		if (aantalFlashes > 0) {
			Invoke ("flashSterren", .3f);
			showSterren = !showSterren;
			aantalFlashes--;
		}
	}

	private string moveDir = "out";
	/// <summary>
	/// Starts the title boxes one screen width to the left and eases them to 0 at rate 7.
	/// </summary>
	private void moveIn(){
		moveDir = "in";
		moveGui = true;
		Invoke ("moveFalse",3);
		target = -X;
	}
	/// <summary>
	/// Sets start, which stops the car colour loop and hides the start-screen buttons, and sets
	/// scoreCounter, which starts the per-second score tick.
	/// </summary>
	public void moveOut(){
		scoreCounter = Time.time;
		start = true;
		moveDir = "out";
		moveGui = true;
		Invoke ("moveFalse",3);
	}
	private void moveFalse(){
		moveGui = false;
	}
	/// <summary>
	/// Volume stays muted until giveReward restores it.
	/// </summary>
	public void OnVideoStarted(){
		Debug.Log ("speel video af");
		AudioListener.volume = 0;
	}

	/// <summary>
	/// Current present scale, eased in Update toward targetVariable.
	/// </summary>
	private float targetKado = 4.2f;
	private float targetVariable = 4.2f;

	/// <summary>
	/// Shows a Unity Ads video for the given placement; the outcome arrives in HandleShowResult.
	/// </summary>
	public void ShowRewardedAd() {

		var options = new ShowOptions { resultCallback = HandleShowResult };

		string myPlacementId = "rewardedVideoZone";  // default - substitute with any valid placement ID

		if (string.IsNullOrEmpty(myPlacementId))
		{
			myPlacementId = null;
		}

		Advertisement.Show(myPlacementId, options);

	}

	/// <summary>
	/// A finished video pays 20 coins and a skipped one 10; a failed one only logs.
	/// </summary>
	public void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished) {
			StartCoroutine (addRewardCoins (20));
		} else if (result == ShowResult.Skipped) {
			StartCoroutine (addRewardCoins (10));
		} else if (result == ShowResult.Failed) {
			Debug.Log ("video unityads failed");
		}
	}




	/// <summary>
	/// Saves the whole reward at once, then counts the displayed money up one coin per tick over
	/// about 2 s of scaled time: 20 coins means 0.1 s per coin, each with a sound. With 0 coins the
	/// loop body, and its division, never runs.
	/// </summary>
	private IEnumerator addRewardCoins(int aantal){
		
		showEarned = true;
		coinsEarned = aantal;
		PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + aantal);
				for (int i = 0; i < aantal; i++) {
				money = money + 1;
						addMoneySound.GetComponent<AudioSource>().Play();
						yield return new WaitForSeconds (2f/aantal);
				}
		}
	/// <summary>
	/// Slides the title back in and sets loading, then waits for the camera fade returned by
	/// BeginFade plus 0.2 s before reloading the current scene.
	/// </summary>
	public IEnumerator RestartLevel()
	{
		moveIn ();
		GameOver = false;
		loading = true;
		float fadeTime = camm.GetComponent<cameraScript> ().BeginFade (1);
		yield return new WaitForSeconds (fadeTime+0.2f);
     	Application.LoadLevel (Application.loadedLevel);
	}

	/// <summary>
	/// Saves "mute" as 0 for sound on and 1 for muted, the values getPrefs reads at start.
	/// </summary>
	void toggleMute(){
		sound = !sound;
				if (sound) {
						AudioListener.volume = 1;
						styleMute.normal.background = blueEmpty;
						PlayerPrefs.SetInt ("mute", 0);
				} else {
						AudioListener.volume = 0;
						styleMute.normal.background = orangeEmpty;
						PlayerPrefs.SetInt ("mute", 1);
				}
	}
	/// <summary>
	/// The battery saver uses quality level 2 and normal mode level 1; the flag is saved as
	/// "battery".
	/// </summary>
	void toggleBattery(){
		battery = !battery;
		if (battery) {
			PlayerPrefs.SetInt ("battery", 1);
			QualitySettings.SetQualityLevel (2, true);
			styleGraphics.normal.background = orangeEmpty;
		} else {
			PlayerPrefs.SetInt ("battery", 0);
			QualitySettings.SetQualityLevel (1, true);
			styleGraphics.normal.background = blueEmpty;
		}
	}
	/// <summary>
	/// A timeScale of 0 also freezes every WaitForSeconds coroutine and deltaTime easing. On
	/// resume, volume is restored only if the saved mute flag is 0.
	/// </summary>
	public void togglePause(){
		pause = !pause;
		if (pause) {
			Time.timeScale = 0;
			AudioListener.volume = 0;
		} else {
			Time.timeScale = 1;
			if(PlayerPrefs.GetInt("mute") == 0)
			AudioListener.volume = 1;
		}
	}
	/// <summary>
	/// Every 0.02 s picks a random target scale of 2.9–3.6 for as long as kadoMove stays true,
	/// which makes the present jitter.
	/// </summary>
	void shakeKado(){
		if (kadoMove) {
			targetVariable = UnityEngine.Random.Range (2.9f, 3.6f);
			Invoke ("shakeKado", 0.02f);
		}
	}
	/// <summary>
	/// Spawns the present 10 units in front of the camera as its child, pops it, shakes it with a
	/// drum roll, then hides it and shows a random amount of 70–149 for 2 s. After that it restarts
	/// the gift timer by saving the current time and setting the countdown to 5:00, pays the coins,
	/// and clears freeGift so OnGUI switches panels.
	/// </summary>
	IEnumerator showGift(){
		
		hideGui = true;
		present = Instantiate (kado, mainCam.transform.position + mainCam.transform.forward * 10, Quaternion.identity);
		present.transform.parent = mainCam.transform;
		targetVariable = 4.2f;
		addMoneySound.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (0.7f);
		kadoMove = true;
		shakeKado ();
		yield return new WaitForSeconds (0.2f);
		drumRollSound.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (0.8f);
		kadoMove = false;
		present.GetComponent<Renderer> ().enabled = false;
		showWinAmount = true;
		int winAmountTemp = UnityEngine.Random.Range (70, 150);
		winAmount = winAmountTemp;
		yield return new WaitForSeconds (2);
		showWinAmount = false;
		hideGui = false;
		Destroy (present.gameObject);
		PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
		PlayerPrefs.SetInt ("timer", 0);
		timeleftHour = 5;
		timeleftMinute = 0;
		StartCoroutine (addRewardCoins (winAmountTemp));
		freeGift = false;
	}
	void onCachedAdAvailableEvent(){

		Debug.Log ("onCachedAdAvailableEvent");
	}



	/// <summary>
	/// OnGUI is called for rendering and handling GUI events.
	/// This function can be called multiple times per frame (one call per event).
	/// </summary>
	 void OnGUI(){
		/////////////////////GUI STARS ETCG
		if (!hideGui) {
			if (!showTextGameOver && !loading && !settings && start && !everPlayMenu && !restoring && GameOver) {
				styleScore.fontSize = (int)((Y / 15)+(Y / 15)-(Y / 15)*moveFloat3);
				styleStroke2.fontSize = (int)((Y / 15)+(Y / 15)-(Y / 15)*moveFloat3);
				styleScore.alignment = TextAnchor.UpperCenter;
				styleStroke2.alignment = TextAnchor.UpperCenter;
			}
	
			if (GameOver&&!settings&&!everPlayMenu&&!restoring) {
				// The text is drawn six times with ±X/150 offsets in the stroke style, then once
				// on top in the main style, which gives an outline; moveFloat1 * X pushes it up
				// off-screen.
				GUI.Box (new Rect (X / 2 - Y / 20 - X / 150, Y / 2 - Y / 10 - moveFloat1 * X, Y / 20, Y / 10), string.Empty + gameOverText, styleGameOverTextStroke);
				GUI.Box (new Rect (X / 2 - Y / 20 - X / 150, Y / 2 - Y / 10- X/150 - moveFloat1 * X, Y / 20, Y / 10), string.Empty + gameOverText, styleGameOverTextStroke);
				GUI.Box (new Rect (X / 2 - Y / 20 - X / 150, Y / 2 - Y / 10 +X/150 + - moveFloat1 * X, Y / 20, Y / 10), string.Empty + gameOverText, styleGameOverTextStroke);
				GUI.Box (new Rect (X / 2 - Y / 20 + X / 150, Y / 2 - Y / 10 - moveFloat1 * X, Y / 20, Y / 10), string.Empty + gameOverText, styleGameOverTextStroke);
				GUI.Box (new Rect (X / 2 - Y / 20 + X / 150, Y / 2 - Y / 10- X/150 - moveFloat1 * X, Y / 20, Y / 10), string.Empty + gameOverText, styleGameOverTextStroke);
				GUI.Box (new Rect (X / 2 - Y / 20 + X / 150, Y / 2 - Y / 10 +X/150 + - moveFloat1 * X, Y / 20, Y / 10), string.Empty + gameOverText, styleGameOverTextStroke);

				GUI.Box (new Rect (X / 2 - Y / 20, Y / 2 - Y / 10 - moveFloat1 * X, Y / 20, Y / 10), string.Empty + gameOverText, styleGameOverText);
			
			
				styleScore.fontSize = Y / 15;
				styleStroke2.fontSize = Y / 15;
				if (!showTextGameOver) {
					// The best score uses the same outline method and slides in from the left as
					// moveFloat3 falls to 0.
					GUI.Box (new Rect (X / 100 - X / 200 + X / 2 - Y / 40 - (X / 2 - Y / 40) * moveFloat3, Y / 6, Y / 20, Y / 10), "top# " + bestScore, styleStroke2);
					GUI.Box (new Rect (X / 100 + X / 200 + X / 2 - Y / 40 - (X / 2 - Y / 40) * moveFloat3, Y / 6, Y / 20, Y / 10), "top# " + bestScore, styleStroke2);
					GUI.Box (new Rect (X / 100 - X / 200 + X / 2 - Y / 40 - (X / 2 - Y / 40) * moveFloat3, Y / 6 - Y / 200, Y / 20, Y / 10), "top# " + bestScore, styleStroke2);
					GUI.Box (new Rect (X / 100 + X / 200 + X / 2 - Y / 40 - (X / 2 - Y / 40) * moveFloat3, Y / 6 - Y / 200, Y / 20, Y / 10), "top# " + bestScore, styleStroke2);
					GUI.Box (new Rect (X / 100 - X / 200 + X / 2 - Y / 40 - (X / 2 - Y / 40) * moveFloat3, Y / 6 + Y / 200, Y / 20, Y / 10), "top# " + bestScore, styleStroke2);
					GUI.Box (new Rect (X / 100 + X / 200 + X / 2 - Y / 40 - (X / 2 - Y / 40) * moveFloat3, Y / 6 + Y / 200, Y / 20, Y / 10), "top# " + bestScore, styleStroke2);

					GUI.Box (new Rect (X / 100 + X / 2 - Y / 40 - (X / 2 - Y / 40) * moveFloat3, Y / 6, Y / 20, Y / 10), "top# " + bestScore, styleScore);
				}
				if (!specialOffer) {
					// Below 100 coins it shows how many are still needed (65 coins gives "35 cash
					// to go"); at 100 or more it shows a button that loads the car-win scene. That
					// button grows from zero size with moveFloat4.
					if (money < 100) {
						GUI.Box (new Rect (X / 2 - X / 2.38f+moveFloat2*X, Y / 2 - Y/4, X / 1.19f, Y/5.6f), string.Empty, guiColor2);
						GUI.Box (new Rect (X / 2 - X / 2.4f+moveFloat2*X, Y / 2 - Y/4, X / 1.2f, Y / 6), (100 - money) + " cash to go", guiColor1);
					} else {
						GUI.Box (new Rect (X / 2 - X / 2.38f+moveFloat2*X, Y / 2 - Y/4, X / 1.19f, Y/5.6f), string.Empty, guiColor2);
						GUI.Box (new Rect (X / 2 - X / 2.4f+moveFloat2*X, Y / 2 - Y/4, X / 1.2f, Y / 6), "  win a new car", guiColor1b);
						if (GUI.Button (new Rect (X / 2 - X / 7 / 2 + X / 3.2f, Y / 3.7f, X / 7 * moveFloat4, Y / 8 * moveFloat4), string.Empty, styleWin)) {
							Application.LoadLevel ("carWinScene");
							btnSound.GetComponent<AudioSource> ().Play ();
						}
					}
				} else {
					// The special-offer panel is taller, with an outlined "1500" label, the car
					// preview from the render texture, and a price button that asks the purchaser
					// to buy legendID.
					GUI.Box (new Rect (X / 2 - X / 2.38f+moveFloat2*X, Y / 2 - Y/4, X / 1.19f, Y/5.6f+Y/4), string.Empty, guiColor2);
					GUI.Box (new Rect (X / 2 - X / 2.4f+moveFloat2*X, Y / 2 - Y/4, X / 1.2f, Y / 6+Y/4), string.Empty, guiColor1b);
					GUI.Box (new Rect (X / 2 - X / 2.38f+moveFloat2*X, Y / 2 - Y/4, X / 1.19f, Y/6.6f), string.Empty, guiColor2);
					GUI.Box (new Rect (X / 2 - X / 2.4f+moveFloat2*X, Y / 2 - Y/4, X / 1.2f, Y / 7), "special offer" , guiColor1);
					GUI.Box (new Rect (X / 2 +moveFloat2*X-Y/15-X/200, Y / 2 - Y/4+Y/7, Y/4+Y/6f-Y/7f, Y/4+Y/6f-Y/7f), "1500", styleStroke3);
					GUI.Box (new Rect (X / 2 +moveFloat2*X-Y/15+X/200, Y / 2 - Y/4+Y/7, Y/4+Y/6f-Y/7f, Y/4+Y/6f-Y/7f), "1500", styleStroke3);
					GUI.Box (new Rect (X / 2 +moveFloat2*X-Y/15-X/200, Y / 2 - Y/4+Y/7-Y/200, Y/4+Y/6f-Y/7f, Y/4+Y/6f-Y/7f), "1500", styleStroke3);
					GUI.Box (new Rect (X / 2 +moveFloat2*X-Y/15+X/200, Y / 2 - Y/4+Y/7-Y/200, Y/4+Y/6f-Y/7f, Y/4+Y/6f-Y/7f), "1500", styleStroke3);
					GUI.Box (new Rect (X / 2 +moveFloat2*X-Y/15-X/200, Y / 2 - Y/4+Y/7+Y/200, Y/4+Y/6f-Y/7f, Y/4+Y/6f-Y/7f), "1500", styleStroke3);
					GUI.Box (new Rect (X / 2 +moveFloat2*X-Y/15+X/200, Y / 2 - Y/4+Y/7+Y/200, Y/4+Y/6f-Y/7f, Y/4+Y/6f-Y/7f), "1500", styleStroke3);

					GUI.Box (new Rect (X / 2 +moveFloat2*X-Y/15, Y / 2 - Y/4+Y/7, Y/4+Y/6f-Y/7f, Y/4+Y/6f-Y/7f), "1500", styleMoneyText2);
					GUI.Box (new Rect (X / 2 +moveFloat2*X- Y/7.5f-(Y/4+Y/6f-Y/7f)/2f, Y/2  - Y/4+Y/7, Y/4+Y/6f-Y/7f, Y/4+Y/6f-Y/7f), "+", styleStroke3);
					GUI.Box (new Rect (X / 2 +moveFloat2*X+ Y/15*3, Y / 2  - Y/4+Y/7+(Y/4+Y/6f-Y/7f)/2f-Y/40, Y/15, Y/15), string.Empty, styleMoney);
					GUI.DrawTexture(new Rect(X / 2 - X / 2.38f + moveFloat2*X+X/10, Y / 2 - Y/4+Y/7, Y/4+Y/6f-Y/7f, Y/4+Y/6f-Y/7f), specialOfferCameraTex);
					if (GUI.Button (new Rect (X / 2 - X / 7 / 2 + X / 3.2f, Y / 2  - Y/4+Y/7+(Y/4+Y/6f-Y/7f)/2f-Y/16, X / 7 * moveFloat4, Y / 8 * moveFloat4), string.Empty +specialOfferPrice , styleEmpty)) {
						unibill.GetComponent<Purchaser>().makeSpecialPurchase(legendID);
					}
				}
				// Lower panel priority: an earned-coins message while showEarned is true;
				// otherwise, without a special offer, the free gift, then the video reward if one
				// is loaded, and otherwise the "h#mm" countdown.
				if (!showEarned) {
					if (!specialOffer) {
						if (freeGift) {
							GUI.Box (new Rect (X / 2 - X / 2.38f + moveFloat3*X, Y / 2 , X / 1.19f, Y/5.6f), string.Empty, guiColor2);
							GUI.Box (new Rect (X / 2 - X / 2.4f + moveFloat3*X, Y / 2 , X / 1.2f, Y / 6), "  free gift", guiColor1b);
							if (GUI.Button (new Rect (X / 2 - X / 7 / 2 + X / 3.2f, Y / 2 +Y/45, X / 7*moveFloat4, Y/8*moveFloat4), string.Empty, styleKado)) {
								StartCoroutine (showGift ());
							}
						} else {
							if (GalriTraUtils.THIS.isVideoLoaded) {
								GUI.Box (new Rect (X / 2 - X / 2.38f + moveFloat3 * X, Y / 2, X / 1.19f, Y / 5.6f), string.Empty, guiColor2);
								GUI.Box (new Rect (X / 2 - X / 2.4f + moveFloat3 * X, Y / 2, X / 1.2f, Y / 6), "  earn cash", guiColor1b);
								if (GUI.Button (new Rect (X / 2 - X / 7 / 2 + X / 3.2f, Y / 2 + Y / 45, X / 7 * moveFloat4, Y / 8 * moveFloat4), string.Empty, styleEarn)) {
									btnSound.GetComponent<AudioSource> ().Play ();
									GalriTraUtils.THIS.CallShowVideoReward ();
								}
							} else {
								GUI.Box (new Rect (X / 2 - X / 2.38f + moveFloat3 * X, Y / 2, X / 1.19f, Y / 5.6f), string.Empty, guiColor2);
								GUI.Box (new Rect (X / 2 - X / 2.4f + moveFloat3 * X, Y / 2, X / 1.2f, Y / 6), " free cash in " + timeleftHour + "#" + timeleftMin, guiColor1b);
							}
						}
					}
				} else {
					GUI.Box (new Rect (X / 2 - X / 2.38f+moveFloat3*X, Y / 2, X / 1.19f, Y/5.6f), string.Empty, guiColor2);
					GUI.Box (new Rect (X / 2 - X / 2.4f + moveFloat3*X, Y / 2, X / 1.2f, Y / 6), coinsEarned + " cash earned", guiColor1);
				}
				
				// The bottom buttons rise into place as moveFloat3 goes to 0; play restarts the
				// scene through RestartLevel.
				if (GUI.Button (new Rect (X / 2 - X / 14, Y - X / 10+X/10*moveFloat3, X / 7, X / 14), string.Empty, stylePlay)) {
					btnSound.GetComponent<AudioSource> ().Play ();
					StartCoroutine (RestartLevel ());
					Time.timeScale = 1;
				}
				if (GUI.Button (new Rect (X / 2 - X / 14+X/6, Y - X / 10+X/10*moveFloat3, X / 7, X/14), string.Empty, styleSettings)) {
					btnSound.GetComponent<AudioSource> ().Play ();
					settings = true;
				}
				// The && short-circuit means the leaderboard button is not drawn at all unless
				// allowCollectionPI is true.
				if (allowCollectionPI && GUI.Button (new Rect (X / 2 - X / 14 - X / 6, Y - X / 10 + X / 10 * moveFloat3, X / 7, X / 14), "", styleLeaderboard)) {
					btnSound.GetComponent<AudioSource> ().Play ();
					if (PlayerPrefs.GetInt ("canCollectPi") == 1) {
						Social.ShowLeaderboardUI ();
					}
				}
		}
			
		
		if (!settings) {
			if (!everPlayMenu) {
				// The two title boxes move in opposite directions by target; the car and settings
				// buttons appear only before the round starts.
				GUI.Box (new Rect (X / 2 - Y / 6 + target , Y / 3-Y/13, Y / 3, Y / 12), string.Empty, styleText1);
				GUI.Box (new Rect (X / 2 - Y / 8 - target , Y / 3, Y/4, Y / 12), string.Empty, styleText2);
					if (!start) {
						if (GUI.Button (new Rect (Y/50, Y - X / 14-Y/50, X / 7, X / 14), string.Empty, styleCar)) {
							btnSound.GetComponent<AudioSource> ().Play ();
							Application.LoadLevel("carSelectScene");
						}
						if (GUI.Button (new Rect (X - X / 7 - Y/50, Y - X / 14-Y/50, X / 7, X / 14), string.Empty, styleSettings)) {
							btnSound.GetComponent<AudioSource> ().Play ();
							settings = true;
						}
						GUI.Box (new Rect (Y/50, Y / 2 - Y / 10, X / 6, X / 6), string.Empty, BtnL);
						GUI.Box (new Rect (X-X / 6-Y/50, Y / 2 - Y / 10, X / 6, X / 6), string.Empty, btnR);
				}
			}
		} else {
			// The settings overlay covers the whole screen. The battery-saver row is shown only
			// while the "settings" key is 0.
			GUI.Box (new Rect (0, 0, X, Y), string.Empty, transGrey);
			if (GUI.Button (new Rect (Y/50, Y/50, X / 10, X / 20), string.Empty, styleReturn)) {
				btnSound.GetComponent<AudioSource> ().Play ();
				settings = false;
			}
			GUI.Box (new Rect (X/2f, Y /12*2, Y/4, Y/12), "mute", settingsText);
			
			if (GUI.Button (new Rect (X/2+X/5, Y /12*2, X / 10, X / 20), string.Empty, styleMute)) {
				btnSound.GetComponent<AudioSource> ().Play ();
				toggleMute();
			}
			if (PlayerPrefs.GetInt ("settings") == 0) {
				GUI.Box (new Rect (X / 2f, Y / 12 *4, Y / 4, Y / 12), "battery saver", settingsText);
				if (GUI.Button (new Rect (X / 2 + X / 5, Y / 12 *4, X / 10, X / 20), string.Empty, styleGraphics)) {
					btnSound.GetComponent<AudioSource> ().Play ();
					toggleBattery ();
				}
			}
			GUI.Box (new Rect (X / 2f, Y / 12 *6, Y / 4, Y / 12), "restore purchases", settingsText);
			if (GUI.Button (new Rect (X / 2 + X / 5, Y / 12 *6, X / 10, X / 20), string.Empty, styleEmpty)) {
				btnSound.GetComponent<AudioSource> ().Play ();
				unibill.GetComponent<Purchaser> ().RestorePurchases ();
				settings = false;
			}
			if (PlayerPrefs.GetInt ("canCollectPi") == 1) {
				GUI.Box (new Rect (X / 2f, Y / 12 *8, Y / 4, Y / 12), "Withdraw Consent", settingsText);
				if (GUI.Button (new Rect (X / 2 + X / 5, Y / 12 *8, X / 10, X / 20), string.Empty, styleEmpty)) {
					// Withdrawing consent clears the flag and loads the scene named
					// SceneBeforeBoot.
					PlayerPrefs.SetInt ("canCollectPi", 0);
					Application.LoadLevel ("SceneBeforeBoot");
				}
			}
			if (GUI.Button (new Rect (X / 2 - X / 20, Y - X/15, X / 10, X / 20), "privacy policy", policyText)) {
				btnSound.GetComponent<AudioSource> ().Play ();
				Application.OpenURL ("https://policy.example/privacy");
			}
		}
		// The star row is centred: its left edge is X/2 minus n·Y/20 and each star is Y/10 wide,
		// so with 3 stars and Y = 1000 it spans X/2 - 150 to X/2 + 150.
		if (showSterren && !hideSterren) {
			for (int i = 0; i < aantalSterren; i++) {
				GUI.Box (new Rect (X / 2 - aantalSterren * Y / 20 + i * Y / 10, 0, Y / 10, Y / 10), string.Empty, styleSterAnim [i]);

			}
		}
			if (pause) {
				GUI.Box (new Rect (0, 0, X, Y), string.Empty, transGrey);
				if (GUI.Button (new Rect (X / 2 - X / 20, Y / 2 - X / 20, X / 10, X / 10), string.Empty, pauseBtn)) {
					btnSound.GetComponent<AudioSource> ().Play ();
					togglePause ();
					return;
				}
			}


		} else if (showWinAmount) {
			GUI.Box (new Rect (X / 2 - Y / 20 - X / 200, Y / 2 - Y / 20, Y / 20, Y / 10), string.Empty + winAmount.ToString ("F0"), styleWinStroke);
			GUI.Box (new Rect (X / 2 - Y / 20 + X / 200, Y / 2 - Y / 20, Y / 20, Y / 10), string.Empty + winAmount.ToString ("F0"), styleWinStroke);
			GUI.Box (new Rect (X / 2 - Y / 20 - X / 200, Y / 2 - Y / 200 - Y / 20, Y / 20, Y / 10), string.Empty + winAmount.ToString ("F0"), styleWinStroke);
			GUI.Box (new Rect (X / 2 - Y / 20 + X / 200, Y / 2 - Y / 200 - Y / 20, Y / 20, Y / 10), string.Empty + winAmount.ToString ("F0"), styleWinStroke);
			GUI.Box (new Rect (X / 2 - Y / 20 - X / 200, Y / 2 + Y / 200 - Y / 20, Y / 20, Y / 10), string.Empty + winAmount.ToString ("F0"), styleWinStroke);
			GUI.Box (new Rect (X / 2 - Y / 20 + X / 200, Y / 2 + Y / 200 - Y / 20, Y / 20, Y / 10), string.Empty + winAmount.ToString ("F0"), styleWinStroke);

			GUI.Box (new Rect (X / 2 - Y / 20 , Y / 2- Y / 20, Y / 20, Y / 10), string.Empty + winAmount.ToString ("F0"), styleWinText);
			GUI.Box (new Rect (X / 2 - Y / 14 + Y / 5, Y / 2 +Y/50- Y / 20, Y / 10, Y / 10), string.Empty, styleMoney);
		}

	}
	/// <summary>
	/// Swaps red and blue between styles 0 and 4 every 0.5 s, so the two always show opposite
	/// colours.
	/// </summary>
	private void animZwaailichtSet1(){
		if (lightBool [0]) {
			styleSterAnim [0].normal.background = redLight;
			styleSterAnim[4].normal.background = blueLight;
		} else {
			styleSterAnim [0].normal.background = blueLight;
			styleSterAnim [4].normal.background = redLight;
		}
		lightBool [0] = !lightBool [0];
		Invoke ("animZwaailichtSet1", 0.5f);
	}
	private void animZwaailichtSet2(){

		if (lightBool [1]) {
			styleSterAnim[1].normal.background = redLight;
			styleSterAnim[5].normal.background = blueLight;
		} else {
			styleSterAnim[1].normal.background = blueLight;
			styleSterAnim[5].normal.background = redLight;
		}
		lightBool [1] = !lightBool [1];
		Invoke ("animZwaailichtSet2", 0.4f);
	}
	private void animZwaailichtSet3(){

		if (lightBool [2]) {
			styleSterAnim[2].normal.background = redLight;
		} else {
			styleSterAnim[2].normal.background = blueLight;
		}
		lightBool [2] = !lightBool [2];
		Invoke ("animZwaailichtSet3", 0.45f);
	}
	private void animZwaailichtSet4(){

		if (lightBool [3]) {
			styleSterAnim[3].normal.background = redLight;
		} else {
			styleSterAnim[3].normal.background = blueLight;
		}
		lightBool [3] = !lightBool [3];
		Invoke ("animZwaailichtSet4", 0.35f);
	}


	/// <summary>
	/// Separate uGUI star counter, capped at maxPossibleStars. It also advances "opdrachtProgress"
	/// when "opdrachtNr" ends in 1 in base 10, e.g. 1, 11 or 21.
	/// </summary>
	public void addStar () {
		if (starsAmount < maxPossibleStars && canAddStar) {
			starsAmount++;
			positionStars ();
			if (!starsBlinking) {
				blinkStars ();
			}
			if (PlayerPrefs.GetInt ("opdrachtNr") % 10 == 1) {
				PlayerPrefs.SetInt ("opdrachtProgress",PlayerPrefs.GetInt ("opdrachtProgress") + 1);
			}
		}
	}

	/// <summary>
	/// Activates the first starsAmount stars, then shifts the parent by -(n-1)·60/2 to centre a row
	/// spaced 60 units apart: 3 stars gives -60, and 2 gives -30.
	/// </summary>
	void positionStars () {
		for (int i = 0; i < stars.Length; i++) {
			if (i < starsAmount) {
				stars [i].SetActive (true);
			}
		}
		stars[0].transform.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((-(starsAmount-1) * 60) / 2,stars[0].transform.parent.GetComponent<RectTransform>().anchoredPosition3D.y,stars[0].transform.parent.GetComponent<RectTransform>().anchoredPosition3D.z);
	}

	/// <summary>
	/// stopBlinking is scheduled only when no blink is running, so repeated stars do not extend the
	/// 2.5 s window. blinkON reschedules blinkOFF only while starsBlinking is true, so the cycle
	/// ends with the row visible.
	/// </summary>
	void blinkStars () {
		if (!starsBlinking) {
			Invoke ("stopBlinking", 2.5f);
		}
		starsBlinking = true;
		blinkOFF ();
	}
	void blinkON () {
		stars[0].transform.parent.gameObject.SetActive (true);
		if (starsBlinking) {
		Invoke ("blinkOFF", 0.5f);
		}
	}
	void blinkOFF () {
		stars[0].transform.parent.gameObject.SetActive (false);
		Invoke ("blinkON", 0.5f);
	}
	void stopBlinking () {
		starsBlinking = false;
	}

	/// <summary>
	/// Subscribes to the reward, load-fail and close events of GalriTraUtils.THIS; OnDisable
	/// removes the same handlers, so the events no longer call into this object once it is disabled
	/// or destroyed on a scene reload.
	/// </summary>
	private void OnEnable()
	{
		GalriTraUtils.THIS.acVideoRewarded += HandleRewardedVideo;
		GalriTraUtils.THIS.acVideoLoadFailed += HandleVideoLoadFail;
		GalriTraUtils.THIS.acVideoClosed += HandleVideoClose;
	}
	private void OnDisable()
	{
		GalriTraUtils.THIS.acVideoRewarded -= HandleRewardedVideo;
		GalriTraUtils.THIS.acVideoLoadFailed -= HandleVideoLoadFail;
		GalriTraUtils.THIS.acVideoClosed -= HandleVideoClose;
	}
	void HandleVideoClose()
	{
	}

	void HandleRewardedVideo()
	{
		giveReward ();
	}

	void HandleVideoLoadFail()
	{
	}
}
