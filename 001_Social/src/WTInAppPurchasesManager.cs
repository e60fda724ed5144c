/*
 * Starts the WTAppPurchasesBinding service on Awake and marks itself initialized at once.
 * GetPurchase skips any availability check and always returns a WTPurchase for the item's SKU.
 */
using System;
using UnityEngine;

public class WTInAppPurchasesManager : PurchasesManager
{
	public override string StoreName()
	{
		return "GooglePlay";
	}

	private void Awake()
	{
		WTAppPurchasesBinding.StartService();
		Initialized = true;
	}

	protected override void GetPurchase(PurchasesEnum purchaseId, Action<Purchase> onSuccess, Action onFailure)
	{
		CoinPurchaseData coinPurchaseData = InventoryManager.Singleton.GetCoinPurchaseData(purchaseId);
		Purchase obj = new WTPurchase(coinPurchaseData.productSKU);
		onSuccess(obj);
	}
}
