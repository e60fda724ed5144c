/*
 * Shared base for store managers. Purchase always asks the static InAppPurchasesManager singleton
 * for a Purchase object, then runs PurchaseCoroutine on the calling instance. That coroutine
 * reports availability, shows an optional wait animation while Execute runs, and passes the item's
 * CoinPurchaseData to the success or failure hook.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class PurchasesManager : MonoBehaviour
{
	/// <summary>
	/// Added to the anchor's position; with no anchor, the animation sits at (0, 0, -6).
	/// </summary>
	private readonly Vector3 WAIT_ANIMATION_OFFSET = new Vector3(0f, 0f, -6f);

	public bool Initialized { get; protected set; }

	public abstract string StoreName();

	/// <summary>
	/// The default calls neither callback, so the request simply ends.
	/// </summary>
	protected virtual void GetPurchase(PurchasesEnum purchaseId, Action<Purchase> onSuccess, Action onFailure)
	{
	}

	public void Purchase(PurchasesEnum pPurchaseId, PurchaseCallbacks callbacks)
	{
		// OnPurchaseUnavailable becomes the failure callback, and the shown managers call it
		// directly, so it needs a value when a store can fail.
		InAppPurchasesManager.Singleton.GetPurchase(pPurchaseId, delegate(Purchase purchase)
		{
			StartCoroutine(PurchaseCoroutine(pPurchaseId, purchase, callbacks));
		}, callbacks.OnPurchaseUnavailable);
	}

	private IEnumerator PurchaseCoroutine(PurchasesEnum pPurchaseId, Purchase purchase, PurchaseCallbacks pCallbacks)
	{
		if (pCallbacks.OnPurchaseAvailable != null)
		{
			pCallbacks.OnPurchaseAvailable();
		}
		if (pCallbacks.ShowWaitAnimation)
		{
			GameObject waitAnimation = PrefabsManager.LoadInstantiate("prefabs/ui/popups/pb_menu_wait_purchase_animation");
			if (pCallbacks.WaitAnimationTransform == null)
			{
				waitAnimation.transform.position = WAIT_ANIMATION_OFFSET;
			}
			else
			{
				waitAnimation.transform.position = pCallbacks.WaitAnimationTransform.position + WAIT_ANIMATION_OFFSET;
			}
			// The animation is destroyed only after Execute's coroutine finishes.
			yield return purchase.Execute();
			UnityEngine.Object.Destroy(waitAnimation);
		}
		else
		{
			yield return purchase.Execute();
		}
		CoinPurchaseData info = InventoryManager.Singleton.GetCoinPurchaseData(pPurchaseId);
		if (purchase.Success)
		{
			if (pCallbacks.OnPurchaseSuccess != null)
			{
				pCallbacks.OnPurchaseSuccess(info);
			}
		}
		else if (pCallbacks.OnPurchaseFailed != null)
		{
			pCallbacks.OnPurchaseFailed(info);
		}
	}

	public void ShowPopup(Transform parent, string message, bool success, Action onMsgClosed = null)
	{
		StartCoroutine(ShowPopupCoroutine(parent, message, success, onMsgClosed));
	}

	private IEnumerator ShowPopupCoroutine(Transform parent, string message, bool success, Action onMsgClosed)
	{
        GameObject go = PrefabsManager.LoadInstantiate("prefabs/ui/popups/pb_generic_popup_animation");
		MessagePopup popup = go.GetComponent<MessagePopup>();
		UIUtils.AddChildAtOrigin(parent, popup.transform);
		popup.transform.position += Vector3.forward * -3f;
		// onMsgClosed runs only after ShowMessage's coroutine completes.
		yield return popup.ShowMessage(message, success, 0f);
		if (onMsgClosed != null)
		{
			onMsgClosed();
		}
	}
}
