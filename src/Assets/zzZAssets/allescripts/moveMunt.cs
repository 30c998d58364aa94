/*
 * Bobs all coins in munt up and down together and hides any coin more than 120 units from mainCar.
 */
using UnityEngine;

public class moveMunt : MonoBehaviour {

    public Transform[] munt;

    public Transform mainCar;

    float posx;
    float muntYtarget;
    float target; 


    void Start () {
        setMunt();

    }

    
    void Update () {

               
        // The same eased height is applied to every coin, so they move in step.
        target = Mathf.Lerp(target, muntYtarget, Time.deltaTime * 5);   //naarboven toe schommelend

        for (int i = 0; i < munt.Length; i++)
        {

            munt[i].transform.position = new Vector3(munt[i].transform.position.x, target , munt[i].transform.position.z);

            if (Vector3.Distance(munt[i].position, mainCar.position) > 120)
            {
                munt[i].gameObject.SetActive(false);        
            } 
        }
        

        
    }

    public void setMunt()
    {
        muntYtarget = 0.15f;
        muntDown();
    }

    /// <summary>
    /// muntDown and muntUp call each other every 0.3 seconds, so the target alternates between 0.2
    /// and 0.65.
    /// </summary>
    void muntDown()
    {
        muntYtarget = 0.2f;
        Invoke("muntUp", 0.3f);
    }

    void muntUp()
    {
        muntYtarget = 0.65f;
        Invoke("muntDown", 0.3f);
    }
}
