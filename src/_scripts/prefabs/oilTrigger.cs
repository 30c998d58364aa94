/*
 * An oil patch that grows toward a 3x1x3 scale, destroys itself after five seconds, and briefly
 * zeroes the grip and top speed of pursuing vehicles that enter it.
 */
using UnityEngine;
using System.Collections;

public class oilTrigger : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		Invoke ("destroyOil", 5);
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 newScale = new Vector3(3, 1, 3);
		// Lerp by Time.deltaTime covers a fraction of the remaining gap each frame, so growth
		// slows near the target.
		gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, newScale, Time.deltaTime);
	}

	void OnTriggerEnter(Collider other){
		// Skipping vehicles whose maxSpeedForward is already 0 stops a second hit from saving
		// zeroed values as the ones to restore.
		if ((other.tag == "_policeCar" || other.tag == "_swat" || other.tag == "_armyJeep") && other.GetComponent<EVP.VehicleController>().maxSpeedForward > 0) {
			float grip = other.GetComponent<EVP.VehicleController>().tireFriction;
			float speedMax = other.GetComponent<EVP.VehicleController>().maxSpeedForward;

			//lower grip
			if (other.tag == "_policeCar"){
				other.GetComponent<EVP.VehicleController>().tireFriction = 0;
				other.GetComponent<EVP.VehicleController>().maxSpeedForward = 0;
		
				// The coroutine runs on the vehicle's component, so the restore still happens
				// after this patch is destroyed; police wait 1 s, swat and army jeep 0.5 s.
				other.GetComponent<EVP.VehicleController>().StartCoroutine(resetValues(1, other, grip, speedMax));				
			}

			if (other.tag == "_swat"){
				other.GetComponent<EVP.VehicleController>().tireFriction = 0;
				other.GetComponent<EVP.VehicleController>().maxSpeedForward = 0;
		
				other.GetComponent<EVP.VehicleController>().StartCoroutine(resetValues(0.5f, other, grip, speedMax));	
			}

			if (other.tag == "_armyJeep"){
				other.GetComponent<EVP.VehicleController>().tireFriction = 0;
				other.GetComponent<EVP.VehicleController>().maxSpeedForward = 0;
		
				other.GetComponent<EVP.VehicleController>().StartCoroutine(resetValues(0.5f, other, grip, speedMax));	
			}
		}
	}

	IEnumerator resetValues(float waitTime, Collider other, float grip, float speedMax){
		yield return new WaitForSeconds(waitTime);
		other.GetComponent<EVP.VehicleController>().tireFriction = grip;
		other.GetComponent<EVP.VehicleController>().maxSpeedForward = speedMax;
	}

	void destroyOil(){
		Destroy(transform.gameObject);	
	}
}
