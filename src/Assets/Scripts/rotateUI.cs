/*
 * Spins this UI element around Z at speed degrees per second, scaled by Time.deltaTime so the rate
 * doesn't depend on frame rate.
 */
using UnityEngine;

public class rotateUI : MonoBehaviour {
	public float speed = 200;
	void Update () {
		gameObject.GetComponent<RectTransform>().transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));
	}
}
