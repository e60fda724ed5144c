// Stand-in for the Google Play in-app billing plug-in (GoogleIAB, GoogleIABManager; no source here): answers unpaid. Nothing is owned and a
// purchase fails, unless a test's own call to GoogleIAB.TestSetNextPurchasePaid marks the next one paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIAB
{
    private static bool _nextPurchasePaid;
    private static readonly List<string> _owned = new List<string>();

    // Test hook only: nothing in the game, host or settings calls it.
    public static void TestSetNextPurchasePaid(bool pPaid)
    {
        _nextPurchasePaid = pPaid;
    }

    /// <summary>
    /// The public key is ignored and billing is always reported as supported, one frame later; the
    /// real plug-in asks the Play Store's billing service and can raise billingNotSupportedEvent
    /// instead.
    /// </summary>
    public static void init(string pPublicKey)
    {
        Debug.Log("GoogleIAB: init");
        GoogleIABManager.Post(() => GoogleIABManager.RaiseBillingSupported());
    }

    /// <summary>
    /// Each requested SKU comes back with only productId set, where the plug-in also fills in
    /// price, title and description; the owned items are only those bought through this stub and
    /// not yet consumed during this run.
    /// </summary>
    public static void queryInventory(string[] pSkus)
    {
        Debug.Log("GoogleIAB: queryInventory " + string.Join(",", pSkus));
        List<GoogleSkuInfo> skus = new List<GoogleSkuInfo>();
        foreach (string sku in pSkus)
        {
            skus.Add(new GoogleSkuInfo { productId = sku });
        }
        List<GooglePurchase> purchases = new List<GooglePurchase>();
        foreach (string sku in _owned)
        {
            purchases.Add(new GooglePurchase { productId = sku });
        }
        GoogleIABManager.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, skus));
    }

    public static void purchaseProduct(string pSku)
    {
        bool paid = _nextPurchasePaid;
        _nextPurchasePaid = false;
        Debug.Log("GoogleIAB: purchaseProduct " + pSku + (paid ? " (paid by a test)" : " (unpaid)"));
        if (paid)
        {
            _owned.Add(pSku);
            GoogleIABManager.Post(() => GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = pSku }));
        }
        else
        {
            GoogleIABManager.Post(() => GoogleIABManager.RaisePurchaseFailed("Purchase not paid"));
        }
    }

    public static void consumeProduct(string pSku)
    {
        bool owned = _owned.Remove(pSku);
        Debug.Log("GoogleIAB: consumeProduct " + pSku);
        GoogleIABManager.Post(() => GoogleIABManager.RaiseConsumed(pSku, owned));
    }

    public static void consumeProducts(string[] pSkus)
    {
        foreach (string sku in pSkus)
        {
            consumeProduct(sku);
        }
    }
}

// Raises the billing events on a later frame, from a hidden object made when first needed.
public class GoogleIABManager : LaterFrameQueue
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void Post(Action pAction)
    {
        Post<GoogleIABManager>(pAction);
    }

    internal static void RaiseBillingSupported()
    {
        if (billingSupportedEvent != null) billingSupportedEvent();
    }

    internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> pPurchases, List<GoogleSkuInfo> pSkus)
    {
        if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(pPurchases, pSkus);
    }

    internal static void RaisePurchaseSucceeded(GooglePurchase pPurchase)
    {
        if (purchaseSucceededEvent != null) purchaseSucceededEvent(pPurchase);
    }

    internal static void RaisePurchaseFailed(string pMessage)
    {
        if (purchaseFailedEvent != null) purchaseFailedEvent(pMessage);
    }

    internal static void RaiseConsumed(string pSku, bool pOwned)
    {
        if (pOwned && consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(new GooglePurchase { productId = pSku });
        if (!pOwned && consumePurchaseFailedEvent != null) consumePurchaseFailedEvent("Item not owned: " + pSku);
    }
}

public class GooglePurchase
{
    public string productId;

    public override string ToString()
    {
        return "<GooglePurchase> productId: " + productId;
    }
}

public class GoogleSkuInfo
{
    public string productId;

    public override string ToString()
    {
        return "<GoogleSkuInfo> productId: " + productId;
    }
}
