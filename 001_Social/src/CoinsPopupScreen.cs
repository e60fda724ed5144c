/*
 * Popup store that fills up to three coin pack buttons from the active coin pack list and can give
 * the third slot to a direct-buy button that sells one boost. Callers set the minimum pack size
 * with SetMinimumCoinAmount and call EnableDirectBuy before Start runs, because Start reads both
 * once to build the buttons and to decide whether a first-purchase offer takes the cheapest slot.
 * Each purchase goes through InAppPurchasesManager with callbacks that lock the screen and take
 * its buttons out of gamepad navigation. A failure shows a message whose dismissal unlocks the
 * screen, and a success shows one whose dismissal closes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Coins Popup Screen.
/// </summary>
public class CoinsPopupScreen : PurchasePopup
{
    /// <summary>
    /// Buy first pack.
    /// </summary>
    public CoinsPopupButton packA = null;

    /// <summary>
    /// Buy second pack.
    /// </summary>
    public CoinsPopupButton packB = null;

    /// <summary>
    /// Buy third pack.
    /// </summary>
    public CoinsPopupButton packC = null;

    /// <summary>
    /// The direct buy button.
    /// </summary>
    public TubePopupButton DirectBuyButton = null;

    /// <summary>
    /// The close button.
    /// </summary>
    public FPLUIAnimatedButton closeButton = null;

    /// <summary>
    /// The message popup prefab.
    /// </summary>
    public GameObject messagePopupPrefab = null;

    /// <summary>
    /// The waiting animation prefab.
    /// </summary>
    public GameObject waitingAnimationPrefab = null;

    /// <summary>
    /// The buy buttons.
    /// </summary>
    private CoinsPopupButton[] buyButtons = new CoinsPopupButton[3];

    /// <summary>
    /// The identifier of the boost.
    /// </summary>
    private Character.POWERUPS_TYPE _boostId;

    /// <summary>
    /// True if direct buy is enabled, false otherwise.
    /// </summary>
    private bool _directBuyEnabled = false;

    /// <summary>
    /// The direct buy tube.
    /// </summary>
    private Character.POWERUPS_TYPE _directBuyTube;

    /// <summary>
    /// The minimum amount of coins per pack.
    /// </summary>
    private int _minimumCoinsAmount;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        // SetUpAvailableCoinPurchases and ShowFirstTimeOffer index into this fixed slot order, and
        // Awake runs before Start, so the array is filled before either uses it.
        buyButtons[0] = packA;
        buyButtons[1] = packB;
        buyButtons[2] = packC;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
		ArcadeAnalyticsTracking.Singleton.TrackEnteredCoinPopupScreen();

        SetUpAvailableCoinPurchases();

        // With direct buy, the third pack button is hidden and the direct-buy button gets a gold
        // frame, or a silver one when the first-purchase offer is shown.
        if (_directBuyEnabled) {
            DoEnableDirectBuy(!ShouldDisplayFirstTimeOffer());
            packC.gameObject.SetActive(false);
        } else {
            DirectBuyButton.gameObject.SetActive(false);
        }

        closeButton.OnClick += CloseCoinsPopup;

        // Gamepad B closes the popup through GoBack, which ignores the press while
        // AreAllComponentsDisabled is set.
        GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, GoBack);

        // First time buyer
        if (ShouldDisplayFirstTimeOffer()) {
            ShowFirstTimeOffer();
        }
    }

    /// <summary>
    /// Zero or negative amounts are ignored and the previous minimum is kept; the value only has an
    /// effect if it is set before Start.
    /// </summary>
    public void SetMinimumCoinAmount(int amount) {
        if (amount > 0) {
            _minimumCoinsAmount = amount;
        }
    }

    /// <summary>
    /// The offer shows only while the FIRST_PURCHASE preference is absent and the first-purchase
    /// pack meets the minimum; a successful coin purchase stores that key, so it stops showing. A
    /// minimum still at its default of 0 lets any non-negative amount pass.
    /// </summary>
    bool ShouldDisplayFirstTimeOffer() {
        if (!PlayerPrefs.HasKey("FIRST_PURCHASE")) {
            CoinPurchaseData d = InventoryManager.Singleton.GetCoinPurchaseData(PurchasesEnum.FirstCoinPurchase);
            return d.amount >= this._minimumCoinsAmount;
        }
        return false;
    }

    /// <summary>
    /// Shifts pack ids one slot toward the end so packA can become the offer. For example, with
    /// packs P1, P2, P3 and no direct buy, packA shows the offer, packB P1 and packC P2, and P3
    /// drops out; with direct buy only packB is shifted, to P1, and the hidden third slot keeps its
    /// id.
    /// </summary>
    void ShowFirstTimeOffer() {
        if (!this._directBuyEnabled) {
            this.buyButtons[2].purchaseId = this.buyButtons[1].purchaseId;
        }
        this.buyButtons[1].purchaseId = this.buyButtons[0].purchaseId;
        this.buyButtons[1].Initialize();
        this.buyButtons[2].Initialize();
        this.packA.ChangeToFirstCoinPurchase();
    }

    /// <summary>
    /// Direct buy is turned on only when the DirectBuy configuration has an entry under
    /// directBuyDeals for the boost's idInTier; otherwise the popup keeps three coin slots.
    /// </summary>
    public void EnableDirectBuy(Character.POWERUPS_TYPE pBoost) {
        BoostStoreData pBoostData = InventoryManager.Singleton.GetBoost(pBoost);
        Hashtable dealsData = ConfigurationFilesLoadingUtils.GetConfigurationAsHash("DirectBuy");
        if (dealsData != null && dealsData.GetHashtable("directBuyDeals/" + pBoostData.idInTier) != null) {
            _directBuyEnabled = true;
            _directBuyTube = pBoost;
        }
    }

    /// <summary>
    /// Reads the same configuration entry again to get the product id, binds the button to
    /// PurchaseTube and the chosen boost, and then picks the frame style.
    /// </summary>
    void DoEnableDirectBuy(bool goldFrame) {
        BoostStoreData pBoostData = InventoryManager.Singleton.GetBoost(_directBuyTube);
        Hashtable dealsData = ConfigurationFilesLoadingUtils.GetConfigurationAsHash("DirectBuy");
        if (dealsData != null) {
            Hashtable pConfiguration = dealsData.GetHashtable("directBuyDeals/" + pBoostData.idInTier);

            if (pConfiguration != null) {
                TubePopupButton button = DirectBuyButton;

                button.purchaseId = PBUtils.ParseEnum<PurchasesEnum>(pConfiguration.GetString("purchaseId"));

                button.boostType = _directBuyTube;
                button.button.OnClick = PurchaseTube;

                button.Initialize();

                if (goldFrame) {
                    button.ShowGoldFrame();
                } else {
                    button.ShowSilverFrame();
                }
            }
        }
    }

    /// <summary>
    /// Returns the ids of active packs with distinct SKUs whose coin amount is at least minCoins,
    /// smallest amount first. For example, amounts 100, 500, 1200 and 3000 with minCoins 500 give
    /// the ids for 500, 1200 and 3000 in that order.
    /// </summary>
    List<PurchasesEnum> GetValidPacks(int minCoins) {
		return CoinPacksReader.GetActiveCoinPacks()
			// Grouping by ProductSKU ensures there are no duplicates, so we're always using the same data for the price, amount and other properties.
			.GroupBy(p => p.productSKU)
			.Select(g => g.First())
			.Where(p => p.amount >= minCoins)
			.OrderBy(p => p.amount)
			.Select(p => p.storeIdEnum)
			.ToList();
    }

    /// <summary>
    /// Sets up the available coin purchases.
    /// </summary>
    void SetUpAvailableCoinPurchases() {

        // Direct buy takes the third slot, so only two pack buttons are filled (3 - 1); otherwise
        // all three are.
        int _availableBuyButtons = _directBuyEnabled ? this.buyButtons.Length - 1 : this.buyButtons.Length;
        var availablePacks = GetValidPacks(this._minimumCoinsAmount);

        Debug.LogWarning("min coins: " + this._minimumCoinsAmount);
        Debug.LogWarning("availablePacks: " + availablePacks.Aggregate(string.Empty, (acc, p) => acc = acc + p.ToString()));

        // Packs fill the slots in ascending amount order, so in the earlier example with direct
        // buy packA gets 500, packB gets 1200 and 3000 goes unused. Slots beyond the pack count
        // are hidden with their sprite animation stopped.
        for (int i = 0; i < _availableBuyButtons; i++) {
            var button = this.buyButtons[i];

            if (i >= availablePacks.Count) { // Fewer pack options than buy buttons, so unavaible pack.
                button.gameObject.GetComponent<BELVONIAAnimatedSprite>().ResetWhenBecameVisible = false;
                button.gameObject.GetComponent<BELVONIAAnimatedSprite>().IsTimelineUpdateDisabled = true;
                button.gameObject.SetActive(false);
                continue;
            }

            PurchasesEnum coinBundleId = availablePacks[i];
            button.purchaseId = coinBundleId;
            button.button.OnClick = PurchaseCoins;
            button.Initialize();
        }
    }

     private void PurchaseCoins(FPLUIAnimatedButton pButton) {
        CoinsPopupButton coinsButton = pButton.GetComponent<CoinsPopupButton>();
        InAppPurchasesManager.Singleton.Purchase(coinsButton.purchaseId, new PurchaseCallbacks() {
            WaitAnimationTransform = this.transform,
            OnPurchaseUnavailable = OnPurchaseUnavailable,
            OnPurchaseAvailable = OnPurchaseAvailable,
            OnPurchaseSuccess = OnPurchaseCoinsSuccess,
            OnPurchaseFailed = OnPurchaseFailed
        });
    }

    private void PurchaseTube(FPLUIAnimatedButton pButton) {
        TubePopupButton popup = pButton.GetComponent<TubePopupButton>();
        // The lambda captures the tapped button so the success handler knows which boost type to
        // grant.
        InAppPurchasesManager.Singleton.Purchase(popup.purchaseId, new PurchaseCallbacks() {
            OnPurchaseUnavailable = OnPurchaseUnavailable,
            OnPurchaseAvailable = OnPurchaseAvailable,
            OnPurchaseSuccess = (CoinPurchaseData purchaseData) => OnPurchaseTubeSuccess(purchaseData, popup.boostType),
            OnPurchaseFailed = OnPurchaseFailed
        });
    }

    /// <summary>
    /// Handle purchase result.
    /// </summary>
    private void OnPurchaseUnavailable() {
        // Locks the whole screen and its gamepad navigation before showing the message;
        // ReenableScreen runs when the message closes and undoes both.
        UIUtils.DisableRecursiveNoColor(this.transform);
        UnsubscribeButtons();
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_coin_purchase_fail");
        InAppPurchasesManager.Singleton.ShowPopup(this.transform, BELVONIALocalizer.LocalizeText("Txt_143"), false, ReenableScreen);
    }

    private void OnPurchaseAvailable() {
        // Keeps the screen locked while the store transaction runs, until a failure message's
        // ReenableScreen runs or a success closes the popup.
        UIUtils.DisableRecursiveNoColor(this.transform);
        UnsubscribeButtons();
    }

    private void OnPurchaseCoinsSuccess(CoinPurchaseData info) {
        BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_coin_purchase");
        // Coins are credited before the message appears, and FIRST_PURCHASE is written afterwards
        // so ShouldDisplayFirstTimeOffer returns false from then on.
        InventoryManager.Singleton.AddCoins(info.amount);
        ArcadeAnalyticsTracking.Singleton.TrackQuickCoinPurchaseCompleted(info.productSKU, info.RealPrice, info.amount, info.onSale);
        InAppPurchasesManager.Singleton.ShowPopup(this.transform, BELVONIALocalizer.LocalizeText("Txt_145"), true, () => CloseCoinsPopup(null));
        PlayerPrefs.SetString("FIRST_PURCHASE", "true");
    }

    private void OnPurchaseFailed(CoinPurchaseData info) {
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_coin_purchase_fail");
        InAppPurchasesManager.Singleton.ShowPopup(this.transform, BELVONIALocalizer.LocalizeText("Txt_144"), false, ReenableScreen);
    }

    private void OnPurchaseTubeSuccess(CoinPurchaseData info, Character.POWERUPS_TYPE boost) {
        // Grants info.amount units of the captured boost instead of coins, then closes the popup
        // when the message is dismissed.
        InventoryManager.Singleton.GiveBoost(boost, info.amount, false);
        InAppPurchasesManager.Singleton.ShowPopup(this.transform, BELVONIALocalizer.LocalizeText("Txt_145"), true, () => CloseCoinsPopup(null));
    }

    void UnsubscribeButtons() {
        SelectableComponentNavigatorManager.Instance.Unsubscribe(packA.GetComponent<FPLUIAnimatedButton>());
        SelectableComponentNavigatorManager.Instance.Unsubscribe(packB.GetComponent<FPLUIAnimatedButton>());
        SelectableComponentNavigatorManager.Instance.Unsubscribe(packC.GetComponent<FPLUIAnimatedButton>());
        SelectableComponentNavigatorManager.Instance.Unsubscribe(DirectBuyButton.GetComponent<FPLUIAnimatedButton>());
        SelectableComponentNavigatorManager.Instance.Unsubscribe(closeButton);

        // This static flag is shared across UI components; while it is true, GoBack here and in
        // the other store screens ignores gamepad B.
        FPLUIComponent.AreAllComponentsDisabled = true;
    }

    void SubscribeButtons() {
        SelectableComponentNavigatorManager.Instance.Subscribe(closeButton);
        SelectableComponentNavigatorManager.Instance.Subscribe(packA.GetComponent<FPLUIAnimatedButton>());
        SelectableComponentNavigatorManager.Instance.Subscribe(packB.GetComponent<FPLUIAnimatedButton>());
        SelectableComponentNavigatorManager.Instance.Subscribe(packC.GetComponent<FPLUIAnimatedButton>());

        SelectableComponentNavigatorManager.Instance.Subscribe(DirectBuyButton.GetComponent<FPLUIAnimatedButton>());

        // Clearing the shared flag also brings back gamepad back on any screen that checks it,
        // such as CoinsScreen, whose Update resubscribes its own buttons once it sees false.
        FPLUIComponent.AreAllComponentsDisabled = false;
    }

    private void GoBack(JoystickButtons pButton)
    {
        if (!FPLUIComponent.AreAllComponentsDisabled)
        {
            CloseCoinsPopup(null);
        }
    }

    private void ReenableScreen() {
        // Used only as the dismissal callback of the failure and unavailable messages, restoring
        // what OnPurchaseAvailable or OnPurchaseUnavailable locked.
        UIUtils.EnableRecursiveNoColor(this.transform);
        SubscribeButtons();
    }

    /// <summary>
    /// Closes the coins popup.
    /// </summary>
    /// <param name="pButton">P button.</param>
    private void CloseCoinsPopup(FPLUIAnimatedButton pButton = null) {
		// Handlers are cleared first so the pack and close buttons cannot fire again in the frame
		// before destruction.
		closeButton.OnClick = null;
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");

        this.packA.button.OnClick = this.packB.button.OnClick = this.packC.button.OnClick = null;

        if (base.gameObject != null) {
            // Unity defers destruction to the end of the frame, so the delegate removal and
            // InvokeClosed below still run.
            Destroy(base.gameObject);
        }

        GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, GoBack);
        InvokeClosed();
    }
}
