/*
 * Connects the game's coin purchases to the Amazon store. Awake creates one shared
 * AmazonIAPManager callback object and starts initialization, which waits for InventoryManager to
 * be ready, requests item data for the active SKUs and records the items the store returns.
 * GetPurchase runs its work through Initialize, so a request made before item data arrives is held
 * on InitOutcome until the query ends, and it yields an AmazonPurchase only for a SKU the store
 * listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AmazonInAppPurchasesManager : PurchasesManager
{
    private OutcomeEvent InitOutcome = new OutcomeEvent();
    /// <summary>
    /// Static, so only the first instance creates the handler object, and DontDestroyOnLoad keeps
    /// that object across scene loads.
    /// </summary>
    private static AmazonIAPManager callbackHandler;
    private List<AmazonItem> availableItems;

    public override string StoreName()
    {
        return "Amazon";
    }

    private void Awake()
    {
        if (callbackHandler == null)
        {
            GameObject callbackGameObject = new GameObject();
            callbackHandler = callbackGameObject.AddComponent<AmazonIAPManager>();
            DontDestroyOnLoad(callbackGameObject);
        }
        // Starts initialization eagerly, with no callbacks of its own.
        Initialize(null, null);
    }

    /// <summary>
    /// The caller's handlers are registered before the branch, so they are attached whichever way
    /// this call resolves: offline, already initialized, or still waiting for the query.
    /// </summary>
    private void Initialize(Action onSuccess, Action onFailure)
    {
        InitOutcome.Success += onSuccess;
        InitOutcome.Failure += onFailure;
        if (PolarBowlerUtils.InternetConnectionAvailable())
        {
            if (Initialized)
            {
                InitOutcome.FireSuccess();
            }
            else
            {
                InventoryManager.Singleton.InventoryReady.Add(QueryInventory);
            }
        }
        else
        {
            InitOutcome.FireFailure();
        }
    }

    private void QueryInventory()
    {
        AmazonIAPManager.itemDataRequestFailedEvent += OnItemDataRequestFailed;
        AmazonIAPManager.itemDataRequestFinishedEvent += OnItemDataRequestFinished;
        AmazonIAP.initiateItemDataRequest(FindSKUS());
    }

    /// <summary>
    /// Keeps only active purchase entries; for example, entries (active, "a") and (inactive, "b")
    /// give ["a"].
    /// </summary>
    private string[] FindSKUS()
    {
        return InventoryManager.Singleton.GetAllPurchases().Where(delegate(CoinPurchaseData purchaseInfo)
        {
            return purchaseInfo.active;
        }).Select(delegate(CoinPurchaseData purchaseInfo)
        {
            return purchaseInfo.productSKU;
        }).ToArray();
    }

    private void OnItemDataRequestFailed()
    {
        if (LogManager.AllowsLog())
        {
            Debug.Log("itemDataRequestFailedEvent");
        }
        InitOutcome.FireFailure();
    }

    private void OnItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> pAvailableItems)
    {
        availableItems = pAvailableItems;
        // Initialized is set before success fires, so an Initialize call made from a success
        // handler takes the already-initialized branch instead of queuing another query.
        Initialized = true;
        if (LogManager.AllowsLog())
        {
            Debug.Log("itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count + ", avaiable items: " + availableItems.Count);
        }
        InitOutcome.FireSuccess();
    }

    private bool productAvailable(string sku)
    {
        // Before item data arrives, no SKU counts as available.
        if (availableItems == null)
        {
            return false;
        }
        AmazonItem amazonItem = availableItems.Find(delegate(AmazonItem item)
        {
            return item.sku == sku;
        });
        return amazonItem != null;
    }

    protected override void GetPurchase(PurchasesEnum purchaseId, Action<Purchase> onSuccess, Action onFailure)
    {
        Initialize(delegate
        {
            CoinPurchaseData coinPurchaseData = InventoryManager.Singleton.GetCoinPurchaseData(purchaseId);
            if (productAvailable(coinPurchaseData.productSKU))
            {
                Purchase obj = new AmazonPurchase(coinPurchaseData.productSKU);
                onSuccess(obj);
            }
            else
            {
                onFailure();
            }
        }, onFailure);
    }
}
