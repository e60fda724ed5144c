/*
 * Reads the smooth-curve camera's tuning values from PlayerPrefs, keyed by the name of each
 * DebugPanel.PREF_KEY value, and falls back to the Definitions defaults when a key is absent.
 */
using UnityEngine;

public class SmoothCurveCameraBehaviourModel 
{
	/// <summary>
	/// Height and distance both scale the same stored distance preference, each by its own factor,
	/// so they change together.
	/// </summary>
	public static float PinsCameraHeight 
  {
    get {
      return Definitions.PINS_CAMERA_HEIGHT_FACTOR * PlayerPrefs.GetFloat(string.Empty + DebugPanel.PREF_KEY.PINS_CAMERA_DISTANCE_KEY, Definitions.PINS_CAMERA_DISTANCE_DEFAULT_VALUE);
    }
  }

  public static float PinsCameraDistance
  {
    get {
      return Definitions.PINS_CAMERA_DISTANCE_FACTOR * PlayerPrefs.GetFloat(string.Empty + DebugPanel.PREF_KEY.PINS_CAMERA_DISTANCE_KEY, Definitions.PINS_CAMERA_DISTANCE_DEFAULT_VALUE);
    }
  }
  
  public static float CameraMovementSpeed 
  {
    get
    {
      return (PlayerPrefs.GetFloat(string.Empty + DebugPanel.PREF_KEY.PINS_CAMERA_MOVEMENT_SPEED_KEY, Definitions.PINS_CAMERA_MOVEMENT_SPEED_DEFAULT_VALUE));
    }
  }

  public static int PinsNeccesaryToReachMaximumDistance
  {
    get {
      return PlayerPrefs.GetInt(string.Empty + DebugPanel.PREF_KEY.PINS_CAMERA_MAXIMUM_PINS_FOR_MAXIMUM_EFFECT_KEY, Definitions.PINS_CAMERA_PINS_FOR_MAXIMUM_EFFECT_DEFAULT_VALUE);
    }
  }

}
