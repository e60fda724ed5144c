/*
 * Holds the game's shared tag and layer names, storage keys, resource and sound paths, scene
 * names, item type names and numeric defaults as compile-time constants, plus two static lists of
 * prefab names built from those constants. Each value is written once here and referenced by name.
 * A change therefore reaches every comparison, lookup or load that uses the constant. Because the
 * members are public const, their values are copied into each compiled caller, so a caller built
 * separately keeps the old value until it is rebuilt. The using directive serves only the
 * List<string> type of the two static lists.
 */
using System.Collections.Generic;

/// <summary>
/// Every member is either const or static, so values are read as Definitions.NAME without an
/// instance. The const strings and numbers are compile-time literals that can serve as switch case
/// labels, while the two List&lt;string&gt; fields are ordinary static fields created once when the
/// type is initialised.
/// </summary>
public class Definitions
{
	
	/// <summary>
	/// Held as text, not as a number, so comparing it with another version string is a text
	/// comparison unless the caller parses it. For example, "1.0.10" sorts before "1.0.2" under
	/// ordinal ordering, because '1' is less than '2' at the fifth character.
	/// </summary>
	public const string GAME_VERSION = "1.0.1";

	// Metadata files:

	public const string PACKAGES_FILE = "Xmls/PBPackages";

	/// <summary>
	/// Ends with a slash, so a file name can be appended directly: LEVELS_BASE_PATH + "x" gives
	/// "Xmls/Packages/x". PACKAGES_FILE above has neither a trailing slash nor an extension.
	/// </summary>
	public const string LEVELS_BASE_PATH = "Xmls/Packages/";

	/// <summary>
	/// These are bare names with no folder or extension, unlike LEVELS_BASE_PATH. Whatever builds a
	/// full path or key from them has to add any folder or suffix itself.
	/// </summary>
	public const string DLC_PACKAGES_DATA = "DLCPackagesData";

    public const string PACKAGE_PROGRESS_XML = "PlayerPackageProgress";

    public const string LEVELS_PROGRESS_XML = "UnlockedLevels";

    //PACKAGES
    public const string DEFAULT_PACKAGE_ID = "p2";
    /// <summary>
    /// DEFAULT_PACKAGE_ID above is an identifier matched as text, not an index. The costume total
    /// is an int fixed at compile time, and as an exclusive bound it covers 0 to 9.
    /// </summary>
    public const int TOTAL_QUANTITY_OF_COSTUMES = 10;

	//Layers
	public const int UI_LAYER_INT = 19;
	/// <summary>
	/// These are layer indices in int form. Shifted into a bit mask, 1 &lt;&lt; 19 is 524288 and 1
	/// &lt;&lt; 29 is 536870912, and both fit in a 32-bit int.
	/// </summary>
	public const int LOOKPOINT_LAYER_INT = 29;

    //Tags
    public const string COUNTER_ANIMATION_TAG = "CounterAnimation";
    /// <summary>
    /// The value is "RangeVisualClueTag", which differs from the constant's name. Matching uses the
    /// value, so any object tagged by hand must carry exactly this text.
    /// </summary>
    public const string RANGE_VISUAL_CUE_TAG = "RangeVisualClueTag";
    public const string RETURN_PATH_TAG = "ReturnPath";
    /// <summary>
    /// ARCADE_PENGUIN_TAG ("Penguin") and PENGUIN_TAG further down ("PenguinTag") are different
    /// strings, so an object carrying one does not match the other.
    /// </summary>
    public const string ARCADE_PENGUIN_TAG = "Penguin";
    public const string ARCADE_VISUAL_PENGUIN_TAG = "VisualPenguin";
    public const string LANDING_CRATE_COLLIDER_TAG = "LandingCrateCollider";
	public const string GAME_UPDATE_AVAILABLE = "GAME_UPDATE_AVAILABLE";
    public const string PIN_PREFABS_TAG = "PinPrefabs";
    public const string LEVEL_EDITOR_TAG = "LevelEditor";
    public const string FLY_CONTROLLER = "FlyController";
    public const string FLYOVER_SCREEN = "FLYOVER_SCREEN";
    public const string TRAIL_MANAGER = "TrailManager";
    public const string LIMIT_COLLIDERS_TAG = "LimitCollider";
    public const string EDITOR_CAMERA_PATH_TAG = "EditorCameraPath";
    /// <summary>
    /// MAIN_CAMERA holds "Main Camera" with a space, and CAMERA_2D_TAG below holds "MainCamera"
    /// without one. String equality is exact, so the two never compare equal.
    /// </summary>
    public const string MAIN_CAMERA = "Main Camera";
    public const string PLAYER_TAG = "Player";
    public const string VISUAL_BEAR_TAG = "VisualBear";
    public const string PIN_TAG = "Pin";
    public const string MAGNET_COLLIDER_TAG = "MagnetCollider";
    public const string BORDER_TAG = "Border";
    public const string GOLD_PIN_TAG = "GoldPin";
    public const string END_LANE_TAG = "EndLane";
    public const string BIG_BOUNCE_WALL_TAG = "BigBounceWall";
    public const string WALL_TAG = "Wall";
    public const string TREE_TOP_TAG = "TreeTop";
    public const string CAMERA_2D_TAG = "MainCamera";
	//Obstacle's Tags
	public const string TREE_TAG = "Tree";
	public const string CRATER_TAG = "Crater";
		//Item's Tags
	public const string BOOST_TAG = "Boost";
	public const string SCORE_BOARD_MANAGER_TAG = "ScoreboardManager";
	public const string SNOW_BALL_TAG = "SnowBall";
	public const string HORSE_SHOE_TAG = "HorseShoe";
	public const string INAPP_PURCHASES_MANAGER_TAG = "InAppPurchasesManager";
	public const string ACTION_EVENT_MANAGER_TAG = "ActionEventManager";
	public const string GRAPHICS_MANAGER_TAG = "GraphicsManager";
	public const string INFLATE_TAG = "Inflate"; 
	public const string BOOST_MANAGER_TAG = "BoostManager";
	public const string MULTIPLIER_MANAGER_TAG = "MultiplierManager";
	public const string REGULAR_GAMEPLAY_MANAGER_TAG = "RegularGameplayManager";
	public const string MENU_CONTROLLER_TAG = "MenuController";
	public const string HUD_EDITOR_ARCADE_TAG = "HudControlsEditorArcade";
	public const string TOP_VIEW_SCREEN_TAG = "TopCameraViewScreen";
	public const string PIN_MANAGER_TAG = "PinManager";
	public const string BUMPERS_COLLIDER_TAG = "Bumper";
	public const string BUMPERS_ANIMATION_TAG = "BumperAnimation";

