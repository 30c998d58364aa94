/*
 * Animates a figure that throws presents: Start begins two self-rescheduling Invoke loops, one
 * alternating the arms every second and one spawning a random present every second.
 */
using UnityEngine;

public class SantaScript : MonoBehaviour {

    public GameObject[] arm;
    bool leftUp;
	public GameObject[] kadoPrefab;
	public float gooiKracht = 1f;
	// Use this for initialization
	void Start () {
        switchArm();
		gooiKado ();
	}
	
	/// <summary>
	/// Picks one of the first four prefabs (the integer Random.Range excludes 4) and spawns it 2
	/// units up and 1.5 forward. It inherits the velocity of the grandparent's Rigidbody, so it
	/// keeps the carrier's motion, and is then pushed forward, randomly sideways and up.
	/// </summary>
	void gooiKado()
	{
		int index = Random.Range (0, 4);
		GameObject kado = Instantiate (kadoPrefab [index], gameObject.transform.up * 2 + gameObject.transform.position + gameObject.transform.forward*1.5f, Quaternion.identity);
		kado.GetComponent<Rigidbody> ().velocity = gameObject.transform.parent.transform.parent.GetComponent<Rigidbody>().velocity;
		kado.GetComponent<Rigidbody> ().AddForce (transform.forward * gooiKracht);
		kado.GetComponent<Rigidbody> ().AddForce (transform.right * Random.Range(-100,100));
		kado.GetComponent<Rigidbody> ().AddForce (transform.up * 500);
		
		Invoke ("gooiKado", 1f);
	}
	/// <summary>
	/// Each call flips leftUp, so the arm rotated 90 degrees on X alternates every second.
	/// </summary>
	void switchArm()
    {
        leftUp = !leftUp;

        if(leftUp)
        {
            arm[0].transform.localEulerAngles = new Vector3(90, 0, 0);
            arm[1].transform.localEulerAngles = new Vector3(0, 0, 0);

        }
        else
        {
            arm[0].transform.localEulerAngles = new Vector3(0, 0, 0);
            arm[1].transform.localEulerAngles = new Vector3(90, 0, 0);

        }


        Invoke("switchArm", 1);
            
    }
}
