/*
 * Each frame sets the rigidbody's velocity directly from speed and kantel, turns the body by
 * eulerAngleVelocity scaled by kantel, and tilts the mesh tagged "mainMesh" by kantel around z.
 * Touching the left or right half of the screen sets kantelTarget to -6 or 6, and no touch sets it
 * to 0, with kantel easing toward the target. Beyond 4.5 either way, while below height 1, the two
 * skidmark systems play.
 */
using UnityEngine;

public class carController : MonoBehaviour {

    public Vector3 eulerAngleVelocity;
    public float speed = 5;
    public Rigidbody rb;
    public ParticleSystem[] skidmarks;
    public float kantelTarget;
    public float kantel;
    private Transform mesh; 

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody>();
        getTransforms ();           
    }

    void getTransforms()
    {
        mesh = GameObject.FindGameObjectWithTag("mainMesh").transform;
    }
    void kantelAuto()
    {
        kantel = Mathf.Lerp(kantel, kantelTarget, Time.deltaTime * 3);
        mesh.localRotation = Quaternion.Euler(0, 0, kantel); 
    }

    // Update is called once per frame
    void Update () {

        // Subtracting forward.y once leaves a vertical velocity of (speed - 1) times forward.y,
        // for example 4 times forward.y at speed 5.
        rb.velocity = transform.forward * speed - new Vector3(0, transform.forward.y, 0);
        // At kantel 6 and speed 5 on flat ground, this adds 4 units to the left and the next line
        // removes 3 forward, leaving 2.
        rb.velocity += transform.right * -kantel / 1.5f;
        rb.velocity -= transform.forward * Mathf.Abs(kantel) / 2;

        // At kantel 0 the body does not turn; at 6 it turns 1.2 times eulerAngleVelocity per
        // second.
        Quaternion deltaRotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime * kantel / 5);
        rb.MoveRotation(rb.rotation * deltaRotation);
        rb.AddRelativeTorque(20, 0, 0);

        // skidmarks must hold at least two entries.
        if (kantel < -4.5f || kantel > 4.5f)
        {
            if (transform.position.y < 1)
            {
                skidmarks[0].Play();
                skidmarks[1].Play();
            }
            else
            {
                skidmarks[0].Stop();
                skidmarks[1].Stop();
            }           
        }
        else
        {
            skidmarks[0].Stop();
            skidmarks[1].Stop();
        }

        // Later touches override earlier ones, and a touch exactly at the centre changes nothing.
        foreach (Touch touch in Input.touches)
        {
            if (touch.position.x < Screen.width / 2)
            {
                kantelTarget = -6f;
            }
            if (touch.position.x > Screen.width / 2)
            {
                kantelTarget = 6f;
            }
        }

        if (Input.touchCount == 0)
        {
            kantelTarget = 0f;
        }

        kantelAuto();
       
       
        }	
}
