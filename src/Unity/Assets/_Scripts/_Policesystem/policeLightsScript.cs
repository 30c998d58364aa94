/*
 * Flashes police lights by swapping red and blue objects every 0.35 seconds, with blueOn and redOn
 * invoking each other, and may switch off the Light components based on saved preferences.
 */
using UnityEngine;

public class policeLightsScript : MonoBehaviour
{


    public GameObject[] redLight;
    public GameObject[] blueLight;

    public Light[] red;
    public Light[] blue;
    // Use this for initialization
    void Start()
    {

        blueOn();
        // A missing PlayerPrefs key reads as 0, so the Light components stay on only if settings
        // isn't 1 and battery holds a value other than 0 or 1.
        if (PlayerPrefs.GetInt("settings") == 1 || PlayerPrefs.GetInt("battery") == 1 || PlayerPrefs.GetInt("battery") == 0)
        {
            for (int i = 0; i < red.Length; i++)
            {
                red[i].enabled = false;
            }
            for (int i = 0; i < blue.Length; i++)
            {
                blue[i].enabled = false;
            }

        }
    }

    void blueOn()
    {
        Invoke("redOn", 0.35f);
        // blueLight needs at least as many entries as redLight.
        for (int i = 0; i < redLight.Length; i++)
        {
            redLight[i].SetActive(false);
            blueLight[i].SetActive(true);
        }
    }

    void redOn()
    {
        Invoke("blueOn", 0.35f);
        for (int i = 0; i < redLight.Length; i++)
        {
            redLight[i].SetActive(true);
            blueLight[i].SetActive(false);
        }

    }
}
