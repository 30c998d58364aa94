/*
 * On any collision, pushes every rigidbody within radius with an explosion force from this
 * object's position, optionally sparing objects tagged "mainCar", then shows and plays the
 * particle system at a fixed height. Update destroys the object once those particles have
 * finished.
 */
using UnityEngine;

public class boomScript : MonoBehaviour {

    public ParticleSystem ps;

    public float radius = 5.0f;
    public float power = 10.0f;
    public bool cantSelf; 
    

	void Start () {

        // Hidden so the effect cannot show before a collision.
        ps.gameObject.SetActive(false); 
	}
	
	// Update is called once per frame
	void Update () {

        // canDestroy is only set after the effect starts, so the idle, non-alive particle system
        // does not remove the object early.
        if (canDestroy && !ps.IsAlive())
        {
            Destroy(transform.gameObject); 
        }
	
	}

    void OnCollisionEnter(Collision other)
    {

        Vector3 pos = transform.position;
        Collider[] hitColliders = Physics.OverlapSphere(pos, radius);
        foreach (Collider hit in hitColliders)
        {
           Rigidbody rb = hit.GetComponent<Rigidbody>();
           if (rb != null)
           {
                if (cantSelf)
                {
                    if (hit.transform.tag != "mainCar")
                    {
                        rb.AddExplosionForce(power, pos, radius, 3.0f);
                    }
                }
                else
                {
                    rb.AddExplosionForce(power, pos, radius, 3.0f);
                }
               }
        }

        // The fixed y of 1 places the effect at the same height whatever height the collision
        // happened at.
        ps.transform.position = new Vector3(transform.position.x, 1, transform.position.z );
        ps.gameObject.SetActive(true);

        ps.Play();
        canDestroy = true;

    }

    private bool canDestroy; 

}
