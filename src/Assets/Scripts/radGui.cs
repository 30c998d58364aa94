/*
 * Draws the wheel scene's back button and two sliding title boxes, and returns to Scene1 from that
 * button or the Escape key. target is a horizontal offset for the boxes: moveIn resets it to −X
 * and eases it toward 0 for three seconds, during which the button is hidden. LoadMainScene then
 * waits for the camera fade before loading.
 */
using UnityEngine;
using System.Collections;

public class radGui : MonoBehaviour {
	int X;
	int Y;
	public GameObject slot;
	public GUIStyle styleGo;
	public GUIStyle stylePlay;
	public GUIStyle styleText1;
	public GUIStyle styleText2;
	private bool showBtn = true;
	private GameObject btnSound;
	bool moveGui;

	string moveDir = "out";
	float target;
	public Transform camm;
	// Use this for initialization
	void Start () {
		X = Screen.width;
		Y = Screen.height;
		btnSound = GameObject.FindGameObjectWithTag ("btnSound");
		target = -X;
		// Sets the time scale to 1 so the deltaTime-based easing and WaitForSeconds run at normal
		// speed in this scene.
		Time.timeScale = 1;
	}

	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			StartCoroutine(LoadMainScene());
		}
		if(moveGui)
		{
			if(moveDir == "in")
			{
				
				// Easing in uses rate 7 and easing out uses rate 2, so boxes enter faster than
				// they leave.
				target = Mathf.Lerp (target, 0f, Time.deltaTime*7);
			}
			if(moveDir == "out")
			{
				target = Mathf.Lerp (target, X, Time.deltaTime*2);
				
			}
		}
	}

	void moveIn()
	{
		moveDir = "in";
		moveGui = true;
		Invoke ("moveFalse",3);
		target = -X;
	}
	void moveFalse()
	{
		moveGui = false;
	}

	IEnumerator LoadMainScene()
	{
		moveIn ();

		float fadeTime = camm.GetComponent<cameraScript>().BeginFade(1);
		// Waits the fade length returned by BeginFade plus 0.2 seconds, so loading starts after
		// the fade has ended.
		yield return new WaitForSeconds(fadeTime+0.2f);
		Application.LoadLevel("Scene1");
	}

	void OnGUI()
	{
		if (!moveGui)
		{
			if (!slot.GetComponent<slotController>().hideGUI)
			{
				if (GUI.Button(new Rect(Y / 50, Y - X / 14 - Y / 50, X / 7, X / 14), string.Empty, stylePlay))
				{
					StartCoroutine(LoadMainScene());
					slot.GetComponent<slotController>().scaleCar = false;
					btnSound.GetComponent<AudioSource>().Play();
				}
			}
		}
		// The first box is offset by +target and the second by −target, so they slide in from
		// opposite sides.
		GUI.Box(new Rect((X / 2 - (Y / 6)) + target, Y / 3 - Y / 13, Y/3, Y/12), string.Empty, styleText1);
		GUI.Box(new Rect((X / 2 - (Y / 8)) - target, Y / 3, Y/4, Y/12), string.Empty, styleText2);
	}
}
