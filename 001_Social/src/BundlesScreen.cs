/*
 * Shows three bundle buttons for one boost, each tied to a pack of that boost's tier, and buys the
 * tapped pack with coins. Setting SelectedBoost loads the tier from the inventory and fills the
 * buttons, so it must happen before any pack lookup. If the player lacks coins, this screen is
 * disabled and a coins popup opens; when that popup closes, the screen is re-enabled and the same
 * pack is tried again. Closing by the close button, gamepad B or a successful purchase clears all
 * handlers, fires close once, plays the outro and destroys the object when the outro ends.
 */
using UnityEngine;
using System.Collections;
using ValdeFen.Analytics;

public class BundlesScreen : PolarBowlerMenuScreen
{
    /// <summary>
    /// Each bundle button's bundleId, cast to int, indexes tier.Packs.
    /// </summary>
    public PolarCaveBundleButton bundleAButton;
    public PolarCaveBundleButton bundleBButton;
    public PolarCaveBundleButton bundleCButton;

    public FPLUIAnimatedButton closeButton;

    public GameObject coinsPopupPrefab;

    private CoinsPopupScreen _coinsScreen;

    private BoostStoreData _selectedBoost;
    /// <summary>
    /// Tier of the selected boost, reloaded by Initialize; every pack lookup reads it.
    /// </summary>
    private BoostTier tier;
    /// <summary>
    /// Set by a successful purchase; ClosePopup reads it to decide whether a cancel event is sent
    /// before the outro.
    /// </summary>
    private bool completedAPurchase = false;

    /// <summary>
    /// True while the coins popup is up, so GoBack ignores gamepad B then.
    /// </summary>
    private bool _screenAreDisabled = false;

    /// <summary>
    /// Raised at most once by ClosePopup and then cleared.
    /// </summary>
    public event System.Action close;

    public override void Start ()
    {
        Enter ();

        bundleAButton.button.OnClick += BuyBundle;
        bundleBButton.button.OnClick += BuyBundle;
        bundleCButton.button.OnClick += BuyBundle;
        // The close button uses the default playCloseSound of true, so it plays the back sound.
        closeButton.OnClick += pButton => ClosePopup(pButton);

        GamepadController.Instance.SetDelegate (JoystickButtons.BUTTON_B, GoBack);
    }

    private void OnDestroy()
    {
        bundleAButton.button.OnClick = null;
        bundleBButton.button.OnClick = null;
        bundleCButton.button.OnClick = null;
        closeButton.OnClick = null;

        close = null;
    }

    public BoostStoreData SelectedBoost
    {
        get
        {
            return _selectedBoost;
        }
        set
        {
            _selectedBoost = value;
            // Setting the boost reloads the tier and redraws all three buttons.
            Initialize ();
        }
    }

    public bool IsAnyPackOnSale()
    {
        // Reads tier, so Initialize must already have run.
        BoostTierPack packA = tier.Packs [(int)bundleAButton.bundleId];
        BoostTierPack packB = tier.Packs [(int)bundleBButton.bundleId];
        BoostTierPack packC = tier.Packs [(int)bundleCButton.bundleId];

        return packA.IsOnSale() || packB.IsOnSale() || packC.IsOnSale();
    }

    public override void Initialize ()
    {
        tier = SelectedBoostTier ();

        bool anyPackOnSale = IsAnyPackOnSale();
        // The best-deal badge goes only on bundle C, and only when no pack is on sale.
        bool bestDealAvailable = !anyPackOnSale;
   
        InitializeBundleButton (bundleAButton);
        InitializeBundleButton (bundleBButton);
        InitializeBundleButton (bundleCButton, bestDealAvailable);
    }

    private void EnableScreen()
    {
        UIUtils.EnableRecursive(transform);
        GetComponent<BELVONIAAnimatedSprite>().IsVisible = true;

        // Redraws the buttons and registers them again for gamepad navigation, which undoes
        // DisableScreen.
        bool anyPackOnSale = IsAnyPackOnSale();
        bool bestDealAvailable = !anyPackOnSale;

        InitializeBundleButton(bundleAButton);
        InitializeBundleButton(bundleBButton);
        InitializeBundleButton(bundleCButton, bestDealAvailable);

        SelectableComponentNavigatorManager.Instance.Subscribe(bundleAButton.gameObject.GetComponent<FPLUIAnimatedButton>());
        SelectableComponentNavigatorManager.Instance.Subscribe(bundleBButton.gameObject.GetComponent<FPLUIAnimatedButton>());
        SelectableComponentNavigatorManager.Instance.Subscribe(bundleCButton.gameObject.GetComponent<FPLUIAnimatedButton>());

        _screenAreDisabled = false;

    }

