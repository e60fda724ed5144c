// Stand-in for the Amazon in-app purchasing plug-in (AmazonIAP, AmazonIAPManager; no source here): answers unpaid. Every item asked for is
// available and a purchase fails, unless a test's own call to AmazonIAP.TestSetNextPurchasePaid marks the next one paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AmazonIAP
{
    private static bool _nextPurchasePaid;

    // Test hook only: nothing in the game, host or settings calls it.
    public static void TestSetNextPurchasePaid(bool pPaid)
    {
        _nextPurchasePaid = pPaid;
    }

    public static void initiateItemDataRequest(string[] pSkus)
    {
        Debug.Log("AmazonIAP: initiateItemDataRequest " + string.Join(",", pSkus));
        List<AmazonItem> items = new List<AmazonItem>();
        foreach (string sku in pSkus)
        {
            items.Add(new AmazonItem { sku = sku });
        }
        AmazonIAPManager.Post(() => AmazonIAPManager.RaiseItemDataRequestFinished(new List<string>(), items));
    }

    public static void initiatePurchaseRequest(string pSku)
    {
        bool paid = _nextPurchasePaid;
        _nextPurchasePaid = false;
        Debug.Log("AmazonIAP: initiatePurchaseRequest " + pSku + (paid ? " (paid by a test)" : " (unpaid)"));
        AmazonIAPManager.Post(paid ? (Action)(() => AmazonIAPManager.RaisePurchaseSuccessful(new AmazonReceipt { sku = pSku })) : () => AmazonIAPManager.RaisePurchaseFailed("Purchase not paid"));
    }
}

// Raises the store's events on a later frame, from the manager the game adds (or a hidden one made when first needed).
public class AmazonIAPManager : LaterFrameQueue
{
    public static event Action itemDataRequestFailedEvent;
    public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
    public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
    public static event Action<string> purchaseFailedEvent;

    internal static void Post(Action pAction)
    {
        Post<AmazonIAPManager>(pAction);
    }

    internal static void RaiseItemDataRequestFinished(List<string> pUnavailableSkus, List<AmazonItem> pItems)
    {
        if (itemDataRequestFinishedEvent != null) itemDataRequestFinishedEvent(pUnavailableSkus, pItems);
    }

    internal static void RaisePurchaseSuccessful(AmazonReceipt pReceipt)
    {
        if (purchaseSuccessfulEvent != null) purchaseSuccessfulEvent(pReceipt);
    }

    internal static void RaisePurchaseFailed(string pReason)
    {
        if (purchaseFailedEvent != null) purchaseFailedEvent(pReason);
    }
}

public class AmazonItem
{
    public string sku;
}

public class AmazonReceipt
{
    public string sku;
}