		//Gutters' Tags
	public const string GUTTERS_TAG = "Gutters";
		//Managers' Tags
	public const string TUTORIAL_MANAGER_TAG = "TutorialManager";
	public const string BUNDLE_UNLOADER_MANAGER_TAG = "BundleUnloaderManager";
	public const string GAME_CONTROLLER_TAG = "GameController";
	public const string ARCADE_TUTORIAL_MANAGER_TAG = "ArcadeTutorialManager";
	public const string PIN_CHECK_COLLIDER_TAG = "PinCheckCollider";
	public const string PIN_COUNT_COLLIDER_TAG = "PinCountCollider";
	public const string ANALYTICS_TRACKING_TAG = "AnalyticsManager";
	public const string LIGHT_SOURCE_TAG = "LightSource";
	public const string CONNECTION_COMPONENT_MANAGER_TAG = "ConnectionComponentManager";
	public const string MESSAGE_SYSTEM_TAG = "MessageSystem";
	public const string MESSAGE_LISTENER_TAG = "MessageListener";
	public const string PENGUIN_TAG = "PenguinTag";
	public const string START_OPAQUE_TAG = "StartOpaque";
	public const string END_LANE_REFERENCES = "EndLaneReferences";
	public const string SOUND_MANAGER_TAG = "SoundManager";
	public const string BRAND_BOOST_MANAGER = "BrandBoostManager";
	public const string GOOGLE_ANALYTICS = "GoogleAnalytics";
    public const string GAME_CIRCLE_MANAGER = "GameCircleManager";
    
	//Objects' Tags
	public const string COME_BACK_NOTIFICATIONS_MANAGER = "CBNotificationsManager";
	public const string AD_SYSTEM_MANAGER = "AdSystemManager";
	public const string LEVEL_CONTROLLER_TAG = "LevelController";
	public const string ARCADE_CRATES_CONTROLLER_TAG = "ArcadeCratesController";
	public const string LEVEL_LOADER_TAG = "LevelLoader";
	public const string ARCADE_LEVEL_CONTROLLER_TAG = "ArcadeLevelController";

	public const string EFFECTS_MANAGER_TAG = "EffectsManager";
	public const string EMAIL_LEVEL_MANAGER_TAG = "EmailLevelManager";
    public const string TESLA_SOURCE_POINT_TAG = "TeslaPoint";

	//Element's Tags
	public const string ICE_CUBE_TAG = "IceCube";
	/// <summary>
	/// PIN_CHILD_TAG ("PinChild") differs from PIN_TAG ("Pin") and GOLD_PIN_TAG ("GoldPin").
	/// Equality is whole-string, so "Pin" does not match either of them by prefix or suffix.
	/// </summary>
	public const string PIN_CHILD_TAG = "PinChild";

	//  Scree IDs:
	public const string MAIN_MENU = "MAIN_MENU";

	/// <summary>
	/// Screens appear in two forms. The short upper-case keys MAIN_MENU, LEVEL_SELECT,
	/// DAILY_CRATE_SCREEN and ARCADE_LOADING_SCREEN are paired by name with the lower-case
	/// *_SCREEN_ID strings below. The two forms are separate literals, so changing one leaves the
	/// other as it was.
	/// </summary>
	public const string LEVEL_SELECT = "LEVEL_SELECT";

	public const string DAILY_CRATE_SCREEN = "DAILY_CRATE_SCREEN";

	public const string ARCADE_LOADING_SCREEN = "ARCADE_LOADING_SCREEN";

	public const string MAIN_MENU_SCREEN_ID = "pb_arcade_main_menu_animation";

	public const string LEVEL_SELECT_SCREEN_ID = "ui_level_selection_screen";

	public const string DAILY_CRATE_SCREEN_SCREEN_ID = "pb_daily_crate_first_time_animation";

    public const string ARCADE_LOADING_SCREEN_ID = "pb_menu_arcade_loading_animation_pf";


	/// <summary>
	/// OPTIONS has only the short upper-case form, and no *_SCREEN_ID constant is paired with it in
	/// this class.
	/// </summary>
	public const string OPTIONS = "OPTIONS";

	public const string BEAR_RETURN = "BearReturn";

	public const string INVENTORY_MANAGER = "InventoryManager";

    public const string ROCK_TERRAIN = "TerrainRock";

    public const string BUSH_TAG = "Bush";

    public const string TUBE_MATERIAL_MANAGER_TAG = "TubeMaterialManager";

    public const string SCORE_NOTIFICATIONS_ANCHOR_TAG = "ScoreNotificationsAnchor";

	// Objects' timeOut:
	public const float GAME_CENTER_AUTHENTICATION_TIMEOUT = 60f;
	/// <summary>
	/// Both timeouts are 60f and declared float, so they compare with float time values without a
	/// cast. They are independent, so editing one leaves the other at 60.
	/// </summary>
	public const float MESSAGE_SYSTEM_TIMEOUT = 60f;
	
	//Layers
	public const int UI_LAYER_NUMBER = 19;
	public const int LOOKPOINT_LAYER_NUMBER = 29;
	/// <summary>
	/// From here the layer constants are names rather than indices. LOOKPOINT_LAYER further down
	/// shares the text "LookPoint" with LOOKPOINT_TAG.
	/// </summary>
	public const string DRAG_LAYER = "DragLayer";
	public const string ACTIVATE_DRAG_LAYER = "ActivateDragArea";
    public const string PIN_LAYER = "Pins";
	public const string BLOCKS_LAYER = "Blocks";
    /// <summary>
    /// The value is "ChacterRampCollider" as written, and a name lookup needs exactly this
    /// spelling.
    /// </summary>
    public const string CHARACTER_RAMPS_COLLIDER = "ChacterRampCollider";
	
	/// <summary>
	/// These are key strings. Changing a value changes the key itself, so reads made with the new
	/// text will not find entries written under the old text.
	/// </summary>
	public const string LAST_TIME_MESSAGES_WERE_RETRIEVED_FROM_SERVER = "LastTimeMessagesWereRetrievedFromServer";
	public const string LAST_SIMPLE_MESSAGE_DATE = "LastSimpleMessageDate";
	public const string LAST_RATE_MESSAGE_DATE = "LastRateMessageShownDate";
	
