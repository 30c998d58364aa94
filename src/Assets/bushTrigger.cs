/*
 * When the player's car trigger or a police car enters, hides the bush mesh for ten seconds and,
 * if particles are enabled, plays a short burst. Only the player adds 5 score and plays the bush
 * sound. canTrigger blocks further hits until enableAgain restores the mesh, the particle object
 * and the flag.
 */
using UnityEngine;

public class bushTrigger : MonoBehaviour
{

    public ParticleSystem bushParticles;
    public GameObject treeMesh;
    private int particles;
    private GameObject GuiObject;
    private GameObject bushSound;
    private bool canTrigger = true; 
   
    void Start()
    {
        GuiObject = GameObject.FindGameObjectWithTag("mainGui");
        bushSound = GameObject.FindGameObjectWithTag("bushSound");
        // A "settings" value of 0 means particles play; any other value skips them.
        particles = PlayerPrefs.GetInt("settings");
               
    }
    void OnTriggerEnter(Collider other)
    {
        if (canTrigger)
        {
            if (other.tag == "carTrigger" || other.tag == "policeCar")
            {
                canTrigger = false; 
                if (other.tag == "carTrigger")
                {
                    GuiObject.GetComponent<GUIScript>().addScore(5);
                    bushSound.GetComponent<AudioSource>().Play();
                }     

                treeMesh.GetComponent<MeshRenderer>().enabled = false;
                Invoke("enableAgain", 10);

                if (particles == 0)
                {
                    bushParticles.Play();
                    // The particle object is deactivated after 2 seconds and reactivated by
                    // enableAgain at 10 seconds, so the next hit can play it again.
                    Invoke("disableParticles", 2);
                }
            }
        }
    }

    void disableParticles()
    {
        bushParticles.transform.gameObject.SetActive(false);
    }

    void enableAgain()
    {       
        treeMesh.GetComponent<MeshRenderer>().enabled = true;
        bushParticles.transform.gameObject.SetActive(true);
        canTrigger = true; 
    }

}
