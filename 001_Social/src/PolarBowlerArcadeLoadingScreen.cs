/*
 * Shows a loading screen with a random hint, then, half a second after Start, chooses a path from
 * the static currentTypeOfLoading. Level loads pass XML text to a fresh ArcadeBowlingLevelLoader.
 * Update polls that loader and, once it is loaded, either reinitialises a restarting level,
 * switches to the profile scene, or loads the preview scene. Menu transitions either load the main
 * menu scene and then run an OnSceneLoaded callback, or wait one second and go straight to a menu
 * screen.
 */
using UnityEngine;
using System.Collections;

public class PolarBowlerArcadeLoadingScreen : PolarBowlerMenuScreen 
{
	#region Types
	public enum LoadType
	{
		EDITOR_LOAD,
		NORMAL_LEVEL_LOAD,
		DOWNLOAD_LOAD,
		DIRECT_FILE_LOAD,
		PROFILE_LOAD,
		MAIL_LOAD,
		INGAME_TO_MAIN_MENU_LOAD,
		INGAME_TO_LEVEL_SELECT_LOAD,
		LEVEL_SELECT_LOAD,
		GAME_SELECT_LOAD,
		TUBE_SELECT_LOAD,
		WEEKLY_LEVELS_LOAD,
		STORE_LOAD_FROM_LEVEL_SELECT
	}
	#endregion

	#region Delegates
	delegate void OnSceneLoaded( PolarBowlerArcadeLoadingScreen pSender );
	#endregion

	#region Variables
	public GameObject 	loadingAnimationPrefab;
	public GameObject 	levelLoaderPrefab;
	public GameObject 	levelControllerPrefab;	
	public GameObject 	crateControllerPrefab;	

	private ArcadeBowlingLevelLoader 	_levelLoader;
	private LevelPropertiesController 	_levelController;
	private ArcadeCratesController		_crateController;
	private string						_levelString;
	/// <summary>
	/// Static, so the caller must set it before this screen starts. Start uses it to pick the hint
	/// and Initialize uses it to choose the load path.
	/// </summary>
	public static LoadType currentTypeOfLoading;
	
	private bool _isLoadingScene = false;
	private bool _loadInProfileMode = false;

	private static bool _isLevelLoaded = false;
	
	/// <summary>
	/// Ensures that FixedUpdate calls Initialize only once.
	/// </summary>
	private bool _startLoadingStarted = false;

	private LoadingAnimation loadingAnimation;
	#endregion

