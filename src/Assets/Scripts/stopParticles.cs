/*
 * Disables this object's particle emission when the saved "settings" value equals 1.
 */
using UnityEngine;

public class stopParticles : MonoBehaviour {

	void Start () 
    {
        if (PlayerPrefs.GetInt("settings") == 1)
        {
            gameObject.GetComponent<ParticleSystem>().enableEmission = false;
        }
	}
}
