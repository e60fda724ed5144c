/*
 * Runs the arcade main menu: on Start it writes missing audio and tutorial preferences, wires
 * button click handlers, loads achievement data once per process, and may queue the falling
 * daily-crate animation, the rate popup and a jump to the weekly levels screen. Update polls for
 * connected gamepads and scales and highlights the 3D play button to follow the scale of the
 * focused play button. Most buttons play the play button's "outro" animation and then hand a
 * target screen to _menuController. Game Center login state is kept in static fields, so the
 * static authentication callback can still finish a request made from an earlier menu instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuArcade : PolarBowlerMenuScreen, DLCPackageDataHandler
{
    /// <summary>
    /// Start resets the stored CompletedGames counter to 0 whenever it reaches this value, so
    /// without an "AppRated" key the popup comes back every 20 completed games.
    /// </summary>
    public const int GAMES_BEFORE_RATE_POPUP = 20; // The popup will show up when you have 20 completed games

    /// <summary>
    /// Labels of the glow sprite: the black one is shown while the crate waits, and the glow one
    /// after the crate has landed.
    /// </summary>
    private const string GLOW_LABEL = "crate_glow";
    private const string BLACK_LABEL = "crate_black";
    private const string FALLING_CRATE_IDLE = "idle";
    private const string PLAY_FALLING_CRATE = "play";

    public FPLUIAnimatedButton playButton;
    public FPLUIAnimatedButton optionsButton;
    public FPLUIAnimatedButton polarCaveButton;
    public FPLUIAnimatedButton gameCenterButton;
    public FPLUIAnimatedButton dailyCrateButton;
    public BELVONIAAnimatedSprite dailyCrateGlowParent;
    public BELVONIAAnimatedSprite dailyCrateGlowAnimation;
    public BELVONIAAnimatedSprite fallingCrate;
    public FPLUIButton tutorialButton;
    public FPLUIAnimatedButton updateButton;
    public BELVONIAAnimatedSprite mainMenuScreen;
    public BELVONIAAnimatedSprite playButton3D;

    public GameObject gameCirclePopupPrefab;

    private static bool appStartSent;

    /// <summary>
    /// Normal and gamepad-selected scales of the 3D play button; Update switches between them.
    /// </summary>
    private Vector3 button3dNormalSize = new Vector3(2.889733f, 2.889733f, 2.889733f);
    private Vector3 button3dSelectedSize = new Vector3(3.3f, 3.3f, 3.3f);

    public MainMenuArcade()
    {
    }

    /// <summary>
    /// Static, so the weekly levels screen is opened from a notification only once per process,
    /// even if the menu is started again.
    /// </summary>
    public static bool _weeklyLevelsLoadedFromNotification = false;

	public static bool _loadFromMail = true;

    /// <summary>
    /// Static because the static AuthenticationComplete callback reads it to decide whether the
    /// achievements UI was requested.
    /// </summary>
    private static bool _waitingForAchievementsUI = false;
    /// <summary>
    /// Cleared after the first Start, so achievement data loads and syncs only once per process.
    /// </summary>
    public static bool _firstSession = true;
    private bool _highlighted = false;
    /// <summary>
    /// Set by HandleTutorial; while true, the play button starts the tutorial instead of level
    /// select.
    /// </summary>
    public static bool _gotoTutorial = true;
    private ActivityIndicatorScreenController _activityIndicator;
    private bool _introEnded = false;

    public override void Start()
    {
        // Order matters: the button handlers are wired before the tutorial flag is read, and the
        // play button gets focus after the coroutines have started.
        SetDedfaultAudioVolume();
        CreateButtons();
		_activityIndicator = new ActivityIndicatorScreenController(gameObject, true, true);
        if (_firstSession)
        {
            AchievementManager.Instance.LoadAllAchievements();
            AchievementManager.Instance.LoadPlayerData();
            AchievementManager.Instance.SynchronizePlayerData();

            _firstSession = false;
        }

        // Setting the prefence to play for the first time
        HandleTutorial();

        //Start daily crate falling animation only if player hasn't got one today
        if (DailyCrateState.ShouldGiveDailyCrateToPlayer && dailyCrateGlowParent)
        {
            // The coroutine waits for the intro to end before playing, so it can be started right
            // away.
            StartCoroutine(PlayFallingCrate());
        }
        playButton3D.GotoAndPlay("intro");

        RateMessageShouldBeDisplayed();

        if (LaunchNotificationHelper.IsWeeklyNotificationAvailable() && !_weeklyLevelsLoadedFromNotification)
        {
            _weeklyLevelsLoadedFromNotification = true;
            StartCoroutine(GoToWeeklyLevels());
        }

        SelectableComponentNavigatorManager.Instance.SetFocus(playButton);

        // On the first Start in a process, the crate-unclaimed check runs as the callback of the
        // APP_START event; on later Starts it runs at once.
        if (!appStartSent)
        {
            appStartSent = true;
            InGameMessageManager.Instance.NotifyEvent(InGameEvents.APP_START, SendCrateUnclaimedEvent);
        }
        else
        {
            SendCrateUnclaimedEvent();
        }
    }

    /// <summary>
    /// Sends DAILY_CRATE_UNCLAIMED only when the stored claim time is two or more whole days old:
    /// claimed 50 hours ago gives Days = 2 and the event is sent, while 47 hours gives Days = 1 and
    /// nothing is sent. With no stored claim, nothing is sent.
    /// </summary>
    private void SendCrateUnclaimedEvent()
    {
        if (PlayerPrefs.HasKey("LAST_DAILY_CRATE_CLAIMED"))
        {
            var lastClaimedDate = DateTime.Parse(PlayerPrefs.GetString("LAST_DAILY_CRATE_CLAIMED"));
            var diff = DateTime.Now - lastClaimedDate;
            if (diff.Days >= 2)
            {
                InGameMessageManager.Instance.NotifyEvent(InGameEvents.DAILY_CRATE_UNCLAIMED, null);
            }
        }
    }

    private IEnumerator PlayFallingCrate()
    {
        fallingCrate.GotoAndPlay("wait");
        dailyCrateGlowParent.GotoAndPlay(BLACK_LABEL);

        // Checks IntroSceneEnded once per frame, so the fall only starts after the intro
        // animation.
        while (!IntroSceneEnded())
        {
            yield return null;
        }

        // Waits for the fall animation to finish before switching to idle and turning on the glow.
        yield return fallingCrate.PlayAndWaitForEnd(PLAY_FALLING_CRATE);

        //Put crate on idle
        fallingCrate.GotoAndPlay(FALLING_CRATE_IDLE);

        //Tint crate glow and play again
        dailyCrateGlowParent.GotoAndPlay(GLOW_LABEL);
        dailyCrateGlowAnimation.GotoAndPlay(PLAY_FALLING_CRATE);
        yield return null;
    }

    private IEnumerator GoToWeeklyLevels()
    {
        //clumsiest solution!!!!!
        yield return null;
        // The Goto runs only after two yields, so it happens two frames after Start rather than
        // during it.
        yield return null;
        _menuController.Goto(MenuManager.Screens.WEEKLY_LEVELS_SCREEN);
    }

    private void Update()
    {
        // All highlight work happens only while a gamepad is connected; with touch or mouse input
        // the 3D button keeps its current scale.
        if (GamepadController.Instance != null && GamepadController.Instance.AreControllersConnected())
        {
            // The play button's own scale is used as the focus signal: above 1 highlights the 3D
            // button, below 1 removes the highlight, and exactly 1 changes nothing. _highlighted
            // stops the same switch from repeating every frame.
            if (!_highlighted && playButton.gameObject.transform.localScale.x > 1 && AnimatedSprite.GetCurrentLabel() == "intro_ended")
            {
                playButton3D.transform.localScale = button3dSelectedSize;
                playButton3D.HighlightSprite();
                _highlighted = true;
            }
            else if (_highlighted && playButton.gameObject.transform.localScale.x < 1)
            {
                playButton3D.transform.localScale = button3dNormalSize;
                playButton3D.UnHighlightSprite();
                _highlighted = false;
            }

            // Gives focus to the play button again once, on the first frame the intro-ended label
            // is seen.
            if (!_introEnded && AnimatedSprite.GetCurrentLabel() == "intro_ended")
            {
                SelectableComponentNavigatorManager.Instance.SetFocus(playButton);
                _introEnded = true;
            }
        }
    }

    /// <summary>
    /// Checks the preferences to see if the Rate Message should or not be displayed
    /// </summary>
    public void RateMessageShouldBeDisplayed()
    {
        bool hasMaxGames = PlayerPrefs.GetInt("CompletedGames", 0) >= GAMES_BEFORE_RATE_POPUP;
        if (hasMaxGames && !PlayerPrefs.HasKey("AppRated"))
        {
            // The counter is reset before the popup is created, so the popup does not show again
            // on the next Start.
            PlayerPrefs.SetInt("CompletedGames", 0);
            GameObject gObj = Resources.Load("prefabs/message_system/pb_rate_popup_animation") as GameObject;
            Instantiate(gObj);
        }
    }

    /// <summary>
    /// Sets dedfault audio volume if isn't setted yet.
    /// </summary>
    private void SetDedfaultAudioVolume()
    {
        // Verify if the background music volume is set in the player preferences, if not, set a default value
        if (!PlayerPrefs.HasKey("MusicVolume"))
        {
            // Each key is written only when it is missing, so volumes the player has set are kept;
            // the sound manager and the stored preference get the same default.
            BELVONIASoundManager.Instance.MusicVolume = DEFAULT_MUSIC_VOL;
            PlayerPrefs.SetFloat("MusicVolume", DEFAULT_MUSIC_VOL);
        }

        if (!PlayerPrefs.HasKey("GlobalVolume"))
        {
            BELVONIASoundManager.Instance.GeneralVolume = 0.5f;
            PlayerPrefs.SetFloat("GlobalVolume", 0.5f);
        }
    }

    /// <summary>
    /// Handles the tutorial.
    /// </summary>
    private void HandleTutorial()
    {
        // A missing key counts as a first launch: tutorial mode is turned on and stored as "true".
        // Any stored value other than exactly "true" turns it off.
        if (!PlayerPrefs.HasKey(PlayerPrefsKeys.TUTORIAL_MODE))
        {
            _gotoTutorial = true;
            PlayerPrefs.SetString(PlayerPrefsKeys.TUTORIAL_MODE, "true");
        }
        else
        {
            if (PlayerPrefs.GetString(PlayerPrefsKeys.TUTORIAL_MODE) == "true")
            {
                _gotoTutorial = true;
            }
            else
            {
                _gotoTutorial = false;
            }
        }
    }

	private void CreateButtons()
	{
		playButton.OnClick += LoadEpisodesScreen;
		polarCaveButton.OnClick += LoadPolarCaveScreen;
		optionsButton.OnClick += LoadOptionsScreen;
		gameCenterButton.OnClick += LoadGamecenter;
        tutorialButton.OnClick += LoadTutorial;
        // The daily crate button may be unassigned, so its handler is only added when the button
        // exists.
        if (dailyCrateButton)
        {
            dailyCrateButton.OnClick += OpenDailyCrate;
        }
        // Only the presence of the key is checked, not its value; without it the update button
        // shows "off" and its component is disabled.
        if (PlayerPrefs.HasKey("GAME_UPDATE_AVAILABLE"))
        {
            updateButton.GetComponent<BELVONIAAnimatedSprite>().GotoAndStop("on");
            updateButton.OnClick += GotoApplicationDownload;
        }
        else
        {
            updateButton.GetComponent<BELVONIAAnimatedSprite>().GotoAndStop("off");
            updateButton.enabled = false;
        }
	}

    private void GotoApplicationDownload(FPLUIAnimatedButton pSender)
    {
        // The preference key is the enum member's name turned into a string.
        string versionUrl = PlayerPrefs.GetString(""+DebugPanel.PREF_KEY.APP_VERSION_URL_SAVE_KEY);
        Application.OpenURL(versionUrl);
    }

    private void OpenDailyCrate(FPLUIAnimatedButton sender)
    {
        playButton3D.GotoAndPlay("outro");
        BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");

        // Navigation goes through DailyCrateState, which receives the menu controller.
        DailyCrateState.GoToDailyCrateScreen(_menuController);
    }

    private void LoadTutorial(FPLUIButton sender)
    {
        LoadTutorialMode();
    }

    private void LoadGamecenter(FPLUIAnimatedButton sender)
    {
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_button_trophy");

        // On the Amazon target platform the menu is disabled while a popup created from
        // gameCirclePopupPrefab is shown, and its Closed event enables the menu again. Other
        // platforms go through CheckGameCenterLogin.
        if (BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.Amazon)
        {
            UIUtils.DisableRecursiveNoColor(this.transform);

            var popupGo = (GameObject)Instantiate(gameCirclePopupPrefab);
            var popup = popupGo.GetComponent<GameCirclePopup>();
            popup.transform.parent = this.transform;

            popup.Closed += () =>
            {
                UIUtils.EnableRecursiveNoColor(this.transform);
            }; 
        }
        else
        {
            CheckGameCenterLogin();
        }
    }

    private void CheckGameCenterLogin()
    {
        // After three cancelled logins, no new authentication is tried; only an alert is shown. A
        // successful login in AuthenticationComplete resets the count.
        if (GameCenterLoader.GameCenterTimesCancelled >= 3)
        {
            AlertPopup alert = new AlertPopup(BELVONIALocalizer.LocalizeText("Txt_159"), BELVONIALocalizer.LocalizeText("Txt_160"));
            alert.Show();
            return;
        }

        GameCenterWrapper wrapper = GameCenterWrapperFactory.GetInstanceForCurrentDevice();
        if (!wrapper.IsPlayerAuthenticated())
        {
            if (LogManager.AllowsLog())
            {
                Debug.Log("Player is not authenticated: Starting authentication process from Main Menu");
            }
            // The flag is set before authentication starts, so the callback knows to open the
            // achievements UI on success.
            _waitingForAchievementsUI = true;
            wrapper.AuthenticatePlayer(AuthenticationComplete);
        }
        else
        {
            if (LogManager.AllowsLog())
            {
                Debug.Log("Player is already authenticated, showing achievements...");
            }
            wrapper.ShowAchievementsUI();
            _waitingForAchievementsUI = false;
        }
    }

    /// <summary>
    /// Any result other than Success shows an alert, but only Cancel adds to the cancel count:
    /// three Cancel results block the next tap at the check in CheckGameCenterLogin.
    /// </summary>
    private static void AuthenticationComplete(GameCenterResultCode resultCode)
    {
        if (LogManager.AllowsLog())
        {
            Debug.Log("Authentication!!!!!!! result: " + resultCode);
        }
        if (resultCode == GameCenterResultCode.Success)
        {
            GameCenterLoader.GameCenterTimesCancelled = 0;

            // Show Achievements UI
            if (_waitingForAchievementsUI)
            {
                GameCenterWrapper wrapper = GameCenterWrapperFactory.GetInstanceForCurrentDevice();
                wrapper.ShowAchievementsUI();
                _waitingForAchievementsUI = false;
            }
        }
        else
        {
            if (resultCode == GameCenterResultCode.Cancel)
            {
                GameCenterLoader.GameCenterTimesCancelled++;
                if (LogManager.AllowsLog())
                {
                    Debug.Log("The user canceled Game Center!");
                }
            }

            AlertPopup alert = new AlertPopup(BELVONIALocalizer.LocalizeText("Txt_157"), BELVONIALocalizer.LocalizeText("Txt_161"));
            alert.Show();
            if (LogManager.AllowsLog())
            {
                Debug.Log("Achievements can't be shown, player is not authenticated");
            }
        }
    } 

    private void LoadOptionsScreen(FPLUIAnimatedButton sender)
    {
        playButton3D.GotoAndPlay("outro");
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_button_settings");
        _menuController.Goto(MenuManager.Screens.ARCADE_OPTIONS_SCREEN);
    }

    private void LoadEpisodesScreen(FPLUIAnimatedButton sender)
    {
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_play_button");
        
        playButton3D.GotoAndPlay("outro");

        // For normal play with package data not yet ready, empty package data is loaded before
        // going on.
        if (!_gotoTutorial && !DownloadablePackagesManager.Instance.DataReady)
        {
            DownloadablePackagesManager.Instance.LoadEmptyData();
        }

        if (!_gotoTutorial) //not ttutorial but normal gameplay
        {
            // Level select opens only through the PLAY_BUTTON event's callback, not straight from
            // the click.
            InGameMessageManager.Instance.NotifyEvent(InGameEvents.PLAY_BUTTON, ContinueToLevelSelect);
        }
        else
        {
            LoadTutorialMode();
        }
    }

    private void ContinueToLevelSelect()
    {
        // The static load type is set before the Goto, so it is already in place when the loading
        // screen is reached.
        PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.LEVEL_SELECT_LOAD;
        _menuController.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN);
    }

    private void LoadTutorialMode()
    {
        ArcadeTutorialManager.EnterFirstTutorialLevel();
    }

    /// <summary>
    /// Callback of DLCPackageDataHandler: the package list is not used; it stops the activity
    /// indicator and opens package selection.
    /// </summary>
    public void PackageDownloadFinished(List<PackageData> data)
    {
        _activityIndicator.StopActivityIndicator(true);
        _menuController.Goto(MenuManager.Screens.NEW_PACKAGE_SELECT_SCREEN);
    }

    private void LoadPolarCaveScreen(FPLUIAnimatedButton sender)
    {
        playButton3D.GotoAndPlay("outro");
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_cart_button");
        _menuController.Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_BASIC);
    }
}
