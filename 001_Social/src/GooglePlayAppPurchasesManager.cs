/*
 * Connects coin purchases to Google Play billing. Initialization runs in stages: init with the
 * license key, wait for billing support, wait for InventoryManager's InventoryReady, then query
 * the store for the active SKUs. A successful query records the SKU details, consumes every
 * purchase the store still reports as owned and marks the manager initialized. Billing not
 * supported or a failed query fires InitOutcome's failure. GetPurchase runs through Initialize and
 * returns a GPPurchase only for a SKU the query listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePlayAppPurchasesManager : PurchasesManager
{
    private const string publicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
    private OutcomeEvent InitOutcome = new OutcomeEvent();
    private Dictionary<string, GoogleSkuInfo> availableProducts;

    public override string StoreName()
    {
        return "GooglePlay";
    }

    private void Awake()
    {
        // Created before Initialize so productAvailable never looks up a null dictionary.
        availableProducts = new Dictionary<string, GoogleSkuInfo>();
        Initialize(null, null);
    }

    private void Initialize(Action onSuccess, Action onFailure)
    {
        // The caller's handlers are registered first, whichever branch follows.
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
                GoogleIABManager.billingSupportedEvent += OnBillingIsSupported;
                GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;
                GoogleIAB.init(publicKey);
            }
        }
        else
        {
            InitOutcome.FireFailure();
        }
    }

    private void OnBillingIsSupported()
    {
        // The inventory query waits until InventoryManager is ready, since it needs the purchase
        // list to build its SKUs.
        InventoryManager.Singleton.InventoryReady.Add(QueryInventory);
    }

    private void OnBillingNotSupported(string msg)
    {
        InitOutcome.FireFailure();
    }

    private void QueryInventory()
    {
        GoogleIABManager.queryInventorySucceededEvent += OnQuerySucceeded;
        GoogleIABManager.queryInventoryFailedEvent += OnQueryFailed;
        GoogleIAB.queryInventory(FindSKUS());
    }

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

    private void OnQuerySucceeded(List<GooglePurchase> pPurchases, List<GoogleSkuInfo> pSkus)
    {
        List<string> list = new List<string>();
        foreach (GooglePurchase pPurchase in pPurchases)
        {
            // Owned purchases are gathered here so they can be consumed in one call below.
            list.Add(pPurchase.productId);
        }
        string text = string.Empty;
        foreach (GoogleSkuInfo pSku in pSkus)
        {
            // Uses indexer assignment, so a SKU reported twice keeps the later entry instead of
            // throwing.
            availableProducts[pSku.productId] = pSku;
            text = text + pSku + "\n";
        }
        GoogleIAB.consumeProducts(list.ToArray());
        // Set before success fires, so an Initialize call made from a handler takes the
        // already-initialized path.
        Initialized = true;
        InitOutcome.FireSuccess();
    }

    private void OnQueryFailed(string msg)
    {
        InitOutcome.FireFailure();
    }

    private bool productAvailable(string sku)
    {
        return availableProducts.ContainsKey(sku);
    }

    protected override void GetPurchase(PurchasesEnum purchaseId, Action<Purchase> onSuccess, Action onFailure)
    {
        Initialize(delegate
        {
            CoinPurchaseData coinPurchaseData = InventoryManager.Singleton.GetCoinPurchaseData(purchaseId);
            if (productAvailable(coinPurchaseData.productSKU))
            {
                Purchase obj = new GPPurchase(coinPurchaseData.productSKU);
                onSuccess(obj);
            }
            else
            {
                onFailure();
            }
        }, onFailure);
    }
}
