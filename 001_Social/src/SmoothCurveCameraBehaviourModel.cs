using UnityEngine;

/// <summary>
/// Reads camera tuning from PlayerPrefs with the given defaults when a key has never been saved.
/// </summary>
public class SmoothCurveCameraBehaviourModel 
{
	public static float PinsCameraHeight 
  {
    get {
      // Height and distance share one scale key, so both change together; with the default 1.25
      // the height is about 5.34.
      return 4.274f * PlayerPrefs.GetFloat(string.Empty + DebugPanel.PREF_KEY.PINS_CAMERA_DISTANCE_KEY, 1.25f);
    }
  }

  public static float PinsCameraDistance
  {
    get {
      return -8.13f * PlayerPrefs.GetFloat(string.Empty + DebugPanel.PREF_KEY.PINS_CAMERA_DISTANCE_KEY, 1.25f);
    }
  }
  
  public static float CameraMovementSpeed 
  {
    get
    {
      return (PlayerPrefs.GetFloat(string.Empty + DebugPanel.PREF_KEY.PINS_CAMERA_MOVEMENT_SPEED_KEY, 0.14f));
    }
  }

  public static int PinsNeccesaryToReachMaximumDistance
  {
    get {
      return PlayerPrefs.GetInt(string.Empty + DebugPanel.PREF_KEY.PINS_CAMERA_MAXIMUM_PINS_FOR_MAXIMUM_EFFECT_KEY, 10);
    }
  }

}
