/*
 * Turns on its particle emission only when the saved collection and car are both 0.
 */
using UnityEngine;

public class enableSneeuw : MonoBehaviour {
	
	void Start () {
		if (PlayerPrefs.GetInt("collection") == 0 && PlayerPrefs.GetInt("car") == 0) {	
			gameObject.GetComponent<ParticleSystem> ().enableEmission = true;
		}
	}
}
