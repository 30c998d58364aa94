/*
 * Controls a rocket's trail and explosion. Awake finds the shared sounds by tag and turns the
 * trail off, startParticles and stopParticles switch it on and off, and explosion pushes nearby
 * bodies away and then destroys the rocket.
 */
using UnityEngine;

public class rocketScript : MonoBehaviour {

    GameObject explosionSound;
    GameObject rocketSound;

    public ParticleSystem rocketParticles;
    public ParticleSystem explosionParticles;

    public int radius = 10;
    public int power = 3000000;

    void start()
    {

    }

    void Awake()
    {
        explosionSound = GameObject.FindGameObjectWithTag("boemSound");
        rocketSound = GameObject.FindGameObjectWithTag("rocketSound");
        rocketParticles.enableEmission = false;
    }
    public void startParticles()
    {
        rocketParticles.enableEmission = true;
        rocketSound.GetComponent<AudioSource>().Play();
    }

    public void stopParticles()
    {
        rocketParticles.enableEmission = false;

    }

    public void explosion()
    {
        Debug.Log("explosion!");
        explosionParticles.Play();

        explosionSound.GetComponent<AudioSource>().Play();

        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            Rigidbody rb = hit.GetComponent<Rigidbody>();

            // Every Rigidbody within radius gets the force except the one tagged mainCar; the
            // upwards modifier of 3 adds lift to the push.
            if (rb != null && hit.tag != "mainCar")
                rb.AddExplosionForce(power, explosionPos, radius, 3.0F);
        }



        Destroy(this.transform.gameObject);
    }

  
}
