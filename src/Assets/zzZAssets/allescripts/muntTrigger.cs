using UnityEngine;

public class muntTrigger : MonoBehaviour {

    GameObject guiObject;

    public GameObject child;

    int factor;

    void Start()
    {
        guiObject = GameObject.FindGameObjectWithTag("mainGui"); // zoek de gui van het scherm

        // factor is set to 5 only when the saved car is 29.
        if (PlayerPrefs.GetInt("car")==29) // als de ZEBRAREN actief zijn dan x5 factor
        {
            factor = 5;
        }
    }

    void OnTriggerEnter(Collider other) // als iets het parttikel sysrem raakt 
    {
        if (other.tag== "carTrigger") // als het iets met de tag carTrigger raakt
        {
           
            guiObject.GetComponent<GUIScript>().addMunt(factor); // voeg een munt toe en factor
            GetComponent<AudioSource>().Play(); // speel muntgeluid
            child.GetComponent<Renderer>().enabled = false; //verwijder zicht op particle system
            // The coin is hidden at once but deactivated a second later, so the coin sound on this
            // object can finish.
            Invoke("reset", 1.0f);

        }
    }

    void reset() // terugset voor reuse
    {
        // The renderer is re-enabled before deactivating so a reused coin is visible again.
        child.GetComponent<Renderer>().enabled = true;
        gameObject.SetActive(false); // deactiveren 
    }

}