	/// <summary>
	/// These four status values are compared as text. Default .NET string equality is ordinal and
	/// case-sensitive, so "success" would not equal MESSAGE_SYSTEM_STATUS_SUCCESS.
	/// </summary>
	public const string MESSAGE_SYSTEM_STATUS_SUCCESS = "Success";
	public const string MESSAGE_SYSTEM_STATUS_FAIL = "Fail";
	public const string MESSAGE_SYSTEM_STATUS_IDLE = "Idle";
	public const string MESSAGE_SYSTEM_STATUS_IN_PROGRESS = "InProgress";
	
	//Misc
	public const float TIME_INTERVAL_FOR_CHECKING_MESSAGES = 86400f;
	
	public const string NEWEST_CREATED_DATE = "NewestCreatedDate";

	/// <summary>
	/// The value strings, not the constant names, are the keys. POPPED_BALLONS_KEY works under
	/// "PoppedBalloons" and HAS_FALLEN_IN_GUTTER_KEY under "FellInGutter".
	/// </summary>
	public const string COMPLETED_GAMES_KEY = "CompletedGames";
	public const string COLLECTED_CRATES_KEY = "CollectedCrates";
	public const string POPPED_BALLONS_KEY = "PoppedBalloons";
	public const string HAS_FALLEN_IN_GUTTER_KEY = "FellInGutter";

	public const string FIRST_APPLICATION_LAUNCH = "FirstAppLaunch";
	public const string APPLICATION_ON_HOLD_TIME = "ApplicationOnHoldTime";

	public const string APPLICATION_RATED = "AppRated";

    /// <summary>
    /// These three keys use lower camel case ("packageState", "levelSelectionState",
    /// "lastPackageUsed"), while most keys here start with a capital. The exact casing is part of
    /// the key.
    /// </summary>
    public const string PACKAGE_SELECTION_STATE = "packageState";

    public const string LEVEL_SELECTION_STATE = "levelSelectionState";

    public const string LAST_PACKAGE_USED = "lastPackageUsed";

    /// <summary>
    /// Prefixes such as "WLU_" and "GC_" are part of the key text. Renaming a constant without
    /// touching its value keeps the same key.
    /// </summary>
    public const string FIRST_LAUNCH_SERVER_TIME_KEY = "WLU_FirstLaunchServerTime";

    public const string FIRST_LAUNCH_GAME_CONTROLLER_KEY = "GC_FirstLaunch";

	public const string LAST_DAILY_CRATE_CLAIMED = "LAST_DAILY_CRATE_CLAIMED";

	/// <summary>
	/// There are two separate keys, one per mode, so the entry under "ManiacBallonInTenPin" is
	/// independent of the one under "ManiacBallonInArcade".
	/// </summary>
	public const string MANIAC_BALLON_IN_TEN_PIN = "ManiacBallonInTenPin";
	public const string MANIAC_BALLON_IN_ARCADE = "ManiacBallonInArcade";

    public const string WEEKLY_LEVELS_BUNDLE_URL_KEY = "WL_LevelsBundleURL";

    public const string WEEKLY_LEVELS_BUNDLE_VERSION_KEY = "WL_LevelsBundleVersion";

    public const string WEEKLY_LEVELS_UPDATE_AVAILABLE_KEY = "WL_UpdateAvailable";

    /// <summary>
    /// These are three distinct const strings, so code branching on shot results can use them
    /// directly as switch case labels.
    /// </summary>
    public const string STRIKE_SHOT_RESULT = "StrikeShotResult";

    public const string SPARE_SHOT_RESULT = "SpareShotResult";

    public const string REGULAR_SHOT_RESULT = "RegularShotResult";

    public const string TUTORIAL_STATE = "tutorialState";

    /// <summary>
    /// "tutorialState" and "ArcadeTutorialState" differ in casing style as well as in text.
    /// </summary>
    public const string ARCADE_TUTORIAL_STATE = "ArcadeTutorialState";

    //Analytics
    public const string APPLICATION = "Application";
    public const string GAME_SESSION = "GameSession";
    public const string ITEM_DROP = "ItemDrop";
    /// <summary>
    /// The value is "FirstLauch" exactly as written. It differs from FIRST_APPLICATION_LAUNCH
    /// ("FirstAppLaunch") and FIRST_LAUNCH_GAME_CONTROLLER_KEY ("GC_FirstLaunch").
    /// </summary>
    public const string FIRST_LAUNCH = "FirstLauch";

    public const string END = "End";
    public const string START = "Start";

    public const string GAME_STATS = "GameStats";
    public const string SETTING_STATS = "SettingStats";
    public const string ITEM_STATS = "ItemStats";

    public const string ITEM_PICKUP = "ItemPickup";
    public const string ITEM_USED = "ItemUsed";
    public const string ITEM_COLLECTED = "ItemCollected";

    public const string CRATE = "Crate";
    /// <summary>
    /// BOOST is "Boost", the same text as BOOST_TAG above. The two constants compare equal even
    /// though their names differ.
    /// </summary>
    public const string BOOST = "Boost";

    public const string BUMPERS = "Bumpers";

    public const string ENABLE = "Enable";
    public const string DISABLE = "Disable";

    public const string ALT_CONTROLS = "AltControls";

    public const string ACHIEVEMENTS = "Achievements";

    public const string TUTORIAL = "Tutorial";

	//  Objects' Name:

	public const string PLAYER_NAME_TEXT_OBJECT_NAME = "player_name";

	public const string const_ENVIROMENT_NAME = "const Enviroment";

	public const string PLAYER_NAME_LABEL = "CurrentPlayerNameLabel";

	public const string IGLOO_COLLIDER_NAME = "igloo_pin_collider";
    /// <summary>
    /// IGLOO_COLLIDER_NAME is an object name in lower case with underscores, while IGLOO_TAG is a
    /// tag. They are separate strings.
    /// </summary>
    public const string IGLOO_TAG = "Igloo";
	/// <summary>
	/// Unlike the other prefab names, this one carries a "commons/" folder prefix.
	/// CRATE_PREFAB_NAME below is a bare name.
	/// </summary>
	public const string CRATE_PREFAB_ARCADE_NAME = "commons/common_arcade_crate_pf";

	public const string CRATE_PREFAB_NAME = "pb_editor_crate_pf";

    //Prefabs
	public const string TREE1_PREFAB_NAME = "arctic_tree_1_pf";
    public const string TREE2_PREFAB_NAME = "arctic_tree_2_pf";
    public const string TREE_BIG_PREFAB_NAME = "arctic_tree_big_pf";
    
