/*
 * Options for PurchasesManager.Purchase: where and whether to show the wait animation, plus hooks
 * for availability and outcome.
 */
using System;
using UnityEngine;

public class PurchaseCallbacks
{
	public Transform WaitAnimationTransform;

	public Action OnPurchaseAvailable;

	public Action OnPurchaseUnavailable;

	public Action<CoinPurchaseData> OnPurchaseSuccess;

	public Action<CoinPurchaseData> OnPurchaseFailed;

	public bool ShowWaitAnimation = true;
}
