/*
 * Drives the top-level menu flow. Goto pushes the screen being left onto a history stack and may
 * send the request to a message-loading screen first. It then starts the current screen's outro
 * and enters the target either at once or, while the outro still plays, later from Update. Update
 * also waits for each new screen's intro to end before calling EnterIdleMode, and it calls Goto
 * again whenever the static saveScreen differs from the current id. Screens are made from prefabs
 * cached per path, or in hide mode are reused from screens parked off to the side.
 * MessageSystemLoadingScreen starts loading in EnterIdleMode and, when done, hands control back
 * through GoToScreenWaitingForMessageDownload or the daily crate screen.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;


/// <summary>
/// This is the main menu manager. It controls the navigation through all the top level Menu screens.
/// <para>
/// Screens can be changed by calling the Goto() method.
/// </para>
/// <para>
/// Menu screens are PolarBowlerMenuScreens instantiated from prefabs. When hide mode is active, a screen that is left
/// is moved out of view instead of exited, and it is reused when it is shown again.
/// </para>
/// </summary>
public class MenuManager : MonoBehaviour
{
    private const string MAIN_MENU_SCREEN = "pb_main_menu_animation";
    private const string PAUSE_SCREEN = "pb_menu_pausemenu_animation";

    /// <summary>
    /// EnterScene invokes this once with the entered screen and then clears it. Every Goto
    /// overwrites it, including the Goto calls made from Update, which pass no callback.
    /// </summary>
    public Action<PolarBowlerMenuScreen> screenChangedCallback;

    public static ScreenDefinitions Screens = new ScreenDefinitions();
    public static bool comeFromEditor = false;
    
    public static GameObject selectedLevelPrefab = null;
	public static GameObject selectedLevelInstance = null;
	public enum Ingames
	{
		ARCADE,
		NORMAL
	};
	
	public static Ingames currentIngame = Ingames.ARCADE;

    /// <summary>
    /// Holds the target of the latest Goto. Update compares it with _currentScreenId, so assigning
    /// it from outside starts a transition on the next frame. While a message download diverts a
    /// request, it still holds the requested target and not the loading screen.
    /// </summary>
    public static Screens saveScreen = Screens.MESSAGE_SYSTEM_LOADING;
    /// <summary>
    /// Goto sets this to the screen being left, except when leaving ARCADE_LOADING_SCREEN. It
    /// therefore keeps the screen that came before the loading screen.
    /// </summary>
    public static Screens PreviousScreenId { get; private set; }

    private static Screens _screenBeingDisplayed = Screens.NO_SCREEN;
    private static Screens _sceneIdWaitingForOutroSceneToFinish;

    /// <summary>
    /// These start as MAIN_MENU and true, so the loading screen entered from Awake hands over to
    /// MAIN_MENU through GoToScreenWaitingForMessageDownload.
    /// </summary>
    private static Screens _screenWaitingForMessagesDownload = Screens.MAIN_MENU;
    private static bool _screenIsWaitingForMessagesDownload = true;
    /// <summary>
    /// _currentScreenId is the requested target and can differ from the entered screen when a
    /// download diverts it. _lastScreen is what PushLastScreen pushes. _trueLastScreen is the last
    /// entered screen and keys its hidden-screen entry when it is left.
    /// </summary>
    private Screens _currentScreenId;
    private Screens _lastScreen;
    private Screens _trueLastScreen;
	
    private PolarBowlerMenuScreen _currentScreen;

    private bool _gamePaused = false;
    private bool _isGoingBack = false;
    /// <summary>
    /// Goto sets the outro flag when the old screen's outro has not ended, and Update polls it.
    /// EnterScene sets the intro flag, and Update clears it when the intro ends.
    /// </summary>
    private bool _waitingForOutroSceneToFinish = false;
    private bool _waitingForIntroSceneToFinish;
    /// <summary>
    /// Renderer states captured by DisableScreen and read back by EnableScreen.
    /// </summary>
    private bool[] _renderersState;

    /// <summary>
    /// Static, so hide mode is shared by every manager instance.
    /// </summary>
    private static bool _hideModeActive = false;

    /// <summary>
    /// Loaded prefabs keyed by screenPath, so Resources.Load runs at most once per path.
    /// </summary>
    private Dictionary<string, GameObject> _prefabsInstances = new Dictionary<string, GameObject> ();
    /// <summary>
    /// Parked screens keyed by screenPath, each with the position to restore on reuse.
    /// </summary>
    private Dictionary<string, HiddenScreen> _hiddenScreens = new Dictionary<string, HiddenScreen> ();
    
    /*****************************************************************************************/
    private Stack<Screens> _screensStack = new Stack<Screens> ();
    
    /*****************************************************************************************/
    public bool GamePaused
    {
        get
        {
            return _gamePaused;
        }
        set
        {
            _gamePaused = value;
        }
    }
    
    /*****************************************************************************************/
    public Stack<Screens> ScreensStack
    {
        get
        {
            return _screensStack;
        }
    }

    /*****************************************************************************************/
    public bool IsGoingBack
    {
        get
        {
            return _isGoingBack;
        }
        set
        {
            _isGoingBack = value;
        }
    }

    public static void SetVisible(GameObject pObject, bool pVisible)
    {
        // Unity's bool conversion makes a null or destroyed object a no-op.
        // GetComponentsInChildren also returns the object's own renderer.
        if (pObject)
        {
            Renderer[] renderers = pObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer rend in renderers)
            {
                rend.enabled = pVisible;
            }
        }
    }
    
    /*****************************************************************************************/
    
    public static Screens ScreenBeingDisplayed
    {
        get
        {
            return _screenBeingDisplayed;
        }
    }

    public static bool ScreenIsWaitingForMessageDownload
    {
        get
        {
            return _screenIsWaitingForMessagesDownload;
        }
    }

    public static Screens ScreenWaitingForMessageDownload
    {
        get
        {
            return _screenWaitingForMessagesDownload;
        }
    }
    
    /// <summary>
    /// Sets the current screen in relation to the screen id being passed.
    /// </summary>
    /// <param name="pScreenId">The screen id that defines the current screen.</param>
    private void SetCurrentScreen(Screens pScreenId)
    {
        // The static id is set before the lookup, so ScreenBeingDisplayed already reports the new
        // screen while it is created or unhidden.
        _screenBeingDisplayed = pScreenId;
        _currentScreen = GetScreenWithId(pScreenId);
    }
    
    /// <summary>
    /// Method called on component initiation.
    /// Sets a screen to be displayed when the activity gains control
    /// Sets the flag to don`t destroy the game object on load
    /// </summary>
    private void Awake()
    {
        LoadPrefs();
        // saveScreen starts as MESSAGE_SYSTEM_LOADING, so the first screen entered is the message
        // loading screen.
        Goto(saveScreen);
        // Keeps the manager, its stack and its caches alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Each steering or control setting is applied only when its key exists; otherwise the static
    /// default stays.
    /// </summary>
    private void LoadPrefs()
    {
        if(PlayerPrefs.HasKey(PlayerPrefsKeys.SLIDE_STEER_POWER_KEY))
        {
            Slider.SLIDE_STEER_POWER = PlayerPrefs.GetFloat(PlayerPrefsKeys.SLIDE_STEER_POWER_KEY);
        }
        if(PlayerPrefs.HasKey(PlayerPrefsKeys.TAP_STEER_POWER_KEY))
        {
            TapControl.TAP_STEER_POWER = PlayerPrefs.GetFloat(PlayerPrefsKeys.TAP_STEER_POWER_KEY);
        }
        if (PlayerPrefs.HasKey(PlayerPrefsKeys.TILT_STEER_POWER_KEY))
        {
            TiltControl.TILT_STEER_POWER = PlayerPrefs.GetFloat(PlayerPrefsKeys.TILT_STEER_POWER_KEY);
        }
        if (PlayerPrefs.HasKey(PlayerPrefsKeys.SELECTED_CONTROL_KEY))
        {
            HudControlsScreen.selectedControl = (HudControlsScreen.ControlsScheme)PlayerPrefs.GetInt(PlayerPrefsKeys.SELECTED_CONTROL_KEY);
        }
    }

    private void Update()
    {
        // No transition starts while a level is loading.
        if (Application.isLoadingLevel)
        {
            return;
        }

        // Goto sets both values to the same screen, so this branch fires only when saveScreen was
        // changed elsewhere.
        if (_currentScreenId != saveScreen)
        {
            Goto(saveScreen);
        }
        else if (_currentScreen != null)
        {
            // This is the deferred half of Goto: once the outro ends, the old screen is parked or
            // exited and the pending target is entered.
            if (_waitingForOutroSceneToFinish && _currentScreen.OutroSceneEnded())
            {
                _waitingForOutroSceneToFinish = false;

                if (_hideModeActive)
                {
                    HideScene(_currentScreen, _trueLastScreen);
                }
                else
                {
                    _currentScreen.Exit();
                }
                EnterScene(_sceneIdWaitingForOutroSceneToFinish);
            }
            else if (_waitingForIntroSceneToFinish && _currentScreen.IntroSceneEnded())
            {
                _waitingForIntroSceneToFinish = false;
                _currentScreen.EnterIdleMode();
            }
        }
        else
        {
            /* If _currentScreen gets null by some reason, return to the latest screen on screensStack.
             * If there are screens enough on stack, this will return to correct screens in the stream. */
            _isGoingBack = true;
            // Setting _isGoingBack above stops PushLastScreen from pushing again during this
            // re-entry.
            Goto(saveScreen);
        }

    }

    public void DisableScreen()
    {
        if(_currentScreen != null)
        {
            // Keeps each renderer's state so EnableScreen restores them as they were, rather than
            // turning them all on.
            _renderersState = UIUtils.SetRenderers(_currentScreen.gameObject, false);
        }
    }

    public void EnableScreen()
    {
        if(_currentScreen != null)
        {
            // Expects an earlier DisableScreen on this same screen, because the stored states come
            // from that call.
            UIUtils.RestoreRenderers(_currentScreen.gameObject, _renderersState);
        }
    }

    public void SwitchToHideMode() 
    {
        _hideModeActive = true;
    }

    public void SwitchToNormalMode()
    {
        _hideModeActive = false;

        // Every parked screen except the displayed one is destroyed. The displayed one survives
        // but is no longer tracked once the dictionary is cleared.
        foreach (KeyValuePair<string, HiddenScreen> pair in _hiddenScreens)
        {
            if (pair.Value.ScreenObject != _currentScreen)
            {
                Destroy(pair.Value.ScreenObject.gameObject);
            }
        }
        _hiddenScreens.Clear();
    }

    /// <summary>
    /// Enters a scene.
    /// </summary>
    /// <param name="screenId">The screen id that define the scene.</param>
    private void EnterScene(Screens screenId)
    {
        SetCurrentScreen(screenId);

        // The top of the history stack becomes the screen's PreviousScreen. With an empty stack it
        // is left unset.
        if (_screensStack != null && _screensStack.Count > 0)
            _currentScreen.PreviousScreen = _screensStack.Peek ();

        _currentScreen.Enter();
        
        _waitingForIntroSceneToFinish = true;
        
        if (screenChangedCallback != null)
        {
            screenChangedCallback(_currentScreen);
            screenChangedCallback = null;
        }
        
        // Runs before _trueLastScreen is updated, so HandleMusicChanges still sees the screen
        // entered before this one.
        HandleMusicChanges(screenId);
        
        _trueLastScreen = screenId;
    }
    
    /// <summary>
    /// Gets the current screen on MenuManager with the given screen id.
    /// </summary>
    /// <param name="screenId">The screen id of the screen to be returned.</param>
    /// <returns>The PolarBowlerMenuScreen component with the id given.</returns>
    private PolarBowlerMenuScreen GetScreenWithId(Screens screenId)
    {
        PolarBowlerMenuScreen pbScreen = null;
        
        // In hide mode, a parked screen is moved back to its saved position and re-enabled,
        // undoing HideScene and the DisableRecursiveNoColor call in Goto. Its entry stays in the
        // dictionary until a later HideScene overwrites it.
        if (_hideModeActive && _hiddenScreens.ContainsKey(screenId.screenPath))
        {
            pbScreen = _hiddenScreens[screenId.screenPath].ScreenObject;
            pbScreen.transform.position = _hiddenScreens[screenId.screenPath].OriginalPosition;
            UIUtils.EnableRecursiveNoColor(pbScreen.transform);
        }

        // Screens that are not parked, or any screen outside hide mode, get a new instance.
        if (pbScreen == null)
        {
            pbScreen = InstantiateFromPrefabs(screenId);
        }
        
        return pbScreen;
    }
    
    private PolarBowlerMenuScreen InstantiateFromPrefabs(Screens screenId)
    {
        GameObject pbPrefab;
        
        // A path whose load returned null is cached as null too, so the warning can repeat but the
        // load is not retried.
        if (_prefabsInstances.ContainsKey(screenId.screenPath))
        {
            pbPrefab = _prefabsInstances[screenId.screenPath];
        }
        else
        {
            pbPrefab = Resources.Load("prefabs/ui/screens/" + screenId.screenPath) as GameObject;
            _prefabsInstances.Add(screenId.screenPath, pbPrefab);    
        }
        
        if (pbPrefab == null && LogManager.AllowsLog())
        {
            Debug.LogWarning("Error: prefab 'prefabs/ui/screens/" + screenId.screenPath + "' not found.");
        }
        
        PolarBowlerMenuScreen newPBScreen = ((GameObject)GameObject.Instantiate(pbPrefab)).GetComponent<PolarBowlerMenuScreen>();
        // MenuController lets the screen call back into this manager, for example GoBack from the
        // options screen.
        newPBScreen.MenuController = this;
        
        return newPBScreen;
    }


    
    private void HandleMusicChanges(Screens screenId)
    {
        // CHOOSE_BOOST_ARCADE_SCREEN counts only while the arcade tutorial is active.
        bool fromTutorial = screenId == Screens.CHOOSE_BOOST_ARCADE_SCREEN && ArcadeTutorialManager.IsOnTutorialMode;
        
        // The main menu, level select, daily crate and weekly screens all play menu music.
        if(screenId == Screens.MAIN_MENU || screenId == Screens.LEVEL_SELECT || screenId == Screens.DAILY_CRATE_EXPLAIN_SCREEN
 	 		|| screenId == Screens.DAILY_CRATE_SCREEN || screenId == Screens.WEEKLY_LEVELS_SCREEN)
        {
            AudioAssetsManager.Instance.PlayMainMenuMusic();
        }else if((fromTutorial || screenId == Screens.FLY_OVER_SCREEN) )
        {
            // Ingame music starts only when these all hold: not coming from the editor,
            // ARCADE_LOADING_SCREEN on top of the history, and the previously entered screen
            // neither POLAR_CAVE_SCREEN_COINS nor EDITOR_PAUSE_SCREEN. Peek throws
            // InvalidOperationException on an empty stack.
            if (!LevelPropertiesController.ComeFromEditor && _screensStack.Peek() == Screens.ARCADE_LOADING_SCREEN
             && _trueLastScreen != Screens.POLAR_CAVE_SCREEN_COINS
             && _trueLastScreen != Screens.EDITOR_PAUSE_SCREEN)
            {
                SetMusic();
            }
        }
    }

    /*****************************************************************************************/
    void SetMusic()
    {
        AudioAssetsManager.Instance.PlayIngameMusic();
    }
    
    /*****************************************************************************************/
    public bool IsSpecialTransition(Screens fromScreen, Screens toScreen)
    {
        
        bool special = false;
        // The only pair treated as special.
        if (fromScreen == Screens.MAIN_MENU && toScreen == Screens.NEW_PACKAGE_SELECT_SCREEN) 
        {
            special = true;
        }
        
        return special;
    }

    /*****************************************************************************************/
    public void PushScreen (Screens pScreen)
    {
        _screensStack.Push (pScreen);
    }

    /*****************************************************************************************/
    private void HandleSpecialTransition(ref Screens pGotoScreen)
    {
        // When IsSpecialTransition accepts the pair, _lastScreen is pushed and the request is
        // redirected to UI_MESSAGES_SCREEN through the ref parameter.
        bool special = IsSpecialTransition(_lastScreen, pGotoScreen);
        if (special)
        {
            PushLastScreen();
            _lastScreen = Screens.UI_MESSAGES_SCREEN;
            pGotoScreen = Screens.UI_MESSAGES_SCREEN;
        }
    }
    
    /* Receives a Screens structure with the target screen's properties. */
	/// <summary>
	/// Transition between menu screens.
	/// </summary>
    /// <param name="pGotoScreen">Screen to transition to.</param>	
    /// <param name="pCallback">Callback for when new screen has been created from prefabs.</param>	
    public void Goto(Screens pGotoScreen, Action<PolarBowlerMenuScreen> pCallback = null)
    {
        screenChangedCallback = pCallback;
        
        // The push happens first, while _lastScreen still holds the previous target, and then the
        // new target is recorded for the next push. Example: Goto(EPISODES) after MAIN_MENU pushes
        // MAIN_MENU, and a later GoBack pops it.
        PushLastScreen();
        _lastScreen = pGotoScreen;
        
        HandleSpecialTransition(ref pGotoScreen);

         
        if (_currentScreenId != Screens.ARCADE_LOADING_SCREEN)
        {
            MenuManager.PreviousScreenId = _currentScreenId;
        }

        Screens oldScreenId = _currentScreenId;

        // Both values take the requested target before any download detour, which keeps Update
        // from calling Goto again.
        saveScreen = pGotoScreen;
        _currentScreenId = saveScreen;
        
        // For an interruptable pair with messages due, the target is stored and the loading screen
        // is entered instead. Example: MAIN_MENU to EPISODES with ShouldDownloadMessages true
        // enters MESSAGE_SYSTEM_LOADING and stores EPISODES for later.
        if (IsInterruptableScreenTransition(oldScreenId, pGotoScreen) && MessageSystem.Instance.ShouldDownloadMessages)
        {
            _screenIsWaitingForMessagesDownload = true;
            _screenWaitingForMessagesDownload = pGotoScreen;
            pGotoScreen = Screens.MESSAGE_SYSTEM_LOADING;
        }
        
        
        /* If a screen is onscreen, start OUTRO animation. If not, introduce next screen. */
        if (_currentScreen != null)
        {
            
            /* TEMP HACK */
            if (!_currentScreen.name.Equals(MAIN_MENU_SCREEN) || ( _currentScreen.name.Equals(PAUSE_SCREEN) && pGotoScreen != Screens.OPTIONS))
            {
                // Input on the old screen is turned off while its outro plays.
                UIUtils.DisableRecursiveNoColor(_currentScreen.transform);
                _currentScreen.PlayOutroScene();
            }
            
            /* If a screen has finished playing its OUTRO animation, destroy screen and introduce next screen. */
            if (_currentScreen.OutroSceneEnded())
            {
                if (_hideModeActive)
                {
                    // Keyed by _trueLastScreen, which is the screen being left, as in the deferred
                    // path in Update.
                    HideScene(_currentScreen, _trueLastScreen);
                }
                else
                {
                    _currentScreen.Exit();
                }
                
                EnterScene(pGotoScreen);
            }
            else
            {
                // Update finishes the transition once OutroSceneEnded returns true.
                _waitingForOutroSceneToFinish = true;
                _sceneIdWaitingForOutroSceneToFinish = pGotoScreen;
            }
        }
        else
        {
            // With no screen shown yet, as on the first Goto from Awake, the target is entered at
            // once.
            EnterScene(pGotoScreen);
        }
    }

    private void HideScene(PolarBowlerMenuScreen pbScreen, Screens screenId) 
    {
        HiddenScreen hiddenScreen;
        hiddenScreen = new HiddenScreen();
        hiddenScreen.ScreenObject = pbScreen;
        // The position is saved before the move, so GetScreenWithId can put the screen back.
        hiddenScreen.OriginalPosition = pbScreen.transform.position;
        _hiddenScreens[screenId.screenPath] = hiddenScreen;
        // Parked at x 1000, y 1000, with z taken from the dictionary size. Example: with three
        // entries stored, z is 9.
        hiddenScreen.ScreenObject.transform.position = new Vector3(1000, 1000, (_hiddenScreens.Count * 3));
    }

    public void GoToScreenWaitingForMessageDownload()
    {
        // One-shot flag: the first call clears it and navigates, and later calls only log.
        if(_screenIsWaitingForMessagesDownload)
        {
            _screenIsWaitingForMessagesDownload = false;
            Goto(_screenWaitingForMessagesDownload);
        }else if(LogManager.AllowsLog())
        {
            Debug.LogError("No screen is waiting for message download...Ignoring...");
        }
    }
    

    public Screens PeekWithoutLoading()
    {
        // Loading entries above the top real screen are popped, the next entry is read, and then
        // they are pushed back in their original order. Example: the stack LOADING, LOADING,
        // LEVEL_SELECT returns LEVEL_SELECT and is left unchanged. An empty stack gives NO_SCREEN.
        Stack<Screens> tempStack = new Stack<Screens>();
        while (_screensStack.Count > 0 && _screensStack.Peek() == Screens.ARCADE_LOADING_SCREEN)
        {
            tempStack.Push(_screensStack.Pop());
        }
        Screens returnScreen = _screensStack.Count > 0 ? _screensStack.Peek() : Screens.NO_SCREEN;
        while (tempStack.Count > 0)
        {
            _screensStack.Push(tempStack.Pop());
        }

        return returnScreen;
    }

    /*****************************************************************************************/
    public void GoBack()
    {
        _isGoingBack = true;
        // _isGoingBack makes Goto skip pushing the screen being left. Pop throws
        // InvalidOperationException on an empty stack.
        Goto(_screensStack.Pop());
    }

    /*****************************************************************************************/
    public void GoBackIgnoringLoading()
    {
        _isGoingBack = true;
        // Unlike PeekWithoutLoading, this drops the loading entries for good.
        while (_screensStack.Count > 0 && _screensStack.Peek() == Screens.ARCADE_LOADING_SCREEN)
        {
            _screensStack.Pop();
        }
        // This only logs; the Pop below still throws when the stack is empty.
        if(_screensStack.Count == 0 && LogManager.AllowsLog())
            Debug.LogError("INVALID MENU FLOW");
        Goto(_screensStack.Pop());
    }

    /*****************************************************************************************/
    public void GoBack(Screens pScreen)
    {
        Screens result;
        // Pops until pScreen itself is removed, discarding every entry above it. If pScreen is not
        // on the stack, Pop throws once the stack runs out.
        do 
        {
            result = _screensStack.Pop();
        } 
        while(result != pScreen);
        
        _isGoingBack = true;
        Goto(pScreen);
    }

    /*****************************************************************************************/
    public void PushLastScreen()
    {
        // Skips one push after a back navigation and always clears the flag, so the next forward
        // Goto pushes again.
        if (!_isGoingBack)
            _screensStack.Push(_lastScreen);
        _isGoingBack = false;
    }

    private bool IsInterruptableScreenTransition(Screens pFrom, Screens pTo)
    {
        // Transitions that may be diverted to the message loading screen. EPISODES to EPISODES
        // counts too.
        bool result = (pFrom == Screens.MAIN_MENU && pTo == Screens.EPISODES) ||
           (pFrom == Screens.EPISODES && pTo == Screens.EPISODES) ||
           (pFrom == Screens.EPISODES && pTo == Screens.LEVEL_SELECT) ||
           (pFrom == Screens.LEVEL_SELECT && pTo == Screens.EPISODES) ||
            (pFrom == Screens.MAIN_MENU && pTo == Screens.ARCADE_OPTIONS_SCREEN) ||
            (pFrom == Screens.ARCADE_OPTIONS_SCREEN && pTo == Screens.MAIN_MENU) ||
            (pFrom == Screens.STORE_SCREEN && pTo == Screens.MAIN_MENU) ||
            (pFrom == Screens.MAIN_MENU && pTo == Screens.DAILY_CRATE_TIMER_SCREEN);

        return result;
    }
}

