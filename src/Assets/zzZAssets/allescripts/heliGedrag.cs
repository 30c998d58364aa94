/*
 * Makes a helicopter follow the object tagged mainCar at height heliHoogte, turning toward it when
 * more than 9 units away and spinning slowly when closer.
 */
using UnityEngine;

public class heliGedrag : MonoBehaviour {

    public Transform mainCar;

    public float targetX;
    public float targetY;
    public float targetZ;
    public float heliHoogte = 5f;




	// Use this for initialization
	void Start () {
        // An object tagged mainCar must exist when Start runs, since the lookup happens only once.
        mainCar = GameObject.FindGameObjectWithTag("mainCar").transform;
    }
	
	// Update is called once per frame
	void Update () {
        if (Vector3.Distance(mainCar.position, transform.position) > 9f)
        { 
            // The aim point uses heliHoogte as its height, so a helicopter at that height looks
            // level.
            Quaternion look = Quaternion.LookRotation(new Vector3(mainCar.transform.position.x, heliHoogte, mainCar.transform.position.z) - transform.position, Vector3.up); // draaien op kijken naar, naar beneden
            transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime / 1.5f); // draaien op kijken naar, naar beneden
        }
        else
        {
            // Turns 10 degrees per second around the vertical axis.
            transform.Rotate(0, 10 * Time.deltaTime, 0); // ronddraaien
        }

        // At 60 fps each axis closes about one sixtieth of the remaining gap per frame.
        targetX = Mathf.Lerp(targetX, mainCar.transform.position.x, Time.deltaTime / 1.0f);
        targetY = Mathf.Lerp(targetY, heliHoogte, Time.deltaTime / 1.0f);
        targetZ = Mathf.Lerp(targetZ, mainCar.transform.position.z, Time.deltaTime / 1.0f);

        transform.position = new Vector3(targetX, targetY, targetZ);

    }
}
