/*
 * Keeps itself alive across scene loads, sizes its two GUI styles from the screen, and shows a
 * message for three seconds when transactions are restored.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPscript : MonoBehaviour {

    int X;
    int Y;

    public GameObject carSelector;


    public Texture[] tex;

    public int item;
    public int itemPrize;

    public bool showMsg;

    public bool tekoop;
    public bool ready;
    
    public GUIStyle styleKoop;
    public GUIStyle styleMsg;
    public string msg;

    public int aantalItems;

    void Start() {
        X = Screen.width;
        Y = Screen.height;

        // Integer division: a 1920-pixel-wide screen gives font size 64.
        styleMsg.fontSize = X / 30;

        styleKoop.fontSize = Y / 40;
    }

    public void Awake()
    {
        DontDestroyOnLoad(this.transform.gameObject);
    }

    void onTransactionsRestored (bool success) {
        Debug.Log("Transactions restored.");
        showMsg = true;
        msg = "Transactions restored";
        // Invoke finds msgFalse by name, so renaming that method stops the timeout.
        Invoke("msgFalse", 3f);
    }

    void msgFalse()
    {
        showMsg = false;
    }

    void OnGUI() {
    }
}