public class MessageSystemLoadingScreen : PolarBowlerMenuScreen {

    public GameObject loadingAnimationPrefab;

    /// <summary>
    /// Static, so it stays true only until the first load in the process completes. Later loading
    /// screens use the IngameLoading path.
    /// </summary>
    private static bool _appStart = true;

    public PBConnectionComponentManager _loadingElementsManager;

    public override void Start () {
        // The loading animation is attached under this screen, so it is shown, hidden and
        // destroyed together with it.
        GameObject loadingAnimObject = (GameObject)Instantiate (loadingAnimationPrefab);
        UIUtils.AddChildAtOrigin(this.transform, loadingAnimObject.transform);
    }

    private void AllComponentsLoaded() {

        // Read before HandleFirstLaunch stores the launched key, because IsFirstLaunch would
        // return false afterwards.
        bool isFirstLaunch = IsFirstLaunch();
        HandleFirstLaunch();

        Screens hasScreenWaitingForMessage = MenuManager.ScreenWaitingForMessageDownload;
        // The daily crate can interrupt only on the first load since app start, never on a first
        // launch, and only when both DailyCrateState checks agree.
        if ( DailyCrateState.ShouldInterruptGameFlowToGiveDailyCrate(hasScreenWaitingForMessage) && DailyCrateState.ShouldGiveDailyCrateToPlayer && !isFirstLaunch && _appStart) {
            DailyCrateState.GoToDailyCrateScreen(_menuController);
        } else {
            _menuController.GoToScreenWaitingForMessageDownload();
        }

        GameEventObservable.Instance.NotifyObserversOfGameEvent(GameEventObservable.GAME_EVENTS.MESSAGES_LOADED);

        _appStart = false;
    }

    public override void EnterIdleMode() {
        // MenuManager calls this only after the intro ends, so loading starts once the screen is
        // fully in.
        base.EnterIdleMode();

        if (_appStart) {
            _loadingElementsManager = PBConnectionComponentFactory.GetConnectionManagerForEvent("AppStart");
        } else {
            _loadingElementsManager = PBConnectionComponentFactory.GetConnectionManagerForEvent("IngameLoading");
        }
        // AllComponentsLoaded runs when the manager reports completion and moves on from this
        // screen.
        _loadingElementsManager.StartLoadingAllComponents(AllComponentsLoaded);

    }

    private void HandleFirstLaunch() {
        if (IsFirstLaunch()) {
            InitialConfigurationManager.Instance.ApplyRandomConfigurationPack();
            
            // Only the key's presence is checked by IsFirstLaunch; the stored 1 is not read.
            PlayerPrefs.SetInt ( "" + DebugPanel.PREF_KEY.APP_HAS_BEEN_LAUNCHED ,1);
        }
    }

    private bool IsFirstLaunch() {
		
        return ! PlayerPrefs.HasKey ( "" + DebugPanel.PREF_KEY.APP_HAS_BEEN_LAUNCHED );			   
    }
}
