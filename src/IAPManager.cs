/*
 * Wraps Unity IAP as a lazily created singleton. Before the first scene loads, it finds an
 * existing manager or builds one from a Resources prefab, whose Awake registers six consumable
 * token products and starts asynchronous store initialization. OnInitialized keeps the controller
 * and fills SaleableItems with localized prices. Purchase records a per-product callback and
 * starts a store purchase, which ProcessPurchase or OnPurchaseFailed later answers and removes.
 * FakeOnDevice bypasses the store, reporting success at once and using fixed price strings.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System.Collections.Generic;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set only in OnInitialized, so the non-fake Purchase path needs initialization to have
    /// completed first.
    /// </summary>
    private IStoreController m_Controller;
    private IAppleExtensions m_AppleExtensions;
    /// <summary>
    /// Checks receipts in ProcessPurchase against the Google Play and Apple tangle data and the
    /// app's bundle identifier.
    /// </summary>
    private CrossPlatformValidator validator;
	
	/// <summary>
	/// Maps product id to a displayable price string. It is filled with fixed values in fake mode
	/// or from store metadata in OnInitialized, which keeps any entry already present.
	/// </summary>
	public Dictionary<string, string> SaleableItems = new Dictionary<string, string>();

    private static IAPManager instance;
    public static IAPManager Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed manager as missing, so it is
            // found or recreated here.
            if (instance == null)
            {
                createInstance();
            }

            return instance;
        }
    }

    private static void createInstance()
    {
        if (instance == null)
        {
            // Prefers a manager already present in a loaded scene over loading the prefab.
            instance = FindObjectOfType<IAPManager>();

            if (instance == null)
            {
                // Needs a Resources asset named IAPManager that carries this component;
                // Instantiate runs its Awake, which starts store setup.
                IAPManager prefab = Resources.Load<IAPManager>("IAPManager");
                instance = Instantiate<IAPManager>(prefab);
                instance.name = "IAPManager";
                // Only a prefab-created manager is marked to survive scene loads; one found in a
                // scene is left as it is.
                DontDestroyOnLoad(instance);
            }
        }
    }

    /// <summary>
    /// Runs before the first scene loads, so store initialization starts at startup rather than on
    /// first access.
    /// </summary>
    [RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void InitialiseOnLoad()
    {
        createInstance();
    }

    public void Awake()
    {
        // Create unity purchasing module
        var module = StandardPurchasingModule.Instance();
        module.useFakeStoreUIMode = FakeStoreUIMode.Default;
        // Create builder and set products on both platforms
        var builder = ConfigurationBuilder.Instance(module);
        // Each logical id maps to the same store id on Google Play, the Apple App Store and
        // Amazon; callbackMap and the purchase handlers key on the logical id.
        builder.AddProduct("CP_TOKENS_SMALL",        ProductType.Consumable, new IDs () {
            { "edtokens35",     GooglePlay.Name },
            { "edtokens35",     AppleAppStore.Name},
		    { "edtokens35",     AmazonApps.Name }
        });
		builder.AddProduct("CP_TOKENS_SKULL",        ProductType.Consumable, new IDs () {
		    { "edtokens100",     GooglePlay.Name },
		    { "edtokens100",     AppleAppStore.Name},
		    { "edtokens100",     AmazonApps.Name }
		});
        builder.AddProduct("CP_TOKENS_MEDIUM",       ProductType.Consumable, new IDs () {
            { "edtokens200",    GooglePlay.Name },
            { "edtokens200",    AppleAppStore.Name},
			{ "edtokens200",    AmazonApps.Name }
        });
		builder.AddProduct("CP_TOKENS_LARGE",        ProductType.Consumable, new IDs () {
            { "edtokens500",    GooglePlay.Name },
            { "edtokens500",    AppleAppStore.Name},
            { "edtokens500",    AmazonApps.Name }
        });
		builder.AddProduct("CP_TOKENS_CELLAR",       ProductType.Consumable, new IDs () {
            { "edtokens1400",   GooglePlay.Name },
            { "edtokens1400",   AppleAppStore.Name},
            { "edtokens1400",   AmazonApps.Name }
        });
        builder.AddProduct("CP_TOKENS_XL",           ProductType.Consumable, new IDs () {
            { "edtokens3000",   GooglePlay.Name },
            { "edtokens3000",   AppleAppStore.Name},
            { "edtokens3000",   AmazonApps.Name }
        });
		// FakeOnDevice is read here during Awake, so it must be set before the manager is created
		// for these fixed prices to appear; OnInitialized adds only missing ids, so it does not
		// replace them.
		if (FakeOnDevice) {
			SaleableItems.Clear ();
			SaleableItems.Add ("CP_TOKENS_SMALL", "£1.49");
			SaleableItems.Add ("CP_TOKENS_SKULL", "£3.99");
			SaleableItems.Add ("CP_TOKENS_MEDIUM", "£7.99");
			SaleableItems.Add ("CP_TOKENS_LARGE", "£14.99");
			SaleableItems.Add ("CP_TOKENS_CELLAR", "£39.99");
			SaleableItems.Add ("CP_TOKENS_XL", "£79.99");
		}

        validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
	}

    /// <summary>
    /// Holds the pending callback per product id between Purchase and the store's answer.
    /// Dictionary.Add throws if the same id is purchased again before that answer arrives.
    /// </summary>
    Dictionary<string, System.Action<bool>> callbackMap = new Dictionary<string, System.Action<bool>>();
    public void Purchase(string id, System.Action<bool> callback = null)
	{
        // Fake mode reports success synchronously without touching the store or callbackMap.
        if (FakeOnDevice)
        {
            if (callback != null)
            {
                callback(true);
            }
        }
        else
        {
            // A null callback is still stored, so the answer handlers find the entry and only skip
            // invoking it.
            callbackMap.Add(id, callback);
            m_Controller.InitiatePurchase(id);
        }
	}

    /// <summary>
    /// Static, so it applies to every instance; it is read in Awake and again on each Purchase.
    /// </summary>
    public static bool FakeOnDevice = false;

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Overall Purchasing system, configured with products for this application.
        m_Controller = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

        // Register for the deferred purchase callback (Ask to Buy)
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        // Iterate over our products and print them out
        Debug.Log("Available items:");
        // Only products the store reports as purchasable get a price entry.
        foreach (var item in controller.products.all)
        {
            if(item.availableToPurchase)
            {
                Debug.Log(string.Join(" - ", new[] { item.metadata.localizedTitle, item.metadata.localizedDescription, item.metadata.isoCurrencyCode, item.metadata.localizedPrice.ToString(), item.metadata.localizedPriceString }));
				// Existing entries, including fake-mode prices, take precedence over store
				// metadata.
				if (!SaleableItems.ContainsKey (item.definition.id)) {
					SaleableItems.Add (item.definition.id, item.metadata.localizedPriceString);
				}
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("Billing failed to initialize!");
        // Reasons not listed here produce only the generic log line.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.LogError("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.LogError("No products available for purchase!");
                break;
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
		// Needs a Resources text asset named BillingMode; text containing GooglePlay turns on
		// receipt validation for Android.
		TextAsset billingMode = Resources.Load ("BillingMode") as TextAsset;
		bool isGooglePlay = billingMode.text.Contains ("GooglePlay");
		// Receipts are validated only on Android with Google Play billing, on iPhone and on macOS;
		// other platforms go straight to analytics and the callback.
		if ((Application.platform == RuntimePlatform.Android && isGooglePlay) ||
				 Application.platform == RuntimePlatform.IPhonePlayer ||
				 Application.platform == RuntimePlatform.OSXPlayer) { 
			try {
				// Validate throws IAPSecurityException for a receipt that fails the check; the
				// loop below only logs the decoded receipt fields.
				var result = validator.Validate (e.purchasedProduct.receipt);

				Debug.Log ("Receipt is valid. Contents:");
				foreach (IPurchaseReceipt productReceipt in result) {
					Debug.Log (productReceipt.productID);
					Debug.Log (productReceipt.purchaseDate);
					Debug.Log (productReceipt.transactionID);
					
					GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
					if (null != google) {
						Debug.Log (google.purchaseState);
					}
					
					AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
					if (null != apple) {
						Debug.Log (apple.originalTransactionIdentifier);
						Debug.Log (apple.cancellationDate);
						Debug.Log (apple.quantity);
					}
				}
			} catch (IAPSecurityException) {
				Debug.LogError("Invalid receipt, not unlocking content");
				// Returning Complete tells the store the transaction is finished, and this early
				// return leaves the pending callback neither invoked nor removed from callbackMap.
				return PurchaseProcessingResult.Complete;
			}
		}
        var currencyCode = e.purchasedProduct.metadata.isoCurrencyCode;
        // Cost is reported in hundredths and truncated: a localizedPrice of 1.49 becomes 149, and
        // 1.499 also becomes 149.
        var realCost = (int)(e.purchasedProduct.metadata.localizedPrice * 100);
        var productId = e.purchasedProduct.definition.id;
        var transactionReceipt = e.purchasedProduct.receipt;
        AnalyticsManager.TokenPurchase(currencyCode, realCost, productId, transactionReceipt);

        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);

        // A purchase with no pending entry is logged as an error but still completed.
        if (callbackMap.ContainsKey(e.purchasedProduct.definition.id)) 
        {
            if (callbackMap[e.purchasedProduct.definition.id] != null)
            {
                callbackMap[e.purchasedProduct.definition.id](true);
            }
        }
        else
        {
            Debug.LogError("No callback for successfull purchase: " + e.purchasedProduct.definition.id);
        }
        // Remove does nothing when the id is absent, so both branches can share this line.
        callbackMap.Remove(e.purchasedProduct.definition.id);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);
        // User cancellation and duplicate transactions fail quietly; every other reason shows the
        // STOREFAIL message dialog.
        if (r != PurchaseFailureReason.UserCancelled &&
             r != PurchaseFailureReason.DuplicateTransaction) {
            MessageDialog.Show ("STOREFAIL", null);
        }

        if (callbackMap.ContainsKey(item.definition.id))
        {
            if (callbackMap[item.definition.id] != null)
            {
                callbackMap[item.definition.id](false);
            }
        }
        else
        {
            Debug.LogError("No callback for failed purchase: " + item.definition.id);
        }
        // Clearing the entry lets the same product be purchased again without Add throwing.
        callbackMap.Remove(item.definition.id);
    }

    /// <summary>
    /// Registered in OnInitialized for Apple's Ask to Buy; it only logs and leaves the callback
    /// pending.
    /// </summary>
    void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    void OnTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
    }
}
