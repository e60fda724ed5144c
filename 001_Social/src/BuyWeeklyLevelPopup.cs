/*
 * Sells a weekly level for a fixed 1000 coins. A successful purchase raises purchaseComplete once,
 * removes all subscribers and closes the popup through its CloseablePopup. A failed purchase hides
 * the popup's contents, shows the overlay, disables buy and close, and opens a coins popup whose
 * closed event calls Restore to show and re-enable everything.
 */
using System;
using UnityEngine;

public class BuyWeeklyLevelPopup : MonoBehaviour
{
	private const int WEEKLY_LEVEL_PRICE = 1000;
	
	public event Action purchaseComplete;
	
	[SerializeField]
	private FPLUIButton _buyButton;

	[SerializeField]
	private GameObject _coinsPopupPrefab;
	
	[SerializeField]
	private BELVONIAText _popupText;
	
	
	// this one was added in order to hide things works legacy, because when instantiated, the sprites are screwed up
	[SerializeField]
	private BELVONIAAnimatedSprite _overlay;
	
	public FPLUIButton BuyButton
	{
		get
		{
			return _buyButton;
		}
	}
	
	public BELVONIAText PopupText
	{
		get
		{
			return _popupText;
		}
	}
	
	private void Start()
	{
		_buyButton.OnClick += OnBuy;
		
		if (_popupText)
		{
			_popupText.Text = WEEKLY_LEVEL_PRICE.ToString();
		}
	}
	
	private void OnBuy(FPLUIButton pSender)
	{
		if (InventoryManager.Singleton.BuyWeeklyLevel(WEEKLY_LEVEL_PRICE))
		{
			NotifyPurchaseComplete();
			
			gameObject.GetComponent<CloseablePopup>().OnClose(null);
		}
		else 
		{
			// Hides everything first and then shows the overlay again, so the overlay is the only
			// part left visible.
			UIUtils.HideRecursive(transform);
			if(_overlay)
				UIUtils.ShowRecursive(_overlay.transform);
			_buyButton.IsDisable = true;
			gameObject.GetComponent<CloseablePopup>().closeButton.IsDisable = true;
			
			CoinsPopupScreen coinsPopup = ((GameObject)Instantiate(_coinsPopupPrefab)).GetComponent<CoinsPopupScreen>();
			UIUtils.AddChildAtOrigin(transform, coinsPopup.transform);
			coinsPopup.transform.position += Vector3.forward * -2;
			
			coinsPopup.closed += Restore;
		}
	}
	
	private void Restore()
	{
		UIUtils.ShowRecursive(transform);
		_buyButton.IsDisable = false;
		gameObject.GetComponent<CloseablePopup>().closeButton.IsDisable = false;
	}

	private void NotifyPurchaseComplete()
	{
		// Invokes a local copy and then clears the event, so each subscriber is called at most
		// once.
		Action purchaseCompleteCopy = purchaseComplete;
		if (purchaseCompleteCopy != null )
		{
			purchaseCompleteCopy();
		}
		
		purchaseComplete = null;
	}
}
