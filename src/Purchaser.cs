using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Both references are set only in OnInitialized; IsInitialized needs both to be non-null
    /// before any purchase is attempted.
    /// </summary>
    private IStoreController m_StoreController;          // The Unity Purchasing system.
    private IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Only the three Google Play identifiers below are added to the builder in
    /// InitializePurchasing. The store lookup for this general identifier therefore does not come
    /// from that configuration.
    /// </summary>
    public static string kProductIDConsumableOne = "consumableOne";
    public static string kProductIDConsumableTen = "consumableTen";
    public static string kProductIDConsumableSixty = "consumableSixty";
    public static string kProductIDConsumableOneFifty = "consumableOneFifty";



    // Google Play Store-specific product identifiers for the consumable products.
    public static string kProductIDGooglePlayConsumableTen = "com.garberio.neonninja.tenshurikens";
    /// <summary>
    /// These strings are registered with the builder and also compared ordinally in
    /// ProcessPurchase. They are case-sensitive and must match the store's product identifiers
    /// exactly.
    /// </summary>
    public static string kProductIDGooglePlayConsumableSixty = "com.garberio.neonninja.sixtyshurikens";
    public static string kProductIDGooglePlayConsumableOneFifty = "com.garberio.neonninja.onefiftyshurikens";

    public GameObject objDisable;               // The object to be disabled

    private GameObject player;

    private GameObject manager;

    public GameObject purchaseBtn;
    public GameObject closeBtn;

    private PlayerStatus status;

    private StartScreen startScreen;

    public Text shopShurikens;

	SelectLevel lvlSelect;
    private GameObject chooseLvl;

    public GameObject dim;

    ParticleSystem buyParticles;

    public AudioSource click;

    public AudioSource purchase;




    /// <summary>
    /// Initialization runs asynchronously. Until OnInitialized fires, the Buy methods do nothing.
    /// </summary>
    void Start()
    {

        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }

        // Outside LevelSelect the scene must contain a LevelManager and a PlayerStatus, and inside
        // it a SelectLevel. If one is missing, FindObjectOfType returns null and .gameObject
        // throws. The other branch's fields stay null, so ProcessPurchase repeats this scene check
        // before using them.
        if (SceneManager.GetActiveScene().name != "LevelSelect")
        {
            manager = FindObjectOfType<LevelManager>().gameObject;
            player = FindObjectOfType<PlayerStatus>().gameObject;
            status = player.GetComponent<PlayerStatus>();
            startScreen = manager.GetComponent<StartScreen>();

        }

        else
        {
            chooseLvl = FindObjectOfType<SelectLevel>().gameObject;
            lvlSelect = chooseLvl.GetComponent<SelectLevel>();
        }
		
		// A missing "shurikens" key reads as 0.
		shopShurikens.text = PlayerPrefs.GetInt ("shurikens").ToString();

        // A child ParticleSystem is required because CheckAdBlock plays it after every granted
        // pack.
        buyParticles = GetComponentInChildren<ParticleSystem>();

    }

    /// <summary>
    /// Safe to call repeatedly. Once both references are set it returns without building a second
    /// configuration.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add the consumable products to sell by way of their identifiers.
        builder.AddProduct(kProductIDGooglePlayConsumableTen, ProductType.Consumable);
        builder.AddProduct(kProductIDGooglePlayConsumableSixty, ProductType.Consumable);
        builder.AddProduct(kProductIDGooglePlayConsumableOneFifty, ProductType.Consumable);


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
    /// Uses the general identifier, which is not among the products added in InitializePurchasing.
    /// </summary>
    public void BuyConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumableOne);
    }


    /// <summary>
    /// The click plays only when not muted. The grant itself happens later in ProcessPurchase, not
    /// here.
    /// </summary>
    public void BuyTen()
    {
        // Buy the consumable product using its general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        if (!HandleMute.GetMuteStatus())
        {
            click.Play();
        }

        BuyProductID(kProductIDGooglePlayConsumableTen);
    }

    /// <summary>
    /// Despite its name, this buys the sixty-shuriken product.
    /// </summary>
    public void BuyFifty()
    {
        // Buy the consumable product using its general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        if (!HandleMute.GetMuteStatus())
        {
            click.Play();
        }

        BuyProductID(kProductIDGooglePlayConsumableSixty);
    }

    public void BuyOneFifty()
    {
        // Buy the consumable product using its general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        if (!HandleMute.GetMuteStatus())
        {
            click.Play();
        }

        BuyProductID(kProductIDGooglePlayConsumableOneFifty);
    }

    /// <summary>
    /// Does nothing at all if Purchasing is not initialized. A product that is missing or not
    /// available only logs. The outcome arrives later in ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productID)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productID);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asynchronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);

            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID FAIL. Not initialized");
            }
        }
    }




    //  
    // --- IStoreListener
    //

    //http://docs.unity3d.com/ScriptReference/Purchasing.IStoreListener.OnInitialized.html
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        Debug.Log("controller.products = " + controller.products.all);
        // Lists every product the store returned, to check which identifiers were accepted.
        for (int i = 0; i < controller.products.all.Length; i++)
        {
            Debug.Log("product " + i + " = " + controller.products.all[i].definition.id);
        }
    }


    //http://docs.unity3d.com/ScriptReference/Purchasing.IStoreListener.OnInitializeFailed.html
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check inInitializationFailureReason for more information.
        Debug.Log("OnInitializeFailed InitializationFailureReason" + error);
    }

    //http://docs.unity3d.com/ScriptReference/Purchasing.IStoreListener.ProcessPurchase.html
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumableOne, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product '{0}'", args.purchasedProduct.definition.id));
            // A missing key reads as 0, so the first grant stores 1. Save runs before returning
            // Complete, because Complete tells the store the purchase is finished and will not be
            // delivered again.
            PlayerPrefs.SetInt("shurikens", PlayerPrefs.GetInt("shurikens") + 1);
            PlayerPrefs.Save();

            Debug.Log("Amount of shurikens = " + PlayerPrefs.GetInt("shurikens"));
        }
        // Or ... a consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDGooglePlayConsumableTen, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product '{0}'", args.purchasedProduct.definition.id));
            // Adds to the stored total, e.g. 5 owned + 10 = 15.
            PlayerPrefs.SetInt("shurikens", PlayerPrefs.GetInt("shurikens") + 10);
            PlayerPrefs.Save();

            UpdateShurikenTextShop();

            // status and startScreen are assigned in Start only outside LevelSelect, so this
            // branch test must stay identical to the one there.
            if (SceneManager.GetActiveScene().name != "LevelSelect")
            {
                // While shurikensStage is above 0 the start-screen counter is blanked instead of
                // showing the total.
                if (status.shurikensStage > 0)
                {
                    startScreen.playerShurikens.text = string.Empty;
                }

                else
                {
                    startScreen.playerShurikens.text = PlayerPrefs.GetInt("shurikens").ToString();
                }
                // Keeps the player's in-memory count equal to the saved total so the two don't
                // drift apart.
                status.shurikenPlayer = PlayerPrefs.GetInt("shurikens");
            }

            else
            {
                UpdateShurikenTextLvlSelect();
            }

            // Any paid pack turns ads off and plays the purchase particles.
            CheckAdBlock();

            Debug.Log("Amount of shurikens = " + PlayerPrefs.GetInt("shurikens"));
            HandleMute.PlaySound(purchase);
            // The consumable item has been successfully purchased and granted to the player.
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDGooglePlayConsumableSixty, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product '{0}'", args.purchasedProduct.definition.id));
            // e.g. 15 owned + 60 = 75.
            PlayerPrefs.SetInt("shurikens", PlayerPrefs.GetInt("shurikens") + 60);
            PlayerPrefs.Save();

            UpdateShurikenTextShop();

            if (SceneManager.GetActiveScene().name != "LevelSelect")
            {
                if (status.shurikensStage > 0)
                {
                    startScreen.playerShurikens.text = string.Empty;
                }

                else
                {
                    startScreen.playerShurikens.text = PlayerPrefs.GetInt("shurikens").ToString();
                }

                status.shurikenPlayer = PlayerPrefs.GetInt("shurikens");
            }

            else
            {
                UpdateShurikenTextLvlSelect();
            }

            CheckAdBlock();

            Debug.Log("Amount of shurikens = " + PlayerPrefs.GetInt("shurikens"));
            HandleMute.PlaySound(purchase);
            // The consumable item has been successfully purchased and granted to the player.
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDGooglePlayConsumableOneFifty, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product '{0}'", args.purchasedProduct.definition.id));
            // e.g. 75 owned + 150 = 225.
            PlayerPrefs.SetInt("shurikens", PlayerPrefs.GetInt("shurikens") + 150);
            PlayerPrefs.Save();

            UpdateShurikenTextShop();

            if (SceneManager.GetActiveScene().name != "LevelSelect")
            {
                if (status.shurikensStage > 0)
                {
                    startScreen.playerShurikens.text = string.Empty;
                }

                else
                {
                    startScreen.playerShurikens.text = PlayerPrefs.GetInt("shurikens").ToString();
                }

                status.shurikenPlayer = PlayerPrefs.GetInt("shurikens");
            }

            else
            {
                UpdateShurikenTextLvlSelect();
            }

            CheckAdBlock();

            Debug.Log("Amount of shurikens = " + PlayerPrefs.GetInt("shurikens"));
            HandleMute.PlaySound(purchase);
            // The consumable item has been successfully purchased and granted to the player.
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            // Unrecognized products still fall through to Complete, so the store will not
            // redeliver them.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// shopShurikens may be unassigned in the inspector. This only logs instead of throwing.
    /// </summary>
    private void UpdateShurikenTextShop()
    {
        if (shopShurikens != null)
        {
            shopShurikens.text = PlayerPrefs.GetInt("shurikens").ToString();
        }

        else
        {
            Debug.Log("could not update shuriken amount text in shop");
        }
    }

    /// <summary>
    /// lvlSelect is assigned only in the LevelSelect scene, and ProcessPurchase calls this only
    /// there.
    /// </summary>
    private void UpdateShurikenTextLvlSelect()
    {
        if (lvlSelect.playerShurikens != null)
        {
            lvlSelect.playerShurikens.text = PlayerPrefs.GetInt("shurikens").ToString();
        }

        else
        {
            Debug.Log("could not update shuriken amount text in shop");
        }
    }


    //http://docs.unity3d.com/ScriptReference/Purchasing.IStoreListener.OnPurchaseFailed.html
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }


    /// <summary>
    /// Hides the shop and its dim overlay without destroying them, so they can be shown again.
    /// </summary>
    public void CloseParent()
    {
        if (!HandleMute.GetMuteStatus())
        {
            click.Play();
        }

        objDisable.SetActive(false);
        dim.SetActive(false);
    }

    /// <summary>
    /// Only the presence of "blockAds" matters: SelectLevel tests HasKey, not the stored value. The
    /// key is written once, and the particles play on every call.
    /// </summary>
    public void CheckAdBlock()
    {
        if (!PlayerPrefs.HasKey("blockAds"))
        {
            PlayerPrefs.SetInt("blockAds", 1);
            Debug.Log("blockAds has been created, its value is " + PlayerPrefs.GetInt("blockAds"));
        }

        buyParticles.Play();
    }
}
