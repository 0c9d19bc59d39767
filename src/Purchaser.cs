using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Handles Unity IAP setup and purchase callbacks for coin packs and ad removal, and grants each
/// reward only after the receipt passes local validation.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    // The Unity Purchasing system.
    static IStoreController m_StoreController;
    // The store-specific Purchasing subsystems.
    static IExtensionProvider m_StoreExtensionProvider;

    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)
    // Use these handles in the code to reference which product to purchase. Also use these values 
    // when defining the Product Identifiers on the store.
    private static string kProductIDCash_25000 = "cash_25000";
    /// <summary>
    /// The general identifiers are the keys that giveReward compares against definition.id, so
    /// renaming one here changes which reward branch a purchase reaches.
    /// </summary>
    private static string kProductIDCash_100000 = "cash_100000";
    private static string kProductIDCash_250000 = "cash_250000";
    private static string kProductIDCash_500000 = "cash_500000";
    private static string kProductIDRemoveAds = "remove_ads";

    // Apple App Store-specific product identifiers.
    private static string kProductNameAppleCash_25000 = "cash_25000";
    /// <summary>
    /// The store-specific names match the general ones, so each product uses the same identifier on
    /// every store.
    /// </summary>
    private static string kProductNameAppleCash_100000 = "cash_100000";
    private static string kProductNameAppleCash_250000 = "cash_250000";
    private static string kProductNameAppleCash_500000 = "cash_500000";
    private static string kProductNameAppleRemoveAds = "remove_ads";

    // Google Play Store-specific product identifiers.
    private static string kProductNameGooglePlayCash_25000 = "cash_25000";
    private static string kProductNameGooglePlayCash_100000 = "cash_100000";
    private static string kProductNameGooglePlayCash_250000 = "cash_250000";
    private static string kProductNameGooglePlayCash_500000 = "cash_500000";
    private static string kProductNameGooglePlayRemoveAds = "remove_ads";

    /// <summary>
    /// The controller references are static, so a later instance of this component skips
    /// initialization once any instance has connected.
    /// </summary>
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    #region

    /// <summary>
    /// Played when a reward is granted, so it has to be assigned in the inspector or giveReward
    /// throws after the coins have already been added.
    /// </summary>
    [SerializeField] AudioSource closeAS;

    /// <summary>
    /// Can be called again safely: it returns without doing anything once both store references are
    /// set.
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
        // Every coin pack is registered as Consumable, so the store lets it be bought again and
        // again.
        builder.AddProduct(kProductIDCash_25000, ProductType.Consumable, new IDs{
                { kProductNameAppleCash_25000, AppleAppStore.Name },
                { kProductNameGooglePlayCash_25000, GooglePlay.Name }});
        builder.AddProduct(kProductIDCash_100000, ProductType.Consumable, new IDs{
                { kProductNameAppleCash_100000, AppleAppStore.Name },
                { kProductNameGooglePlayCash_100000, GooglePlay.Name }});
        builder.AddProduct(kProductIDCash_250000, ProductType.Consumable, new IDs{
                { kProductNameAppleCash_250000, AppleAppStore.Name },
                { kProductNameGooglePlayCash_250000, GooglePlay.Name }});
        builder.AddProduct(kProductIDCash_500000, ProductType.Consumable, new IDs{
                { kProductNameAppleCash_500000, AppleAppStore.Name },
                { kProductNameGooglePlayCash_500000, GooglePlay.Name }});
        // Remove ads is also registered as Consumable, so the store does not restore it; the flag
        // only lives in PlayerPrefs.
        builder.AddProduct(kProductIDRemoveAds, ProductType.Consumable, new IDs{
                { kProductNameAppleRemoveAds, AppleAppStore.Name },
                { kProductNameGooglePlayRemoveAds, GooglePlay.Name }});
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both references are assigned together in OnInitialized, so before that callback arrives
    /// every purchase request is refused.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Each public Buy method is a button hook that only passes its general product identifier on
    /// to BuyProductID.
    /// </summary>
    public void BuyCash_25000()
    {
        BuyProductID(kProductIDCash_25000);
    }

    public void BuyCash_100000()
    {
        BuyProductID(kProductIDCash_100000);
    }

    public void BuyCash_250000()
    {
        BuyProductID(kProductIDCash_250000);
    }

    public void BuyCash_500000()
    {
        BuyProductID(kProductIDCash_500000);
    }

    public void BuyNoAds()
    {
        BuyProductID(kProductIDRemoveAds);
    }

    /// <summary>
    /// Starts an asynchronous purchase. The result comes back later through ProcessPurchase or
    /// OnPurchaseFailed, never from this call.
    /// </summary>
    void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                // WithID can return null for an identifier that was not configured, so the null
                // check is needed before reading availableToPurchase.
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                    CustomConsole.instance.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    CustomConsole.instance.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
                CustomConsole.instance.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e + " \n");
            CustomConsole.instance.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // --- IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        CustomConsole.instance.Log("OnInitialized: PASS");
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);

        CustomConsole.instance.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The validator checks receipts on the device against the tangle data for the running
        // app's bundle identifier.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
        try
        {
            // On Google Play, result will have a single product enumerated in it. On Apple stores 
            // result will have an entry for each product the user owns.
            IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);

            Debug.Log("Receipt is valid. Contents:");

            CustomConsole.instance.Log("Receipt is valid. Contents:");
            // For each product described in the app's receipt
            foreach (IPurchaseReceipt purchasedReceipt in result)
            {
                // The Product ID for this product
                Debug.Log(purchasedReceipt.productID);
                CustomConsole.instance.Log(purchasedReceipt.productID);
                // The purchase date for this product
                Debug.Log(purchasedReceipt.purchaseDate);
                CustomConsole.instance.Log(purchasedReceipt.purchaseDate.ToString());
                // The unique transaction ID associated with this product purchase
                Debug.Log(purchasedReceipt.transactionID);
                CustomConsole.instance.Log(purchasedReceipt.transactionID);
            }
            // The reward is granted only when validation succeeded, because an exception thrown
            // above this line jumps past it.
            giveReward(args);
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");

            CustomConsole.instance.Log("Invalid receipt, not unlocking content");
        }
        // Runs whether or not the receipt was valid, so the panel closes and "InAppBought" fires
        // even when nothing was granted.
        closePanel();
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// The product id is matched against the general identifiers using an ordinal, case-sensitive
    /// comparison. An id that matches none of them is only logged.
    /// </summary>
    void giveReward(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDCash_25000, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            CustomConsole.instance.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // The 25000 pack adds coins only. Unlike the larger packs, it does not set the no-ads
            // flag.
            PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 25000);
            closeAS.Play();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCash_100000, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            CustomConsole.instance.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 100000);
            // Every pack from 100000 up also turns off ads by setting the same flag that the
            // remove_ads product sets.
            PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
            closeAS.Play();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCash_250000, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            CustomConsole.instance.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 250000);
            PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
            closeAS.Play();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCash_500000, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            CustomConsole.instance.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 500000);
            PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
            closeAS.Play();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDRemoveAds, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            CustomConsole.instance.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
            closeAS.Play();
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));

            CustomConsole.instance.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
    }

    /// <summary>
    /// Hides the store panel and shows an error popup that includes the store-specific id and the
    /// failure reason.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        gameObject.SetActive(false);
        CareerMenuUI.instance.Popup("ERROR", string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        CustomConsole.instance.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    public void closePanel()
    {
        // Other listeners react to "InAppBought" before the panel is deactivated.
        EventsManager.TriggerEvent("InAppBought");
        this.gameObject.SetActive(false);
    }
    #endregion



}