	#region Properties
	public static bool IsLevelLoaded
	{
		get
		{
			return _isLevelLoaded;
		}
		set
		{
			_isLevelLoaded = value;
		}
	}
	#endregion
	public override void Start()
	{
		loadingAnimation = ((GameObject)Instantiate(loadingAnimationPrefab)).GetComponent<LoadingAnimation>();
		UIUtils.AddChildAtOrigin(transform, loadingAnimation.transform);
		_starTime = Time.time;
		_startLoadingStarted = false;
		// Only NORMAL_LEVEL_LOAD and DOWNLOAD_LOAD count as level loads for hint selection.
		string randomHint = RandomHintsManager.RandomHintForPlayer(IsLevelLoad(currentTypeOfLoading));
		SplitAndDisplay(randomHint);
	}
	private bool IsLevelLoad(LoadType pLoadType)
	{
		return ( pLoadType == LoadType.NORMAL_LEVEL_LOAD || pLoadType == LoadType.DOWNLOAD_LOAD );
	}
	/// <summary>
	/// Puts one hint line on each label and clears any labels left over. For example, two lines and
	/// three labels fill labels 0 and 1 and empty label 2. If there are more lines than labels, an
	/// error is logged and the extra lines are dropped.
	/// </summary>
	private void SplitAndDisplay(string pText)
	{
		string[] hintLines = pText.Split(new char[]{'\n'});
		
		if ( hintLines == null || hintLines.Length == 0)
		{
			hintLines = new string[]{pText};
		}
		
		if ( hintLines.Length > loadingAnimation.hintLabels.Length)
		{
			Debug.LogError("Hint has " + hintLines.Length + " lines but the maximum is " + loadingAnimation.hintLabels.Length);
		}
		
		int i;
		for ( i = 0; i < Mathf.Min(loadingAnimation.hintLabels.Length, hintLines.Length); i++)
		{
			loadingAnimation.hintLabels[i].Text = hintLines[i];
		}
		
		for (; i < loadingAnimation.hintLabels.Length ; i++)
		{
			loadingAnimation.hintLabels[i].Text = string.Empty;
		}
	}
	/// <summary>
	/// Runs from FixedUpdate, not from Start. Every branch below, including the menu-only ones,
	/// runs only if the loader, the level controller and the crates controller were all obtained.
	/// </summary>
	public override void Initialize()
	{
		PBIngamePlayerPrefs.Save();
		if ( levelLoaderPrefab )
		{
			// Any existing loader is destroyed so a fresh one is created, while the level
			// controller and the crates controller are reused if found. Destroy takes effect at
			// the end of the frame.
			GameObject levelLoader = GameObject.FindGameObjectWithTag("LevelLoader");
			
			if ( levelLoader != null )
			{
				Destroy(levelLoader);		
			}

			levelLoader = (GameObject)Instantiate( levelLoaderPrefab );
			
			if ( levelLoader )
			{
				_levelLoader = levelLoader.GetComponent<ArcadeBowlingLevelLoader>();
			}
			else if( LogManager.AllowsLog() )
			{
				Debug.LogWarning("Error instianting the loader prefab.");
			}
		}
		else if( LogManager.AllowsLog()  )
		{
			Debug.LogWarning("The loading screen needs to have assigned the level loader.");
		}
		
		if ( levelControllerPrefab )
		{
			GameObject levelControllerObject;
			
			if ( GameObject.FindGameObjectWithTag("LevelController") )
			{
				levelControllerObject = GameObject.FindGameObjectWithTag("LevelController");
			}
			else
			{
				levelControllerObject = (GameObject)Instantiate( levelControllerPrefab );
			}
			
			if ( levelControllerObject )
			{
				_levelController = levelControllerObject.GetComponent<LevelPropertiesController>();
			}
			else if(LogManager.AllowsLog())
			{
				Debug.LogWarning("Error instianting the loader prefab.");
			}
		}
		else if(LogManager.AllowsLog())
		{
			Debug.LogWarning("The reference to the level controller prefab was not assigned");
		}
		if ( crateControllerPrefab )
		{
			GameObject crateControllerObject = GameObject.FindGameObjectWithTag("ArcadeCratesController");
			
			if ( crateControllerObject == null )
			{
				crateControllerObject = (GameObject)Instantiate( crateControllerPrefab );
			}
			
			if ( crateControllerObject )
			{
				_crateController = crateControllerObject.GetComponent<ArcadeCratesController>();
			}
			else if(LogManager.AllowsLog())
			{
				Debug.LogWarning("Error instianting the loader prefab.");
			}
		}
		else if(LogManager.AllowsLog())
		{
			Debug.LogWarning("The reference to the level controller prefab was not assigned");
		}
		if ( _levelLoader && _levelController && _crateController )
		{
			_levelLoader.LevelController = _levelController;
			_levelLoader.CratesController = _crateController;
			if ( currentTypeOfLoading == LoadType.EDITOR_LOAD )
			{
				// The editor's level is stored in PlayerPrefs under
				// LevelEditor.TEMPORAL_EDITOR_LEVEL_NAME. A selected package provides its resource
				// factory and the selection is then cleared; otherwise the base assets factory is
				// used.
				if ( PlayerPrefs.HasKey( LevelEditor.TEMPORAL_EDITOR_LEVEL_NAME ) )
				{
					if ( LevelSelectProcessUtils.GetSelectedPackage() != null  )
					{
						_levelLoader.ResourceFactory = LevelSelectProcessUtils.GetSelectedPackage().ResourceFactory;
						LevelSelectProcessUtils.ClearSelection();
					}
					else
					{
						_levelLoader.ResourceFactory = BaseAssetsManager.Instance.BaseAssetsFactory;
					}
					
					_levelLoader.LoadLevel(PlayerPrefs.GetString(LevelEditor.TEMPORAL_EDITOR_LEVEL_NAME));
				}
				else if( LogManager.AllowsLog() )
				{
					Debug.LogWarning("No level has been  created on the editor");
				}
			}	
			else if( currentTypeOfLoading == LoadType.NORMAL_LEVEL_LOAD )
			{
				// The asset unload coroutine runs alongside this load and is not awaited.
				StartCoroutine(UnloadAssets());
				TextAsset levelText = Resources.Load(LevelSelectProcessUtils.GetSelectedLevel().LevelPath)as TextAsset;
				FPLXML levelXML = new FPLXML(levelText);
				_levelLoader.ResourceFactory = LevelSelectProcessUtils.GetSelectedPackage().ResourceFactory;
				_levelLoader.LoadLevel(levelXML.GetStringXML());
				
			}
			else if ( currentTypeOfLoading == LoadType.DOWNLOAD_LOAD )
			{
				LevelData currentLevel = LevelSelectProcessUtils.GetSelectedLevel();
				PackageData packageData = LevelSelectProcessUtils.GetSelectedPackage();
				TextAsset levelText = packageData.LevelsBundle.Load(currentLevel.LevelPath)as TextAsset;
				FPLXML levelXML = new FPLXML(levelText);
				_levelLoader.ResourceFactory = packageData.ResourceFactory;
				_levelLoader.LoadLevel(levelXML.GetStringXML());

			}
			else if( currentTypeOfLoading == LoadType.PROFILE_LOAD )
			{
				// No ResourceFactory is assigned on this path. The profile flag sends Update to
				// the profile scene once the level finishes loading.
				TextAsset levelText = Resources.Load(LevelSelectProcessUtils.GetSelectedLevel().LevelPath)as TextAsset;
				FPLXML levelXML = new FPLXML(levelText);
				_levelLoader.LoadLevel(levelXML.GetStringXML());
				_loadInProfileMode = true;
			}

			else if( currentTypeOfLoading == LoadType.MAIL_LOAD )
			{

				// Requires an object tagged EmailLevelManager to exist in the scene.
				EmailLevelManager emailManager = GameObject.FindGameObjectWithTag("EmailLevelManager").GetComponent<EmailLevelManager>();

				FPLXML levelXML = new FPLXML(emailManager.CurrentData);

				_levelLoader.LoadLevel(levelXML.GetStringXML());

			}
			else if(currentTypeOfLoading == LoadType.INGAME_TO_LEVEL_SELECT_LOAD)
			{
				StartCoroutine(WaitForSceneLoadingEnd("pb_main_menu_scene", OnIngameToLevelSelectLoadingFinished));
			}
			else if(currentTypeOfLoading == LoadType.INGAME_TO_MAIN_MENU_LOAD)
			{
				StartCoroutine(WaitForSceneLoadingEnd("pb_main_menu_scene", OnIngameToMainMenuLoadingFinished));
			}
			else if(currentTypeOfLoading == LoadType.LEVEL_SELECT_LOAD)
			{
				FakeLoading(MenuManager.Screens.LEVEL_SELECT);
			}
			else if(currentTypeOfLoading == LoadType.GAME_SELECT_LOAD)
			{
				FakeLoading(MenuManager.Screens.NEW_PACKAGE_SELECT_SCREEN);
			}
			else if(currentTypeOfLoading == LoadType.TUBE_SELECT_LOAD)
			{
				StartCoroutine(WaitForSceneLoadingEnd("pb_main_menu_scene", OnTubeStoreLoaded));
			}
			else if(currentTypeOfLoading == LoadType.WEEKLY_LEVELS_LOAD)
			{
				FakeLoading(MenuManager.Screens.WEEKLY_LEVELS_SCREEN);
			}
			else if(currentTypeOfLoading == LoadType.STORE_LOAD_FROM_LEVEL_SELECT)
			{
				FakeLoading(MenuManager.Screens.POLAR_CAVE_SCREEN_BASIC);
			}
			
		}
		else if( LogManager.AllowsLog() )
		{
			Debug.LogWarning("Impossible to load the level because the level controler or the level loader were not instantiated");
		}
	}

