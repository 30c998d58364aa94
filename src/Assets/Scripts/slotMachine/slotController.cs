/*
 * Runs a paid spin of a prize wheel and then reveals a randomly chosen car. A click in OnGUI
 * deducts 100 money and calls moveButtonDown, which lowers the button; half a second later
 * moveButtonUp raises it and calls makeSpin, which picks a reward tier and its wheel angle. Update
 * eases the wheel toward that angle and starts the openPresent coroutine once near the end. It
 * then drives the present and car animations from the movePresent, secondPresent and scaleCar
 * flags, which that coroutine sets in turn. The car's unlock state, index and collection go to
 * PlayerPrefs, and hideGUI keeps the spin button hidden until the car appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class slotController : MonoBehaviour {

    public GUIStyle styleSpin;
    public GUIStyle styleName;
    public GUIStyle styleMoney;
    public GUIStyle styleMoneyText;
    public GUIStyle styleStroke;

    private GameObject btnSound;
    private GameObject tikSound;
    private GameObject openSound;
    private GameObject upSound;
    private GameObject downSound;

    //percentage that the win goes to specified reward
    public int kansCommon;
    public int kansRare;
    public int kansEpic;
    public int kansLegendary;
    /// <summary>
    /// Reward tier chosen by makeSpin, from 1 to 4. It selects the openPresent index range and the
    /// kadootjes prefab at kado - 1.
    /// </summary>
    private int kado;

    public GameObject[] kadootjes;

    public Transform kadoSpawn;
    public Transform kadoTarget;
    public Transform secondTarget;
    private GameObject present;
    public Transform[] cars;
    public Transform[] cars2;
    public Transform[] cars3;
    public Transform car;
    private int random;


    public Transform button;

    /// <summary>
    /// Sizes of consecutive index bands. Common cars use indices 1 to commonAmount - 1, rare cars
    /// follow from commonAmount, then epic and legendary, so the car and name arrays must reach
    /// past the sum of all four.
    /// </summary>
    public int commonAmount;
    public int rareAmount;
    public int epicAmount;
    public int legendaryAmount;

    private int money;

    public int result;

    /// <summary>
    /// Spin rate of the revealed car in degrees per second. makeSpin resets it to 2000 and Update
    /// eases it down to 50.
    /// </summary>
    private float speed;
    public int turnTarget;
    public float targetRotation;
    public Transform spinningObj;
    private string resultText;

    public Transform transPlane;

    private bool canTik;
    /// <summary>
    /// Angle at which the last tick sound played. Update plays another each time the wheel turns
    /// more than 90 degrees past it.
    /// </summary>
    private float tikVanaf;

    public bool spin;

    public bool showPresent;
    public bool movePresent;
    public bool secondPresent;
    public bool scaleCar;
    public bool hideGUI;

    public string[] carName;
    public string[] carName2;
    public string[] carName3;
    private int collection;

	void Start () 
    {
        // Screen size is read only once, so layout and font sizes do not follow later resolution
        // changes. At 1280x720 the name font is 42 and the money fonts are 48.
        X = Screen.width;
        Y = Screen.height;
        styleName.fontSize = X / 30;
        styleMoneyText.fontSize = Y / 15;
        styleStroke.fontSize = Y / 15;
	    money = PlayerPrefs.GetInt("money");

        btnSound = GameObject.FindGameObjectWithTag("btnSound");
        tikSound = GameObject.FindGameObjectWithTag("tikSound");
        openSound = GameObject.FindGameObjectWithTag("openSound");
        upSound = GameObject.FindGameObjectWithTag("upSound");
        downSound = GameObject.FindGameObjectWithTag("downSound");
	}


    void makeSpin()
    {
        // 10440 is 29 full turns, so the wheel starts at the same visual angle and unwinds toward
        // turnTarget. The tick reference starts at that angle as well.
        tikVanaf = targetRotation = 10440;
        spin = true;
        speed = 2000;
        showPresent = secondPresent = scaleCar = false;
        transPlane.GetComponent<Renderer>().enabled = false;

        // The car won on the previous spin is removed before the new spin.
        if(car != null)
        {
            Destroy(car.gameObject);
        }

        // kansEnd runs from 0 to 99 and the thresholds are cumulative. With kansCommon 50,
        // kansRare 30 and kansEpic 15, values 0–49 give tier 1, 50–79 tier 2, 80–94 tier 3 and
        // 95–99 tier 4, so the chances act as percentages when all four sum to 100.
        int kansEnd = Random.Range(0, 100);

        if(kansEnd <= kansCommon - 1)
        {
            turnTarget = -90;
            kado = 1;
        }
        else if(kansEnd <= kansCommon + kansRare - 1)
        {
            turnTarget = 90;
            kado = 2;
        }
        else if (kansEnd <= kansCommon + kansRare + kansEpic - 1)
        {
            kado = 3;
            turnTarget = 180;
        }
        else
        {
            kado = 4;
            turnTarget = 0;
        }
    }

    /// <summary>
    /// Picks and saves the won car before any animation, then steps the reveal through timed
    /// phases. Update reads the flags it sets.
    /// </summary>
    IEnumerator openPresent(int from, int to)
    {
        // The integer Random.Range excludes to, so with commonAmount 10 a common win is index 1 to
        // 9.
        random = Random.Range(from, to);
        // Chooses one of three collections, 0 to 2. Each has its own lock key prefix, prefab array
        // and name array, all indexed by the same random.
        collection = Random.Range(0, 3);
        if (collection == 0)
        {
            // A car already unlocked reports "try again". Either way, the lock is then set to 1
            // and the car is stored as the current one.
            if(PlayerPrefs.GetInt("carLock" + random.ToString("F0")) == 1)
            {
                resultText = "try again";
            }
            else
            {
                resultText = "new";
            }
            PlayerPrefs.SetInt("carLock" + random.ToString("F0"), 1);
            PlayerPrefs.SetInt("car", random);
        }
        if (collection == 1)
        {
            if (PlayerPrefs.GetInt("2carLock" + random.ToString("F0")) == 1)
            {
                resultText = "try again";
            }
            else
            {
                resultText = "new";
            }
            PlayerPrefs.SetInt("2carLock" + random.ToString("F0"), 1);
            PlayerPrefs.SetInt("car", random);
        }
        if (collection == 2)
        {
            if (PlayerPrefs.GetInt("3carLock" + random.ToString("F0")) == 1)
            {
                resultText = "try again";
            }
            else
            {
                resultText = "new";
            }
            PlayerPrefs.SetInt("3carLock" + random.ToString("F0"), 1);
            PlayerPrefs.SetInt("car", random);
        }
        PlayerPrefs.SetInt("collection", collection);

        yield return new WaitForSeconds(0.5f);
        // The present prefab matches the tier, so kadootjes needs at least four entries.
        present = Instantiate(kadootjes[kado - 1], kadoSpawn.position, Quaternion.Euler(0, 160, 0));
        // Phases: wait 0.5 s, spawn the present, 0.5 s pause, 0.8 s flight to kadoTarget, then 1.2
        // s growing at secondTarget, after which the present is swapped for the car.
        yield return new WaitForSeconds(0.5f);
        movePresent = true;
        yield return new WaitForSeconds(0.8f);
        movePresent = false;
        secondPresent = true;
        yield return new WaitForSeconds(1.2f);
        transPlane.GetComponent<Renderer>().enabled = true;
        Destroy(present.gameObject);
        secondPresent = false;
        
        if(collection == 0)
        {
            car = Instantiate(cars[random], secondTarget.position, Quaternion.Euler(0, 160, 0));
        }
        else if (collection == 1)
        {
            car = Instantiate(cars2[random], secondTarget.position, Quaternion.Euler(0, 160, 0));
        }
        else if (collection == 2)
        {
            car = Instantiate(cars3[random], secondTarget.position, Quaternion.Euler(0, 160, 0));
        }
        scaleCar = true;
        openSound.GetComponent<AudioSource>().Play();
        // The spin button becomes clickable only now, so a new spin cannot start before the car is
        // shown.
        hideGUI = false;
        Debug.Log("you won car nr :" + random);
    }

	void Update () 
    {
        if(spin)
        {
            // Within 100 degrees of the target, the reveal starts exactly once, guarded by
            // showPresent, and the easing rate doubles. Each Lerp closes a deltaTime-scaled
            // fraction of the gap, so the wheel slows smoothly.
            if(targetRotation - turnTarget < 100)
            {
                if(!showPresent)
                {
                    showPresent = true;
                    if(kado == 1)
                    {
                        StartCoroutine(openPresent(1, commonAmount));
                    }
                    if(kado == 2)
                    {
                        // With commonAmount 10 and rareAmount 5, rare wins fall on indices 10 to
                        // 14.
                        StartCoroutine(openPresent(commonAmount, rareAmount + commonAmount));
                    }
                    if(kado == 3)
                    {
                        StartCoroutine(openPresent(rareAmount + commonAmount, epicAmount + rareAmount + commonAmount));
                    }
                    if(kado == 4)
                    {
                        StartCoroutine(openPresent(epicAmount + rareAmount + commonAmount, legendaryAmount + epicAmount + rareAmount + commonAmount));
                    }
                }

                targetRotation = Mathf.Lerp(targetRotation, turnTarget, Time.deltaTime * 2);
            }
            else
            {
                targetRotation = Mathf.Lerp(targetRotation, turnTarget, Time.deltaTime);
            }
            
        }
        // This check runs every frame but fires only while the angle keeps falling. Each drop of
        // more than 90 degrees since the last tick plays one sound and resets the reference.
        if(tikVanaf - targetRotation > 90)
        {
            tikVanaf = targetRotation;
            tikSound.GetComponent<AudioSource>().Play();
        }
        spinningObj.transform.eulerAngles = new Vector3(targetRotation, -20, 180);

        // Only one of these animations runs per frame, in the order the coroutine sets the flags.
        if(movePresent)
        {
            present.transform.position = Vector3.Lerp(present.transform.position, kadoTarget.position, Time.deltaTime * 4);
        }
        else if(secondPresent)
        {
            present.transform.position = Vector3.Lerp(present.transform.position, secondTarget.position, Time.deltaTime * 3);
            present.transform.localScale = Vector3.Lerp(present.transform.localScale, new Vector3(2, 2, 2), Time.deltaTime * 3);
        }
        else if(scaleCar)
        {
            car.transform.localScale = Vector3.Lerp(car.transform.localScale, new Vector3(2, 2, 2), Time.deltaTime * 3);
            car.Rotate(0, Time.deltaTime * speed, 0);
            // The car's spin eases from 2000 toward 50 degrees per second.
            speed = Mathf.Lerp(speed, 50, Time.deltaTime * 2);
        }
	}
    void moveButtonDown()
    {
        button.localPosition = new Vector3(button.localPosition.x, 1.15f, button.localPosition.z);
        // The spin itself starts half a second after the click, when the button rises back.
        Invoke("moveButtonUp", 0.5f);
        downSound.GetComponent<AudioSource>().Play();
    }

    void moveButtonUp()
    {
        button.localPosition = new Vector3(button.localPosition.x, 1.55f, button.localPosition.z);
        makeSpin();
        upSound.GetComponent<AudioSource>().Play();
    }

    int X;
    int Y;

    void OnGUI()
    {
        if (money >= 100)
        {
            if (!hideGUI)
            {
                // The button is X/7 by X/14 at the bottom right, with a Y/50 margin. At 1280x720
                // it is 182 by 91 at (1084, 615).
                if (GUI.Button(new Rect(X - X / 7 - Y / 50, Y - X / 14 - Y / 50, X / 7, X / 14), string.Empty, styleSpin))
                {
                    btnSound.GetComponent<AudioSource>().Play();
                    moveButtonDown();
                    // Money is deducted and saved at the click, before the spin starts.
                    PlayerPrefs.SetInt("money", money - 100);
                    money -= 100;
                    hideGUI = true;
                }
            }
        }
        if(scaleCar)
        {
            if(collection == 0)
            {
                GUI.Box(new Rect(X / 2 - X / 20, Y / 15, X / 10, X / 20), string.Empty + carName[random], styleName);
            }
            else if (collection == 1)
            {
                GUI.Box(new Rect(X / 2 - X / 20, Y / 15, X / 10, X / 20), string.Empty + carName2[random], styleName);
            }
            else if (collection == 2)
            {
                GUI.Box(new Rect(X / 2 - X / 20, Y / 15, X / 10, X / 20), string.Empty + carName3[random], styleName);
            }
            GUI.Box(new Rect(X / 2 - X / 20, Y - Y / 15 - X / 20, X / 10, X / 20), string.Empty + resultText, styleName);
        }

        // The six offset boxes in styleStroke draw an outline around the amount. styleMoneyText
        // then draws the amount on top, and styleMoney draws the icon beside it.
        GUI.Box(new Rect(X - Y / 8.5f - X / 200, Y / 100, Y / 20, Y / 10), string.Empty + money.ToString("F0"), styleStroke);
        GUI.Box(new Rect(X - Y / 8.5f + X / 200, Y / 100, Y / 20, Y / 10), string.Empty + money.ToString("F0"), styleStroke);
        GUI.Box(new Rect(X - Y / 8.5f - X / 200, Y / 100 - Y/200, Y / 20, Y / 10), string.Empty + money.ToString("F0"), styleStroke);
        GUI.Box(new Rect(X - Y / 8.5f + X / 200, Y / 100 - Y/200, Y / 20, Y / 10), string.Empty + money.ToString("F0"), styleStroke);
        GUI.Box(new Rect(X - Y / 8.5f - X / 200, Y / 100 + Y/200, Y / 20, Y / 10), string.Empty + money.ToString("F0"), styleStroke);
        GUI.Box(new Rect(X - Y / 8.5f + X / 200, Y / 100 + Y/200, Y / 20, Y / 10), string.Empty + money.ToString("F0"), styleStroke);
        GUI.Box(new Rect(X - Y / 8.5f, Y / 100, Y / 20, Y / 10), string.Empty + money.ToString("F0"), styleMoneyText);
        GUI.Box(new Rect(X - Y / 14, Y / 32, Y / 15, Y / 15), string.Empty, styleMoney);
    }
}
