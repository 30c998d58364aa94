/*
 * Keeps its object across scene loads and destroys any later copy that finds another object with
 * its tag.
 */
using UnityEngine;

public class dontDestroy : MonoBehaviour {
	
	public bool wasFirst;

	void Awake () {
		DontDestroyOnLoad (transform.gameObject);
		GameObject[] objs = GameObject.FindGameObjectsWithTag (this.gameObject.tag);
		if (objs.Length > 1 && !wasFirst) {
			Destroy (this.gameObject);
		}
		wasFirst = true;
	}
}
