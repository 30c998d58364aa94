/*
 * Aims a turret ahead of the tagged main car and fires a bullet every two seconds while the car is
 * within 20 units.
 */
using UnityEngine;

public class tankShoot : MonoBehaviour 
{
    public GameObject parent;
	public Transform mainCar;
    public GameObject bullet;
    public float shootForce;
    public Transform shootPos;
    public float factorForward = 1;

    public ParticleSystem shootParticles;

    Vector3 lookTarget;

    void Start()
    {
        mainCar = GameObject.FindGameObjectWithTag("mainCar").transform;
        shoot();
    }

    void Update ()
	{
        
        Vector3 velocity = mainCar.GetComponent<Rigidbody>().velocity;
        // The aim point leads the car by its velocity times factorForward, at height 1. It is
        // smoothed, so the turret lags behind quick turns.
        lookTarget = Vector3.Lerp(lookTarget, new Vector3(mainCar.position.x + (velocity.x * factorForward), 1, mainCar.position.z + (velocity.z * factorForward)), Time.deltaTime * 0.75f);
        transform.LookAt(lookTarget);
	}

    void shoot()
    {
        if(Vector3.Distance(mainCar.position, transform.position) < 20)
        {
             shootParticles.Play();
            GameObject BulletHandler = Instantiate(bullet, shootPos.position, Quaternion.identity);

            // The bullet takes the carrier's velocity, then gets a forward push and a fixed
            // downward one.
            BulletHandler.GetComponent<Rigidbody>().velocity = parent.GetComponent<Rigidbody>().velocity; 

            BulletHandler.GetComponent<Rigidbody>().AddForce(transform.forward * shootForce);
            BulletHandler.GetComponent<Rigidbody>().AddForce(transform.up * -100);
        }
        // Rescheduled whether or not it fired, so the distance is checked again every 2 s.
        Invoke("shoot", 2);
    }
}
