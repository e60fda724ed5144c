/*
 * Runs the pre-level boost selection screen. It fills the boost buttons from the inventory, lets
 * the player pick one boost or none, and turns that choice into the boost the level starts with.
 * The choice is kept in the static _selectedBoost, so it survives from one screen instance to the
 * next and is preselected on return; it is cleared only when the PlayerGoHome event fires.
 * Pressing play starts the level if the player owns a tube of the boost. Otherwise one pack is
 * bought automatically, and failing that the coins popup opens and the level start is retried when
 * it closes. In tutorial mode, ManageTutorialMode limits which buttons work in each phase, and in
 * some phases it starts the level at once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NewInGameBoostSelectionScreen : PolarBowlerMenuScreen
{
    /// <summary>
    /// StartLevel rebuilds the level instance only while this is true, then sets it back to true,
    /// so setting it false elsewhere skips exactly one rebuild.
    /// </summary>
    public static bool createPrefab = true;

    /// <summary>
    /// Delay in seconds that WaitAndGoBackToGame waits before calling GoBackToGame.
    /// </summary>
    private const float SECONDS_BEFORE_RETURNING_TO_INGAME_SCREEN = 0.35f;
    private const float Y_ADJUSTMENT = 0.965f;
    private const string NO_BOOST = "no_boost";
    public GameObject coinsPopupPrefab;
    public NewBoostItem[] boostButtons;

    public FPLUIAnimatedButton playButton;
    public FPLUIButton playNoBoost;
    public FPLUIButton pauseButton;
    public FPLUIAnimatedButton coinsButton;
    public BELVONIAText ShortDescription;
    public GameObject popup;
    public GameObject overlay;
    public BELVONIAAnimatedSprite arrow;
    public BELVONIASprite CameraBtnBackground;
    public BELVONIASprite CameraBtnIcon;
    public BELVONIASprite CameraArrowIcon;

    [SerializeField]
    private BELVONIAText _specialBoostPrice;

    [SerializeField]
    private FPLUIAnimatedButton _cameraButton;

    /// <summary>
    /// Static, so the chosen boost outlives this screen and is read again by PreselectLastUsedBoost
    /// when the screen is next created.
    /// </summary>
    private static BoostStoreData _selectedBoost;
    /// <summary>
    /// Set when leaving for the pause or coins screen, so the next PreselectLastUsedBoost keeps the
    /// boost even if its tube count is zero; cleared after that one use.
    /// </summary>
    private static bool _wasBuying;
    private InventoryManager _inventory;
    private DarkOverlay _overlay;
    
    private PurchasePopup _coinsScreen;
    /// <summary>
    /// Dark grey at half alpha, applied to the camera button sprites while the tutorial has that
    /// button turned off.
    /// </summary>
    private Color _disabledColor = new Color(0.28f, 0.28f, 0.28f, 0.5f);

		#region implement abstract methods

    public override void Start()
    {
        // Clears the description first; SetDescriptionText leaves it untouched in tutorial mode.
        SetDescriptionText(string.Empty);
        GameEventObservable.Instance.NotifyObserversThatBoostScreenAppears();
        InitializeMainButtons();
        _inventory = InventoryManager.Singleton;
        List<BoostStoreData> boostDataList = _inventory.BoostsInfo;
        // Buttons must get their boost data before any selection code runs, because selection
        // matches buttons through their boostData.
        AssignTubeData(boostDataList);

        // The special price is filled only outside editor runs and only when the label is
        // assigned. It shows the plain Cost of the first pack of the unicorn tier, not the sale
        // cost that TrySelectedBoostPurchase may charge.
        if (!LevelPropertiesController.ComeFromEditor && _specialBoostPrice)
        {
            BoostStoreData boostData = boostDataList.Find(x => x.id == Character.POWERUPS_TYPE.UNICORN);
            BoostTier tier = InventoryManager.Singleton.GetBoostTier(boostData.idInTier);
            BoostTierPack pack = tier.Packs[0];
            _specialBoostPrice.Text = pack.Cost.ToString();
        }
        
        Initialize();

        // Tells the top view camera screen that it was opened from boost selection.
        TopViewCameraScreen.CurrentMode = TopViewCameraScreen.TopViewMode.BoostSelectionMode;
        UnselectAllButtons();

        foreach (NewBoostItem boostButton in boostButtons)
        {
            // Handlers are added with +=, so each boost button calls BoostSelected on click.
            boostButton.button.OnClick += BoostSelected;
        }

        // Tutorial handling runs before preselection. In tutorial phases 1 and 2 it already starts
        // the level from here.
        ManageTutorialMode();
        PreselectLastUsedBoost();
        // Subscribes so the camera button can be enabled once the camera path event arrives; see
        // OnGameEventOccurred.
        GameEventObservable.Instance.AddObserver(OnGameEventOccurred);
    }

    public override void Initialize()
    {
        // Needs a GameObject tagged "Player" with a Character component in the scene.
        Character character = GameObject.FindGameObjectWithTag("Player").GetComponent<Character>();
        character.UpdateCharacter();

        // Sets the camera start flag and adds a point to the camera path on the object tagged
        // "Main Camera".
        ArcadeSinglePath.startGame = true;
        GameObject webcam = GameObject.FindGameObjectWithTag("Main Camera");
        ArcadeSinglePath pathCamera = webcam.GetComponent<ArcadeSinglePath>();
        pathCamera.AddNewPoint();
    }

    #endregion

    public void DisableScreen()
    {
        UIUtils.DisableRecursive(transform);
    }

    public BoostManager MyBoostManager
    {
        get
        {
            return BoostManager.Singleton;
        }
    }

    /// <summary>
    /// Outside tutorial mode the camera button starts disabled. It is enabled only here, when the
    /// camera finishes its path to the slingshot bear.
    /// </summary>
    void OnGameEventOccurred(GameEventObservable.GAME_EVENTS eventId)
    {
        if (eventId == GameEventObservable.GAME_EVENTS.CAMERA_PATH_TO_SLINGSHOT_BEAR_DID_END)
        {
            if (_cameraButton)
            {
                _cameraButton.IsDisable = false;
                _cameraButton.AnimatedSprite.IsTimelineUpdateDisabled = true;
            }
        }
    }

    /// <summary>
    /// Handlers are assigned with =, so they replace any handler already set on these buttons. In
    /// tutorial mode the coins and camera buttons are turned off instead of wired, and the camera
    /// sprites are greyed with _disabledColor.
    /// </summary>
    private void InitializeMainButtons()
    {
        if (playNoBoost)
        {
            playNoBoost.OnClick = SetNoBoostSelected;
        }
        if (pauseButton)
        {
            pauseButton.OnClick = OnPause;
        }
        if (coinsButton)
        {
            if (!ArcadeTutorialManager.IsOnTutorialMode)
            {
                coinsButton.OnClick = OpenCoinsPopup;
            }
            else
            {
                coinsButton.enabled = false;
                coinsButton.IsDisable = true;
            }
        }
        if (_cameraButton)
        {
            if (!ArcadeTutorialManager.IsOnTutorialMode)
            {
                _cameraButton.OnClick = OnCameraButtonClick;
                _cameraButton.IsDisable = true;
                _cameraButton.AnimatedSprite.IsTimelineUpdateDisabled = true;
            }
            else
            {
                if (arrow)
                {
                    // Shows the arrow's first frame and stops its animation while the camera
                    // button is off.
                    arrow.GotoAndStop(1);
                }
                _cameraButton.enabled = false;
                _cameraButton.IsDisable = true;
                CameraBtnBackground.GetComponent<BELVONIASprite>().Color = _disabledColor;
                CameraBtnIcon.GetComponent<BELVONIASprite>().Color = _disabledColor;
                CameraArrowIcon.GetComponent<BELVONIASprite>().Color = _disabledColor;
            }
        }
        if (playButton)
        {
            playButton.OnClick = OnStartLevel;
        }
    }

    /// <summary>
    /// Guards the static event subscription in Awake.
    /// </summary>
    static bool staticInitialized;

    /// <summary>
    /// The flag is static, so PlayerWentHome is attached to PlayerGoHome once for the whole run,
    /// however many screen instances are created.
    /// </summary>
    void Awake()
    {
        if (!staticInitialized)
        {
            staticInitialized = true;
            GameEventObservable.PlayerGoHome += PlayerWentHome;
        }
    }

    /// <summary>
    /// Forgets the remembered boost, so the next screen opens with no boost selected.
    /// </summary>
    static void PlayerWentHome()
    {
        _selectedBoost = null;
    }

    void OnDestroy()
    {
        playButton.OnClick = null;
        playNoBoost.OnClick = null;
        pauseButton.OnClick = null;
    }

    /// <summary>
    /// In tutorial mode every description change is ignored and the text keeps its previous value.
    /// </summary>
    private void SetDescriptionText(string pText)
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode)
        {
            ShortDescription.Text = pText;
        }
    }

    /// <summary>
    /// Outside tutorial, runs before SetAvailableBoost, which then enables the buttons whose type
    /// it names.
    /// </summary>
    private void DisableAllButtonsForArcade()
    {
        foreach (NewBoostItem boostButton in boostButtons)
        {
            boostButton.button.IsDisable = true;
            boostButton.DisabelTextColor();
        }
    }

    /// <summary>
    /// Called everytime the boost selector is reached.
    /// It first checks if there is any last use boost.
    /// Also if the player plays the currently selected boost it will be pre-selected
    /// </summary>
    private void PreselectLastUsedBoost()
    {
        // If there is an item, it preselects the item, even if it is not unlocked
        if (_selectedBoost != null && (InventoryManager.Singleton.GetBoostAmount(_selectedBoost.id) > 0 || _wasBuying))
        {
            // The stored object is passed in, so ChangeSelectedBoost sees no change and sets
            // NeedEffect to false.
            ChangeSelectedBoost(_selectedBoost);
        }
        else
        {
            SetNoBoostSelected(null);
        }

        // Clears the flag after one use, so the zero-tube grace applies only to the first screen
        // after returning from pause or coins.
        _wasBuying = false;
    }

    /// <summary>
    /// Selects the boost and shows the Short Desctiption text.
    /// </summary>
    /// <param name="pButton"></param>
    private void BoostSelected(FPLUIAnimatedButton pButton)
    {
        if (pButton != null)
        {
            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_boost_unselect");
        }
        // The button's NewBoostItem carries the boostData that AssignTubeData put there.
        NewBoostItem newBootSelected = pButton.GetComponent<NewBoostItem>();
        ChangeSelectedBoost(newBootSelected.boostData);
        // In tutorial phases 3 to 5, choosing a boost moves the tutorial on to the tap-play step.
        stopTutorialTapAnimation();
    }

    /// <summary>
    /// Also wired as the no-boost button handler. A null sender means a call from code, which plays
    /// no sound.
    /// </summary>
    private void SetNoBoostSelected(FPLUIButton pButton)
    {
        if (pButton != null)
        {
            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_boost_unselect");
        }
        // A null selection is what StartLevel and OnStartLevel treat as starting with no boost.
        _selectedBoost = null;

        // Shows the no-boost description and highlights only the no-boost button.
        SetDescriptionText(BELVONIALocalizer.LocalizeText("Txt_112"));
        UnselectAllButtons();
        if (playNoBoost)
        {
            playNoBoost.GetComponent<SelectionHighlight>().Select();
        }
    }

    private void UnselectAllButtons()
    {
        if (playNoBoost != null)
        {
            playNoBoost.GetComponent<SelectionHighlight>().Unselect();
        }

        foreach (NewBoostItem boostButton in boostButtons)
        {
            if (playNoBoost != null)
            {
                boostButton.GetComponent<SelectionHighlight>().Unselect();
            }
        }
    }

    /// <summary>
    /// A null argument is ignored and leaves the current selection and highlights as they are.
    /// </summary>
    private void ChangeSelectedBoost(BoostStoreData pBoostData)
    {
        if (pBoostData == null)
        {
            return;
        }

        UnselectAllButtons();

        // Make the selected button look selected!
        foreach (NewBoostItem boostButton in boostButtons)
        {
            // Buttons are matched by idInTier, not by reference, so any data object with the same
            // idInTier highlights the button.
            if (boostButton.boostData.idInTier == pBoostData.idInTier)
            {
                SelectionHighlight selectionHighlight = boostButton.GetComponent<SelectionHighlight>();
                selectionHighlight.Select();
            }
        }

        // NeedEffect is true only when the selection actually changes. Choosing the already
        // selected boost, or preselecting the stored one, sets it to false.
        if (_selectedBoost != pBoostData)
        {
            TubeTexturesManager.Instance.NeedEffect = true;
        }
        else
        {
            TubeTexturesManager.Instance.NeedEffect = false;
        }
        _selectedBoost = pBoostData;
        SetDescriptionText(_selectedBoost.shortDescription);
    }

    private void PlayPurchaseSound()
    {
        // Switches on the enum member's name. Any id not listed plays no sound.
        switch (_selectedBoost.id.ToString())
        {
            case "CIRCUS":
                BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_equip_circus");
                break;
            case "SPEED_POWERUP":
                BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_equip_jet");
                break;
            case "TESLA":
                BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_equip_tesla");
                break;
            case "SUPER_SUIT":
                BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_equip_supersuit");
                break;
            case "HORSE_SHOE":
                BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_equip_horseshoe");
                break;
            case "WINGS":
                BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_equip_wings");
                break;
            case "SNOWBALL_GUN":
                BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_equip_snowball");
                break;
            case "LAB_VIALS":
                BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_equip_vial");
                break;
            case "MAGNET":
                BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_equip_magnet");
                break;
            case "UNICORN":
                BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_equip_unicorn");
                break;
        }
    }

    private void ShowOverlay()
    {
        // Creates the overlay only once and parents it to this screen. HideOverlay removes it and
        // clears the field, so the next call creates a new one.
        if (_overlay == null)
        {
            _overlay = ((GameObject)Instantiate(overlay)).GetComponent<DarkOverlay>();
            _overlay.transform.parent = transform;
        }
    }

    private void HideOverlay()
    {
        if (_overlay != null)
        {
            _overlay.Remove();
            _overlay = null;
        }
    }

    /// <summary>
    /// Sets _wasBuying before leaving so the current boost is still preselected on return.
    /// </summary>
    private void OnBuyCoins(FPLUIAnimatedButton pButton)
    {
        _wasBuying = true;

		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
		_menuController.Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_COINS, null);
    }

    /// <summary>
    /// Pausing also sets _wasBuying, so the selection survives a trip through the pause screen.
    /// </summary>
    private void OnPause(FPLUIButton pSender)
    {
        _wasBuying = true;
	    _menuController.Goto(MenuManager.Screens.EDITOR_PAUSE_SCREEN, null);
        
        if (ArcadeTutorialManager.IsOnTutorialMode)
            ArcadeTutorialManager.Singleton.HideGestureAnimation();
    }

    private void OpenCoinsPopup(FPLUIAnimatedButton button)
    {
        OpenCoinsScreen();
    }
	
    private void OnCameraButtonClick(FPLUIAnimatedButton sender)
    {
        // Opens the top view screen and tells the tutorial manager the camera is in top view.
        _menuController.Goto(MenuManager.Screens.TOP_VIEW_SCREEN, null);
        ArcadeTutorialManager.Singleton.IsOnTopViewCamera = true;
    }

    /// <summary>
    /// Has three outcomes: start with no boost, start after finding or buying a tube, or open the
    /// shop and retry when it closes.
    /// </summary>
    private void OnStartLevel(FPLUIAnimatedButton pButton)
    {
        GameEventObservable.Instance.NotifyObserversThatPlayButtonPressed();

        // No boost is selected
        if (_selectedBoost == null)
        {
            StartLevel();
            return;
        }

        // The current selected boost has at least one tube, or it was bought
        if (HasAtLeastOneTube() || TrySelectedBoostPurchase())
        {
            StartLevel();
            return;
        }
        
        // They don't have enough to buy a tube, open the shop
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_not_enough_coins");
        // OpenCoinsScreen already attaches OnPopupClosed. TryToStartLevel is attached as well, so
        // closing the popup both restores the screen and retries once.
        PurchasePopup popup = OpenCoinsScreen();
        popup.closed += TryToStartLevel;
        
    }

    /// <summary>
    /// Stops all sound, hands the selection to BoostManager, optionally rebuilds the level
    /// instance, then leaves the screen.
    /// </summary>
    private void StartLevel()
    {
        BELVONIASoundManager.Instance.StopAllGroups();
        BELVONIASoundManager.Instance.unLoopAllChannels();
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tap_play_to_start");

        if (_selectedBoost == null)
        {
            // With no selection, NONE is passed together with true; a real selection passes false.
            MyBoostManager.SetSelectedBoost(Character.POWERUPS_TYPE.NONE, true);
        }
        else
        {
            MyBoostManager.SetSelectedBoost(_selectedBoost.id, false);
        }

        // Destroys the old level instance before making a new one from the selected prefab, so at
        // most one instance is kept in MenuManager.selectedLevelInstance.
        if (MenuManager.selectedLevelInstance && createPrefab)
        {
            Destroy(MenuManager.selectedLevelInstance);
            MenuManager.selectedLevelInstance = null;
        }

        if (MenuManager.selectedLevelPrefab && createPrefab)
        {
            MenuManager.selectedLevelInstance = (GameObject)Instantiate(MenuManager.selectedLevelPrefab);
        }

        createPrefab = true;

        GoBackToGame();
    }

    /// <summary>
    /// Turns off this screen's controls, shows the dark overlay, and creates the coins popup as a
    /// child of this screen. It returns the popup so callers can attach more closed handlers.
    /// </summary>
    private PurchasePopup OpenCoinsScreen()
    {
        UIUtils.DisableRecursive(transform);
        ShowOverlay();
        BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
        DisableScreen();
        CoinsPopupScreen popupScreen = ((GameObject)Instantiate(coinsPopupPrefab)).GetComponent<CoinsPopupScreen>();
        if (_selectedBoost != null)
        {
          // With a boost selected, the popup is told to offer a direct purchase of that boost.
          popupScreen.EnableDirectBuy(_selectedBoost.id);
        }
        _coinsScreen = popupScreen;
        _coinsScreen.closed += OnPopupClosed;

        // Puts the popup at the screen's origin, then moves it 0.5 units toward negative z
        // relative to the screen.
        UIUtils.AddChildAtOrigin(transform, _coinsScreen.transform);
        _coinsScreen.transform.position += new Vector3(0, 0, -0.5f);
        return _coinsScreen;
    }
    
    /// <summary>
    /// Reverses OpenCoinsScreen: re-enables the screen's controls and removes the overlay.
    /// </summary>
    private void OnPopupClosed()
    {
        UIUtils.EnableRecursive(transform);
        HideOverlay();
    }
    
    /// <summary>
    /// Runs after the coins popup closes. If the player still has no tube and cannot afford one,
    /// nothing happens and the screen stays open.
    /// </summary>
    private void TryToStartLevel()
    {
        if (HasAtLeastOneTube() || TrySelectedBoostPurchase())
        {
            StartLevel();
        }
    }

    /// <summary>
    /// Needs _selectedBoost to be set; both callers check for null first.
    /// </summary>
    private bool HasAtLeastOneTube()
    {
        int amount = _inventory.GetBoostAmount(_selectedBoost.id);
        return amount > 0;
    }

    /// <summary>
    /// Always buys the tier's first pack. The price is SaleCost while the pack is on sale, else
    /// Cost; for example a pack with Cost 100 and SaleCost 60 on sale charges 60. When NewBuyBoost
    /// returns false, no sound plays and nothing is tracked.
    /// </summary>
    private bool TrySelectedBoostPurchase()
    {
        BoostTier boostTier = InventoryManager.Singleton.GetBoostTier(_selectedBoost.idInTier);

        BoostTierPack packChosen = boostTier.Packs[0];
        int cost = packChosen.IsOnSale() ? packChosen.SaleCost : packChosen.Cost;
        bool result = InventoryManager.Singleton.NewBuyBoost(_selectedBoost.id, packChosen.Amount, cost, false);
        if (result)
        {
            PlayPurchaseSound();
            ArcadeAnalyticsTracking.Singleton.TrackTubeAutoPurchaseCompleted(_selectedBoost.id, false, cost, 1);
        }
        return result;
    }

    /// <summary>
    /// Waits SECONDS_BEFORE_RETURNING_TO_INGAME_SCREEN (0.35 s) before leaving the screen.
    /// </summary>
    private IEnumerator WaitAndGoBackToGame()
    {
        yield return new WaitForSeconds(SECONDS_BEFORE_RETURNING_TO_INGAME_SCREEN);
        GoBackToGame();
    }

    /// <summary>
    /// Returns to the in-game editor screen. If no game is in progress yet, it hides the pause
    /// button and starts the game in a callback once that screen is reached.
    /// </summary>
    private void GoBackToGame()
    {
        UIUtils.DisableRecursive(transform);

        if (ArcadeBowlingLevelController.GetInstance().GameIsInProgress)
        {
            _menuController.Goto(MenuManager.Screens.INGAME_EDITOR_SCREEN, null);
        }
        else
        {
            pauseButton.gameObject.SetActiveRecursively(false);
            _menuController.Goto(MenuManager.Screens.INGAME_EDITOR_SCREEN, delegate (PolarBowlerMenuScreen screen)
            {
                ArcadeSinglePath.startGame = true;
                ArcadeBowlingLevelController.GetInstance().StartGame();
            });
        }

        // Only a real boost counts toward the costume-change achievement.
        if (_selectedBoost != null)
        { 
            CheckForSoManyCostumeChangesAchievment(_selectedBoost.iconName);
        }
        if (ArcadeTutorialManager.IsOnTutorialMode)
        {
            // Leaving this screen on the tap-play, snowgun or circus step moves the tutorial to a
            // stop-activate-boost step; phases 4 and 5 get the short variant.
            if (ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.TAP_PLAY_STEP ||
                ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.SNOWGUN_STEP ||
                ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.CIRCUS_STEP)
            {
                ArcadeTutorialManager.Singleton.StopGestureAnimation();
                if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_4 ||
                    ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_5)
                {
                    ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_SHORT_STEP;
                }
                else
                {
                    ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_STEP;
                }
            }
               
        }
    }

    /// <summary>
    /// Gives button i entry i of the list and refreshes its icon and amount. The list therefore
    /// needs at least as many entries as there are buttons, and a null list leaves every button
    /// unchanged.
    /// </summary>
    private void AssignTubeData(List<BoostStoreData> pBoostData)
    {
        int index = 0;
        foreach (var boostButton in boostButtons)
        {
            if (pBoostData != null)
            {
                boostButton.boostData = pBoostData[index];
                boostButton.UpdateIcon();
                boostButton.UpdateBoostAmount();
                index++;
            }
        }
    }
    
    /// <summary>
    /// Outside tutorial, records the boost's iconName as a PlayerPrefs key and counts which of the
    /// ten listed keys exist. The percentage is count * 100 / 10, so 3 keys give 30 and all 10 give
    /// 100.
    /// </summary>
    private void CheckForSoManyCostumeChangesAchievment(string boostName)
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode)
        {
            PlayerPrefs.SetString(boostName, "true");
            int count = 0;
            if (PlayerPrefs.HasKey("circus"))
                count++;
            if (PlayerPrefs.HasKey("cowboy"))
                count++;
            if (PlayerPrefs.HasKey("jet"))
                count++;
            if (PlayerPrefs.HasKey("magnet"))
                count++;
            if (PlayerPrefs.HasKey("snowball"))
                count++;
            if (PlayerPrefs.HasKey("super"))
                count++;
            if (PlayerPrefs.HasKey("tesla"))
                count++;
            if (PlayerPrefs.HasKey("unicorn"))
                count++;
            if (PlayerPrefs.HasKey("vials"))
                count++;
            if (PlayerPrefs.HasKey("wings"))
                count++;
            int percentage = (count * 100) / 10;
            AchievementManager.Instance.RegisterAchievementProgress("Costume_Changes", percentage);
        }
    }

    /// <summary>
    /// Outside tutorial, enables the no-boost button and every boost whose type matches a listed
    /// name. In tutorial, only the boost for phase 3, 4 or 5 is enabled and given gamepad focus;
    /// other phases enable nothing here.
    /// </summary>
    private void SetAvailableBoost()
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode)
        {
            playNoBoost.IsDisable = false;
            EnableBoost("Jet");
            EnableBoost("Tesla");
            EnableBoost("Magnet");
            EnableBoost("Circus");
            EnableBoost("Laser");
            EnableBoost("Snowball");
            EnableBoost("Vials");
            EnableBoost("Cowboy");
            EnableBoost("Wings");
            EnableBoost("Unicorn");
        }
        else
        {
            switch (ArcadeTutorialManager.CurrentPhase)
            {
                case ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_3:
                    EnableBoost("Jet");
                    GamePadFocusBoost("Jet");
                    break;
                case ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_4:
                    EnableBoost("Circus");
                    GamePadFocusBoost("Circus");
                    break;
                case ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_5:
                    EnableBoost("Snowball");
                    GamePadFocusBoost("Snowball");
                    break;
            }
        }
    }

    /// <summary>
    /// Compares the NewBoostItem type string exactly. A name that matches no button changes
    /// nothing.
    /// </summary>
    private void EnableBoost(string boostName)
    {
        foreach (var boost in boostButtons)
        {
            if (boost.GetComponent<NewBoostItem>().type == boostName)
            {
                boost.button.IsDisable = false;
                boost.EnableTextColor();
            }
        }
    }

    /// <summary>
    /// Gives gamepad navigation focus to each button whose type matches; with unique types that is
    /// one button.
    /// </summary>
    private void GamePadFocusBoost(string boostName)
    {
        foreach (var boost in boostButtons)
        {
            if (boost.GetComponent<NewBoostItem>().type == boostName)
            {
                SelectableComponentNavigatorManager.Instance.SetFocus(boost.GetComponent<FPLUIAnimatedButton>());
            }
        }
    }

    /// <summary>
    /// Outside tutorial and outside editor runs, it disables every boost and then re-enables the
    /// ones SetAvailableBoost names. In tutorial it locks the screen, enables the phase's boost,
    /// and may start the level or move the tutorial step according to the phase.
    /// </summary>
    private void ManageTutorialMode()
    {
        if (ArcadeTutorialManager.IsOnTutorialMode)
        {
            if (ArcadeTutorialManager.Singleton.CurrentStep != ArcadeTutorialManager.TUTORIAL_STEPS.TAP_PLAY_STEP)
            {
                // Phase 3 on the select-boost step starts the gesture hint and turns off the coins
                // button.
                if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_3 && ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.SELECT_BOOST_STEP)
                {
                    ArcadeTutorialManager.Singleton.StartGestureAnimation();
                    coinsButton.IsDisable = true;
                }
            }
            // Reloads the inventory's boost info into the buttons before the tutorial locks them.
            List<BoostStoreData> boostDataList = _inventory.BoostsInfo;
            AssignTubeData(boostDataList);
            DisableAllButtonsForTutorial();
            SetAvailableBoost();
            // Phases 1 and 2 skip this screen: renderers are hidden and the level starts at once
            // with no boost. The this != null checks guard against the screen already being
            // destroyed.
            if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_1 || ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_2)
            {
                if (this != null)
                {
                    UIUtils.IterateOver<Renderer>(gameObject.transform, x => x.enabled = false);
                }
                StartLevel();
            }
            else if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_3)
            {
                // Phase 3 on any step other than select-boost, finished or tap-play skips
                // selection: the level starts with no boost and the screen's renderers are hidden.
                if (ArcadeTutorialManager.Singleton.CurrentStep != ArcadeTutorialManager.TUTORIAL_STEPS.SELECT_BOOST_STEP && ArcadeTutorialManager.Singleton.CurrentStep != ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP && ArcadeTutorialManager.Singleton.CurrentStep != ArcadeTutorialManager.TUTORIAL_STEPS.TAP_PLAY_STEP)
                {
                    SetNoBoostSelected(null);
                    StartLevel();
                    if (this != null)
                    {
                        UIUtils.SetRenderers(gameObject, false);
                    }
                }
            }
            else if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_4)
            {
                // Phase 4 moves the tutorial to the circus step and grants one circus tube if the
                // player has none, so pressing play finds a tube instead of buying one.
                ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.CIRCUS_STEP;
                ArcadeTutorialManager.Singleton.StartGestureAnimation();
                if (InventoryManager.Singleton.GetBoostAmount(Character.POWERUPS_TYPE.CIRCUS) == 0)
                {
                    InventoryManager.Singleton.SetBoostAmount(Character.POWERUPS_TYPE.CIRCUS, 1);
                }
            }
            else if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_5)
            {
                // Phase 5 does the same for the snowball gun: snowgun step, gesture hint, and one
                // tube if none is held.
                ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.SNOWGUN_STEP;
                ArcadeTutorialManager.Singleton.StartGestureAnimation();
                if (InventoryManager.Singleton.GetBoostAmount(Character.POWERUPS_TYPE.SNOWBALL_GUN) == 0)
                {
                    InventoryManager.Singleton.SetBoostAmount(Character.POWERUPS_TYPE.SNOWBALL_GUN, 1);
                }
            }
        }
        else if (!LevelPropertiesController.ComeFromEditor)
        {
            DisableAllButtonsForArcade();
            SetAvailableBoost();
        }
    }
    
    /// <summary>
    /// Does nothing outside tutorial. Play stays enabled only on the tap-play, circus and snowgun
    /// steps. The no-boost button is always disabled and unhighlighted. With unlockedBoost null, as
    /// ManageTutorialMode calls it, every boost button is disabled and SetAvailableBoost re-enables
    /// the phase's one.
    /// </summary>
    private void DisableAllButtonsForTutorial(string unlockedBoost = null)
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode)
            return;

        if (ArcadeTutorialManager.Singleton.CurrentStep != ArcadeTutorialManager.TUTORIAL_STEPS.TAP_PLAY_STEP && ArcadeTutorialManager.Singleton.CurrentStep != ArcadeTutorialManager.TUTORIAL_STEPS.CIRCUS_STEP && ArcadeTutorialManager.Singleton.CurrentStep != ArcadeTutorialManager.TUTORIAL_STEPS.SNOWGUN_STEP)
        {
            playButton.IsDisable = true;
        }
        playNoBoost.IsDisable = true;
        playNoBoost.GetComponent<SelectionHighlight>().Unselect();
        // With a name given, only the button whose type equals it stays usable and all others are
        // greyed out.
        if (unlockedBoost != null)
        {
            foreach (var boost in boostButtons)
            {
                if (boost.GetComponent<NewBoostItem>().type != unlockedBoost)
                {
                    boost.button.IsDisable = true;
                    boost.DisabelTextColor();
                }
                else
                {
                    boost.button.IsDisable = false;
                    boost.EnableTextColor();
                }
            }
        }
        else
        {
            foreach (var boost in boostButtons)
            {
                boost.button.IsDisable = true;
                boost.DisabelTextColor();
            }
        }
    }

    /// <summary>
    /// After a boost is picked in phases 3 to 5 on the select, circus or snowgun step, the tutorial
    /// moves to tap-play and restarts the gesture hint. The play button is then enabled and focused
    /// so the player can start the level.
    /// </summary>
    private void stopTutorialTapAnimation()
    {
        if (ArcadeTutorialManager.IsOnTutorialMode)
        {
            if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_3 ||
                ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_4 ||
                ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_5)
            {

                if (ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.SELECT_BOOST_STEP ||
                    ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.CIRCUS_STEP ||
                    ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.SNOWGUN_STEP)
                {
                    ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.TAP_PLAY_STEP;
                    ArcadeTutorialManager.Singleton.StopGestureAnimation();
                    ArcadeTutorialManager.Singleton.StartGestureAnimation();
                    playButton.IsDisable = false;
                    SelectableComponentNavigatorManager.Instance.SetFocus(playButton);
                }
            }
        }
    }
}