	private IEnumerator UnloadAssets()
	{
		yield return Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Keeps the menu controller and this screen alive through the scene change. It waits one
	/// frame, unloads unused assets, then polls the async load until it is done. After that it
	/// loads tier information and waits two more frames before calling the callback.
	/// </summary>
	private IEnumerator WaitForSceneLoadingEnd(string pSceneName, OnSceneLoaded pOnSceneLoaded = null)
	{
		_isLoadingScene = true;
		DontDestroyOnLoad(_menuController);
		DontDestroyOnLoad(gameObject);

		yield return null;
		yield return StartCoroutine(UnloadAssets());

		AsyncOperation loader = Application.LoadLevelAsync(pSceneName);
		yield return null;
	
		while ( !loader.isDone )
		{
			yield return null;
		}
		InventoryManager.Singleton.LoadTierInformation();
		yield return null;
		
		yield return null;
		
		if (pOnSceneLoaded != null)
		{
			pOnSceneLoaded(this);
		}
	}

	private void Update()
	{
		// Runs once per load, because _levelLoader is cleared immediately after the check.
		if ( _levelLoader && _levelLoader.IsLevelLoaded )
		{
			_levelLoader = null;
			IsLevelLoaded = false;
			if( _loadInProfileMode )
			{
				MenuManager.saveScreen = MenuManager.Screens.PROFILER_HUD_SCREEN;
				Application.LoadLevel("profile_scene");
			}
			else
			if ( ( _isLoadingScene == false ) )
			{
				// On a restart the level controller is reinitialised in place and the boost screen
				// is stored in saveScreen, so no preview scene is loaded.
				if ( ArcadeBowlingLevelController.GetInstance() && ArcadeBowlingLevelController.GetInstance().IsRestart )
				{
					MenuManager.saveScreen = MenuManager.Screens.CHOOSE_BOOST_ARCADE_SCREEN;

					ArcadeBowlingLevelController.GetInstance().Initialize();
					
					return;

				}
				StartCoroutine(WaitForSceneLoadingEnd("pb_arcade_bowling_preview_scene", OnIngameSceneLoadingFinished));
			}
		}
	}
	/// <summary>
	/// Together with _starTime, this delays Initialize. If Start runs at Time.time 10.0, Initialize
	/// runs at the first FixedUpdate where Time.time is past 10.5.
	/// </summary>
	private float _startLoadingTime = .5f;
	private float _starTime = .5f;
	private void FixedUpdate()
	{
		if( !_startLoadingStarted && Time.time > _starTime + _startLoadingTime)
		{
			_startLoadingStarted = true;
			Initialize();
		}
	}

	public void FakeLoading( Screens nextScreen )
	{
		StartCoroutine( DoStuff( nextScreen ) );
	}

	/// <summary>
	/// Simulates a loading pause of one second of scaled game time before moving to the requested
	/// menu screen.
	/// </summary>
	private IEnumerator DoStuff( Screens nextScreen )
	{
		yield return new WaitForSeconds( 1f );
		_menuController.Goto( nextScreen , null );
	}

	private void OnTubeStoreLoaded(PolarBowlerArcadeLoadingScreen pSender)
	{
		// Opens the tube store first and then pushes LEVEL_SELECT, in that order.
		_menuController.Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_TUBES, null);
		_menuController.PushScreen(MenuManager.Screens.LEVEL_SELECT);
	}
	private void OnIngameToMainMenuLoadingFinished(PolarBowlerArcadeLoadingScreen pSender)
	{
		_menuController.Goto(MenuManager.Screens.MAIN_MENU, null);
	}

