/*
 * Runs one Amazon purchase as a coroutine on the purchases singleton. Exec subscribes to the
 * static store events, starts the request and polls every half second until a callback sets
 * _finished, then unsubscribes.
 */
using System.Collections;
using UnityEngine;

public class AmazonPurchase : Purchase
{
	private string _productId;

	private bool _finished;

	public AmazonPurchase(string pProductId)
	{
		_productId = pProductId;
		base.Success = false;
		_finished = false;
	}

	public override Coroutine Execute()
	{
		return InAppPurchasesManager.Singleton.StartCoroutine(Exec());
	}

	private IEnumerator Exec()
	{
		AmazonIAPManager.purchaseFailedEvent += OnPurchaseFailed;
		AmazonIAPManager.purchaseSuccessfulEvent += OnPurchaseSuccessful;
		AmazonIAP.initiatePurchaseRequest(_productId);
		while (!_finished)
		{
			yield return new WaitForSeconds(0.5f);
		}
		AmazonIAPManager.purchaseFailedEvent -= OnPurchaseFailed;
		AmazonIAPManager.purchaseSuccessfulEvent -= OnPurchaseSuccessful;
	}

	private void OnPurchaseSuccessful(AmazonReceipt pPurchase)
	{
		// Only the first outcome counts; a later event for the same purchase is ignored.
		if (!_finished)
		{
			base.Success = true;
			_finished = true;
		}
	}

	private void OnPurchaseFailed(string pMessage)
	{
		if (!_finished)
		{
			base.Message = pMessage;
			base.Success = false;
			_finished = true;
		}
	}
}
