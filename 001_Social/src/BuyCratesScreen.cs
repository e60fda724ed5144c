/*
 * Sells a pack of five crates through an in-app purchase and then lets the player break them open
 * one by one. BuyCrate hands callbacks to the purchase manager. On success, a coroutine plays the
 * screen's outro and reward intro, enables the crate breaker and waits until OnPrizeDisplayed has
 * counted all five prizes. Each prize fills the reward slot with the same index; then the screen
 * returns to its intro and a new crate breaker is built for the next purchase. A shared disabled
 * flag blocks gamepad B and controls when the buttons rejoin navigation.
 */
using UnityEngine;
using System.Collections;

public class BuyCratesScreen: PolarBowlerMenuScreen
{
    /// <summary>
    /// Animation labels played on this object's animated sprite.
    /// </summary>
    private const string INTRO = "intro";
    private const string OUTRO = "outro";
    private const string INTRO_REWARDS = "intro_rewards";
    private const string OUTRO_REWARDS = "outro_rewards";
    /// <summary>
    /// Crates per purchase: the number of prizes PlayCrateAnimation waits for, and the least length
    /// rewardHolders, prizeBoxes and coinAmountLabels need.
    /// </summary>
    private const int TOTAL_CRATES = 5;

    public BELVONIAText amountLabel;
   
    public BELVONIAText priceLabel;
  
    public FPLUIAnimatedButton buyButton;
  
    public FPLUIButton backButton;
 
    public BELVONIAAnimatedSprite[] rewardHolders;

    public BuyCratesScreenPrizeBox[] prizeBoxes;

    public BELVONIAText[] coinAmountLabels;

    public GameObject crateBreakerPrefab;

    public BELVONIAText messageLabel;

    private CrateBreakUIComponent crateBreaker;

    private BELVONIAAnimatedSprite animation;

    /// <summary>
    /// Number of prizes shown in the current round; it is also the index into the reward arrays.
    /// </summary>
    private int _openedCrates;

    /// <summary>
    /// Set when the buttons leave navigation; Update subscribes them again once the shared flag
    /// clears.
    /// </summary>
    private bool _buttonsAreDisable;

    private void Awake()
    {
        amountLabel.Text = TOTAL_CRATES.ToString();
        buyButton.OnClick += BuyCrate;
        backButton.OnClick += GoBack;
        animation = GetComponent<BELVONIAAnimatedSprite>();
    }

    public override void Start()
    {
        base.Start();

        CoinPurchaseData data = InventoryManager.Singleton.GetCoinPurchaseData (PurchasesEnum.CratePurchaseA);
        // The price text drops a leading zero: 0.99 becomes ".99".
        priceLabel.Text = (string.Empty + data.initialPrice).Replace("0.",".");

        InitializeCrateBreaker ();

        GamepadController.Instance.SetDelegate (JoystickButtons.BUTTON_B, GoBack);
    }

    private void OnDestroy()
    {
        if (crateBreaker != null) {
            crateBreaker.DeactivateUI();
            crateBreaker = null;
        }
    }

    private void OnDisable()
    {
        GamepadController.Instance.RemoveDelegate (JoystickButtons.BUTTON_B, GoBack);
    }

    private void InitializeCrateBreaker ()
    {
        crateBreaker = (Instantiate (crateBreakerPrefab) as GameObject).GetComponent<CrateBreakUIComponent> ();
        // Built from the most recent daily crate data; OnPrizeDisplayed is called for each broken
        // crate.
        crateBreaker.Initialize (PurchasedCratesReader.ReadMostRecentDailyCrateInformation(), OnFinished, OnPrizeDisplayed, false, TOTAL_CRATES);
        crateBreaker.transform.parent = transform;
    }

    private IEnumerator ShowBoostName()
    {
        // Clears the message 2.4 seconds after a prize is shown.
        yield return new WaitForSeconds(2.4f);
        messageLabel.Text = string.Empty;
    }

    private void BuyCrate (FPLUIAnimatedButton pButton)
    {
        InAppPurchasesManager.Singleton.Purchase (PurchasesEnum.CratePurchaseA, new PurchaseCallbacks () {
            ShowWaitAnimation = true,
            OnPurchaseAvailable = OnPurchaseAvailable,
            OnPurchaseUnavailable = OnPurchaseUnavailable,
            OnPurchaseSuccess = OnPurchaseSuccess,
            OnPurchaseFailed = OnPurchaseFailed
        });
    }
    
    private void OnPurchaseAvailable ()
    {
        // Blocks input while the store handles the purchase.
        UIUtils.DisableRecursive (transform);
    }
    
    private void OnPurchaseUnavailable ()
    {
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_coin_purchase_fail");

        UIUtils.DisableRecursiveNoColor (transform);

        UnsubscribeButtons ();

        // Input returns when the popup's callback re-enables the screen.
        InAppPurchasesManager.Singleton.ShowPopup (transform, BELVONIALocalizer.LocalizeText ("Txt_143"), false, ()=> {
            UIUtils.EnableRecursiveNoColor (transform);
        });
    }
    
    private void OnPurchaseSuccess(CoinPurchaseData purchaseData)
    {
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_coin_purchase");

        ArcadeAnalyticsTracking.Singleton.TrackCratePurchaseCompleted(purchaseData.productSKU, purchaseData.RealPrice, purchaseData.onSale, purchaseData.amount);
        ArcadeAnalyticsTracking.Singleton.TrackCrateCollected();

        StartCoroutine (PlayCrateAnimation ());
    }

