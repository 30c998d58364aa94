/*
 * Draws two empty styled boxes centred horizontally, sized from the screen height read once in
 * Start.
 */
using UnityEngine;

public class bootGUI : MonoBehaviour {

    public GUIStyle styleText1;
    public GUIStyle styleText2; 
    private int X;
    private int Y;
    public bool showGUI = true; 

	// Use this for initialization
	void Start () {
        X = Screen.width;
        Y = Screen.height;
	}
	
	void OnGUI () {

        if (showGUI)
        {
            // On 1920x1080: width 1080/3 = 360 and x = 960 - 180 = 780, so the box is centred.
            GUI.Box(new Rect(X / 2 - Y / 6, Y / 3 - Y / 13, Y / 3, Y / 12), string.Empty, styleText1);
            GUI.Box(new Rect(X / 2 - Y / 8, Y / 3, Y / 4, Y / 12), string.Empty, styleText2);
        }
	
	}
}
