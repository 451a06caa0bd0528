// Stand-in for Stan's Android Native plug-in: Google Play in-app billing. Set-up succeeds with no
// product details; every purchase is answered at once as cancelled by the user (response 1), so
// nothing is ever paid. A test may replace the answer (Answer) until the next start.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mirrors the plug-in's billing types and manager. The manager raises its three static events
/// inside the calls themselves. FrameLoop.Resetting clears those events and restores Answer.
/// </summary>
public class BillingResult
{
    public int response;
    public string message;
    public GooglePurchaseTemplate purchase;

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
    {
        this.response = response;
        this.message = message;
        this.purchase = purchase;
    }

    public bool isSuccess { get { return response == 0; } }
    public bool isFailure { get { return !isSuccess; } }
}

public class GooglePurchaseTemplate
{
    public string orderId = "";
    public string packageName = "";
    public string SKU = "";
    public string developerPayload = "";
    public string signature = "";
    public string token = "";
    public long time;
    public GooglePurchaseState state;
}

public class GoogleProductTemplate
{
    public string SKU = "";
    public string price = "";
    public string title = "";
    public string description = "";
    public long priceAmountMicros;
    public string priceCurrencyCode = "";
}

public class AndroidInventory
{
    public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();
    public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();

    public GoogleProductTemplate GetProductDetails(string SKU) { return products.Find(p => p.SKU == SKU); }
}

public class AndroidNativeSettings : ScriptableObject
{
    static AndroidNativeSettings instance;

    public List<string> InAppProducts = new List<string>();

    public static AndroidNativeSettings Instance
    {
        get
        {
            if (instance == null) instance = Resources.Load<AndroidNativeSettings>("AndroidNativeSettings") ?? CreateInstance<AndroidNativeSettings>();
            return instance;
        }
    }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    // How a purchase is answered: cancelled by the user, unpaid.
    public static Func<string, BillingResult> Answer = Unpaid;

    static BillingResult Unpaid(string SKU)
    {
        return new BillingResult(1, "User canceled.", new GooglePurchaseTemplate { SKU = SKU, state = GooglePurchaseState.CANCELED });
    }

    public static event Action<BillingResult> ActionProductPurchased = delegate { };
    public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
    public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };

    public AndroidInventory inventory = new AndroidInventory();

    static AndroidInAppPurchaseManager()
    {
        FrameLoop.Resetting += () => Answer = Unpaid;
        FrameLoop.Resetting += () => ActionProductPurchased = ActionBillingSetupFinished = ActionRetrieveProducsFinished = delegate { };
    }

    public void loadStore()
    {
        Debug.Log("AndroidInAppPurchaseManager loadStore");
        // Raised before loadStore returns; the plug-in reports set-up later, once the Play billing
        // service has answered.
        ActionBillingSetupFinished(new BillingResult(0, "Setup successful."));
    }

    public void retrieveProducDetails()
    {
        Debug.Log("AndroidInAppPurchaseManager retrieveProducDetails");
        // The inventory stays empty, so GetProductDetails gives null for every SKU, unlike the
        // plug-in, which fills it from Google Play.
        ActionRetrieveProducsFinished(new BillingResult(0, "Inventory refresh done."));
    }

    public void purchase(string SKU)
    {
        Debug.Log("AndroidInAppPurchaseManager purchase " + SKU);
        ActionProductPurchased(Answer(SKU));
    }
}
