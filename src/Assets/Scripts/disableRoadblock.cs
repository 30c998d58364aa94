/*
 * Deactivates its game object once it drops below a height of -5.
 */
using UnityEngine;

public class disableRoadblock : MonoBehaviour {

	void Update () {
		if (transform.position.y < -5) {
			gameObject.SetActive (false);
		}
	}
}