    public const string BEAR_PREFAB_NAME = "arctic_bear_editor_pf";
	public const string PIN_PREFAB_NAME = "pb_pin_prefab_1_pf";
	public const string ARTIC_STONE_1_PREFAB_NAME = "arctic_stone_01_pf";
	public const string ARTIC_STONE_2_PREFAB_NAME = "arctic_stone_02_pf";
	public const string ARTIC_STONE_3_PREFAB_NAME = "arctic_stone_03_pf";

    public const string RETURN_BEAR_PREFAB_NAME = "pb_return_path_editor";
	/// <summary>
	/// PIN_PREFAB_1_NAME and PIN_PREFAB_NAME hold the same text "pb_pin_prefab_1_pf", so they
	/// compare equal. Changing one leaves the other as it was.
	/// </summary>
	public const string PIN_PREFAB_1_NAME = "pb_pin_prefab_1_pf";
    public const string ARTIC_RANDOM_TREES = "arctic_random_trees_pf";
    /// <summary>
    /// SPECIAL_PREFABS below uses CLONE_SUFIX, which is declared after it. This works because
    /// CLONE_SUFIX is const: ARTIC_STONE_1_PREFAB_NAME + CLONE_SUFIX folds at compile time into
    /// "arctic_stone_01_pf(Clone)". Turned into a static readonly field declared later, CLONE_SUFIX
    /// would still be null while the list is built, and the suffix would drop out. All six
    /// SPECIAL_PREFABS entries end in "(Clone)", while the two SPECIAL_RANDOM_PREFABS entries do
    /// not.
    /// </summary>
    public const string ARTIC_RANDOM_STONES = "arctic_random_stones_pf";

	//Special Prefabs
	public static List<string> SPECIAL_PREFABS = new List<string>()
		{
			ARTIC_STONE_1_PREFAB_NAME + CLONE_SUFIX, ARTIC_STONE_2_PREFAB_NAME + CLONE_SUFIX,
		    ARTIC_STONE_3_PREFAB_NAME + CLONE_SUFIX, TREE1_PREFAB_NAME + CLONE_SUFIX, 
            TREE2_PREFAB_NAME + CLONE_SUFIX, TREE_BIG_PREFAB_NAME + CLONE_SUFIX
		};

    //Special Random Prefabs
    public static List<string> SPECIAL_RANDOM_PREFABS = new List<string>()
        {
            ARTIC_RANDOM_TREES, ARTIC_RANDOM_STONES
        };

	//Others
	public const string CLONE_SUFIX = "(Clone)";

	//Particle effect paths
	public const string PATH_TO_EFFECTS = "prefabs/graphic_effects/";

	//PLATAFORM PATHS
	public const string PATH_TO_MESSAGE_SYSTEM = "prefabs/commons/message_system";

	//SOUNDS:
	
	// 10 Pin:

	public const string STRIKE_SHORTER = "sounds/tenPin/sfx/sound_PB_Strike_shorter_V2";

	/// <summary>
	/// Sound constants are full resource paths without file extensions, split between
	/// "sounds/tenPin/..." and "sounds/arcade/..." folders. They are not names to append to
	/// PATH_TO_EFFECTS or any other base.
	/// </summary>
	public const string SPECIAL_HITBOX = "sounds/tenPin/sfx/sound_special_hitbox";
	
	public const string BUTTON_CLICK = "sounds/tenPin/sfx/sound_UI_button_click";
	
	public const string UNLOCK_BOX_TAP = "sounds/tenPin/sfx/sound_unlock_box_tap_1";
	
	public const string UNLOCK_BOX_TAP_2 = "sounds/tenPin/sfx/sound_unlock_box_tap_2";

    /// <summary>
    /// SNOWBALL_HIT sits in the tenPin folder, and its file name starts with "sounds_" rather than
    /// "sound_". The path is used as written.
    /// </summary>
    public const string SNOWBALL_HIT = "sounds/tenPin/sfx/sounds_snowball_hit";

	// Arcade:

	public const string ACHIEVEMENT_EARNED = "sounds/arcade/sfx/sound_arcade_achievement_earned";
	
	public const string BEAR_COLLIDE_ICECUBES = "sounds/arcade/sfx/sound_arcade_bear_collide_icecubes";
	
	public const string BEAR_HIT_ROCK = "sounds/arcade/sfx/sound_arcade_bear_hit_rock";
	
	public const string BEAR_JUMP_RAMP = "sounds/arcade/sfx/sound_arcade_bear_jump_ramp";
	public const string BEAR_JUMP_RAMP_SMALL = "sounds/arcade/sfx/sound_arcade_Bear_jump_ramp_small";

	public const string BONUS_NOTIFICATION1 = "sounds/arcade/sfx/sound_arcade_bonus_notification1";
	public const string BONUS_NOTIFICATION2 = "sounds/arcade/sfx/sound_arcade_bonus_notification2";
	public const string BONUS_NOTIFICATION3 = "sounds/arcade/sfx/sound_arcade_bonus_notification3";

	public const string BOOST_BUTTON_PRESS = "sounds/arcade/sfx/sound_arcade_boost_button_press";

	/// <summary>
	/// There are ten PURCHASE_* paths here and ten EQUIP_* paths further down. The purchase files
	/// contain "boost_purchase_" and the equip files "equip_", so neither group's path can be
	/// derived from the other's.
	/// </summary>
	public const string PURCHASE_CIRCUS_BALLOON = "sounds/arcade/sfx/sound_arcade_boost_purchase_circus_balloon";
	public const string PURCHASE_HORSESHOE = "sounds/arcade/sfx/sound_arcade_boost_purchase_horseshoe";
	public const string PURCHASE_JET = "sounds/arcade/sfx/sound_arcade_boost_purchase_jet";
	public const string PURCHASE_SNOWBALLGUN = "sounds/arcade/sfx/sound_arcade_boost_purchase_snowballgun";
	public const string PURCHASE_SUPERSUIT = "sounds/arcade/sfx/sound_arcade_boost_purchase_supersuit";
	public const string PURCHASE_TESLA = "sounds/arcade/sfx/sound_arcade_boost_purchase_tesla";
	public const string PURCHASE_MAGNET = "sounds/arcade/sfx/sound_arcade_boost_purchase_magnet";
	public const string PURCHASE_UNICORN = "sounds/arcade/sfx/sound_arcade_boost_purchase_unicorn";
	public const string PURCHASE_VIALS = "sounds/arcade/sfx/sound_arcade_boost_purchase_vials";
	public const string PURCHASE_WINGS = "sounds/arcade/sfx/sound_arcade_boost_purchase_wings";

