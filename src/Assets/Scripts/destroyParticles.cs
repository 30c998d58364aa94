using UnityEngine;

public class destroyParticles : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// The object is removed once the system has stopped and no particles remain.
		if (!gameObject.GetComponent<ParticleSystem>().IsAlive()){
			Destroy (gameObject);
		}
	}
}
