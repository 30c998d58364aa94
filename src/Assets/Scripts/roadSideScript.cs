/*
 * Each time this roadside object is enabled, it finds the object tagged eventManager and, once the
 * game has started, spawns a police car at policeCarTarget's position and rotation.
 */
using UnityEngine;

public class roadSideScript : MonoBehaviour {

    public Transform policeCarPrefab;
    public Transform policeCar;
    public Transform policeCarTarget;

    public GameObject eventManager;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// OnEnable runs on the first activation and on every later re-enable, so each re-enable can
    /// spawn another car.
    /// </summary>
    void OnEnable()
    {
        eventManager = GameObject.FindGameObjectWithTag("eventManager");
            if(eventManager.GetComponent<eventManager>().gameStarted)
        policeCar = Instantiate(policeCarPrefab, policeCarTarget.position, policeCarTarget.rotation);
    }
	
}