	public const string BOOST_UNSELECT = "sounds/arcade/sfx/sound_arcade_boost_unselect";
	
	public const string BUTTON_TURNING = "sounds/arcade/sfx/sound_arcade_button_turning";

	public const string CART_BUTTON = "sounds/arcade/sfx/sound_arcade_cart_button";

	public const string CIRCUS_BALLOON = "sounds/arcade/sfx/sound_arcade_circus_balloon";

	public const string COIN_PURCHASE = "sounds/arcade/sfx/sound_arcade_coin_purchase";
	public const string COIN_PURCHASE_FAIL = "sounds/arcade/sfx/sound_arcade_coin_purchase_fail";

	public const string HORSESHOE_BEING_THROWN = "sounds/arcade/sfx/sound_arcade_horseshoe_being_thrown";
	public const string HORSESHOE_ON_ICE = "sounds/arcade/sfx/sound_arcade_horseshoe_on_ice";
	public const string HORSESHOE_RINGING_PIN = "sounds/arcade/sfx/sound_arcade_horseshoe_ringing_pin";
	public const string HORSESHOE_TUBE_WHINNY = "sounds/arcade/sfx/sound_arcade_horseshoe_tube_whinny";

	public const string ICE_IMPACT = "sounds/arcade/sfx/sound_arcade_ice_impact";
	public const string ICE_SLIDE = "sounds/arcade/sfx/sound_arcade_ice_slide";

	public const string J_ROTATING_CRANK = "sounds/arcade/sfx/sound_arcade_J_rotating_crank";

	public const string JETBOOST_IDLE = "sounds/arcade/sfx/sound_arcade_jetboost_idle";
	public const string JETBOOST_LONG_JET_BLAST = "sounds/arcade/sfx/sound_arcade_jetboost_long_jet_blast";

	public const string LAUNCHER_ROTATE_LONG = "sounds/arcade/sfx/sound_arcade_launcher_rotate_long";
	/// <summary>
	/// The five short rotation paths are numbered 1 to 5 beside one long variant. They are separate
	/// constants, so any pick among them must list them explicitly.
	/// </summary>
	public const string LAUNCHER_ROTATE_SHORT1 = "sounds/arcade/sfx/sound_arcade_launcher_rotate_short1";
	public const string LAUNCHER_ROTATE_SHORT2 = "sounds/arcade/sfx/sound_arcade_launcher_rotate_short2";
	public const string LAUNCHER_ROTATE_SHORT3 = "sounds/arcade/sfx/sound_arcade_launcher_rotate_short3";
	public const string LAUNCHER_ROTATE_SHORT4 = "sounds/arcade/sfx/sound_arcade_launcher_rotate_short4";
	public const string LAUNCHER_ROTATE_SHORT5 = "sounds/arcade/sfx/sound_arcade_launcher_rotate_short5";

	public const string MAGNET_ACTIVELY_PULLING = "sounds/arcade/sfx/sound_arcade_magnet_actively_pulling";
	public const string MAGNET_GETTING_ONE_PIN = "sounds/arcade/sfx/sound_arcade_magnet_getting_one_pin";
	public const string MAGNET_IDLE_LOOP = "sounds/arcade/sfx/sound_arcade_magnet_idle_loop";
	public const string MAGNET_PINS_FALLING = "sounds/arcade/sfx/sound_arcade_magnet_pins_falling";

	public const string NOT_ENOUGH_COINS = "sounds/arcade/sfx/sound_arcade_not_enough_coins";

	public const string ARCADE_PAUSE = "sounds/arcade/sfx/sound_arcade_pause";
	public const string PLAY_BUTTON = "sounds/arcade/sfx/sound_arcade_play_button";

	public const string SNOWBALL_GUN_IDLE_TARGETTING = "sounds/arcade/sfx/sound_arcade_snowball_gun_idle_targetting";
	/// <summary>
	/// The constant name says SHOTTING, but its path ends in "shooting". The path value is what
	/// matters.
	/// </summary>
	public const string SNOWBALL_GUN_SHOTTING = "sounds/arcade/sfx/sound_arcade_snowball_gun_shooting";
	public const string SNOWBALL_GUN_HITTING_PINS = "sounds/arcade/sfx/sound_arcade_snowball_gun_snowball_hitting_pins";

	public const string SNOWMOBILE_TOW_TUBE_LOOP = "sounds/arcade/sfx/sound_arcade_snowmobile_tow_tube_loop";

	public const string STAR_ALL3 = "sounds/arcade/sfx/sound_arcade_star_all3";
	public const string STAR_AWARDED = "sounds/arcade/sfx/sound_arcade_star_awarded";

	public const string SUPERSUIT_CUTTING_THROUG_PINS = "sounds/arcade/sfx/sound_arcade_supersuit_cutting_through_pins";
	public const string SUPERSUIT_LASER_EMISSIONS = "sounds/arcade/sfx/sound_arcade_supersuit_laser_emissions";

	public const string TAP_TO_PLAY_TO_START = "sounds/arcade/sfx/sound_arcade_tap_play_to_start";
	public const string TAPPING_BACK = "sounds/arcade/sfx/sound_arcade_tapping_back";

	public const string TESLA_IDLE_WHILE_ACTIVE = "sounds/arcade/sfx/sound_arcade_tesla_idle_while_active";
	public const string TESLA_IDLE_WHILE_INACTIVE = "sounds/arcade/sfx/sound_arcade_tesla_idle_while_inactive";
	public const string TESLA_PINS_DISINTEGRATING = "sounds/arcade/sfx/sound_arcade_tesla_pins_disintegrating";
	public const string TESLA_SUBSEQUENT_PIN_ZAPS = "sounds/arcade/sfx/sound_arcade_tesla_subsequent_pin_zaps";

	public const string TUBE_GLIDE_SNOW = "sounds/arcade/sfx/sound_arcade_tube_glide_snow";
	public const string TUBE_GLIDE_STONE = "sounds/arcade/sfx/sound_arcade_tube_glide_stone";
	public const string TUBE_HITTING_ICE = "sounds/arcade/sfx/sound_arcade_tube_hitting_ice";
	/// <summary>
	/// TUBE_HITTING_PIN sits among the arcade tube sounds, but its file name is
	/// "sound_pins_single_hit_1", with no "arcade" part. It is still under "sounds/arcade/sfx".
	/// </summary>
	public const string TUBE_HITTING_PIN = "sounds/arcade/sfx/sound_pins_single_hit_1";
	public const string TUBE_HITTING_STONE = "sounds/arcade/sfx/sound_arcade_tube_hitting_stone";
	public const string TUBE_LAND_CRACKED_ICE = "sounds/arcade/sfx/sound_arcade_tube_land_cracked_ice";
	public const string TUBE_LAND_ICE = "sounds/arcade/sfx/sound_arcade_tube_land_ice";
	public const string TUBE_LAND_SNOW = "sounds/arcade/sfx/sound_arcade_tube_land_snow";

