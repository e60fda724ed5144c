/*
 * Runs one Google Play purchase as a coroutine on the purchases singleton, polling every half
 * second until a store callback sets _finished; the first outcome wins.
 */
using System.Collections;
using UnityEngine;

public class GPPurchase : Purchase
{
	private string _productId;

	private bool _finished;

	public GPPurchase(string pProductId)
	{
		_productId = pProductId;
		base.Success = false;
		_finished = false;
	}

	public override Coroutine Execute()
	{
		Coroutine result = InAppPurchasesManager.Singleton.StartCoroutine(Exec());
		return result;
	}

	private IEnumerator Exec()
	{
		// Removing the handlers first keeps a repeated Exec from stacking duplicate subscriptions.
		GoogleIABManager.purchaseSucceededEvent -= OnItemPurchased;
		GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
		GoogleIAB.purchaseProduct(_productId);
		GoogleIABManager.purchaseSucceededEvent += OnItemPurchased;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
		while (!_finished)
		{
			yield return new WaitForSeconds(0.5f);
		}
	}

	private void OnItemPurchased(GooglePurchase pPurchase)
	{
		if (!_finished)
		{
			base.Success = true;
			_finished = true;
			// Consumes the product at once so the same SKU can be bought again.
			GoogleIAB.consumeProduct(pPurchase.productId);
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
