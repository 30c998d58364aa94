/*
 * Builds a wheel of aantalInRad cars at Start: each slot draws a rarity from the kans percentages,
 * then a random car of that rarity. The car is placed with a matching coloured frame on a circle
 * of radius 25. Start builds the wheel only when both sets of four percentages add up to 100.
 */
using UnityEngine;

public class radController : MonoBehaviour {

    public Transform frameGroen;
    public Transform frameBlauw;
    public Transform framePaars;
    public Transform frameGoud;

    public Transform[] commonCar;
    public Transform[] rareCar;
    public Transform[] epicCar;
    public Transform[] legendaryCar;

    /// <summary>
    /// Percent weights for each rarity, used by fillRad; Start checks that they add up to 100.
    /// </summary>
    public int kansCommon;
    public int kansRare;
    public int kansEpic;
    public int kansLegendary;

    /// <summary>
    /// Start checks that these add up to 100, but fillRad draws only with the kans values.
    /// </summary>
    public int echtekansCommon;
    public int echtekansRare;
    public int echtekansEpic;
    public int echtekansLegendary;

    public int aantalInRad;

    void Start () {

        if (kansCommon + kansRare + kansEpic + kansLegendary != 100)
            Debug.Log ("de kansen opgeteld zijn niet gelijk aan 100%, check wat je hebt ingevuld");
        else
                        if (echtekansCommon + echtekansRare + echtekansEpic + echtekansLegendary != 100)
            Debug.Log ("de echte kansen opgeteld zijn niet gelijk aan 100%, check wat je hebt ingevuld");
        else
            fillRad ();
    }
    void fillRad()
    {
        for(int i = 0; i < aantalInRad;i++)
        {
            // kans runs from 0 to 99 and is tested against cumulative bounds. With weights
            // 60/25/10/5, values 0–59 give common, 60–84 rare, 85–94 epic and 95–99 legendary.
            int kans = Random.Range(0,100);

            float z = 0f;
            float y = 3 * i;
            float x = 0f;
            // Slots are spaced evenly over 360 degrees; with 12 slots, slot 3 is at 90 degrees,
            // giving y = 25 and x ≈ 0. x is passed as the Z coordinate, so the circle lies in the
            // Y–Z plane.
            float angle = i * (360f/aantalInRad);
            x = (25)*Mathf.Cos(angle*Mathf.PI/180);
            y = (25)* Mathf.Sin(angle* Mathf.PI / 180);
            if(kans <= kansCommon-1)
            {
                // kans is reused as the index into the chosen rarity's array.
                kans = Random.Range(0, commonCar.Length);
                Instantiate(frameGroen, new Vector3(z, y, x), Quaternion.Euler(new Vector3(0, 0, 0)));
               Instantiate(commonCar[kans], new Vector3(z, y, x), Quaternion.Euler(new Vector3(-20f, 45f, -20f)));
            }
            else
                        if (kans <= kansCommon +kansRare-1)
            {
                kans = Random.Range(0, rareCar.Length);
                Instantiate(frameBlauw, new Vector3(z, y, x), Quaternion.Euler(new Vector3(0, 0, 0)));
                Instantiate(rareCar[kans], new Vector3(z, y, x), Quaternion.Euler(new Vector3(-20f, 45f, -20f)));
            }
            else
                        if (kans <= kansCommon + kansRare + kansEpic-1)
            {
                kans = Random.Range(0, epicCar.Length);
                Instantiate(framePaars, new Vector3(z, y, x), Quaternion.Euler(new Vector3(0, 0, 0)));
                Instantiate(epicCar[kans], new Vector3(z, y, x), Quaternion.Euler(new Vector3(-20f, 45f, -20f)));
            }
            else
            {
                kans = Random.Range(0, legendaryCar.Length);
                Instantiate(frameGoud, new Vector3(z, y, x), Quaternion.Euler(new Vector3(0, 0, 0)));
                Instantiate(legendaryCar[kans], new Vector3(z, y, x), Quaternion.Euler(new Vector3(-20f, 45f, -20f)));
            }

        }
    }
    void Update () {
	
	}
}
