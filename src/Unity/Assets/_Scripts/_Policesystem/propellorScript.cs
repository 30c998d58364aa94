/*
 * Spins the object each frame about each enabled local axis at snelheid times 20 degrees per
 * second; several axes can be on at once.
 */
using UnityEngine;

public class propellorScript : MonoBehaviour {
    public bool asX;
    public bool asY;
    public bool asZ;
    public int snelheid;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (asX){
            transform.Rotate(snelheid * Time.deltaTime * 20, 0, 0);
        }
        if (asY)
        {
            transform.Rotate(0, snelheid * Time.deltaTime * 20, 0);
        }
        if (asZ)
        {
            transform.Rotate(0, 0, snelheid * Time.deltaTime * 20);
        }

    }
}