    private void DisableScreen()
    {
        UIUtils.DisableRecursive(transform);
        GetComponent<BELVONIAAnimatedSprite>().IsVisible = false;

        SelectableComponentNavigatorManager.Instance.Unsubscribe(bundleAButton.gameObject.GetComponent<FPLUIAnimatedButton>());
        SelectableComponentNavigatorManager.Instance.Unsubscribe(bundleBButton.gameObject.GetComponent<FPLUIAnimatedButton>());
        SelectableComponentNavigatorManager.Instance.Unsubscribe(bundleCButton.gameObject.GetComponent<FPLUIAnimatedButton>());

        _screenAreDisabled = true;
    }

    private BoostTier SelectedBoostTier()
    {
        // The tier is looked up by idInTier, while purchases and sounds use id.
        return InventoryManager.Singleton.GetBoostTier (_selectedBoost.idInTier);
    }
    
    private void GoBack(JoystickButtons pButton)
    {
        // Gamepad B is ignored while the coins popup has this screen disabled.
        if (!_screenAreDisabled)
        {
            ClosePopup(null, true);
        }
    }


    private void ClosePopup (FPLUIAnimatedButton pButton, bool playCloseSound = true)
    {
        // Removed first, so B cannot start a second close while the outro plays.
        GamepadController.Instance.RemoveDelegate (JoystickButtons.BUTTON_B, GoBack);

        // The back sound plays for the close button and gamepad B; the purchase path passes null
        // and false, so only the purchase sound plays there.
        if (playCloseSound || pButton != null)
        {
            BELVONIASoundManager.Instance.PlaySFX ("sounds/arcade/sfx/sound_arcade_tapping_back");
        }
        // Click handlers are dropped so no bundle can be bought while the outro runs.
        bundleAButton.button.OnClick = null;
        bundleBButton.button.OnClick = null;
        bundleCButton.button.OnClick = null;
        closeButton.OnClick = null;

        if (close != null) {
            close();
        }

        close = null;

        // Without a purchase, the outro waits until the CANCEL_TUBE_PURCHASE notification calls
        // ContinueWithOutro back; after a purchase it starts at once.
        if (!completedAPurchase) {
            InGameMessageManager.Instance.NotifyEvent (InGameEvents.CANCEL_TUBE_PURCHASE, ContinueWithOutro);
        } else {
            ContinueWithOutro ();
        }
    }
    private void ContinueWithOutro() {
        PlayOutroScene();
        StartCoroutine (CheckHidden ());
    }

    /// <summary>
    /// Checks once per frame until the outro has ended, then destroys this screen.
    /// </summary>
    private IEnumerator CheckHidden()
    {
        while(true)
        {
            if (OutroSceneEnded ()) {
                Destroy (gameObject);
                break;
            }
            yield return null;
        }
    }

    void InitializeBundleButton (PolarCaveBundleButton pButton, bool bestDealActive = false)
    {   
        BoostTierPack pack = tier.Packs [(int)pButton.bundleId];

        // Example: a pack with Amount 3 shows "x3".
        pButton.amount.Text = "x" + pack.Amount.ToString();
        // Reset first; the sale and best-deal states are then added on top.
        pButton.GoToDefaultState ();
        pButton.price.Text = pack.Cost.ToString();

        if (pack.IsOnSale())
        {
            pButton.ShowSaleAnimation(pack.SaleCost.ToString());
        }

        if (bestDealActive) {
            pButton.ShowBestDeal();
        }
        pButton.UpdateIcon(_selectedBoost.iconName);
    }

    void BuyBundle (FPLUIAnimatedButton pButton)
    {
        // During the tutorial's spend-coins step, any bundle tap moves the tutorial to the
        // tap-play step, whether or not the purchase succeeds.
        if (ArcadeTutorialManager.IsOnTutorialMode && ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.SPEND_COINS_STEP)
        {
            ArcadeTutorialManager.Singleton.StopGestureAnimation();
            ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.TAP_PLAY_STEP;
            ArcadeTutorialManager.Singleton.StartGestureAnimation();
        }

        // The tapped button's PolarCaveBundleButton tells which pack was chosen.
        PolarCaveBundleButton bundleButton = pButton.GetComponent<PolarCaveBundleButton>();
   
        BoostTierPack pack = tier.Packs[(int)bundleButton.bundleId];

        if (TryToBuyPack (pack))
        {
            ClosePopup(null, false);
            PlayPurchaseSound ();
        }
        else
        {
            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_not_enough_coins");
            // A failed purchase opens the coins popup for the same pack.
            OpenCoinsScreen (pack);
        } 
    }

