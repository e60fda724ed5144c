/*
 * Full store screen whose pack buttons carry purchase ids set in advance; packs reported inactive
 * are hidden, and the rest buy on tap. Leaving through the back button or gamepad B raises Exited,
 * which CoinsScreenNormal or CoinsScreenPopup on the same object handles, and completedAPurchase
 * lets CoinsScreenNormal skip its cancel event. Purchase callbacks lock the screen and its
 * navigation. Result messages bring back only the visuals, and Update restores navigation once the
 * shared AreAllComponentsDisabled flag reads false again.
 */
using System;
using UnityEngine;


/// <summary>
/// General screen that sales coins.
/// </summary>
public class CoinsScreen : PolarBowlerMenuScreen
{
	/// <summary>
	/// The buy buttons.
	/// </summary>
	public CoinsPopupButton[] buyButtons;

	/// <summary>
	/// The back button.
	/// </summary>
	public FPLUIButton backButton = null;

	/// <summary>
	/// The message popup prefab.
	/// </summary>
	public GameObject messagePopupPrefab = null;

	/// <summary>
	/// The waiting animation prefab.
	/// </summary>
	public GameObject waitingAnimationPrefab = null;

	/// <summary>
	/// True if all buttons are disabled, false otherwise.
	/// </summary>
	private bool _buttonsAreDisable = false;

	/// <summary>
	/// The callback when exiting this screen.
	/// </summary>
	public Action Exited;

	/// <summary>
	/// The buttons.
	/// </summary>
	public FPLUIAnimatedButton[] buttons;

	/// <summary>
	/// True if coin purchase was done, false otherwise.
	/// </summary>
	public bool completedAPurchase;

	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start()
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_coin_screen_load");

		this.SetUpAvailableCoinPurchases();

		this.backButton.OnClick += GoBack;
        GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, GoBack);
	}

	/// <summary>
	/// Sets up the available coin purchases.
	/// </summary>
	private void SetUpAvailableCoinPurchases() {
        // Unlike the popup, these ids are not chosen here; only each pack's active flag is
        // checked.
        foreach (CoinsPopupButton button in buyButtons) {
            CoinPurchaseData d = InventoryManager.Singleton.GetCoinPurchaseData(button.purchaseId);

            if (d.active) {
                button.button.OnClick = PurchaseCoins;
            } else {
                button.gameObject.GetComponent<BELVONIAAnimatedSprite>().ResetWhenBecameVisible = false;
                button.gameObject.GetComponent<BELVONIAAnimatedSprite>().IsTimelineUpdateDisabled = true;
                button.gameObject.SetActive(false);
            }
        }
	}

	/// <summary>
	/// Go back!
	/// </summary>
	private void GoBack(FPLUIButton pButton) {
        // Does nothing if no handler has subscribed to Exited.
        if (Exited != null)
		{
			Exited();
		}
	}

    private void GoBack(JoystickButtons pButton)
    {
        // Gamepad back is ignored while a purchase or a message has the shared flag set.
        if (!FPLUIComponent.AreAllComponentsDisabled && Exited != null)
        {
            Exited();
        }
    }

	private void PurchaseCoins(FPLUIAnimatedButton pButton) {
        CoinsPopupButton coinsButton = pButton.GetComponent<CoinsPopupButton>();
        InAppPurchasesManager.Singleton.Purchase(coinsButton.purchaseId, new PurchaseCallbacks() {
            OnPurchaseAvailable = OnPurchaseAvailable,
            OnPurchaseUnavailable = OnPurchaseUnavailable,
            OnPurchaseSuccess = OnPurchaseSuccess,
            OnPurchaseFailed = OnPurchaseFailed
        });
	}

    private void OnPurchaseAvailable() {
        UIUtils.DisableRecursiveNoColor(this.transform);
        UnsubscribeButtons();
    }

    /// <summary>
    /// Handle purchase result.
    /// </summary>
    private void OnPurchaseUnavailable() {
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_coin_purchase_fail");
        UIUtils.DisableRecursiveNoColor(this.transform);
        UnsubscribeButtons();
        // The dismissal callback restores only the visuals; navigation comes back through Update.
        InAppPurchasesManager.Singleton.ShowPopup(this.transform, BELVONIALocalizer.LocalizeText("Txt_143"), false, () => UIUtils.EnableRecursiveNoColor(this.transform));
    }

	private void OnPurchaseSuccess(CoinPurchaseData pData) {
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_coin_purchase");
        InventoryManager.Singleton.AddCoins(pData.amount);
        ArcadeAnalyticsTracking.Singleton.TrackCoinPurchaseCompleted(pData.productSKU, pData.RealPrice, pData.amount, pData.onSale);
        // CoinsScreenNormal reads this on exit and raises the cancel event only while it is still
        // false.
        completedAPurchase = true;
        InAppPurchasesManager.Singleton.ShowPopup(this.transform, BELVONIALocalizer.LocalizeText("Txt_145"), true, () => UIUtils.EnableRecursiveNoColor(this.transform));

        // Stops the first-purchase offer in CoinsPopupScreen from showing again.
        PlayerPrefs.SetString("FIRST_PURCHASE", "true");
	}

	private void OnPurchaseFailed(CoinPurchaseData pData) {
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_coin_purchase_fail");
		InAppPurchasesManager.Singleton.ShowPopup(this.transform, BELVONIALocalizer.LocalizeText("Txt_144"), false, () => UIUtils.EnableRecursiveNoColor(this.transform));
	}

    void OnDisable()
    {
        // Stops gamepad B from calling GoBack once the screen is disabled or destroyed.
        GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, GoBack);
    }

    /// <summary>
    /// Unsubscribes all buttons.
    /// </summary>
    void UnsubscribeButtons()
    {
		foreach(FPLUIAnimatedButton button in this.buttons){
            SelectableComponentNavigatorManager.Instance.Unsubscribe(button);
        }
        // Update checks this local marker, because the shared flag alone cannot tell whether this
        // screen is the one that unsubscribed.
        this._buttonsAreDisable = true;
        SelectableComponentNavigatorManager.Instance.Unsubscribe(this.backButton);
        FPLUIComponent.AreAllComponentsDisabled = true;
    }

    void Update()
    {
        // Checked every frame: once this screen has unsubscribed and the shared flag reads false
        // again, the back button and all buttons rejoin navigation a single time.
        if (this._buttonsAreDisable && ! FPLUIComponent.AreAllComponentsDisabled)
        {
            SelectableComponentNavigatorManager.Instance.Subscribe(this.backButton);
            foreach(FPLUIAnimatedButton button in this.buttons){
                SelectableComponentNavigatorManager.Instance.Subscribe(button);
            }

            _buttonsAreDisable = false;
        }
    }
}
