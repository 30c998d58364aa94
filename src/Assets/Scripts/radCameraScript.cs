/*
 * Keeps the camera still until makeRadGo is called, then eases its Y toward gotoPosY each frame
 * while holding the X and Z captured in Start.
 */
using UnityEngine;

public class radCameraScript : MonoBehaviour {
	bool spin;
	float targetPosY;
	// Use this for initialization
	void Start () {
		targetPosX = gameObject.transform.position.x;
		targetPosY = gameObject.transform.position.y;
		targetPosZ = gameObject.transform.position.z;
	}
	public int gotoPosY = 132;
	float targetPosX;
	float targetPosZ;
	public float speed = 5;
	// Update is called once per frame
	void Update () {
		if(spin)
		{
			// Each frame moves a deltaTime*speed fraction of the remaining gap, so the camera
			// slows as it approaches the target.
			targetPosY = Mathf.Lerp (targetPosY, gotoPosY, Time.deltaTime*speed);
			gameObject.transform.position = new Vector3(targetPosX, targetPosY, targetPosZ);
		}
	}

	public void makeRadGo()
	{
		spin = true;
	}
}