	public const string UNICORN_EXPLODE = "sounds/arcade/sfx/sound_arcade_unicorn_explode";
	public const string UNICOR_LAUNCH = "sounds/arcade/sfx/sound_arcade_unicorn_launch";

	public const string VIAL_BREAK = "sounds/arcade/sfx/sound_arcade_vial_break";
	public const string VIAL_MELTING_DOWN = "sounds/arcade/sfx/sound_arcade_vial_melting_down";
	public const string VIAL_TOSS = "sounds/arcade/sfx/sound_arcade_vial_toss";

	public const string WING_BOOST_DEPLOY = "sounds/arcade/sfx/sound_arcade_wing_boost_deploy";
	public const string WING_BOOST_FLAPPING = "sounds/arcade/sfx/sound_arcade_wing_boost_flapping";
	public const string WING_BOOST_GLIDING = "sounds/arcade/sfx/sound_arcade_wing_boost_gliding";
	public const string WING_BOOST_LANDING = "sounds/arcade/sfx/sound_arcade_wing_boost_landing";

	/// <summary>
	/// Music lives under "sounds/arcade/music/" rather than "sfx". The main theme's file name
	/// contains "arcade", while the four winter tracks, numbered 1 to 4, do not.
	/// </summary>
	public const string POLAR_BOWLER_MAINTHEME = "sounds/arcade/music/music_arcade_PolarBowler_MainTheme";

	public const string POLAR_BOWLER_WINTER1 = "sounds/arcade/music/music_PolarBowler_Winter1";
	public const string POLAR_BOWLER_WINTER2 = "sounds/arcade/music/music_PolarBowler_Winter2";
	public const string POLAR_BOWLER_WINTER3 = "sounds/arcade/music/music_PolarBowler_Winter3";
	public const string POLAR_BOWLER_WINTER4 = "sounds/arcade/music/music_PolarBowler_Winter4";

	public const string BALLOON_TUBE = "sounds/arcade/sfx/sound_arcade_balloon_tube";
	public const string BUTTON_LEVEL_SELECT = "sounds/arcade/sfx/sound_arcade_button_level_select";
	public const string BUTTON_MODE_SELECT = "sounds/arcade/sfx/sound_arcade_button_mode_select";
	public const string BUTTON_SETTINGS = "sounds/arcade/sfx/sound_arcade_button_settings";
	public const string BUTTON_TROPHY = "sounds/arcade/sfx/sound_arcade_button_trophy";
	public const string COIN_SCREEN_LOAD = "sounds/arcade/sfx/sound_arcade_coin_screen_load";
	public const string EQUIP_HORSESHOE = "sounds/arcade/sfx/sound_arcade_equip_horseshoe";
	public const string EQUIP_JET = "sounds/arcade/sfx/sound_arcade_equip_jet";
	public const string EQUIP_MAGNET = "sounds/arcade/sfx/sound_arcade_equip_magnet";
	public const string EQUIP_SNOWBALL = "sounds/arcade/sfx/sound_arcade_equip_snowball";
	public const string EQUIP_SUPERSUIT = "sounds/arcade/sfx/sound_arcade_equip_supersuit";
	public const string EQUIP_TESLA = "sounds/arcade/sfx/sound_arcade_equip_tesla";
	public const string EQUIP_UNICORN = "sounds/arcade/sfx/sound_arcade_equip_unicorn";
	public const string EQUIP_VIAL = "sounds/arcade/sfx/sound_arcade_equip_vial";
	public const string EQUIP_WINGS = "sounds/arcade/sfx/sound_arcade_equip_wings";
	public const string EQUIP_CIRCUS = "sounds/arcade/sfx/sound_arcade_equip_circus";
	public const string HIT_LARGE_CUBE = "sounds/arcade/sfx/sound_arcade_hit_large_cube";
	public const string LEVEL_UNLOCKING = "sounds/arcade/sfx/sound_arcade_level_unlocking";
	public const string PINS_HITS_GROUND = "sounds/arcade/sfx/sound_arcade_pin_hits_ground";
	public const string UNICORN_ENDING = "sounds/arcade/sfx/sound_arcade_unicorn_ending";


	//Items Types

	//Actual Types
	public const string CIRCUS = "CIRCUS";
	/// <summary>
	/// The ten upper-case item types from CIRCUS to UNICORN and the ten *_TYPE strings below are
	/// separate vocabularies. "TESLA" and "Tesla" are unequal under default ordinal comparison, and
	/// the second list contains words absent from the first, such as "Jet", "Laser" and "Cowboy".
	/// </summary>
	public const string SPEED_POWERUP = "SPEED_POWERUP";
	public const string TESLA = "TESLA";
	public const string SUPER_SUIT = "SUPER_SUIT";
	public const string HORSE_SHOE = "HORSE_SHOE";
	public const string WINGS = "WINGS";
	public const string SNOWBALL_GUN = "SNOWBALL_GUN";
	public const string LAB_VIALS = "LAB_VIALS";
	public const string MAGNET = "MAGNET";
	public const string UNICORN = "UNICORN";

	//Between user Types
	public const string CIRCUS_TYPE = "Circus";
	public const string JET_TYPE = "Jet";
	public const string TESLA_TYPE = "Tesla";
	public const string LASER_TYPE = "Laser";
	public const string COWBOY_TYPE = "Cowboy";
	public const string WINGS_TYPE = "Wings";
	public const string SNOWBALL_TYPE = "Snowball";
	public const string VIALS_TYPE = "Vials";
	public const string MAGNET_TYPE = "Magnet";
	public const string UNICORN_TYPE = "Unicorn";

	// Stars:
	public const int STARS_PER_LEVEL = 3;

	// Crater Images:
	public const float CRATER_RECT_LEFT_OFFSET = 0.186f;

	/// <summary>
	/// With CRATER_RECT_LEFT_OFFSET at 0.186 and this width at 0.65, offset plus width is 0.836.
	/// Top 0.09 plus height 0.71 below gives 0.80. All four values lie between 0 and 1, and each is
	/// independent, so changing one means rechecking its pair's sum.
	/// </summary>
	public const float CRATER_RECT_WIDTH_PROPORTION = 0.65f;