	private void OnIngameToLevelSelectLoadingFinished(PolarBowlerArcadeLoadingScreen pSender)
	{
		Screens nextScreen = MenuManager.Screens.LEVEL_SELECT;
		// The weekly-levels flag is consumed, so it redirects only one return from a game.
		if ( LevelPropertiesController.CameFromWeeklyLevels )
		{
			LevelPropertiesController.CameFromWeeklyLevels = false;
			nextScreen = MenuManager.Screens.WEEKLY_LEVELS_SCREEN;
		}
		_menuController.Goto(nextScreen, null);
	}
	
	private void OnIngameSceneLoadingFinished(PolarBowlerArcadeLoadingScreen pSender)
	{
		// In tutorial mode the flyover is skipped. The environment for the selected level is
		// applied only when a GraphicsManager and its ambient manager exist.
		if ( ArcadeTutorialManager.IsOnTutorialMode )
		{
			_menuController.Goto(MenuManager.Screens.CHOOSE_BOOST_ARCADE_SCREEN, null);
		}
		else
		{
			_menuController.Goto(MenuManager.Screens.FLY_OVER_SCREEN, null);
		}
		
		if ( LevelSelectProcessUtils.GetSelectedLevel() != null  && GraphicsManager.Singleton && GraphicsManager.Singleton.GetAmbientManager() )
		{
			AmbientManager ambientManager = GraphicsManager.Singleton.GetAmbientManager();
			ambientManager.ChangeEnviromentForLevel(LevelSelectProcessUtils.GetSelectedLevel());
		}
	}
}
