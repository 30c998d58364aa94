/*
 * Flickers a UI Image between blue and red sprites, rescheduling itself after a random 0.3 to 0.5
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class policeLightsScript1 : MonoBehaviour
{

    public Sprite redLight;
    public Sprite blueLight;

    /// <summary>
    /// Starts false, so blue is shown first.
    /// </summary>
    private bool switchOn;

    // Use this for initialization
    void Start()
    {
        switchLight();
    }

    void switchLight()
    {
        if (switchOn)
        {
            GetComponent<Image>().sprite = redLight;
        }
        else
        {
            GetComponent<Image>().sprite = blueLight;
        }

        switchOn = !switchOn;

        Invoke("switchLight", Random.Range(0.3f, 0.5f));
    }

}