    private bool TryToBuyPack (BoostTierPack pack)
    {
        // Charges SaleCost when the pack is on sale, otherwise Cost.
        int cost = pack.IsOnSale() ? pack.SaleCost : pack.Cost;

        // NewBuyBoost reports success; only then is the purchase flagged and tracked.
        if(InventoryManager.Singleton.NewBuyBoost(_selectedBoost.id, pack.Amount, cost, false))
        {
            completedAPurchase = true;
            ArcadeAnalyticsTracking.Singleton.TrackTubePurchaseCompleted(_selectedBoost.id, pack.IsOnSale(), cost, pack.Amount);
            return true;
        }

        return false;
    }

    private void PlayPurchaseSound ()
    {
        // Matches on the enum name of the boost id; ids not listed play no sound.
        switch (_selectedBoost.id.ToString ()) {
        case "CIRCUS":
            BELVONIASoundManager.Instance.PlaySFX ("sounds/arcade/sfx/sound_arcade_boost_purchase_circus_balloon");
            break;
        case "SPEED_POWERUP":
            BELVONIASoundManager.Instance.PlaySFX ("sounds/arcade/sfx/sound_arcade_boost_purchase_jet");
            break;
        case "TESLA":
            BELVONIASoundManager.Instance.PlaySFX ("sounds/arcade/sfx/sound_arcade_boost_purchase_tesla");
            break;
        case "SUPER_SUIT":
            BELVONIASoundManager.Instance.PlaySFX ("sounds/arcade/sfx/sound_arcade_boost_purchase_supersuit");
            break;
        case "HORSE_SHOE":
            BELVONIASoundManager.Instance.PlaySFX ("sounds/arcade/sfx/sound_arcade_boost_purchase_horseshoe");
            break;
        case "WINGS":
            BELVONIASoundManager.PlaySoundEffect ("sounds/arcade/sfx/sound_arcade_boost_purchase_wings");
            break;
        case "SNOWBALL_GUN":
            BELVONIASoundManager.Instance.PlaySFX ("sounds/arcade/sfx/sound_arcade_boost_purchase_snowballgun");
            break;
        case "LAB_VIALS":
            BELVONIASoundManager.PlaySoundEffect ("sounds/arcade/sfx/sound_arcade_boost_purchase_vials");
            break;
        case "MAGNET":
            BELVONIASoundManager.PlaySoundEffect ("sounds/arcade/sfx/sound_arcade_boost_purchase_magnet");
            break;
        case "UNICORN":
            BELVONIASoundManager.PlaySoundEffect ("sounds/arcade/sfx/sound_arcade_boost_purchase_unicorn");
            break;     
        }
    }

    private void OpenCoinsScreen (BoostTierPack pack)
    {
        BELVONIASoundManager.Instance.PlaySFX ("sounds/tenPin/sfx/sound_UI_button_click");

        // Disabled first, so its buttons and gamepad B stay inactive while the popup is up.
        DisableScreen ();

        _coinsScreen = (Instantiate (coinsPopupPrefab) as GameObject).GetComponent<CoinsPopupScreen>();
        // Asks for the shortfall against pack.Cost: a cost of 500 with 320 coins gives 180.
        _coinsScreen.SetMinimumCoinAmount (pack.Cost - (int)InventoryManager.Singleton.GetPlayerCoins ());

        _coinsScreen.closed += MakePopupClosedHandler (pack);

        // Placed under this screen's parent, as a sibling, and then moved 2 units along negative
        // z.
        UIUtils.AddChildAtOrigin (transform.parent, _coinsScreen.transform);

        _coinsScreen.transform.position += new Vector3 (0f, 0f, -2f);
   
    }

    System.Action MakePopupClosedHandler (BoostTierPack pack)
    {
        // On close the screen is re-enabled and the same pack is tried again; if coins are still
        // short, the screen simply stays open.
        return delegate {
    
            _coinsScreen = null;
            EnableScreen ();;
            if (TryToBuyPack (pack))
            {   
                ClosePopup (null, false);
                PlayPurchaseSound ();
            }
        };
    }
}
