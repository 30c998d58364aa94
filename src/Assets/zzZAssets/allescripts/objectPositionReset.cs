using UnityEngine;
using System.Collections;

// Terugzetten van gedestroyde obstakels.

public class objectPositionReset : MonoBehaviour
{


    public Transform[] objectToSet;

    public Vector3[] objectPosition;
    public Vector3[] objectRotation;

    public bool block;

    public Transform pilon;

    void Start () {
        // Saves the starting local pose. objectPosition and objectRotation must be at least as
        // long as objectToSet.
        getPositions();
    }

    void OnEnable()
    {

        // At scene load OnEnable runs before Start; the coroutine's end-of-frame wait lets
        // getPositions fill the saved pose first.
        setPositions();

    }

    void Update()
    {
        if (block) // als het een blokkade is
        {
            if (pilon.position.y < -5)
            { 
                // A blockade switches itself off once its pilon falls below y = -5; enabling it
                // again restores the pose.
                gameObject.SetActive(false);
            }

        }
    }

    void getPositions() // alle positities opslaan om terug te zetten
    {
        for (int i = 0; i < objectToSet.Length; i++)
        {
            objectPosition[i] = objectToSet[i].localPosition;
            objectRotation[i] = objectToSet[i].localEulerAngles;
        }
    }

    IEnumerator routinePositions()
    {
        yield return new WaitForEndOfFrame(); // teruggeven aan het eind van de frame ivm rigidbody

        for (int i = 0; i < objectToSet.Length; i++) // voor alle obstakels
        {

            objectToSet[i].GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0); // verlies snelheid

            objectToSet[i].localPosition = objectPosition[i]; // teruggeven
            objectToSet[i].localEulerAngles = objectRotation[i]; // teruggeven

            if (block) // blokkade activeren
            {
                objectToSet[i].gameObject.SetActive(true); 
            }

            // Restores one object per frame. Every objectToSet entry needs a Rigidbody.
            yield return new WaitForEndOfFrame(); 
        }

    }

    public void setPositions() 
    {
        StartCoroutine(routinePositions());
    }


}
