/*
 * Runs a scripted tutorial across named levels. LevelWillBeEntered maps the entered level's name
 * to a static phase, stores a resume index in PlayerPrefs and turns tutorial mode on or off;
 * EnterFirstTutorialLevel reads that index to open the level at that index. While the bear is in
 * action, Update compares the bear registered by PauseGameAfterShoot with a z threshold picked
 * from step and phase, and PauseGame freezes time, spawns the step's gesture prefab and pauses
 * sound. The class also supplies per-level hints, scripted crate prizes and a once-only reward of
 * one of each listed boost.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArcadeTutorialManager : MonoBehaviour {
	public const string TUTORIAL1_NAME = "Tutorial 1";
	public const string TUTORIAL2_NAME = "Tutorial 2";
	public const string TUTORIAL3_NAME = "Tutorial 3";
	public const string TUTORIAL4_NAME = "Tutorial 4";
	public const string TUTORIAL5_NAME = "Tutorial 5";
	public const string TUTORIAL6_NAME = "Tutorial 6";
	public const string TUTORIAL7_NAME = "Tutorial 7";
	public const string TUTORIAL8_NAME = "Tutorial 8";
	public const string PACKAGE_FOR_TUTORIAL_LEVELS = "p2";
	
	/// <summary>
	/// Hint texts come from instance field initializers, so each is localized once when the
	/// component is constructed and joins two or three localized lines with newlines; a language
	/// change afterwards does not alter an existing instance's strings.
	/// </summary>
	private string TUTORIAL_1_HINT	= BELVONIALocalizer.LocalizeText("Txt_206") + "\n" + BELVONIALocalizer.LocalizeText("Txt_175");
	private string TUTORIAL_2_HINT	= BELVONIALocalizer.LocalizeText("Txt_176") + "\n" + BELVONIALocalizer.LocalizeText("Txt_177") + "\n" + BELVONIALocalizer.LocalizeText("Txt_178");
	private string TUTORIAL_3_HINT	= BELVONIALocalizer.LocalizeText("Txt_179") + "\n" + BELVONIALocalizer.LocalizeText("Txt_180");
	private string TUTORIAL_4_HINT	= BELVONIALocalizer.LocalizeText("Txt_181") + "\n" + BELVONIALocalizer.LocalizeText("Txt_182");
	private string TUTORIAL_5_HINT	= BELVONIALocalizer.LocalizeText("Txt_183") + "\n" + BELVONIALocalizer.LocalizeText("Txt_184") + "\n" + BELVONIALocalizer.LocalizeText("Txt_185");
	private string TUTORIAL_6_HINT	= BELVONIALocalizer.LocalizeText("Txt_186") + "\n" + BELVONIALocalizer.LocalizeText("Txt_187");
	private string TUTORIAL_7_HINT	= BELVONIALocalizer.LocalizeText("Txt_188") + "\n" + BELVONIALocalizer.LocalizeText("Txt_189");
	private string TUTORIAL_8_HINT	= BELVONIALocalizer.LocalizeText("Txt_190") + "\n" + BELVONIALocalizer.LocalizeText("Txt_191");
	private string AFTER_TUTORIAL_HINT	= BELVONIALocalizer.LocalizeText("Txt_192") + "\n" + BELVONIALocalizer.LocalizeText("Txt_193");
	
	private const string GESTURE_ANIMATION		= "gesture";
	
	/// <summary>
	/// Phase numbers are the tutorial level numbers minus one; LevelWillBeEntered sets phases 1 to
	/// 5 from the level name, and Update and PrizeGiverForPlayerAtTutorial branch on them.
	/// </summary>
	public enum TUTORIAL_PHASES {
		PHASE_1				= 0,
		PHASE_2				= 1,
		PHASE_3				= 2,
		PHASE_4				= 3,
		PHASE_5				= 4,
		PHASE_6				= 5,
		PHASE_7				= 6,
		PHASE_8				= 7,
		PHASE_END			= 8
	}
	
	/// <summary>
	/// Step values double as indices into gestures in StartGestureAnimation, so the prefab list
	/// must follow this order; for example TERRAIN_STEP spawns gestures[13].
	/// </summary>
	public enum TUTORIAL_STEPS {
		PULL_BACK_STEP					= 0,
		LEFT_RIGHT_STEP_01				= 1,
		LEFT_RIGHT_STEP_02				= 2,
		STEER_STEP						= 3,
		STOP_STEER_STEP					= 4,
		CRATE_STEP_1					= 5,
		CRATE_STEP_2					= 6,
		BOOST_STEP						= 7,
		SELECT_BOOST_STEP				= 8,
		STOP_ACTIVATE_BOOST_STEP		= 9,
		SPEND_COINS_STEP				= 10,
		TAP_RIGHT_STEP					= 11,
		TAP_PLAY_STEP					= 12,
		TERRAIN_STEP					= 13,
		TESLA_STEP						= 14,
		CIRCUS_STEP						= 15,
		SNOWGUN_STEP					= 16,
		WINGS_STEP						= 17,
		SNOW_STEP						= 18,
		CRACKED_STEP					= 19,
		ICE_STEP						= 20,
		ROCKS_STEP						= 21,
		CAMERA_STEP						= 22,
		STOP_ACTIVATE_BOOST_SHORT_STEP  = 23,
		UNLOCKED_BOOST_LEVEL6 = 24,
		UNLOCKED_BOOST_LEVEL7 = 25,
		UNLOCKED_BOOST_LEVEL8 = 26,
		
		FISNISHED_STEP                  = 27
	}
	
	/// <summary>
	/// Gesture prefabs indexed by step value; entry SLIDER_GESTURE (5) is also spawned for
	/// STEER_STEP under slide controls, the same index CRATE_STEP_1 maps to.
	/// </summary>
	public List<GameObject> gestures;
	
	private float _animationTime;
	private float _timer;
	
	/// <summary>
	/// Phases 1 and 3 pause once the bear's z drops below the threshold, phases 4, 5, 7 and 8 once
	/// it rises above it; phase 1 has no constant of its own and uses STOP_Z_POSITION_PHASE_2
	/// through STOP_STEER_STEP.
	/// </summary>
	private const float STOP_Z_POSITION_PHASE_2 	= 50.0f;
	private const float STOP_Z_POSITION_PHASE_3 	= -10.0f;
	private const float STOP_Z_POSITION_PHASE_5 	= -10.0f;
	private const float STOP_Z_POSITION_PHASE_4		= 10.0f;
	private const float STOP_Z_POSITION_PHASE_7		= -40.0f;
	private const float STOP_Z_POSITION_PHASE_8		= -92.0f;
	
	private const int SLIDER_GESTURE			= 5;
	
	private Transform _bear;
	private float _stopZPosition				= STOP_Z_POSITION_PHASE_2;
	
	private bool _gamePaused					= false;
	/// <summary>
	/// Armed by PauseGameAfterShoot and cleared by PauseGame, so one shot leads to at most one
	/// pause.
	/// </summary>
	private bool _stopBear						= false;
	private bool _testMode						= false;
	
	private TUTORIAL_STEPS _currentStep;
	
	private static TUTORIAL_PHASES _currentPhase;
	private static bool _showSnowTerrain		= false;
	private static bool _showIceTerrain			= false;
	private static bool _showRocksTerrain		= false;
	private static bool _showCrackedTerrain		= false;
	
	private static bool _isOnTutorialMode;
	private GameObject _currentAnimation		= null;
	private int _amountOfCratesGivenToPlayer 	= 0;
	
	private bool _isOnTopViewCamera 			= false;
	
	private static ArcadeTutorialManager _singleton = null;
	
	#region Singleton Phases Methods
	public bool IsOnTopViewCamera {
		get { return _isOnTopViewCamera; } set { _isOnTopViewCamera = value; }
	}
	public static TUTORIAL_PHASES CurrentPhase {
		get { return _currentPhase; } set { _currentPhase = value; }
	}
	public int AmountOfCratesGivenToPlayer {
		get { return _amountOfCratesGivenToPlayer; } set { _amountOfCratesGivenToPlayer = value; }
	}
	public static bool IsOnTutorialMode {
		get { return _isOnTutorialMode; } set { _isOnTutorialMode = value; }
	}
	public static bool ShowSnowTerrain {
		get { return _showSnowTerrain; } set { _showSnowTerrain = value; }
	}
	public static bool ShowIceTerrain {
		get { return _showIceTerrain; } set { _showIceTerrain = value; }
	}
	public static bool ShowRocksTerrain {
		get { return _showRocksTerrain; } set { _showRocksTerrain = value; }
	}
	public static bool ShowCrackedTerrain {
		get { return _showCrackedTerrain; } set { _showCrackedTerrain = value; }
	}
	public TUTORIAL_STEPS CurrentStep {
		get { return _currentStep; } set { _currentStep = value; }
	}
	public bool GamePaused {
		get { return _gamePaused; } set { _gamePaused = value; }
	}
	
	
	#endregion
	
	private void Start() {		
		
	}
	
	/// <summary>
	/// Creates the ArcadeTutorialState key with PULL_BACK_STEP when missing, and test mode forces
	/// it back to that value. A saved FISNISHED_STEP sets the finished step and the paused flag;
	/// any other saved value restarts at PULL_BACK_STEP rather than resuming the saved step.
	/// </summary>
	private void Awake() {
		// not necessary, but useful for debuging :)
		if ( !PlayerPrefs.HasKey("ArcadeTutorialState") ) {
			PlayerPrefs.SetInt("ArcadeTutorialState", (int)TUTORIAL_STEPS.PULL_BACK_STEP);
		}
		
		if ( _testMode ) {
			PlayerPrefs.SetInt("ArcadeTutorialState", (int)TUTORIAL_STEPS.PULL_BACK_STEP);
			_gamePaused = false;
		}
		
		if ( PlayerPrefs.GetInt("ArcadeTutorialState") == (int)TUTORIAL_STEPS.FISNISHED_STEP ) {
			_currentStep = TUTORIAL_STEPS.FISNISHED_STEP;
			_gamePaused = true;
		} else {
			_currentStep = TUTORIAL_STEPS.PULL_BACK_STEP;
		}
	}
	
	/// <summary>
	/// Checks only in tutorial mode while the bear is in action: the threshold is chosen first,
	/// then the bear's position is compared with it for the current phase; in phases other than 3,
	/// 4, 5, 7 and 8 a boost stop step keeps the previous threshold.
	/// </summary>
	private void Update() {
		
		if ( IsOnTutorialMode && ArcadeCharacter.BearInAction ) {
		
			if ( CurrentStep == TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_STEP ||
				 CurrentStep == TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_SHORT_STEP ) {
				if ( CurrentPhase == TUTORIAL_PHASES.PHASE_3 ) {
					_stopZPosition = 	STOP_Z_POSITION_PHASE_3;
				} else if ( CurrentPhase == TUTORIAL_PHASES.PHASE_5 ) {
					_stopZPosition = 	STOP_Z_POSITION_PHASE_5;
				} else if ( CurrentPhase == TUTORIAL_PHASES.PHASE_4 ) {
					_stopZPosition = 	STOP_Z_POSITION_PHASE_4;
				} else if ( CurrentPhase == TUTORIAL_PHASES.PHASE_7 ) {
					_stopZPosition = 	STOP_Z_POSITION_PHASE_7;
				} else if ( CurrentPhase == TUTORIAL_PHASES.PHASE_8 ) {
					_stopZPosition = 	STOP_Z_POSITION_PHASE_8;
				}
			} else if ( CurrentStep == TUTORIAL_STEPS.STOP_STEER_STEP ) {
				_stopZPosition = STOP_Z_POSITION_PHASE_2;
			}
			
			if ( CurrentPhase == TUTORIAL_PHASES.PHASE_1 ||
				 CurrentPhase == TUTORIAL_PHASES.PHASE_3 ) {
				if ( _bear != null ) {
					if ( _bear.position.z < _stopZPosition ) {
						// Phases 1 and 3 accept STOP_STEER_STEP and STOP_ACTIVATE_BOOST_STEP but
						// not the short boost step. Example: phase 1, STOP_STEER_STEP, threshold
						// 50, an armed bear at z 40 and x -1 pauses; at x 2 it does not.
						if ( _currentStep == TUTORIAL_STEPS.STOP_STEER_STEP || 
							 _currentStep == TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_STEP ) {
							if ( _stopBear ) {
								if ( CurrentPhase == TUTORIAL_PHASES.PHASE_1 ) {
									if ( _bear.position.x < 0 ) {
										PauseGame();
									}
								}
								if ( CurrentPhase == TUTORIAL_PHASES.PHASE_3 ) {
									PauseGame();
								}
							}
						}
					}
				}
			} else if ( CurrentPhase == TUTORIAL_PHASES.PHASE_5 ||
					    CurrentPhase == TUTORIAL_PHASES.PHASE_4 ||
					    CurrentPhase == TUTORIAL_PHASES.PHASE_7 ||
					    CurrentPhase == TUTORIAL_PHASES.PHASE_8) {
				// During either boost stop step these phases pause once z exceeds the threshold,
				// e.g. phase 8 with threshold -92 pauses a bear at z -90.
				if ( _bear != null ) {
					if ( _bear.position.z > _stopZPosition ) {
						if ( _currentStep == TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_SHORT_STEP ||
							 _currentStep == TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_STEP ) {
							if ( _stopBear ) {
								PauseGame();
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// On first use looks for an object tagged ArcadeTutorialManager, or creates one and adds this
	/// component, which runs its Awake at once. If the tagged object has no such component, the
	/// cached value stays null and the next access searches again.
	/// </summary>
	public static ArcadeTutorialManager Singleton {
		get {
			if ( _singleton == null ) {
				GameObject newGO = GameObject.FindGameObjectWithTag("ArcadeTutorialManager");
				if (newGO == null) {
					newGO = new GameObject("ArcadeTutorialManager");
					_singleton = newGO.AddComponent<ArcadeTutorialManager>();
				}
				else {
					_singleton = GameObject.FindGameObjectWithTag("ArcadeTutorialManager").GetComponent<ArcadeTutorialManager>();				
				}
			}
			return _singleton;
		}
	}
	
	/// <summary>
	/// Tutorial level names map to their stored hint. Any other name, null included, returns the
	/// after-tutorial hint just once and records a pref key; later calls for such levels return
	/// null. pLevel itself must not be null.
	/// </summary>
	public string HintForTutorialLevel( LevelData pLevel ) {
		string hint = null;
		switch ( pLevel.Name ) {
			case TUTORIAL1_NAME:
				hint = TUTORIAL_1_HINT;
				break;
			case TUTORIAL2_NAME:
				hint = TUTORIAL_2_HINT;
				break;
			case TUTORIAL3_NAME:
				hint = TUTORIAL_3_HINT;
				break;
			case TUTORIAL4_NAME:
				hint = TUTORIAL_4_HINT;
				break;
			case TUTORIAL5_NAME:
				hint = TUTORIAL_5_HINT;
				break;
			case TUTORIAL6_NAME:
				hint = TUTORIAL_6_HINT;
				break;
			case TUTORIAL7_NAME:
				hint = TUTORIAL_7_HINT;
				break;
			case TUTORIAL8_NAME:
				hint = TUTORIAL_8_HINT;
				break;	
			default:
				if ( ! PlayerPrefs.HasKey(""+DebugPanel.PREF_KEY.TUTORIAL_HINT_DISPLAYED)) {
					hint = AFTER_TUTORIAL_HINT;
					PlayerPrefs.SetInt(""+DebugPanel.PREF_KEY.TUTORIAL_HINT_DISPLAYED, 1);
				}
				break;
		}
		return hint;
	}
	
	/// <summary>
	/// Spawns at most one gesture: while an instance exists the call does nothing, so
	/// StopGestureAnimation must run before the next step's gesture can appear. STEER_STEP with
	/// slide controls uses the slider prefab; other steps use the prefab at their own value.
	/// </summary>
	public void StartGestureAnimation() {
		if ( _currentStep == TUTORIAL_STEPS.STEER_STEP &&
			 HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.SLIDE ) {
			
			if ( _currentAnimation == null ) {
				_currentAnimation = (GameObject)Instantiate(this.gestures[(int)SLIDER_GESTURE]);
			}
		} else {
			if ( _currentAnimation == null ) {
				_currentAnimation = (GameObject)Instantiate(this.gestures[(int)_currentStep]);
			}
		}
	}
	
	public void StopGestureAnimation() {
		if ( _currentAnimation != null ) {
			Destroy(_currentAnimation);
			_currentAnimation = null;
		}
	}
	
	public void HideGestureAnimation() {
		if ( _currentAnimation != null ) {
			// Deactivates without destroying, so ShowGestureAnimation can restore the same
			// instance and StartGestureAnimation still sees it as present.
			_currentAnimation.SetActiveRecursively(false);
		}
	}
	
	public void ShowGestureAnimation() {
		if ( _currentAnimation != null ) {
			_currentAnimation.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Only registers the bear and arms the stop; Update does the position check and calls
	/// PauseGame.
	/// </summary>
	public void PauseGameAfterShoot( Transform pBear ) {
		_bear = pBear;
		_stopBear = true;
	}
	
	/// <summary>
	/// Builds a prize only for the first request in tutorial mode: phase 3 gives the initial coin
	/// amount if the helper reports it not yet given, phases 4, 6 and 8 give one tesla, balloon or
	/// tank, other phases get null. The counter rises even when null is returned, so later calls
	/// return null until AmountOfCratesGivenToPlayer is reset.
	/// </summary>
	public PrizeGiver PrizeGiverForPlayerAtTutorial() {
		PrizeGiver pGiver = null;
		
		if ( _amountOfCratesGivenToPlayer == 0 && IsOnTutorialMode ) {
			pGiver = new PrizeGiver(true);
			
			if ( CurrentPhase == TUTORIAL_PHASES.PHASE_3 ) {
				if ( !InitialCoinsHelper.HasGivenInitialCoinsToPlayer() ) {
					int amount = InitialCoinsHelper.InitialAmountOfCoinsThatShouldBeGivenToPlayer();
					pGiver.AddPossiblePrize("coins", 1.0f, amount );				
				} else {
					pGiver = null;
				}

			} else if ( CurrentPhase == TUTORIAL_PHASES.PHASE_4 ) {
				pGiver.AddPossiblePrize("tesla", 1.0f, 1 );				
			} else if ( CurrentPhase == TUTORIAL_PHASES.PHASE_6 ) {
				pGiver.AddPossiblePrize("balloon", 1.0f, 1 );				
			} else if ( CurrentPhase == TUTORIAL_PHASES.PHASE_8 ) {
				pGiver.AddPossiblePrize("tank", 1.0f, 1 );				
			} else {
				pGiver = null;
			}
			_amountOfCratesGivenToPlayer++;			
		}
		return pGiver;
	}
	
	/// <summary>
	/// Records through the helper that the initial coins were given, unless it already reports so;
	/// PrizeGiverForPlayerAtTutorial checks the same helper before offering coins.
	/// </summary>
	public static void PrizeWasGivenToPlayer() {
		if ( !InitialCoinsHelper.HasGivenInitialCoinsToPlayer() ) {
			InitialCoinsHelper.InitialCoinsWereGivenToPlayer();
		}
	}
	
	public static void EnterFirstTutorialLevel() {
		PackageData pkgData = GameProgressManager.ReadPackageInfo( PACKAGE_FOR_TUTORIAL_LEVELS );
		LevelSelectProcessUtils.SelectPackage( pkgData );
		
		CurrentPackageInformation pg = new CurrentPackageInformation();
		// Resumes at the saved tutorial level index, which defaults to 0. If that index has no
		// level, index 0 is used; if the package has no level at all, it is logged and nothing loads.
		LevelData firstLevel = pg.FirstLevelInPackage(PlayerPrefs.GetInt(PlayerPrefsKeys.CURRENT_TUTORIAL_LEVEL, 0));
		if ( firstLevel == null ) {
			firstLevel = pg.FirstLevelInPackage(0);
		}
		if ( firstLevel == null ) {
			if ( LogManager.AllowsLog() ) {
				Debug.LogError("Got a package with no levels! Error");
			}
			return;
		}
		
		LevelSelectProcessUtils.SelectLevel( firstLevel) ;
		
		// A resumed level that is not a tutorial level ends tutorial mode before loading, which
		// also grants the initial coins if the helper says they were not given.
		if ( !firstLevel.IsTutorialLevel ) {
			ExitTutorialMode();
		}
		
		LoadLevelHelper.LoadSelectedLevel();
	}
	
	/// <summary>
	/// Writes "false" to the TUTORIAL_MODE pref when tutorial mode is on but leaves the static flag
	/// as it is; callers such as LevelWillBeEntered set it. Also grants the initial coins once,
	/// using the helper's given check.
	/// </summary>
	public static void ExitTutorialMode() {
		if ( IsOnTutorialMode ) {
			PlayerPrefs.SetString(PlayerPrefsKeys.TUTORIAL_MODE, "false");
		}
		
		if ( !InitialCoinsHelper.HasGivenInitialCoinsToPlayer()) {
			InitialCoinsHelper.GiveInitialCoinsToPlayer();
		}
	}
	
	public bool IsLastTutorialLevelSelected() {
		return LevelSelectProcessUtils.GetSelectedLevel() != null && LevelSelectProcessUtils.GetSelectedLevel().Name == TUTORIAL5_NAME;
	}
	
	/// <summary>
	/// Tutorials 1 to 5 set phases 1 to 5 and save resume indices 0 to 4; entering 3 resets prizes,
	/// 4 and 5 reset boosts. Any other name, such as Tutorial 6, leaves tutorial mode:
	/// ExitTutorialMode runs before the flag is cleared, so its pref write sees the old state, and
	/// then the one-of-each reward is given through Singleton. A null level leaves the mode without
	/// that reward.
	/// </summary>
	public static void LevelWillBeEntered( LevelData data ) {
		if ( data != null ) {
			bool newTutorialState = true;
			switch ( data.Name ) {
				case TUTORIAL1_NAME:
					CurrentPhase = TUTORIAL_PHASES.PHASE_1;
					PlayerPrefs.SetInt(PlayerPrefsKeys.CURRENT_TUTORIAL_LEVEL, 0 );
					break;
				case TUTORIAL2_NAME:
					CurrentPhase = TUTORIAL_PHASES.PHASE_2;
					PlayerPrefs.SetInt(PlayerPrefsKeys.CURRENT_TUTORIAL_LEVEL, 1 );
					break;
				case TUTORIAL3_NAME:
					CurrentPhase = TUTORIAL_PHASES.PHASE_3;
					PlayerPrefs.SetInt(PlayerPrefsKeys.CURRENT_TUTORIAL_LEVEL, 2 );
					PrizeResetterManager.ResetPrizes();
					break;
				case TUTORIAL4_NAME:
					CurrentPhase = TUTORIAL_PHASES.PHASE_4;
					PlayerPrefs.SetInt(PlayerPrefsKeys.CURRENT_TUTORIAL_LEVEL, 3 );
					PrizeResetterManager.ResetBoosts();
					break;
				case TUTORIAL5_NAME:
					CurrentPhase = TUTORIAL_PHASES.PHASE_5;
					PlayerPrefs.SetInt(PlayerPrefsKeys.CURRENT_TUTORIAL_LEVEL, 4 );
					PrizeResetterManager.ResetBoosts();
					break;
				default:
					newTutorialState = false;
					ExitTutorialMode();	
					break;
			}
			IsOnTutorialMode = newTutorialState;
			if ( !IsOnTutorialMode ) {
				Singleton.GiveTutorialPrizeNonStatic();
			}
		} else {
			IsOnTutorialMode = false;
			ExitTutorialMode();
		}
	}
	
	public static void TutorialLevelWasWon( LevelData pLevel ) {
		// A win ends tutorial mode only in phase 5, for a tutorial level while the mode is on;
		// other phases keep it.
		if ( pLevel != null && pLevel.IsTutorialLevel && IsOnTutorialMode ) {
			switch ( CurrentPhase ) {
				case TUTORIAL_PHASES.PHASE_5:
					ExitTutorialMode();
					break;
			}
		}
	}
	
	/// <summary>
	/// Sets the ONE_OF_EACH_TUBE_AWARDED key before awarding, so the reward is granted once per
	/// saved prefs; GiveTutorialPrizeNonStatic does the same through an instance.
	/// </summary>
	public static void GiveTutorialPrize() {
		if ( !PlayerPrefs.HasKey(PlayerPrefsKeys.ONE_OF_EACH_TUBE_AWARDED ) ) {
			PlayerPrefs.SetString(PlayerPrefsKeys.ONE_OF_EACH_TUBE_AWARDED, "true");
			AddPrices();
		}
	}

	/// <summary>
	/// Gives one of each of the nine listed boost types and logs each award for analytics; it has
	/// no once-only guard of its own.
	/// </summary>
	public static void AddPrices() {
		Character.POWERUPS_TYPE[] prizes = new Character.POWERUPS_TYPE[]
			{	Character.POWERUPS_TYPE.CIRCUS,
				Character.POWERUPS_TYPE.HORSE_SHOE,
				Character.POWERUPS_TYPE.LAB_VIALS,
				Character.POWERUPS_TYPE.MAGNET,
				Character.POWERUPS_TYPE.SNOWBALL_GUN,
				Character.POWERUPS_TYPE.SPEED_POWERUP,
				Character.POWERUPS_TYPE.SUPER_SUIT,
				Character.POWERUPS_TYPE.TESLA,
				Character.POWERUPS_TYPE.WINGS	};
		foreach( Character.POWERUPS_TYPE prize in prizes) {
			InventoryManager.Singleton.GiveBoost( prize, 1, false );
			ArcadeAnalyticsTracking.Singleton.TrackAwardTube( prize, 1, "One of each after tutorial" );
		}
	}
	
	public void GiveTutorialPrizeNonStatic() {
		if ( !PlayerPrefs.HasKey(PlayerPrefsKeys.ONE_OF_EACH_TUBE_AWARDED ) ) {
			PlayerPrefs.SetString( PlayerPrefsKeys.ONE_OF_EACH_TUBE_AWARDED, "true");
			AddPrices();
		}
	}
	
	/// <summary>
	/// Disarms the stop, sets the pause flag, sets timeScale to 0 so time-scaled movement freezes,
	/// shows the step's gesture and pauses sound channels; nothing in this class sets timeScale
	/// back.
	/// </summary>
	private void PauseGame() {
		_stopBear = false;
		_gamePaused = true;
		
		Time.timeScale = 0.0f;
		
		StartGestureAnimation();
		
		BELVONIASoundManager.Instance.PauseAllPlayingChannels();
	}
	
}
