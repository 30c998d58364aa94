/*
 * Pushes its own Rigidbody outward from its own position with a strong upward bias.
 */
using UnityEngine;

public class forceField : MonoBehaviour {
	
	void applyForce(){
		Rigidbody r = GetComponent<Rigidbody>();
		r.AddExplosionForce( explosionForce: 2000000, explosionPosition: transform.position, explosionRadius: 10f, upwardsModifier: 3f);
	}
}
