/*
 * Runs one purchase through WTAppPurchasesBinding as a coroutine, polling every half second until
 * a callback sets _finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WTPurchase : Purchase
{
	private string productId;

	private bool _finished;

	public WTPurchase(string pProductId)
	{
		base.Success = false;
		_finished = false;
		productId = pProductId;
	}

	public override Coroutine Execute()
	{
		return InAppPurchasesManager.Singleton.StartCoroutine(Exec());
	}

	private IEnumerator Exec()
	{
		WTAppPurchasesBinding.StartPurchase(productId, (Func<string, bool>)OnItemPurchased, (Action)OnPurchaseFailed);
		while (!_finished)
		{
			yield return new WaitForSeconds(0.5f);
		}
	}

    /// <summary>
    /// Success requires the decoded ItemName to equal productId ignoring case; for example,
    /// "Coins_A" and "coins_a" match. The purchase finishes either way, and Success is returned to
    /// the binding.
    /// </summary>
    private bool OnItemPurchased(string json)
    {
        Hashtable dictionary = (Hashtable)FPLMiniJSON.jsonDecode(json);
        string text = dictionary["ItemName"] as string;
        if (text.ToLower() == productId.ToLower())
        {
            base.Success = true;
        }
        _finished = true;
        return base.Success;
    }

    private void OnPurchaseFailed()
	{
		base.Success = false;
		_finished = true;
	}
}
