/*
 * Holds the PlayerPrefs key strings used across the game, plus thin helpers for saving values and
 * reading the control scheme. The string values are what is actually stored, so changing one
 * leaves the data saved under the old key unread. Some of these strings equal DebugPanel.PREF_KEY
 * member names, but not all do. ICE_CUBE_DRAG_KEY is "ICE_CUBE_DRAG" here, while the enum member
 * is ICE_CUBE_DRAG_KEY, so a value saved through one is not read through the other. The same holds
 * for the pins camera keys.
 */
using UnityEngine;

public class PlayerPrefsKeys {

	/// <summary>
	/// These static fields are not const, so they can be reassigned at run time. The const strings
	/// further down are instead compiled into each place that uses them.
	/// </summary>
	public static string TILT_STEER_POWER_KEY = "TiltPower";
	public static string TAP_STEER_POWER_KEY = "TapPower";
	public static string SLIDE_STEER_POWER_KEY = "SlidetPower";
	public static string SELECTED_CONTROL_KEY = "SelectedControl";

	public static string PINS_CAMERA_DISTANCE = "PinsCameraDistance";
	public static string PINS_CAMERA_MOVEMENT_SPEED = "PinsCameraSpeed";
	public static string PINS_CAMERA_PINS_FOR_MAXIMUM_EFFECT = "PinsCameraMaxPins";

	public static string PURE_ICE_KEY = "PURE_ICE_KEY";
	public static string CRACKED_ICE_KEY = "CRACKED_ICE_KEY";
	public static string SNOW_KEY = "SNOW_KEY";
	public static string DIRTY_SNOW_KEY = "DIRTY_SNOW_KEY";
	public static string SNOWY_ROCKS_KEY = "SNOWY_ROCKS_KEY";

	public static string SLINGSHOT_MULTIPLIER = "SLINGSHOT_MULTIPLIER";

	public static string SLIDE_SENSIBILITY = "SLIDE_SENSIBILITY";
	public static string TAP_SENSIBILITY = "TAP_SENSIBILITY";

	public static string ICE_CUBE_ANGULAR_DRAG_KEY = "ICE_CUBE_ANGULAR_DRAG_KEY";
	public static string ICE_CUBE_DRAG_KEY = "ICE_CUBE_DRAG";
	public static string ICE_CUBE_MASS_KEY = "ICE_CUBE_MASS_KEY";
	public static string ICE_CUBE_COLLITION_BOOST_KEY = "ICE_CUBE_COLLITION_BOOST_KEY";

	public static string TUTORIAL_MODE = "TUTORIAL_MODE";
	public static string CURRENT_TUTORIAL_LEVEL = "CURRENT_TUTORIAL_LEVEL";

	public static string ONE_OF_EACH_TUBE_AWARDED = "ONE_OF_EACH_TUBE_AWARDED";

	public static string IS_ON_TOP_VIEW_CAMERA = "IS_ON_TOP_VIEW_CAMERA";

	public const string UNLOCK_BANNER_LEVEL6_UNLOCKED = "UNLOCK_BANNER_LEVEL6_UNLOCKED";
	public const string UNLOCK_BANNER_LEVEL7_UNLOCKED = "UNLOCK_BANNER_LEVEL7_UNLOCKED";
	public const string UNLOCK_BANNER_LEVEL8_UNLOCKED = "UNLOCK_BANNER_LEVEL8_UNLOCKED";
	
	public const string CIRCUS_UNLOCKED = "CIRCUS_UNLOCKED";
	public const string WINGS_UNLOCKED = "WINGS_UNLOCKED";
	public const string TESLA_UNLOCKED = "TESLA_UNLOCKED";
	public const string MAGNET_UNLOCKED = "MAGNET_UNLOCKED";
	public const string SNOWBALL_UNLOCKED = "SNOWBALL_UNLOCKED";
	public const string HORSESHOE_UNLOCKED = "HORSESHOE_UNLOCKED";
	public const string SUPERSUIT_UNLOCKED = "SUPERSUIT_UNLOCKED";
	public const string UNICORN_UNLOCKED = "UNICORN_UNLOCKED";
	public const string VIALS_UNLOCKED = "VIALS_UNLOCKED";
	public const string JET_UNLOCKED = "JET_UNLOCKED";
	
	/// <summary>
	/// The *_USED values are short lowercase names, not the unlock keys. For instance,
	/// HORSESHOE_USED is "cowboy", which is also the prize name PrizeGiver maps to HORSE_SHOE.
	/// </summary>
	public const string CIRCUS_USED = "circus";
	public const string WINGS_USED = "wings";
	public const string TESLA_USED = "tesla";
	public const string MAGNET_USED = "magnet";
	public const string SNOWBALL_USED = "snowball";
	public const string HORSESHOE_USED = "cowboy";
	public const string SUPERSUIT_USED = "super";
	public const string UNICORN_USED = "unicorn";
	public const string VIALS_USED = "vials";
	public const string JET_USED = "jet";

	public const string DIRECT_BUY_PREFS = "DirectBuy";
	
	/// <summary>
	/// The stored key itself carries the v2 suffix, so the coin data is read only under this exact
	/// string.
	/// </summary>
	public const string COINS_DATA_PREFS = "CoinsDatav2";
	
	public const string LEVEL_PARAMETERS = "LEVEL_PARAMETERS";

	public const string LEVEL_SUGGESTIONS = "LEVEL_SUGGESTIONS";

	public const string FIRST_PURCHASE = "FIRST_PURCHASE"; 

	public const string LEVEL_PLAY_COUNTERS = "LEVEL_PLAY_COUNTERS";

	public const string LAUNCH_TIMES = "LAUNCH_TIMES";
	public const string SESSION_COUNT = "SESSION_COUNT";

	public static void SaveFloat(string pKey, float pValue)
	{
		PlayerPrefs.SetFloat(pKey, pValue);
	}

	public static void SaveInt(string pKey, int pValue)
	{
		PlayerPrefs.SetInt(pKey, pValue);
	}

	public static HudControlsScreen.ControlsScheme GetControl()
	{
		// GetInt returns 0 when no choice is saved, so the scheme whose value is 0 is the default.
		// The cast does not check the range, so any stored int becomes a scheme value.
		return (HudControlsScreen.ControlsScheme)PlayerPrefs.GetInt(PlayerPrefsKeys.SELECTED_CONTROL_KEY);
	}
}
