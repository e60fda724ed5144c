/*
 * Single-deal purchase popup: Initialize must be called with a deal id to fill the amount and
 * price labels and to wire the close, buy and gamepad B handlers. Purchase callbacks lock the
 * screen and the close button's navigation. A failure unlocks them when its message is dismissed,
 * and a success credits coins, reports completion and closes.
 */
using System;
using UnityEngine;


/// <summary>
/// Deal Popup Screen.
/// </summary>
public class DealPopupScreen : PurchasePopup
{
    /// <summary>
    /// The close button.
    /// </summary>
    public FPLUIAnimatedButton CloseButton = null;

	/// <summary>
	/// The buy button.
	/// </summary>
	public FPLUIButton BuyButton = null;

	/// <summary>
	/// The label containing coin amount.
	/// </summary>
	public BELVONIAText AmountLabel = null;

	/// <summary>
	/// The label containing coin cost.
	/// </summary>
	public BELVONIAText PriceLabel = null;

	/// <summary>
	/// label containing description.
	/// </summary>
	public BELVONIAText DescriptionLabel = null;

	/// <summary>
	/// The identifier of the purchase.
	/// </summary>
	private PurchasesEnum dealId;

	/// <summary>
	/// Initialize the specified popup with given deal Id.
	/// </summary>
	/// <param name="pDealId">P deal identifier.</param>
	public void Initialize(PurchasesEnum pDealId) {
		dealId = pDealId;

		CoinPurchaseData data = InventoryManager.Singleton.GetCoinPurchaseData(dealId);
		AmountLabel.Text = string.Empty + data.amount;
		PriceLabel.Text = string.Empty + data.RealPrice;

		CloseButton.OnClick += Close;
		BuyButton.OnClick += Buy;
		// Reports the same entered-coin-popup event as CoinsPopupScreen.
		ArcadeAnalyticsTracking.Singleton.TrackEnteredCoinPopupScreen();

        GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, GoBack);
	}

	private void Buy (FPLUIButton button) {
        InAppPurchasesManager.Singleton.Purchase(dealId, new PurchaseCallbacks() {
            OnPurchaseAvailable = OnPurchaseAvailable,
            OnPurchaseUnavailable = OnPurchaseUnavailable,
            OnPurchaseSuccess = OnPurchaseSuccess,
            OnPurchaseFailed = OnPurchaseFailed
        });
	}

    private void OnPurchaseAvailable() {
        UIUtils.DisableRecursiveNoColor(this.transform);
        // Only the close button leaves navigation, but the shared flag also blocks gamepad back
        // until SubscribeButtons clears it.
        UnsubscribeButtons();
    }

    private void OnPurchaseUnavailable() {
        UIUtils.DisableRecursiveNoColor(this.transform);
        UnsubscribeButtons();
        InAppPurchasesManager.Singleton.ShowPopup(this.transform, BELVONIALocalizer.LocalizeText("Txt_143"), false, () => {
            UIUtils.EnableRecursiveNoColor(this.transform);
            SubscribeButtons();
        });
    }

    private void OnPurchaseSuccess(CoinPurchaseData pData) {
		BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_coin_purchase");
		InventoryManager.Singleton.AddCoins(pData.amount);
		ArcadeAnalyticsTracking.Singleton.TrackQuickCoinPurchaseCompleted(pData.productSKU, pData.RealPrice, pData.amount, pData.onSale);
        InAppPurchasesManager.Singleton.ShowPopup(this.transform, BELVONIALocalizer.LocalizeText("Txt_145"), true, () => {
            // InvokePurchaseComplete runs before Close, so listeners hear of the purchase before
            // the closed event; SubscribeButtons then clears the shared flag, which Close alone
            // leaves set.
            InvokePurchaseComplete();
            Close(null);
            SubscribeButtons();
        });
	}

	private void OnPurchaseFailed(CoinPurchaseData pData) {
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_coin_purchase_fail");
        InAppPurchasesManager.Singleton.ShowPopup(this.transform, BELVONIALocalizer.LocalizeText("Txt_144"), false, () => {
            UIUtils.EnableRecursiveNoColor(this.transform);
            SubscribeButtons();
        });
    }

        /// <summary>
    /// Unsubscribes all buttons.
    /// </summary>
    void UnsubscribeButtons()
    {
        SelectableComponentNavigatorManager.Instance.Unsubscribe(this.CloseButton);

        // This static flag is shared with other screens, so leaving it true would block gamepad
        // back there too.
        FPLUIComponent.AreAllComponentsDisabled = true;
    }

    void SubscribeButtons()
    {
        SelectableComponentNavigatorManager.Instance.Subscribe(this.CloseButton);

        FPLUIComponent.AreAllComponentsDisabled = false;
    }

    private void GoBack(JoystickButtons pButton)
    {
        if (!FPLUIComponent.AreAllComponentsDisabled)
        {
            // Close does not use its button argument, so null is passed.
            Close(null);
        }
    }

    /// <summary>
    /// Closes the coins popup.
    /// </summary>
    /// <param name="pButton">P button.</param>
    private void Close(FPLUIAnimatedButton pButton) {
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");
        // InvokeClosed fires before destruction, and because Unity defers Destroy to the end of
        // the frame, the delegate removal below still runs.
        InvokeClosed();
        Destroy(gameObject);

        GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, GoBack);
    }
}
