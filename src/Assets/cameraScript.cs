/*
 * In the main scene, keeps the camera at an offset from the object tagged "mainCar" and zooms its
 * orthographic size out with the car's speed. After startGame, it eases that offset toward
 * afstandX and afstandZ. OnGUI fades a full-screen texture by alpha and, unless muted, raises the
 * audio volume as the texture fades out. stopMovement stops following and lets the zoom return to
 * targetSize. BeginFade reverses the fade direction.
 */
using UnityEngine;

public class cameraScript : MonoBehaviour {


    public float fadeSpeed = 0.8f;
    public Texture2D fadeOutTexture;        
    private float startTime;
    private float timePassed;
    private bool mute;
    private int drawDepth = 1000;
    /// <summary>
    /// Alpha starts fully covered, and fadeDir -1 fades it toward 0.
    /// </summary>
    private float alpha = 1.0f;
    private int fadeDir = -1;    
    public bool followCar = true;    
    public float targetSize = 8.0f;
    public float zoomSpeed = 10.0f;
    private bool gameStarted;

    public float afstandXbegin = -17.0f;
    public float afstandZbegin = 17.0f;
    public bool mainScene; 
    private Transform mainCar;
    private Transform mainCarTarget;
    public float afstandX;
    public float afstandZ; 
    public bool stopAdjust; 


    // Use this for initialization
    void Start () {

        if (mainScene)
        {
            findGameObjects(); 
        }
        

        // Volume starts silent and is raised in OnGUI. When the "mute" pref is 1 it stays at 0,
        // and stopAdjust is then never set there, so the texture keeps being drawn at alpha 0.
        AudioListener.volume = 0;
        if (PlayerPrefs.GetInt("mute") == 1)
        {
            mute = true;
        }
	}
	
    void findGameObjects()
	{
		mainCar = GameObject.FindGameObjectWithTag ("mainCar").transform;
		mainCarTarget = GameObject.FindGameObjectWithTag ("mainCarTarget").transform; 		
	}
		
	// Update is called once per frame
	void Update () {

	        if(mainScene){
			if (followCar) {
				// With the defaults -17 and 17, the camera sits 17 units toward +x and 17 units
				// toward -z from the car.
				transform.position = new Vector3 (mainCar.position.x - afstandXbegin, transform.position.y, mainCar.position.z - afstandZbegin);             
				// Example: targetSize 8 at speed 16 gives a target of 10. With deltaTime 0.016 and
				// zoomSpeed 10, each frame closes 16% of the gap.
				gameObject.GetComponent<Camera> ().orthographicSize = Mathf.Lerp (gameObject.GetComponent<Camera> ().orthographicSize, targetSize + (mainCar.GetComponent<Rigidbody> ().velocity.magnitude) / 8, Time.deltaTime * zoomSpeed);						
			} else {
				gameObject.GetComponent<Camera> ().orthographicSize = Mathf.Lerp (gameObject.GetComponent<Camera> ().orthographicSize, targetSize, Time.deltaTime * zoomSpeed);	
			}

			if (gameStarted) {

				// Easing stops within 0.01 of afstandX. Z moves only while X does, so if afstandX
				// is not below the start value, neither offset changes.
				if (afstandXbegin > afstandX + 0.01f) {
					afstandXbegin = Mathf.Lerp (afstandXbegin, afstandX, Time.deltaTime / 2f);
					afstandZbegin = Mathf.Lerp (afstandZbegin, afstandZ, Time.deltaTime / 2f);
				}
			}


		}
	}

    /// <summary>
    /// Direction 1 brings the texture back and turns volume down; the return value is the fade
    /// speed.
    /// </summary>
    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return fadeSpeed;                    
    }
	
	void OnLevelWasLoaded() 
    {		
            BeginFade(-1);
	}

    public void stopMovement()
    {
        followCar = false;
    }

    public void startGame()
    {
        gameStarted = true; 
    }
	
	void OnGUI()
    {
        // Volume follows the fade until it has finished fading out, or whenever fading back in.
        if (!stopAdjust || fadeDir == 1)
        {
            if (!mute)
            {
                AudioListener.volume = 1f - alpha;

                if (alpha <= 0.01f)
                {
                    stopAdjust = true; 
                }
            }
        }

        if (!stopAdjust || fadeDir > 0)
        {
            // At fadeSpeed 0.8, a full fade takes about 1.25 seconds.
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
            Color guiColor = GUI.color;
            GUI.color = new Color(guiColor.r, GUI.color.g, GUI.color.b, alpha);
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
        }

    }


}
