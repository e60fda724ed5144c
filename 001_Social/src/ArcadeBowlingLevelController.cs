/*
 * Runs one arcade bowling level in a Unity scene: Start subscribes to character and game event
 * observables, then Initialize finds the menu, sound and level objects by tag, places the bear
 * from the level's properties and flags the camera fly-over for the next Update. StartGame resets
 * the player and prepares a boost; each shot passes through BeforeShot, AfterShot and
 * CharacterShootJustFinished, which chooses between another turn via the return cutscene and
 * EndGame, going through the crates screen first when crates were collected. EndGame either sends
 * the player to the buy-shots screen or saves results in GameDidEnd. FixedUpdate counts steps
 * while a shot is in flight to award an achievement.
 */
using UnityEngine;

	public class ArcadeBowlingLevelController : MonoBehaviour
	{
		
    private const string SOUND_MANAGER_NAME = "pb_sound_manager_pf";
    /// <summary>
    /// Measured in FixedUpdate calls, not seconds; see checkForEntireShotDuration.
    /// </summary>
    private const int DURATION_REQUIRED_FOR_GIVE_ACHIEVMENT = 1800;
    private const int DURATION_REQUIRED_FOR_GIVE_STOPPING_ACHIEVMENT = 90;

    public GameObject propsContainer;
    public ArcadeCharacter character;
    public GameObject characterContainer;
    public FPLUIButton skipButton;
    public Camera main3DCamera;
    public GameObject soundManager;

    private HudControlsEditorArcade _levelControls;
    private LevelPropertiesController _levelController;

    /// <summary>
    /// Cached lazily by GetInstance; other code in this class also reaches its own state through
    /// GetInstance.
    /// </summary>
    private static ArcadeBowlingLevelController _instance;
    private GameObject _levelTerrain;
    private ArcadePlayer currentPlayer = new ArcadePlayer();
    private ReturnBearArcade _returnBear;
    private Mesh _levelTerrainMesh;
    private bool _gameIsInProgress;
    private bool _shouldCallInitializeFlyOverNextFrame;
    private bool _bearInMovement;
    private bool _bearRestored;
    private bool _gameEnded;
    private bool _shotPurchased;
    private MenuManager _menuManager;
    private bool _playerShoot;
    private string _boostSelectedName;
    private int _durationCounter;
    private bool _canCountForShotDuration;

    /// <summary>
    /// Returns the cached controller, or looks up the object tagged ArcadeLevelController when none
    /// is cached; returns null if no such object or component exists. Unity's destroyed-object
    /// check makes a destroyed cached instance trigger a fresh lookup.
    /// </summary>
    public static ArcadeBowlingLevelController GetInstance ()
		{
        if (!_instance)
        {
            GameObject tempGameObject = GameObject.FindGameObjectWithTag("ArcadeLevelController");
            if(tempGameObject)
            {
                _instance = tempGameObject.GetComponent<ArcadeBowlingLevelController>();
            }
        }
        return _instance;
		}
    
    public ArcadePlayer CurrentPlayer 
		{
        get 
        {
            return currentPlayer;
        }
		}

    public bool CanCountForShotDuration 
    {
      get { return _canCountForShotDuration; }
    }

    public int DurationCounter 
    {
        get { return _durationCounter; }
    }
    
    public bool GameEnded 
    {
        get 
        {
            return _gameEnded;
        }
    }

    public bool ShotPurchased
		{
        get 
        {
            return _shotPurchased;
        }
        set 
        {
            _shotPurchased = value;
        }
		}

		/// <summary>
		/// Set by RestartGame and read by the next Initialize and CharacterShootJustFinished;
		/// Initialize clears it once the restored state is applied.
		/// </summary>
		public bool IsRestart { get; protected set; }

    /// <summary>
    /// Computed in EndGame from the star count and tutorial mode.
    /// </summary>
    public bool ShouldShowExtraShot 
		{
        get; 
        private set;
		}

    public PlayerStats CurrentPlayerStats 
		{
        get 
        {
            return currentPlayer.CurrentPlayerStats;        
        }
		}
    
    public GameObject LevelTerrain 
		{
        get 
        {
            return _levelTerrain;
        }
        // The assigned object must have a MeshFilter; its sharedMesh is cached for TerrainMesh, so
        // the getter never touches the component again.
        set 
        {
            _levelTerrain = value;
            MeshFilter levelTerrainMesh = _levelTerrain.GetComponent<MeshFilter>();
            _levelTerrainMesh = levelTerrainMesh.sharedMesh;
        }
		}

		public Mesh TerrainMesh 
		{
        get {
            return _levelTerrainMesh;
        }
		}

    public bool GameIsInProgress 
		{
        get {
            return _gameIsInProgress;
        }
		}

		public bool BearInMovement 
    {
      get 
      {
        return _bearInMovement;
      }
    }

    public bool BearRestored 
		{
        get 
        {
            return _bearRestored;
        }
        set 
        {
            _bearRestored = value;
        }
		}

		public bool PlayerShoot 
    {
      get 
      {
        return _playerShoot;
      }
      set 
      {
        _playerShoot = value;
      }
    }

    public string BoostSelectedName 
    {
        get 
        {
            return _boostSelectedName;
        }
        set
        {
            _boostSelectedName = value;
        }
    }

    /// <summary>
    /// Starts a looping camera fly-over only when the level defines a path with a positive duration
    /// and at least one move transform; otherwise nothing happens. Update calls this one frame
    /// after Initialize.
    /// </summary>
    public void InitializeFlyOver ()
		{

        if (_levelController && _levelController.LevelFlyPath != null && _levelController.LevelFlyPath.Duration > 0 && _levelController.LevelFlyPath.PathTransforms.Count > 0)
        {

            ArcadeSinglePath myPath = character.IngameCameraController.GetComponent<ArcadeSinglePath>();
            myPath.movePath = _levelController.LevelFlyPath.PathTransforms.ToArray();
            myPath.lookPath = _levelController.LevelFlyPath.LookTransforms.ToArray();
            myPath.time = (float)_levelController.LevelFlyPath.Duration;
            myPath.LoopType = iTween.LoopType.loop;
            myPath.moveToEnd();
        }
		}
    	
    /// <summary>
    /// Order matters: the menu manager must exist before it is fetched by tag, and the level
    /// controller must be found before the bear can be placed or a restart applied.
    /// </summary>
    public void Initialize ()
		{

       SinglePath.updatePath = true;

        GameObject menuManager = GameObject.FindGameObjectWithTag("MenuController");

        // Without a tagged menu manager one is created through GameController and sent to the
        // in-game editor screen in arcade mode.
        if (menuManager == null)
        {           
            menuManager = GetComponent<GameController>().CreateMenuManager();            
            MenuManager.currentIngame = MenuManager.Ingames.ARCADE;
            menuManager.GetComponent<MenuManager>().Goto(MenuManager.Screens.INGAME_EDITOR_SCREEN, null);
        }

        CreateSoundManager();

        // Looks the menu manager up again by tag, so a newly created one has to carry the
        // MenuController tag.
        _menuManager = GameObject.FindGameObjectWithTag("MenuController").GetComponent<MenuManager>();

        GameObject levelTerrain = GameObject.FindGameObjectWithTag("LevelController");

        // If no LevelController-tagged object exists, _levelController stays unset and all
        // character placement below is skipped.
        if (levelTerrain)
        {
            _levelController = levelTerrain.GetComponent<LevelPropertiesController>();
            LevelTerrain = _levelController.LevelTerrain;
            LevelPropertiesController.ComeFromEditor = MenuManager.comeFromEditor;
        }

        if (_levelController)
        {
            character.LevelControler = this;

            // On restart the character is restored first and both camera transforms are copied
            // back from the state saved in PreShootCameraStateHelper.
            if (IsRestart)
            {
                character.Restore();

                Transform prevousCharacterContainer = PreShootCameraStateHelper.PreShootCameraParentTransform;
                Transform prevousCameraParent = PreShootCameraStateHelper.PreShootCameraTransform;

                character.cameraParent.transform.position = prevousCharacterContainer.position;
                character.cameraParent.transform.rotation = prevousCharacterContainer.rotation;

                character.IngameCameraController.transform.position = prevousCameraParent.position;
                character.IngameCameraController.transform.rotation = prevousCameraParent.rotation;
            }

            // The bear container is moved to the level's bear pose after any restore, then the
            // character records that as its initial position.
            characterContainer.transform.position = _levelController.BearPosition;
            characterContainer.transform.rotation = _levelController.BearRotation;

            character.UpdateInitialPosition();
        }

        // Reset scripts capture their values only on first entry, so a restart keeps the values
        // recorded then.
        if (!IsRestart)
        {
            UpdateResetScripts (characterContainer);
        }

        _shouldCallInitializeFlyOverNextFrame = true;
        IsRestart = false;
        // Requires an object tagged BearReturn with ReturnBearArcade; GotoReturnScene uses it
        // later.
        _returnBear = GameObject.FindGameObjectWithTag("BearReturn").GetComponent<ReturnBearArcade>();

        ArcadeAnalyticsTracking.Singleton.TrackLevelStart(LevelSelectProcessUtils.GetSelectedLevel());
		}

    public void DisplayScore()
		{
        _levelControls.ShowScoreCard(1);
    }
    
    /// <summary>
    /// Walks the hierarchy depth-first, updating children before their parent; a null root just
    /// returns.
    /// </summary>
    public void UpdateResetScripts(GameObject t)
    {
        if( null == t)
        {
            return;
        }

        foreach(Transform ob in t.transform)
        {
            UpdateResetScripts(ob.gameObject);
        }

        ResetScript resetScript = t.gameObject.GetComponent<ResetScript>();

        if(resetScript)
        {
            resetScript.UpdateValues ();
        }

    }
    
    /// <summary>
    /// Character events arrive as string ids; ids other than the two handled here are ignored.
    /// </summary>
    void CharacterEventOcurred(string pEventId)
		{    
        if (pEventId == "characterWillShootEvent")
        {
            BeforeShot ();
        }
        else if(pEventId == "restoreDidEndEvent")
        {
            OnBearRestored ();
        }
    }

    void GameEventOcurred(GameEventObservable.GAME_EVENTS pEventId)
		{    
        if (pEventId == GameEventObservable.GAME_EVENTS.PLAYER_CONTROL_PHASE_FINISHED)
        {
            AfterShot ();
        }
    }
    
    /// <summary>
    /// Notifies game start, resets the player, readies the character, then announces the first shot
    /// before marking the game in progress and preparing the boost.
    /// </summary>
    public void StartGame ()
		{
        GameEventObservable.Instance.NotifyObserversThatGameWillStart();
        HintingManager.Instance.HintActivator = false;
        currentPlayer.ResetPlayer ();
        character.SetReadyToPlay(true);
        GameEventObservable.Instance.NotifyObserversThatFirstShootWillStart();
        _gameIsInProgress = true;
        InitializeBoost();
        GetInstance ().ShotPurchased = false;
		}

    /// <summary>
    /// Searches the level controller's hierarchy including inactive objects; returns null, not an
    /// empty array, when no level controller was found.
    /// </summary>
    public ArcadePinSet[] GetAllPinSets ()
		{
        ArcadePinSet[] allPinsets = null;
        if(_levelController)
        {
            allPinsets = _levelController.gameObject.GetComponentsInChildren<ArcadePinSet>(true);            
        }
        return allPinsets;
		}

    /// <summary>
    /// Reuses a SoundManager-tagged object if present; otherwise instantiates the prefab, renames
    /// it and keeps it across scene loads. A later call finds it only if the instance carries that
    /// tag.
    /// </summary>
    public GameObject CreateSoundManager ()
		{
        GameObject soundManagerObject = GameObject.FindGameObjectWithTag("SoundManager");
        if(soundManagerObject == null)
        {
            soundManagerObject = Instantiate (soundManager) as GameObject;
            soundManagerObject.name = SOUND_MANAGER_NAME;
            DontDestroyOnLoad (soundManagerObject);
        }
        return soundManagerObject;
		}

    public void QuitLevel ()
		{
        TrackLevelEnd (false);
        GameEventObservable.Instance.NotifyObserversThatPlayerQuitTheGame();
        _levelController.QuitLevelProcess();
        _gameIsInProgress = false;
		GetInstance ().ShotPurchased = false;
        _canCountForShotDuration = false;
    }

		/// <summary>
		/// Same as QuitLevel but also tells observers the player is going home.
		/// </summary>
		public void QuitGame (bool finishedLevel) {
				TrackLevelEnd (finishedLevel);
				GameEventObservable.Instance.NotifyObserversThatPlayerQuitTheGame();
				GameEventObservable.NotifyPlayerGoHome ();
				_levelController.QuitLevelProcess();
				_gameIsInProgress = false;
				GetInstance ().ShotPurchased = false;
        _canCountForShotDuration = false;
    }

		/// <summary>
		/// Only tracks the end and quits the level; progress and purchase flags are left as they
		/// are.
		/// </summary>
		public void NextLevel (bool finishedLevel) {
				TrackLevelEnd (finishedLevel);
				_levelController.QuitLevelProcess ();
		}

		/// <summary>
		/// Skipped when the level was opened from the editor. A win needs both a finished level and
		/// enough pins: for example finishedLevel true with 8 dropped pins against PinsToPass 10 is
		/// tracked as a loss.
		/// </summary>
		void TrackLevelEnd (bool finishedLevel) {		
				if (!MenuManager.comeFromEditor) {
						bool finishedAllPins = (currentPlayer.CurrentPlayerStats.DroppedPins >= LevelSelectProcessUtils.GetSelectedLevel ().PinsToPass);
						bool shouldTrackLevelWin = finishedLevel && finishedAllPins;
						ArcadeAnalyticsTracking.Singleton.TrackLevelEnd (shouldTrackLevelWin, currentPlayer.CurrentPlayerStats);
				}
		}

    /// <summary>
    /// Moves the character far from the scene, sets the loader's static restart flag and IsRestart
    /// so the next Initialize restores the saved camera state, then tracks the end and clears
    /// progress flags.
    /// </summary>
    public void RestartGame(bool finishedLevel)
		{
        GameEventObservable.Instance.NotifyObserversThatPlayerQuitTheGame();
        ArcadeBowlingLevelLoader.RESTART_STATUS = true;
        HintingManager.Instance.HintActivator = false;
        if(character)
        {
            character.transform.position = new Vector3(-1000, -1000, -1000);
        }
        IsRestart = true;
        ArcadeTutorialManager.LevelWillBeEntered (LevelSelectProcessUtils.GetSelectedLevel());
        TrackLevelEnd (finishedLevel);
        _gameIsInProgress = false;
        GetInstance ().ShotPurchased = false;
        _canCountForShotDuration = false;
    }

    /// <summary>
    /// Called on the characterWillShootEvent; uses up one of the level's shots and starts the
    /// flight-duration count.
    /// </summary>
    public void BeforeShot ()
		{
        PlayerPrefs.SetString("PlayerShoot", "true");
        _levelController.NumberOfShots --;
        _bearInMovement = true;
        _canCountForShotDuration = true;
    }

    /// <summary>
    /// Does nothing beyond marking the bear restored during a restart or when no game is running.
    /// The game ends when every pin is down or shots made reach HudControlsScreen.numberShoots,
    /// e.g. 3 of 3 shots; otherwise the next turn starts via the return scene.
    /// </summary>
    public void CharacterShootJustFinished()
		{
        _bearRestored = true;            
        if (!IsRestart && _gameIsInProgress)
        {
            GameEventObservable.Instance.NotifyObserversThatCharacterShootJustFinished();
            if(ArcadePinManager.Instance.DroppedPins == ArcadePinManager.Instance.TotalPins || currentPlayer.CurrentPlayerStats.NumberOfShotsMade >= HudControlsScreen.numberShoots)
            {
                _gameEnded = true;
                if(!ArcadeCratesIngameManager.Instance.CratesWereCollected())
                {
                    EndGame ();
                }
                else
                {
                    // When crates were collected, the crates screen runs first and calls EndGame
                    // through its finished handler.
                    _menuManager.Goto(MenuManager.Screens.ARCADE_CRATES_SCREEN, delegate(PolarBowlerMenuScreen screen) {
                        ((ArcadeIngameCrateBreakScreen)screen).SetFinishedHandler(EndGame);
                    });
                }
            }
            else 
            {
                _gameEnded = false;
                if (!ArcadeCratesIngameManager.Instance.CratesWereCollected()) 
                {
                    GotoReturnScene();
                }
                else 
                {
                    _menuManager.Goto(MenuManager.Screens.ARCADE_CRATES_SCREEN, delegate(PolarBowlerMenuScreen screen) {
                        ((ArcadeIngameCrateBreakScreen)screen).SetFinishedHandler(GotoReturnScene);
                    });
                }
            }
        }
    }

		/// <summary>
		/// Reopens a finished game for a bought shot by marking it in progress again and going to
		/// the return scene.
		/// </summary>
		public void OneMoreShot() {
				_shotPurchased = true;
				_gameEnded = false;
				_gameIsInProgress = true;
				GotoReturnScene();
		}
		
		/// <summary>
		/// Hides and freezes the pins, starts the bear return cutscene and camera move, notifies
		/// observers, then shows the return screen.
		/// </summary>
		private void GotoReturnScene() {
				ArcadePinManager.Instance.StopPhysicsAndHide();
				_returnBear.LoadModels();
				_returnBear.StartCutScene ();
				character.IngameCameraController.GotoBearReturnCave();
				GameEventObservable.Instance.NotifyObserversThatReturnScreenWillStart();
				_menuManager.Goto(MenuManager.Screens.ARCADE_RETURN_SCREEN,  null);
		}
    
    /// <summary>
    /// Acts only while a game is in progress. Stars equal the number of accomplished goals; a
    /// zero-star game counts as a failure for the extra-shot checker.
    /// </summary>
    public void EndGame ()
		{
        if (_gameIsInProgress)
        {
            int gameStarsGot = currentPlayer.CurrentPlayerStats.AccomplishedGoals.Count;
            
			ShouldShowExtraShot = ExtraShotGameStateChecker.Instance.ShouldShowExtraShot(gameStarsGot) && !ArcadeTutorialManager.IsOnTutorialMode;
            
			if (gameStarsGot == 0) 
            {
                ExtraShotGameStateChecker.Instance.Failures++;
            }
            
			// True when the player dropped fewer pins than stars require: with a minimum of 5, 3
			// pins lead to the buy-shots screen and 5 lead to GameDidEnd.
			bool playerDroppedUpToMinPinsToEarnStarForLevel = (currentPlayer.CurrentPlayerStats.DroppedPins < StarGiverUtils.MinimumPinsRequiredForStars());
			
			if (playerDroppedUpToMinPinsToEarnStarForLevel)
			{
				_menuManager.Goto(MenuManager.Screens.BUY_SHOTS_SCREEN, null);
			}
			else 
			{
				GameDidEnd();
            }
        }
    }

    /// <summary>
    /// Saves the level result only for a selected, non-tutorial level with a package status; the
    /// tutorial manager is told about the level in every case.
    /// </summary>
    public void GameDidEnd ()
		{
        GameEventObservable.Instance.NotifyObserversThatGameStatsWillBeShown();        
        LevelData selectedLevelData = LevelSelectProcessUtils.GetSelectedLevel();
        PlayerPackageStatus packageStatus = LevelSelectProcessUtils.GetSelectedPackageStatus();        
		if (selectedLevelData != null && packageStatus != null && !selectedLevelData.IsTutorialLevel)
		{
			PlayerLevelStatus levelScore = new PlayerLevelStatus(selectedLevelData.LevelId);
			levelScore.Stars = this.currentPlayer.CurrentPlayerStats.AccomplishedGoals.Count;

			// Perfection means at least the total pin count was dropped.
			bool wasAllClear = this.currentPlayer.CurrentPlayerStats.DroppedPins >= ArcadePinManager.Instance.TotalPins;
			levelScore.Perfection = wasAllClear;
			levelScore.MaxPinsDropped = this.currentPlayer.CurrentPlayerStats.DroppedPins;

			levelScore.MaxScoreAchieved = ArcadeScoreManager.Instance.TotalArcadeScore();
			packageStatus.PlayerCompletedLevelWithStatus (levelScore);
		}
        
        ArcadeTutorialManager.TutorialLevelWasWon (selectedLevelData);
        
		// DisplayScore relies on _levelControls, which Update fills once the HUD object appears.
		DisplayScore();
        _gameIsInProgress = false;
    }

    /// <summary>
    /// Runs when the player control phase finishes and stops the flight-duration count.
    /// </summary>
    public void AfterShot ()
		{
        _canCountForShotDuration = false;
    }

    /// <summary>
    /// Resets hints, notifies a new shot, refreshes the boost and lets the character restore for
    /// the next turn.
    /// </summary>
    public void StartNewTurn ()
		{
        HintingManager.Instance.HintActivator = false;
        GameEventObservable.Instance.NotifyObserversThatNewPlayerShootWillStart();
        InitializeBoost();
        character.SetReadyToRestore(true);
    }

    /// <summary>
    /// Handles restoreDidEndEvent, ending the bear's movement.
    /// </summary>
    void OnBearRestored ()
		{
        _bearInMovement = false;
        _bearRestored = true;
    }

    
    /// <summary>
    /// Observers are registered before Initialize so events raised during setup are received;
    /// OnDestroy removes the same delegates.
    /// </summary>
    void Start ()
		{
        // Register the observer for character events
        ArcadeCharacterObservable.Instance.AddObserver(CharacterEventOcurred);
        GameEventObservable.Instance.AddObserver(GameEventOcurred);

        Initialize();

        ScoreNotificationFactory.InitializePools();
        _canCountForShotDuration = false;
    }

    void OnDestroy ()
		{
        // Unregister the observer for character events
        ArcadeCharacterObservable.Instance.RemoveObserver(CharacterEventOcurred);
        GameEventObservable.Instance.RemoveObserver(GameEventOcurred);

		ScoreNotificationFactory.ResetPools();
    }	
    
    /// <summary>
    /// Keeps searching for the HUD every frame until it is found; the flag makes the fly-over start
    /// exactly once after each Initialize.
    /// </summary>
    void Update()
		{
        if(null == _levelControls)
        {
            GameObject htmlControls = GameObject.FindGameObjectWithTag("HudControlsEditorArcade");
            if(htmlControls != null && !_levelControls)
            {
                _levelControls = htmlControls.GetComponent<HudControlsEditorArcade>();
            }
        }
           
        if (_shouldCallInitializeFlyOverNextFrame)
        {
            _shouldCallInitializeFlyOverNextFrame = false;
            InitializeFlyOver();        
        }

    }

    void FixedUpdate()
		{
        checkForEntireShotDuration ();
    }

    /// <summary>
    /// Outside tutorial mode, each physics step during a shot adds one; reaching 1800 grants
    /// progress and restarts the count, so 3600 steps grant it twice. Any step while not counting
    /// resets it to zero.
    /// </summary>
    private void checkForEntireShotDuration ()
		{
        if (!ArcadeTutorialManager.IsOnTutorialMode) 
        {
            if(_canCountForShotDuration)
            {
                _durationCounter ++;
                if(_durationCounter == DURATION_REQUIRED_FOR_GIVE_ACHIEVMENT)
                {
                    AchievementManager.Instance.RegisterAchievementProgress("Cruisin", 100);
                    _durationCounter = 0;
                }
            }
            else 
            {
                _durationCounter = 0;
            }
        }
	    }
    
    /// <summary>
    /// The skip button starts the game directly.
    /// </summary>
    void OnSkipButtonClick (FPLUIButton sender)
		{
        StartGame();
    }


    /// <summary>
    /// A used or finished boost is reselected from inventory when any remain, otherwise the
    /// selection is cleared to NONE; whichever boost ends up selected is then initialized.
    /// </summary>
    public void InitializeBoost()
		{
        Boost selectedBoost = BoostManager.Singleton.SelectedBoost;
        
        if (selectedBoost != null) 
				{
            if (selectedBoost.WasUsed || selectedBoost.IsDone) 
						{
                if (InventoryManager.Singleton.GetBoostAmount(selectedBoost.boostID) > 0) 
								{
                    BoostManager.Singleton.SetSelectedBoost(selectedBoost.boostID, true);
                } 
								else 
								{
                    BoostManager.Singleton.SetSelectedBoost(Character.POWERUPS_TYPE.NONE, true);
                }
            }
        }
        
        if (BoostManager.Singleton.SelectedBoost)
        {
            BoostManager.Singleton.SelectedBoost.Initialize();
        }
    }
        
    /// <summary>
    /// Always reads the boost manager's current selection; nothing is cached here.
    /// </summary>
    public Boost CurrentBoost 
		{
        get 
        {
            return BoostManager.Singleton.SelectedBoost;
        }
    }
}