	public const float CRATER_RECT_TOP_COORDINATE = 0.09f;

	public const float CRATER_RECT_HEIGHT = 0.71f;

	// Player name:
	public const int PLAYER_NAME_MAX_CHARS = 10;

	//Iphone LeaderBoard ID
	public const string IPHONE_LEADER_BOARD_ID = "all_time_polar_score";

	//Android Leaderboards IDs
	public const string ANDROID_BOWLING_SCORE_LEADERBOARD_ID = "BowlingScoreData";
	/// <summary>
	/// Each leaderboard id is its own literal, so changing the id used on one platform leaves the
	/// others unchanged.
	/// </summary>
	public const string ANDROID_POLAR_SCORE_LEADERBOARD_ID = "PolarScoreData";

	// Scenes:
	public const string INGAME_PREVIEW_SCENE = "pb_arcade_bowling_preview_scene";

	/// <summary>
	/// Scene constants are bare names with no folder or extension, unlike the resource paths above.
	/// PROFILE_SCENE is the only one without the "pb_" prefix.
	/// </summary>
	public const string ARCADE_LOADING_SCENE = "pb_arcade_loading_scene";

	public const string LEVEL_EDITOR_SCENE = "pb_level_editor_window_scene";

	public const string MAIN_MENU_SCENE = "pb_main_menu_scene";

	public const string PROFILE_SCENE = "profile_scene";

	public const string TEN_PIN_BOWLING_SCENE = "pb_10_pin_bowling_scene";

	// Global Enviroment Value Settings:
	public const string RED_FRICTION = "RedFriction";

	/// <summary>
	/// Eight *_FRICTION keys are declared here. Float defaults for red, green, blue and alpha
	/// appear further down as *_FRICTION_DEFAULT_VALUE, and a key is tied to its default only by
	/// naming.
	/// </summary>
	public const string GREEN_FRICTION = "GreenFriction";

	public const string BLUE_FRICTION = "BlueFriction";

	public const string ALPHA_FRICTION = "AlphaFriction";

	public const string SNOW_FRICTION = "SnowFriction";

	public const string ICE_FRICTION = "IceFriction";

	public const string CRACKED_FRICTION = "CrackedFriction";

	public const string ROCKS_FRICTION = "RocksFriction";

	public const string START_LOADING_TIME = "StartLoadingTime";

	/// <summary>
	/// The value is "FinalLOadingTime", with an upper-case O, and lookups need this exact casing.
	/// </summary>
	public const string FINAL_LOADING_TIME = "FinalLOadingTime";

	public const string SLIDER_VALUE = "SliderValue";

	/// <summary>
	/// SPECIAL_EFFECT_VALUES ("profilerEffects") and SPECIAL_EFFECT ("SpecialEffect") share little
	/// text despite their similar names.
	/// </summary>
	public const string SPECIAL_EFFECT_VALUES = "profilerEffects";

	public const string SPECIAL_EFFECT = "SpecialEffect";

	public const string CUTSCENE_PROP = "CutsceneProp";

	/// <summary>
	/// Editor button names are lower case and end in "_button". The tool constants ERASER_TOOL and
	/// PAINT_TOOL below use a different style, so they never equal a button name.
	/// </summary>
	public const string EDITOR_PAINT_BTN = "paint_button";
	public const string EDITOR_ITEM_CATEGORY_BTN = "item_category_button";
	public const string EDITOR_MOVE_ITEM_BTN = "move_item_button";
	public const string EDITOR_ROTATE_ITEM_BTN = "rotate_item_button";
	public const string EDITOR_DRAG_BTN = "drag_button";
	public const string EDITOR_SELECT_ITEM_BTN = "select_item_button";
	public const string EDITOR_ZOOM_BTN = "zoom_button";
	public const string EDITOR_ERASER_BTN = "eraser_button";
	
	public const string ERASER_TOOL = "EraserTool";
	public const string PAINT_TOOL = "PaintTool";
	public const string TEMPORAL_GROUP_TAG = "TemporalGroup";

	//Layers
	public const string EDITOR_GROUP_ITEM_LAYER = "EditorGroupItem";
	/// <summary>
	/// LOOKPOINT_TAG and LOOKPOINT_LAYER below both hold "LookPoint", the same text under two
	/// names. INGAME_WALLS_LAYER's value is "Floor", so its name and value differ.
	/// </summary>
	public const string EDITOR_MAP_ELEMENT_LAYER = "EditorMapElement";
	public const string EDITOR_TERRAIN_LAYER = "Terrain";
	public const string INGAME_WALLS_LAYER = "Floor";
	public const string STRUCTURES_LAYER = "Structures";
	public const string LOOKPOINT_TAG = "LookPoint";
	public const string GROUP_OF_CAMERAS_TAG = "GroupOfCameras";
	public const string LOOKPOINT_LAYER = "LookPoint";
	public const string SNOW_PREFABS_TAG = "SnowPrefabs";
	public const string TROPICAL_PREFABS_TAG = "TropicalPrefabs";
	public const string DESERT_PREFABS_TAG = "DesertPrefabs";
	public const string MISC_PREFABS_TAG = "MiscPrefabs";
	/// <summary>
	/// The value is "BechPrefabs" as written, and that value is what matches.
	/// </summary>
	public const string BEACH_PREFABS_TAG = "BechPrefabs";
	/// <summary>
	/// These three editor folders start with "/" and lack a trailing slash, so they append to a
	/// base without one: "data" + EDITOR_MAPS_PATH gives "data/EditorMaps". The two default-group
	/// paths below end with "/" so a file name can follow them directly.
	/// </summary>
	public const string EDITOR_GROUPS_PATH = "/EditorGroups";
	public const string EDITOR_PINS_PATH = "/EditorPinGroups";
	public const string EDITOR_MAPS_PATH = "/EditorMaps";
	public const string EDITOR_DEFAULT_GROUPS_PATH = "Xmls/EditorDefaultGroups/Props/";
	public const string EDITOR_DEFAULT_PINS_GROUPS_PATH = "Xmls/EditorDefaultGroups/Pins/";
	/// <summary>
	/// The extensions include the leading dot, so "a" + GROUPS_EXTENSION gives "a.grp".
	/// </summary>
	public const string GROUPS_EXTENSION = ".grp";
	public const string MAP_EXTENSION = ".map";

