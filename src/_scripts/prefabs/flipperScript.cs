/*
 * When a pursuing vehicle enters the trigger, lifts this object briefly and blasts away nearby
 * rigidbodies, except the player's car.
 */
using UnityEngine;

public class flipperScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider other){
		if (other.tag == "_policeCar" || other.tag == "_swat" || other.tag == "_armyJeep" ) {
			setPosition();

			Vector3 pos = transform.position;
			// Every collider within 10 units that has a Rigidbody and is not tagged mainCar gets
			// the same blast.
			Collider[] hitColliders = Physics.OverlapSphere(pos, 10);
			foreach (Collider c in hitColliders) {
				Rigidbody r = c.GetComponent<Rigidbody>();
				if (r != null && c.tag != "mainCar" )
					r.AddExplosionForce(explosionForce: 1000000, explosionPosition: pos, explosionRadius: 10f, upwardsModifier: 3f);
			}
		}
	}

	void setPosition(){
		// Raised 0.25 on y; resetPosition lowers it back after half a second.
		transform.localPosition = new Vector3(-0.025f, 0.5f, 1.375f);
		Invoke( "resetPosition", 0.5f );
	}
	
	void resetPosition(){
		transform.localPosition = new Vector3(-0.025f, 0.25f, 1.375f);
	}



}
