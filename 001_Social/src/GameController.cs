/*
 * Sets up the game's long-lived manager objects when the scene starts. Awake copies the inspector
 * editor flag into a static field. Start then marks the first launch in PlayerPrefs, loads XML
 * configuration, creates the preliminary objects, picks the localization language and, when
 * createOnStart is set, creates the full manager set. Most Create methods first look for an
 * existing object by tag or name and clone the inspector prefab only when none is found, marking
 * the clone DontDestroyOnLoad. Reloading a scene that holds this controller therefore reuses
 * instances that survived the earlier load instead of adding copies.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Names given to cloned managers, replacing the default name that Instantiate gives a clone,
    /// which ends in "(Clone)".
    /// </summary>
    private const string MENU_MANAGER_NAME = "pb_menu_manager_pf";
    private const string SOUND_MANAGER_NAME = "pb_sound_manager_pf";
    private const string EMAIL_MANAGER_NAME = "pb_email_level_manager_pf";
    private const string IAP_MANAGER_NAME = "pb_iap_manager_pf";
    private const string ACTION_EVENT_MANAGER_NAME = "action_event_manager_pf";
    private const string GRAPHICS_MANAGER_NAME = "graphics_manager_pf";
    private const string BUNDLE_UNLOADER_MANAGER_NAME = "bundle_unloader_pf";
    private const string TUBE_MATERIALES_MANAGER_NAME = "tube_materials_manager_pf";
    private const string COME_BACK_NOTIFS_MANAGER_NAME = "cb_notifications_manager_pf";

    /// <summary>
    /// Resources path of the prefab that CreateAchivmentsBanner loads and clones.
    /// </summary>
    public const string BANNER_PREFAB_NAME = "prefabs/achievements/achievement_banner";


    /// <summary>
    /// Holds the raw system language name from DetectLanguage, even when localization falls back to
    /// English.
    /// </summary>
    public static string language ;
	
	/// <summary>
	/// Prefab references assigned in the inspector; each Create method clones one of them when no
	/// live instance is found.
	/// </summary>
	public GameObject menuManager;
	public GameObject emailLevelManager;
	public GameObject iapManager;
	public GameObject soundManager;
	public GameObject inventoryManager;
	public GameObject actionEventManager;
	public GameObject graphicsManager;
	public GameObject brandBoostManager;
	public GameObject googleAnalytics;
	public GameObject bundleUnloaderManager;
	public GameObject gameCircleManager;
	public GameObject comeBackNotificationsManager;
	public TubeMaterialsManager tubeMaterialsManager;
	
	/// <summary>
	/// When true, CreateObjects skips the email, purchase, achievement banner and brand boost
	/// objects; Awake also publishes it through the static flag below.
	/// </summary>
	public bool isEditor;
	/// <summary>
	/// Static so other code can read it without a reference to this controller; Awake sets it
	/// before this object's Start runs.
	/// </summary>
	public static bool userIsUsingTheLevelEditor;
	/// <summary>
	/// When false, Start stops after the preliminary objects and language setup, and CreateObjects
	/// must be called from elsewhere.
	/// </summary>
	public bool createOnStart = true;

	void Awake()
	{
		userIsUsingTheLevelEditor = isEditor;
	}
		
		// Use this for initialization
		void Start ()
		{
		
			// The key is written only once, with its own name as the value, so its presence alone
			// shows that an earlier launch reached this point.
			if(!PlayerPrefs.HasKey("GC_FirstLaunch"))
			{
				PlayerPrefs.SetString("GC_FirstLaunch","GC_FirstLaunch");
			}

			// Configuration files are loaded before any object is created, and the language is
			// chosen before the full manager set is built.
			LoadDefaultConfiguration();
			CreatePreliminaryObjects();
			DetectLanguage();
			if (createOnStart)
			{
				CreateObjects();
			}
			
		}

	/// <summary>
	/// Builds the objects that are needed whatever createOnStart says, then starts analytics
	/// tracking through its singleton.
	/// </summary>
	public void CreatePreliminaryObjects()
	{
        
		CreateGameboostInitializer();
		CreatePersistenceManager();
		CreateInventoryManager();
		CreateGoogleAnalytics();
		CreateClearBadgeCount();
		
        ArcadeAnalyticsTracking.Singleton.Start();
	}
	
	/// <summary>
	/// GameObject.Find only finds active objects by exact name, so the clone's name is what keeps
	/// it to a single copy.
	/// </summary>
	private void CreateGameboostInitializer()
	{
		if(GameObject.Find("GameboostInitializer") == null)
		{
			GameObject gbInitializationObject = new GameObject("GameboostInitializer");
			gbInitializationObject.AddComponent<GameBoostInitializer>();
			DontDestroyOnLoad(gbInitializationObject);
		}
	}
	
    private void CreateClearBadgeCount() {

       if(GameObject.Find("ClearBadgeCount") == null) {
            GameObject clearBadgeObj = new GameObject("ClearBadgeCount");
            clearBadgeObj.AddComponent<ClearBadgeCount>();
            DontDestroyOnLoad(clearBadgeObj);
       }
    }

	// Create all persistent objects
	public void CreateObjects()
	{

		// The graphics manager is created first, ahead of the menu, sound and action event
		// managers.
		CreateGraphicsManager();
		CreateMenuManager();
		CreateSoundManager();
		CreateActionEventManager();
		
		// In editor mode these four objects are left out.
		if (!isEditor)
		{
			CreateEmailManager();
			CreateIAPManager();
			CreateAchivmentsBanner();
			CreateBrandBoostManager();
		}
		
		CreateTubeMaterialsManager();
		CreateBundleUnloaderManager();
		CreateGameCircleManager();
		CreateComeBackNotificationsManager();
	}
		
	public GameObject CreateInventoryManager()
	{
		// The clone is not tagged here, so a later call finds it only if the prefab already
		// carries the InventoryManager tag.
		GameObject inventoryManagerObject = GameObject.FindGameObjectWithTag("InventoryManager");
		if(inventoryManagerObject == null)
		{
			inventoryManagerObject = Instantiate(inventoryManager) as GameObject;
			inventoryManagerObject.name = "pb_inventory_manager_pf";
			DontDestroyOnLoad(inventoryManagerObject);
		}
		return inventoryManagerObject;
	}
	
	public GameObject CreateSoundManager()
	{
		GameObject soundManagerObject = GameObject.FindGameObjectWithTag("SoundManager");
		if(soundManagerObject == null)
		{
			soundManagerObject = Instantiate(soundManager) as GameObject;
			soundManagerObject.name = SOUND_MANAGER_NAME;
			DontDestroyOnLoad(soundManagerObject);
		}
		return soundManagerObject;
	}
	
	public void CreateAchivmentsBanner()
	{
		GameObject  loadedobjectPref = Resources.Load(BANNER_PREFAB_NAME) as GameObject;
		GameObject bannerControllerObj = Instantiate(loadedobjectPref) as GameObject;
		bannerControllerObj.name = "bannerController";
		bannerControllerObj.tag = "AchievmentBanner";
	}
		
	public GameObject CreateMenuManager()
	{
		GameObject menuManagerObject = GameObject.FindGameObjectWithTag("MenuController");
		// With no prefab assigned and no tagged object found, null is returned and nothing is
		// created.
		if((menuManagerObject == null) && (menuManager != null))
		{
			menuManagerObject = Instantiate(menuManager) as GameObject;
			menuManagerObject.name = MENU_MANAGER_NAME;
			DontDestroyOnLoad(menuManagerObject);
		}
		return menuManagerObject;
	}	
	
	public GameObject CreateEmailManager()
	{
		GameObject emailLevelManagerObject = GameObject.FindGameObjectWithTag("EmailLevelManager");
		if((emailLevelManagerObject == null) && (emailLevelManager != null))
		{
			emailLevelManagerObject = Instantiate(emailLevelManager) as GameObject;
			emailLevelManagerObject.name = EMAIL_MANAGER_NAME;
			DontDestroyOnLoad(emailLevelManagerObject);
		}
		return emailLevelManagerObject;
	}
	
	public GameObject CreateIAPManager()
	{
		GameObject iAPManager = GameObject.FindGameObjectWithTag("InAppPurchasesManager");
		if((iAPManager == null) && (iapManager != null))
		{
			iAPManager = Instantiate(iapManager) as GameObject;
			iAPManager.name = IAP_MANAGER_NAME;
			DontDestroyOnLoad(iAPManager);
		}
		return iAPManager;
	}
	
	public void CreatePersistenceManager()
	{
		// The lookup goes through the manager's static instance rather than a tagged object.
		if (PersistenceManager.Instance == null)
		{
			PersistenceManager.InitializeManager();
		}
	}
	
	public GameObject CreateActionEventManager()
	{
		GameObject actionEventManagerObject = GameObject.FindGameObjectWithTag("ActionEventManager");
		if((actionEventManagerObject == null) && (actionEventManager != null))
		{
			actionEventManagerObject = Instantiate(actionEventManager) as GameObject;
			actionEventManagerObject.name = ACTION_EVENT_MANAGER_NAME;
			DontDestroyOnLoad(actionEventManagerObject);
		}
		
		// Initialize runs on every call, whether the object was just cloned, already existed or
		// was never created.
		ActionEventManager.Initialize();
		return actionEventManagerObject;
	}
		
	public GameObject CreateGraphicsManager()
	{
		GameObject graphicsManagerObject = GameObject.FindGameObjectWithTag("GraphicsManager");

        if ((graphicsManagerObject == null) && (graphicsManager != null))
        {
            graphicsManagerObject = Instantiate(graphicsManager) as GameObject;
            graphicsManagerObject.name = GRAPHICS_MANAGER_NAME;
        
		
        }
        // Called outside the if, so an object found by its tag is also marked to survive scene
        // loads.
        DontDestroyOnLoad(graphicsManagerObject);

		return graphicsManagerObject;
	}
	
	public GameObject CreateBundleUnloaderManager()
	{
		GameObject bundleUnloaderManagerObject = GameObject.FindGameObjectWithTag("BundleUnloaderManager");
		if((bundleUnloaderManagerObject == null) && (bundleUnloaderManager != null))
		{
			bundleUnloaderManagerObject = Instantiate(bundleUnloaderManager) as GameObject;
			bundleUnloaderManagerObject.name = BUNDLE_UNLOADER_MANAGER_NAME;
			// The tag is set on the clone so the lookup above finds it on later calls.
			bundleUnloaderManagerObject.tag = "BundleUnloaderManager";
			DontDestroyOnLoad(bundleUnloaderManagerObject);
		}
		return bundleUnloaderManagerObject;
	}
	
	public GameObject CreateBrandBoostManager()
	{
		GameObject brandBoostManagerObject = GameObject.FindGameObjectWithTag("BrandBoostManager");
		if(brandBoostManagerObject == null)
		{
			brandBoostManagerObject = Instantiate(brandBoostManager) as GameObject;
			brandBoostManagerObject.name = "BrandBoostManagerObject_pf";
			brandBoostManagerObject.tag = "BrandBoostManager";
			DontDestroyOnLoad(brandBoostManagerObject);
		}
		return brandBoostManagerObject;
	}
	
	public GameObject CreateGoogleAnalytics()
	{
		GameObject googleAnalyticsObject = GameObject.FindGameObjectWithTag("GoogleAnalytics");
		if(googleAnalyticsObject == null)
		{
			googleAnalyticsObject = Instantiate(googleAnalytics) as GameObject;
			googleAnalyticsObject.name = "GoogleAnalytics_pf";
			googleAnalyticsObject.tag = "GoogleAnalytics";
			DontDestroyOnLoad(googleAnalyticsObject);
		}
		return googleAnalyticsObject;
	}
	
	public TubeMaterialsManager CreateTubeMaterialsManager()
	{
		// The existence check uses the tag, and the tag is set on the clone so repeated calls find
		// it.
		GameObject tubeManagerObject = GameObject.FindGameObjectWithTag("TubeMaterialManager");
		TubeMaterialsManager manager = null;
		if(tubeManagerObject == null)
		{
			manager = (TubeMaterialsManager)Instantiate(tubeMaterialsManager);
			manager.gameObject.tag = "TubeMaterialManager";
			// Setting the component's name renames its GameObject.
			manager.name = TUBE_MATERIALES_MANAGER_NAME;
			DontDestroyOnLoad(manager.gameObject);
		}
		return manager;
	}
	
	public GameObject CreateGameCircleManager()
	{
		// Only for the one target platform checked here and outside the editor; otherwise null is
		// returned and no lookup is made.
		if(BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.Amazon && !Application.isEditor)
		{
			GameObject gameCircleObject = GameObject.FindGameObjectWithTag("GameCircleManager");
			if(gameCircleObject == null)
			{
				gameCircleObject = Instantiate(gameCircleManager) as GameObject;
				gameCircleObject.tag = "GameCircleManager";
				DontDestroyOnLoad(gameCircleObject);
			}
			return gameCircleObject;
		}
		return null;
	}
	
	public GameObject CreateComeBackNotificationsManager()
	{
		GameObject comeBackNotificationsManagerObject = GameObject.FindGameObjectWithTag("CBNotificationsManager");
		if(comeBackNotificationsManagerObject == null)
		{
			comeBackNotificationsManagerObject = Instantiate(comeBackNotificationsManager) as GameObject;
			comeBackNotificationsManagerObject.name = COME_BACK_NOTIFS_MANAGER_NAME;
			comeBackNotificationsManagerObject.tag = "CBNotificationsManager";
			DontDestroyOnLoad(comeBackNotificationsManagerObject);
		}
		return comeBackNotificationsManagerObject;
	}
	
	/// <summary>
	/// Each call pairs a path under Resources with a second key string that is handed to the loader
	/// together with it.
	/// </summary>
	private void LoadDefaultConfiguration()
	{
		ConfigurationFilesLoadingUtils.LoadFromConfigurationFile("Xmls/LevelParameters", "LEVEL_PARAMETERS");
		ConfigurationFilesLoadingUtils.LoadFromConfigurationFile("Xmls/Coins_data", "CoinsDatav2");
        ConfigurationFilesLoadingUtils.LoadFromConfigurationFile("Xmls/DirectBuyDeals", "DirectBuy");
	}
	
	private void DetectLanguage()
	{
		// The enum name is used as the language string, e.g. SystemLanguage.French gives "French".
		string sLanguage = Application.systemLanguage.ToString() ;
		language = sLanguage;
		// Unsupported languages keep their name in the static field but initialize localization
		// with English.
		if (PolarBowlerUtils.IsLanguageSupported (sLanguage)) {
				BELVONIALocalizer.InitializeLocalization(sLanguage);
			} else {
				// Defaulting to English
				BELVONIALocalizer.InitializeLocalization("English");
			}
	}
}