	/// <summary>
	/// The defaults for the red, green, blue and alpha friction keys are 0.09, 0.1, 0.3 and 2. The
	/// alpha default is the only one above 1.
	/// </summary>
	public const float RED_FRICTION_DEFAULT_VALUE = .09f;
	
	public const float GREEN_FRICTION_DEFAULT_VALUE = .1f;
	
	public const float BLUE_FRICTION_DEFAULT_VALUE = .3f;
	
	public const float ALPHA_FRICTION_DEFAULT_VALUE = 2f;
	
	/// <summary>
	/// 9.8 is the usual rounded value of standard gravity in metres per second squared. As a float,
	/// it stores the nearest binary approximation, not exactly 9.8.
	/// </summary>
	public const float DEFAULT_GRAVITY = 9.8f;

	/// <summary>
	/// Of the four ice cube defaults, angular drag and collision boost are zero, drag is 0.05 and
	/// mass is 150.
	/// </summary>
	public const float DEFAULT_ICE_CUBE_ANGULAR_DRAG = 0f;
	public const float DEFAULT_ICE_CUBE_DRAG = .05f;
	public const float DEFAULT_ICE_CUBE_MASS = 150f;
	public const float DEFAULT_ICE_CUBE_COLLITION_BOOST = 0f;
	
	public const float SLINGSHOT_MULTIPLIER_DEFAULT_VALUE = 11f;
	
	/// <summary>
	/// Slide and tap sensibility share the default 0.5 but are separate constants, so either can be
	/// tuned alone.
	/// </summary>
	public const float SLIDE_SENSIBILITY_DEFAULT_VALUE = .5f;
	
	public const float TAP_SENSIBILITY_DEFAULT_VALUE = .5f;
		
	public const float PINS_CAMERA_HEIGHT_FACTOR = 4.274f;

	/// <summary>
	/// -8.13 is the only negative float in this class, while the height factor is positive.
	/// Dropping the sign would change the value's direction as well as its size.
	/// </summary>
	public const float PINS_CAMERA_DISTANCE_FACTOR = -8.13f;

	public const float PINS_CAMERA_DISTANCE_DEFAULT_VALUE = 1.25f;

	public const float PINS_CAMERA_MOVEMENT_SPEED_DEFAULT_VALUE = .14f;

	/// <summary>
	/// Unlike the other pins-camera defaults, this one is an int, so it takes whole numbers only.
	/// </summary>
	public const int PINS_CAMERA_PINS_FOR_MAXIMUM_EFFECT_DEFAULT_VALUE = 10;

	// LookViews Targets Names:
	public const string SUPER_SUIT_BOOST_CAMERA_TARGET_TAG = "SuperSuitLookPoint";

	/// <summary>
	/// Every camera target tag here ends in "LookPoint", the text of LOOKPOINT_TAG. Matching is
	/// whole-string, so "TeslaLookPoint" does not equal "LookPoint".
	/// </summary>
	public const string TESLA_BOOST_CAMERA_TARGET_TAG = "TeslaLookPoint";

	public const string CIRCUS_BOOST_CAMERA_TARGET_TAG = "CircusLookPoint";

	public const string VIALS_CAMERA_TARGET_TAG = "VialsLookPoint";

	public const string ZOOM_OUT_BOOST_CAMERA_TARGET_TAG = "ZoomOutLookPoint";

	public const string BEAR_STOPPED_MOVING_CAMERA_TARGET_TAG = "BearStoppedLookPoint";
	
	public const string UNICORN_CAMERA_TARGET_TAG = "UnicornLookPoint";

	public const string TOP_VIEW_CAMERA_TARGET_TAG = "TopViewLookPoint";

    public const string RAMP_EXIT_CAMERA_TARGET_TAG = "RampExitLookPoint";

    /// <summary>
    /// The value is "RampUpLookPoint", not a "RampEnter" form, and that value is what must match.
    /// </summary>
    public const string RAMP_ENTER_CAMERA_TARGET_TAG = "RampUpLookPoint";

    public const string SNOW_GUN_CAMERA_TARGET_TAG = "SnowGunLookPoint";

    public const string HORSESHOE_CAMERA_TARGET_TAG = "HorseShoeLookPoint";

    // Burner Values:

    public const float WALL_SURFACE_FRICTION = .3f;

    /// <summary>
    /// WALL_SURFACE_FRICTION equals BLUE_FRICTION_DEFAULT_VALUE at 0.3, and AIR_FRICTION is 0.01.
    /// They are independent constants, so editing one does not move the other.
    /// </summary>
    public const float AIR_FRICTION = .01f;

    //Message System Parameters
    public const string MESSAGE_SYSTEM_LANGUAGE_PARAMETER = "language";
    /// <summary>
    /// Casing is mixed here: "Distributor" starts with a capital, while the others are lower camel
    /// case, such as "osVersion". Wherever these serve as parameter names, the spellings go out
    /// exactly as written.
    /// </summary>
    public const string MESSAGE_SYSTEM_DISTRIBUTOR_PARAMETER = "Distributor";
    public const string MESSAGE_SYSTEM_PLATFORM_PARAMETER = "platform";
    public const string MESSAGE_SYSTEM_OS_PARAMETER = "osVersion";
    public const string MESSAGE_SYSTEM_COUNTRY_CODE_PARAMETER = "countryCode";
    public const string MESSAGE_SYSTEM_FIRST_LAUNCH_PARAMETER = "firstLaunch";
    public const string MESSAGE_SYSTEM_SCREEN_HEIGHT_PARAMETER = "screenHeight";
    public const string MESSAGE_SYSTEM_SCREEN_WIDTH_PARAMETER = "screenWidth";

    /// <summary>
    /// There are three lower-case platform values, with "other" standing for any platform that is
    /// neither of the first two.
    /// </summary>
    public const string MESSAGE_SYSTEM_IOS_PLATFORM_VALUE = "ios";
    public const string MESSAGE_SYSTEM_ANDROID_PLATFORM_VALUE = "android";
    public const string MESSAGE_SYSTEM_OTHER_PLATFORM_VALUE = "other";

    /// <summary>
    /// The value -1 is negative, so it stays distinct from zero and from any positive count held in
    /// the same place.
    /// </summary>
    public const int NO_ADS_SHOULD_BE_SHOWN = -1;

    public const string SHOW_ADS_BEFORE_FRAMES_SAVE_KEY = "showAdsBeforeFramesKey";

    /// <summary>
    /// The starting coin balance is an int, so adding to or subtracting from 2500 stays exact.
    /// </summary>
    public const int INITIAL_AMOUNT_OF_COINS = 2500;
}
