/*
 * When playParticles runs, plays the two sounds looked up by tag in Start, plays the particle
 * effect, and applies a large explosion force to every rigidbody within 10 units except those
 * tagged "mainCar". Start must have run first so the sound objects are set.
 */
using UnityEngine;

public class boombusScript : MonoBehaviour
{
    private GameObject explosionSound;
    private GameObject hooraySound; 
    public ParticleSystem boomParticles;

    // Use this for initialization
    void Start()
    {
        explosionSound = GameObject.FindGameObjectWithTag("boemSound");
        hooraySound = GameObject.FindGameObjectWithTag("openSound"); 
    }

    void playParticles()
    {
        explosionSound.GetComponent<AudioSource>().Play();
        hooraySound.GetComponent<AudioSource>().Play();

        Debug.Log("playing boom partciles");
        boomParticles.Play();

        Vector3 pos = transform.position;
        Collider[] hitColliders = Physics.OverlapSphere(pos, 10.0f);
        foreach (Collider hit in hitColliders)
        {
            Rigidbody rb = hit.GetComponent<Rigidbody>();
            if (rb != null && hit.tag != "mainCar")
            {
                rb.AddExplosionForce(3000000, pos, 10.0f, 3.0f);
                // Only logs; police cars get the same force as any other body.
                if (hit.tag == "_policeCar") 
                {
                    Debug.Log("hit police"); 
                }
            }
        }
    }

}
