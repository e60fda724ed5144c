/*
 * Defines the DATA_TYPE and PREF_KEY enums that the other classes use to build PlayerPrefs keys.
 * Each key is the enum member's name as a string, obtained through ToString or through
 * concatenation with string.Empty, and GetKeyString gives that same string. The panel component
 * holds a set of DebugPairParameter entries. It applies or resets all of them in one call, and it
 * forwards its reset button to controlScreen.ResetPanels.
 */
using UnityEngine;

public class DebugPanel : MonoBehaviour 
{
	public enum DATA_TYPE
	{
		FLOAT,
		INT,
		STRING
	}

	/// <summary>
	/// Keys come from the member names, not the numeric values. Renaming a member changes its key
	/// and leaves values stored under the old name unread, while reordering members leaves the keys
	/// unchanged.
	/// </summary>
	public enum PREF_KEY
	{
		PURE_ICE_KEY,
		CRACKED_ICE_KEY,
		SNOW_KEY,
		DIRTY_SNOW_KEY,
		SNOWY_ROCKS_KEY,
		BALLOON_POP_FORCE_KEY,
		JETPACK_ACCEL_KEY,
		SNOWGUN_SHOOTS_KEY,
		INFLATE_MAX_SIZE,
		SLINGSHOOT_POWER,
		BEAR_MAX_SPEED,
		JET_MAX_SPEED,
		GRAVITY,
		PIN_WEIGHT,
		SLINGSHOT_CAMERA_DISTANCE,
		SLINGSHOT_CAMERA_HEIGHT,
		SLINGSHOT_CAMERA_FIELD_OF_VIEW,
		SLINGSHOT_CAMERA_TARGET_LOOK_DISTANCE,
		REGULAR_CAMERA_DISTANCE,
		REGULAR_CAMERA_HEIGHT,
		REGULAR_CAMERA_FIELD_OF_VIEW,
		REGULAR_CAMERA_TARGET_LOOK_DISTANCE,
		RED_FRICTION_KEY,
		GREEN_FRICTION_KEY,
		BLUE_FRICTION_KEY,
		ALPHA_FRICTION_KEY,
		SLINGSHOT_MULTIPLIER,
		SLIDE_SENSIBILITY,
		TAP_SENSIBILITY,
		ICE_CUBE_ANGULAR_DRAG_KEY,
		ICE_CUBE_DRAG_KEY,
		ICE_CUBE_MASS_KEY,
		ICE_CUBE_COLLITION_BOOST_KEY,
		PINS_CAMERA_DISTANCE_KEY,
		PINS_CAMERA_MOVEMENT_SPEED_KEY,
		PINS_CAMERA_MAXIMUM_PINS_FOR_MAXIMUM_EFFECT_KEY,
		SHOW_ADS_BEFORE_FRAMES_SAVE_KEY,
		APP_VERSION_URL_SAVE_KEY,
		APP_VERSION_SAVE_KEY,
		APP_VERSION_TEXT_SAVE_KEY,
		LAST_TIME_MESSAGES_WERE_RETRIEVED_FROM_SERVER,
		DAILY_CRATE_INFO,
		DAILY_CRATE_SHOULD_ACTIVATE,
		INGAME_CRATE_INFO,
		INGAME_CRATE_SHOULD_ACTIVATE,
		PURCHASED_CRATE_INFO,
		BOOST_TIER_INFO,
		EXTRA_SHOT_CONFIGURATION,
		APP_HAS_BEEN_LAUNCHED,
		INITIAL_COINS,
		LAST_CONFIRMED_DAILY_CRATE_TIME,
		SHOULD_GIVE_DAILY_CRATE_TO_PLAYER,
		LAST_TIME_THAT_DAILY_CRATE_WAS_GIVEN,
		CONSECUTIVE_DAYS_THAT_PLAYER_USED_APP,
		NEXT_MESSAGE_SYSTEM_DOWNLOAD_MESSAGE_TIME,
		SHOULD_DOWNLOAD_MESSAGES,
		CHOSEN_PACKAGE_KEY,
		SAVED_JSON_OF_MESSAGES_KEY,
		DEVICE_COUNTRY_CODE,
		ALREADY_GAVE_INITIAL_COINS_TO_PLAYER,
		NEXT_HINT_FOR_PLAYER,
		DAILY_CRATE_HAS_BEEN_AWARDED,
		CONFIGURATION_PACK_USED,
		BRANDBOOST_ACTIVE,
		BRANDBOOST_PARTNER_NAME,
		BRANDBOOST_SITE_NAME,
		BRANDBOOST_GAME_NAME,
		AD_SYSTEM_ACTIVE,
		AD_SYSTEM_PARTNER_NAME,
		AD_SYSTEM_SITE_NAME,
		AD_SYSTEM_GAME_NAME,
		MESSAGE_SYSTEM_URL,
		MESSAGE_SYSTEM_TIME_URL,
		MESSAGE_SYSTEM_DISTRIBUTOR,
		ANALYTICS_DISTRIBUTOR,
		TUTORIAL_HINT_DISPLAYED,
		DOWNLOADED_MESSAGES,
		PLAYER_HAS_ENTERED_STORE_TUBE_SCREEN,
		TUTORIAL_TO_STORE_MESSAGE_WAS_SHOWN,
		EXTRA_SHOT_PRICE,
		AMOUNT_OF_TIME_ON_AIR
	}

	public BELVONIAText titleText;
	public FPLUIButton resetButton;
	public ControlsSelectionScreen controlScreen;
	public DebugPairParameter[] pairs;

	public static string GetKeyString(PREF_KEY pKey)
	{
		return pKey.ToString ();
	}

	// Use this for initialization
	public void Start () 
	{
		// The handler is attached only when a reset button is assigned.
		if (resetButton) {
			resetButton.OnClick += OnResetPressedDelegate;
		}
	}
	
	public void OnResetPressedDelegate(FPLUIButton sender)
	{
		// This needs controlScreen to be assigned in the inspector.
		controlScreen.ResetPanels ();
	}

	public virtual void ApplyChanges()
	{
		// Each pair writes its own key in array order, so if two pairs share a key, the later one
		// wins.
		foreach (DebugPairParameter pair in pairs)
		{
			pair.ApplyChange();
		}
	}

	public virtual void SetDefaultValues()
	{
		foreach (DebugPairParameter pair in pairs)
		{
			pair.SetDefaultValue();
		}
	}
}
