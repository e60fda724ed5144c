/*
 * Answers every purchase request at once with a DummyPurchase, while reporting Amazon as the store
 * name.
 */
using System;
using UnityEngine;

public class DummyInAppPurchasesManager : PurchasesManager
{
	public override string StoreName()
	{
		return "Amazon";
	}

	protected override void GetPurchase(PurchasesEnum purchaseId, Action<Purchase> onSuccess, Action onFailure)
	{
		onSuccess(new DummyPurchase());
	}
}
