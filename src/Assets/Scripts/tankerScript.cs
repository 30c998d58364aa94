/*
 * Makes a truck explode once when the main car or a pursuer vehicle with one of the listed tags
 * hits it. The explosion pushes rigidbodies within radius, starts fire and blast effects, plays a
 * sound and blackens the texture. Re-enabling the object resets it for reuse.
 */
using UnityEngine;

public class tankerScript : MonoBehaviour {

    public ParticleSystem explosie;
    public ParticleSystem fire;
    public Renderer truckRenderer; 
    public Texture blackTexture;
    private Texture startTexture;

    private AudioSource boemSound;

    public float power;
    public float radius;

    private bool isStarted;
    private bool hasExploded;



    // Use this for initialization
	void Start () {
        startTexture = truckRenderer.material.mainTexture;
        boemSound = GameObject.FindGameObjectWithTag("boemSound").GetComponent<AudioSource>();
        isStarted = true;
	}

    /// <summary>
    /// OnEnable runs before the first Start, so the texture is restored only from the second enable
    /// on, once startTexture has been stored.
    /// </summary>
    void OnEnable()
    {
        hasExploded = false;
        if(isStarted)
        {
            truckRenderer.material.mainTexture = startTexture;
        }
        fire.enableEmission = false;
    }
	
    void OnCollisionEnter(Collision other)
    {
        if (!hasExploded)
        {
            if (other.gameObject.tag == "mainCar" || other.transform.tag == "_armyJeep" || other.transform.tag == "_policeCar" || other.transform.tag == "_swat" || other.transform.tag == "_tank")
            {
                Vector3 explosionPos = transform.position;
                // The upward modifier of 3 also lifts the pushed bodies instead of only pushing
                // them outward.
                Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);

                foreach (Collider hit in colliders)
                {
                    Rigidbody rb = hit.GetComponent<Rigidbody>();

                    if (rb != null)
                        rb.AddExplosionForce(power, explosionPos, radius, 3.0F);
                }
                fire.enableEmission = true;
                fire.Play();
                explosie.Play();
                boemSound.Play();
                truckRenderer.material.mainTexture = blackTexture;
                hasExploded = true;
            }
        }
    }
}
