/*
 * Connects the scene to Unity IAP by registering every ID in the three string arrays as a
 * non-consumable product, then turns store callbacks into unlocked cars, saved money and on-screen
 * messages. Start fills the two static store references through InitializePurchasing and the
 * asynchronous OnInitialized callback. Until that has happened, BuyProductID and RestorePurchases
 * only log and reset flags. A purchase starts from the OnGUI buy button or from
 * makeSpecialPurchase, and its result arrives in ProcessPurchase or OnPurchaseFailed, which write
 * PlayerPrefs, update carSelector or GUIScript, and show purchasePanel until a delayed
 * disablePurchasePanel hides it. The addCash flag, set before a purchase or restore, decides
 * whether a processed product also grants money.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Implements IStoreListener so UnityPurchasing can report initialization and purchase results back
/// to this instance.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the store connection is shared by every Purchaser and kept across scene loads;
    /// Start skips initializing when it is already set.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.


   /// <summary>
   /// Store product IDs; the index of an ID is also the car index used in carSelector and in the
   /// carLock PlayerPrefs keys written by ProcessPurchase.
   /// </summary>
   public string[] collection1;
   public string[] collection2;
    public string[] collection3;

    /// <summary>
    /// Display names, indexed in step with the ID arrays; OnInitialized appends a fixed suffix and
    /// compares them with the store's localized titles.
    /// </summary>
    public string[] collection1Name;
    public string[] collection2Name;
    public string[] collection3Name;

   /// <summary>
   /// Price strings filled with two decimals in OnInitialized and shown as the label of the OnGUI
   /// buy button.
   /// </summary>
   public string[] collection1Price;
   public string[] collection2Price;
   public string[] collection3Price;
    /// <summary>
    /// In the game scene, disablePurchasePanel also restores the GUIScript state, and
    /// ProcessPurchase skips the carSelector updates.
    /// </summary>
    public bool isGameScene;
    public GameObject purchasePanel;
    public GameObject purchaseText;
    public GameObject vehicleConfigurator;
    public GameObject restoredPanel;
    public GameObject loadingPanel;
    /// <summary>
    /// Set when the buy button starts a purchase and cleared by the result paths; while it is set,
    /// OnGUI draws no buy button, so a second purchase can't start.
    /// </summary>
    public bool purchasing;
    /// <summary>
    /// Screen size cached in Start; every OnGUI rectangle and both font sizes are derived from
    /// these two values.
    /// </summary>
    int X;
    int Y;
    public GameObject carSelector;
    public Texture[] tex;
    public string itemID;
    public bool showMsg;

    /// <summary>
    /// Together with ready, decides whether OnGUI draws the buy button.
    /// </summary>
    public bool tekoop;
    public bool ready;
    public GUIStyle styleKoop;
    public GUIStyle styleMsg;
    public string msg;
    public int aantalItems;
    public GameObject gameGUI;
    /// <summary>
    /// makeSpecialPurchase sets this to true and RestorePurchases sets it to false; ProcessPurchase
    /// grants 1500 money and selects the car only when it is true.
    /// </summary>
    public bool addCash;


    void Start()
    {
        // Fonts scale with the screen: at 1920x1080 the message font is 1920/30 = 64 and the
        // button font is 1080/40 = 27, using integer division.
        X = Screen.width;
		Y = Screen.height;
        styleMsg.fontSize = X / 30;
        styleKoop.fontSize = Y / 40;

        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
		}



    }


    /// <summary>
    /// Registers the IDs from all three arrays as non-consumable products, so the store keeps
    /// ownership of them and RestorePurchases can bring them back. It returns at once if a
    /// connection already exists.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            return;
            // ... we are done here.
        }
        // StandardPurchasingModule selects the store backend for the platform the game is running
        // on.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int i = 0; i < collection1.Length; i++)
        {
            builder.AddProduct(collection1[i], ProductType.NonConsumable);

            Debug.LogError("IMO-SKU_Type1: " + i + " vs " + collection1[i]);

        }
        for (int i = 0; i < collection2.Length; i++)
        {
            builder.AddProduct(collection2[i], ProductType.NonConsumable);
            Debug.LogError("IMO-SKU_Type2: " + i + " vs " + collection2[i]);

        }
        for (int i = 0; i < collection3.Length; i++)
        {
            builder.AddProduct(collection3[i], ProductType.NonConsumable);

            Debug.LogError("IMO-SKU_Type3: " + i + " vs " + collection3[i]);

        }

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 

        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }



    /// <summary>
    /// Maps legendID 0–8 onto indices 27, 28 and 29 of each array in turn: 0–2 use collection1, 3–5
    /// use collection2 and 6–8 use collection3. For example, legendID 4 buys collection2[28]. Each
    /// array therefore needs at least 30 entries.
    /// </summary>
    public void makeSpecialPurchase(int legendID)
    {
        // Makes ProcessPurchase add 1500 money and select the car that was bought.
        addCash = true;
        loadingPanel.SetActive(true);
        // Hides the game GUI while the purchase runs; disablePurchasePanel shows it again in the
        // game scene.
        gameGUI.GetComponent<GUIScript>().hideGui = true;
        switch (legendID)
        {
            
            case 0:
                // player got the first legendary car reward [28]
                BuyProductID(collection1[27]);
                break;
            case 1:
                BuyProductID(collection1[28]);
                break;
            case 2:
                BuyProductID(collection1[29]);
                break;
            case 3:
                BuyProductID(collection2[27]);
                break;
            case 4:
                BuyProductID(collection2[28]);
                break;
            case 5:
                BuyProductID(collection2[29]);
                break;
            case 6:
                BuyProductID(collection3[27]);
                break;
            case 7:
                BuyProductID(collection3[28]);
                break;
            case 8:
                BuyProductID(collection3[29]);
                break;
            default:
                return;

        }

    }


    /// <summary>
    /// Asks the store to buy productId, and the outcome arrives later in ProcessPurchase or
    /// OnPurchaseFailed. If the product is unknown or not for sale, it shows "purchase not
    /// available" for two seconds and clears purchasing. If the store isn't initialized, it only
    /// logs, so the loading panel and purchasing stay as the caller left them.
    /// </summary>
    void BuyProductID(string productId)
    {

       


        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);


            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

                // Both branches run the same UI steps; disablePurchasePanel checks isGameScene
                // itself when it fires.
                if (!isGameScene)
                {
                    loadingPanel.SetActive(false);
                    purchasing = false;
                    purchasePanel.SetActive(true);
                    purchaseText.GetComponent<Text>().text = "purchase not available";
                    Invoke("disablePurchasePanel", 2f);
                }
                else
                {
                    loadingPanel.SetActive(false);
                    purchasePanel.SetActive(true);
                    purchaseText.GetComponent<Text>().text = "purchase not available";
                    Invoke("disablePurchasePanel", 2f);
                    purchasing = false;
                }




            }


        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");

        }



    }



    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // Cleared so that products replayed through ProcessPurchase during a restore unlock cars
        // without granting money again.
        addCash = false;
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            // Resets restoring here so GUIScript does not stay in its restoring state when the
            // store isn't ready.
            gameGUI.GetComponent<GUIScript>().restoring = false;
            return;
        }

        loadingPanel.SetActive(true);
        gameGUI.GetComponent<GUIScript>().restoring = true;

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {

            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((bool result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result.ToString() + ". If no further messages, no purchases available to restore.");

                // Only a true result closes the loading panel and shows "purchases restored"; the
                // restored products themselves arrive separately through ProcessPurchase.
                if (result == true)
                {
                    loadingPanel.SetActive(false);
                    purchasing = false;

                    purchasePanel.SetActive(true);
                    purchaseText.GetComponent<Text>().text = "purchases restored";
                    // Both delays are equal, so the panel closes and the restoring flag clears at
                    // the same moment.
                    Invoke("disablePurchasePanel", 1.2f);
                    Invoke("disableRestore", 1.2f);
                }
            });
        }
        // Otherwise ...
        else
        {
            // Off Apple platforms no request is made; the UI is reset at once and restoring is
            // cleared again one second later by disableRestore.
            loadingPanel.SetActive(false);
            purchasing = false;
            // We are not running on an Apple device. No work is necessary to restore purchases.
            gameGUI.GetComponent<GUIScript>().restoring = false;
            Invoke("disableRestore", 1f);
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it requires changing the Invoke strings too.
    /// </summary>
    void disableRestore()
	{
        gameGUI.GetComponent<GUIScript>().restoring = false;
	}

    void disableRestoredPanel()
	{
        restoredPanel.SetActive(false);
	}

    /// <summary>
    /// In the game scene it also shows the game GUI again and clears specialOffer, undoing the
    /// hideGui set by makeSpecialPurchase.
    /// </summary>
    void disablePurchasePanel()
	{
        purchasePanel.SetActive(false);
        if(isGameScene)
		{
            gameGUI.GetComponent<GUIScript>().hideGui = false;
            gameGUI.GetComponent<GUIScript>().specialOffer = false;
		}
	}

    //
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");

        // Enables the OnGUI buy button, together with tekoop.
        ready = true;
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;

        // Only products marked available update a price; for any product whose title matches no
        // name, the price array entry keeps its Inspector value.
        foreach (var product in controller.products.all)
        {
            Debug.LogError("IMO-SKU_ID: " + product.transactionID);

            if (product.availableToPurchase)
            {
                for (int i = 0; i < collection1.Length; i++)
                {
                    if(product.metadata.localizedTitle == (collection1Name[i] + " (Smashy Road: Wanted)"))
					{
                        // localizedPrice is a decimal, and F2 fixes two decimals: 2 becomes "2.00"
                        // and 1.99 stays "1.99". No currency symbol is added.
                        collection1Price[i] = product.metadata.localizedPrice.ToString("F2");


                        Debug.Log("found item");
                    }

                }

                for (int i = 0; i < collection2.Length; i++)
                {
                    if (product.metadata.localizedTitle == (collection2Name[i] + " (Smashy Road: Wanted)"))
                    {
                        collection1Price[i] = product.metadata.localizedPrice.ToString("F2");


                        Debug.Log("found item");
                    }
                }
                for (int i = 0; i < collection3.Length; i++)
                {
                    if (product.metadata.localizedTitle == (collection3Name[i] + " (Smashy Road: Wanted)"))
                    {
                        collection1Price[i] = product.metadata.localizedPrice.ToString("F2");


                        Debug.Log("found item");
                    }
                }


                Debug.Log(string.Join(" - ",
                    new string[]{
                product.metadata.localizedTitle,
                product.metadata.localizedDescription,
                product.metadata.isoCurrencyCode,
                product.metadata.localizedPrice.ToString(),
                product.metadata.localizedPriceString,
                product.transactionID,
                product.receipt
            }));
            }
        }

    }
    /// <summary>
    /// Only logs: ready stays false, so the buy button never appears and BuyProductID fails its
    /// IsInitialized check.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Called by the store for each new or restored purchase. It walks index i up to the longest
    /// array length and compares the product ID ordinally with all three arrays at that index. A
    /// match sets that collection's carLock key, adds money and selects the car when addCash is
    /// set, and outside the game scene marks the car as owned in carSelector. Returning Complete
    /// tells the store processing is finished, so it won't deliver this purchase again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A item has been purchased by this user.

        bool passed = false; // voor een pass/fail check...

        for (int i = 0; i < getBiggestListSize(); i++)
        {
            if (String.Equals(args.purchasedProduct.definition.id, collection1[i], StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                passed = true;

                    // Key is "carLock" plus the index with no decimals; for example, index 5
                    // writes carLock5 = 1.
                    PlayerPrefs.SetInt("carLock" + i.ToString("F0"), 1);
                if(addCash)
				{
                    // Reads money, adds 1500 and saves it, then copies the total into GUIScript so
                    // the shown amount updates straight away.
                    PlayerPrefs.SetInt("money", (PlayerPrefs.GetInt("money") + 1500));
                    gameGUI.GetComponent<GUIScript>().money = PlayerPrefs.GetInt("money");
                    // car and collection record the car just bought; collection values 0, 1 and 2
                    // stand for the three ID arrays.
                    PlayerPrefs.SetInt("car", i);
                    PlayerPrefs.SetInt("collection", 0);
				}
                if(!isGameScene)
				{

                // Swaps the car's material to its unlocked texture and sets its key so carSelector
                // treats it as owned.
                carSelector.GetComponent<carSelector>().car[i].GetComponent<Renderer>().material.mainTexture = carSelector.GetComponent<carSelector>().carTexture[i];
                carSelector.GetComponent<carSelector>().key[i] = true;
                   
				}
            }

            // Checked on its own rather than with else, so an ID listed in two arrays unlocks both
            // entries.
            if (String.Equals(args.purchasedProduct.definition.id, collection2[i], StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                passed = true;

                // The "2" prefix keeps collection2 keys apart from collection1; for example, index
                // 5 writes 2carLock5.
                PlayerPrefs.SetInt("2carLock" + i.ToString("F0"), 1);
                if (addCash)
                {
                    PlayerPrefs.SetInt("money", (PlayerPrefs.GetInt("money") + 1500));
                    gameGUI.GetComponent<GUIScript>().money = PlayerPrefs.GetInt("money");

                    PlayerPrefs.SetInt("car", i);
                    PlayerPrefs.SetInt("collection", 1);
                }
                if (!isGameScene)
                {
                    carSelector.GetComponent<carSelector>().car2[i].GetComponent<Renderer>().material.mainTexture = carSelector.GetComponent<carSelector>().carTexture2[i];
                    carSelector.GetComponent<carSelector>().key2[i] = true;
                }

            }

            if (String.Equals(args.purchasedProduct.definition.id, collection3[i], StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                passed = true;

                PlayerPrefs.SetInt("3carLock" + i.ToString("F0"), 1);
                if (addCash)
                {
                    PlayerPrefs.SetInt("money", (PlayerPrefs.GetInt("money") + 1500));
                    gameGUI.GetComponent<GUIScript>().money = PlayerPrefs.GetInt("money");

                    PlayerPrefs.SetInt("car", i);
                    PlayerPrefs.SetInt("collection", 2);
                }
                if (!isGameScene)
                {
                    carSelector.GetComponent<carSelector>().car3[i].GetComponent<Renderer>().material.mainTexture = carSelector.GetComponent<carSelector>().carTexture3[i];
                    carSelector.GetComponent<carSelector>().key3[i] = true;
                }
            }
        }

        // Outside the game scene the panel shows success or failure for 1.4 seconds. In the game
        // scene the success text and earned-coins display appear only when addCash is set.
        if (!isGameScene)
        {
            purchasePanel.SetActive(true);
            if (!passed)
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
                purchaseText.GetComponent<Text>().text = "purchase failed";
            }
            else
            {
                purchaseText.GetComponent<Text>().text = "purchase succesfull";
            }

            loadingPanel.SetActive(false);
            purchasing = false;
            Invoke("disablePurchasePanel", 1.4f);
        }
        else
        {
            loadingPanel.SetActive(false);
            purchasing = false;
            purchasePanel.SetActive(true);
            if (passed)
            {
                // an item has been purchased
                if(addCash)
				{
                    purchaseText.GetComponent<Text>().text = "purchase succesfull";
                    gameGUI.GetComponent<GUIScript>().showEarned = true;
                    gameGUI.GetComponent<GUIScript>().coinsEarned = 1500;
                }
                
                Invoke("disablePurchasePanel", 1.4f);
                Invoke("disableRestore", 1.4f);
            }
            else
            {
                purchaseText.GetComponent<Text>().text = "purchase failed";
                Invoke("disablePurchasePanel", 1.4f);
                Invoke("disableRestore", 1.4f);
            }
        }


        return PurchaseProcessingResult.Complete;
    }



    /// <summary>
    /// Returns the largest of the three array lengths; for example, lengths 30, 32 and 31 give 32.
    /// </summary>
    int getBiggestListSize()
    {
        int preferred = collection1.Length;
        if (collection2.Length >= preferred)
            preferred = collection2.Length;
        if (collection3.Length >= preferred)
            preferred = collection3.Length;
        return preferred;
    }
	
    /// <summary>
    /// Both branches show "purchase failed" for 1.4 seconds and clear the loading panel and
    /// purchasing. In the game scene, disablePurchasePanel also brings the game GUI back.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        if (!isGameScene)
        {
            Debug.Log("PURCHASE FAILED");
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
            purchasePanel.SetActive(true);
            purchaseText.GetComponent<Text>().text = "purchase failed";

            Invoke("disablePurchasePanel", 1.4f);
            loadingPanel.SetActive(false);
            purchasing = false;
        }
        else
        {
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
            loadingPanel.SetActive(false);
            purchaseText.GetComponent<Text>().text = "purchase failed";
            purchasePanel.SetActive(true);

            Invoke("disablePurchasePanel", 1.4f);
            purchasing = false;
        }
    }

    void OnGUI()
    {
        if (tekoop && ready)
        {
            if (!purchasing)
            {
                // The button sits in the bottom-right corner with a margin of Y/50. At 1920x1080
                // it is 274x137 pixels at (1920−274−21, 1080−137−21) = (1625, 922).
                if (GUI.Button(new Rect(X - X / 7 - Y / 50, Y - X / 14 - Y / 50, X / 7, X / 14), " " + collection1Price[carSelector.GetComponent<carSelector>().selectedCar], styleKoop))
                {
                    loadingPanel.SetActive(true);
                    purchasing = true;
                    // The selected collection decides which ID array supplies the product; any
                    // other value leaves itemID as it was.
                    if (carSelector.GetComponent<carSelector>().collection == 0)
                    {
                        itemID = collection1[carSelector.GetComponent<carSelector>().selectedCar];
                    }
                    else if (carSelector.GetComponent<carSelector>().collection == 1)
                    {
                        itemID = collection2[carSelector.GetComponent<carSelector>().selectedCar];
                    }
                    else if (carSelector.GetComponent<carSelector>().collection == 2)
                    {
                        itemID = collection3[carSelector.GetComponent<carSelector>().selectedCar];
                    }


                    // purchasing stays true, and the button stays hidden, until a result callback
                    // or the not-available path in BuyProductID clears it.
                    BuyProductID(itemID);
                }
            }
        }




        // While showMsg is set, msg appears in a full-width strip centred vertically and one tenth
        // of the screen tall.
        if (showMsg)
            GUI.Box(new Rect(-X / 100f, Y / 2 - Y / 20, X * 1.05f, Y / 10), string.Empty + msg, styleMsg);

    }
}