    IEnumerator PlayCrateAnimation()
    {
        yield return animation.PlayAndWaitForEnd(OUTRO);

        yield return animation.PlayAndWaitForEnd (INTRO_REWARDS);

        // Enables the crate breaker and resets the count to zero before the wait below.
        OpenCrates();

        messageLabel.Text = BELVONIALocalizer.LocalizeText("Txt_29");
        // OnPrizeDisplayed raises _openedCrates; this loop checks the count once per frame.
        while (_openedCrates < TOTAL_CRATES) {

            yield return null;

        }

        yield return new WaitForSeconds (2f);

        crateBreaker.DeactivateUI ();

        messageLabel.Text = string.Empty;

        yield return animation.PlayAndWaitForEnd (OUTRO_REWARDS);

        yield return animation.PlayAndWaitForEnd (INTRO);

        // A new crate breaker is built so the next purchase starts with fresh crates.
        InitializeCrateBreaker ();
        UIUtils.EnableRecursive (transform);
    }

    private void OnPurchaseFailed(CoinPurchaseData pData)
    {
        UnsubscribeButtons ();
        InAppPurchasesManager.Singleton.ShowPopup (transform, BELVONIALocalizer.LocalizeText ("Txt_144"), false, null);
        UIUtils.EnableRecursive (transform);
    }

    private void UnsubscribeButtons()
    {
        _buttonsAreDisable = true;
        SelectableComponentNavigatorManager.Instance.Unsubscribe (buyButton);
        SelectableComponentNavigatorManager.Instance.Unsubscribe (backButton);
        // A global flag shared by all UI components; GoBack from the gamepad and Update both read
        // it.
        FPLUIComponent.AreAllComponentsDisabled = true;
    }

    private void Update()
    {
        // Waits until something clears the shared flag before subscribing the buttons again.
        if (_buttonsAreDisable && !FPLUIComponent.AreAllComponentsDisabled)
        {
            SelectableComponentNavigatorManager.Instance.Subscribe (buyButton);
            SelectableComponentNavigatorManager.Instance.Subscribe (backButton);
            _buttonsAreDisable = false;
        }
    }

    private void OpenCrates()
    {
        UIUtils.EnableRecursive (crateBreaker.gameObject.transform);
        _openedCrates = 0;
        crateBreaker.InitializeTap();
    }

    private void OnFinished (CrateBreakUIComponent pSender) 
    {
    }

    private void OnPrizeDisplayed (CrateBreakUIComponent pSender, CratePrize pPrize)
    {
        messageLabel.Text = string.Empty;

        if(pPrize is Boost)
        {
            Boost boost = (Boost)pPrize;
            // _openedCrates still indexes this crate here; it is raised at the end of the method.
            rewardHolders[_openedCrates].GotoAndStop(boost.boostLabel);
            // Shows the localized boost name; the coroutine started below clears it later.
            ShowBoostName(boost.boostLabel);
        }

        else if(pPrize is CoinCratePrize)
        {
            CoinCratePrize coinPrize = pPrize as CoinCratePrize;

            rewardHolders[_openedCrates].GotoAndStop("coins");
            coinAmountLabels[_openedCrates].Text = coinPrize.RealAmount.ToString();

            // The message is the amount followed by the localized Txt_18 text, for example 250
            // then that word.
            messageLabel.Text = coinPrize.RealAmount.ToString() + " " + BELVONIALocalizer.LocalizeText("Txt_18");
       
        }   

        StartCoroutine(ShowBoostName());

        prizeBoxes[_openedCrates].PlayAnimation();
        _openedCrates++;
    }

    void GoBack(FPLUIButton pButton)
    {
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");
        _menuController.GoBack();
    }

    void GoBack(JoystickButtons pButton)
    {
        // Ignored while the shared disabled flag is set, as it is while a purchase popup is shown.
        if (!FPLUIComponent.AreAllComponentsDisabled)
        {
            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");
            _menuController.GoBack();
        }
    }

    void ShowBoostName(string boostName)
    {
        // Maps a sprite label to a localization key; unlisted labels leave the message empty, as
        // OnPrizeDisplayed cleared it just before.
        switch(boostName)
        {
            case "circus":
                messageLabel.Text = messageLabel.Text = BELVONIALocalizer.LocalizeText("Circus");
                break;
            case "jet":
                messageLabel.Text = messageLabel.Text = BELVONIALocalizer.LocalizeText("Jet");
                break;
            case "cowboy":
                messageLabel.Text = BELVONIALocalizer.LocalizeText("Cowboy");
                break;
            case "magnet":
                messageLabel.Text = BELVONIALocalizer.LocalizeText("Magnet");
                break;
            case "snowball":
                messageLabel.Text = BELVONIALocalizer.LocalizeText("Tank");
                break;
            case "tesla":
                messageLabel.Text = BELVONIALocalizer.LocalizeText("Tesla");
                break;
            case "unicorn":
                messageLabel.Text = BELVONIALocalizer.LocalizeText("Unicorn");
                break;
            case "vials":
                messageLabel.Text = BELVONIALocalizer.LocalizeText("Test");
                break;
            case "wings":
                messageLabel.Text = messageLabel.Text = BELVONIALocalizer.LocalizeText("Glider");
                break;
            case "super":
                messageLabel.Text = BELVONIALocalizer.LocalizeText("Laser");
                break;
        }
    }
}
