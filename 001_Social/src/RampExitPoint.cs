using UnityEngine;

/// <summary>
/// Class to indicate a exit ramp point
/// </summary>
public class RampExitPoint : MonoBehaviour
{
	/// <summary>
	/// The time the camera will take to transition back to the player 
	/// after the player exited the ramp
	/// </summary>
	public float fallingTime;
	
	/// <summary>
	/// Ons the trigger enter.
	/// </summary>
	/// <param name="other">Other.</param>
	public void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player") {
			var arcadeCharacter = other.gameObject.GetComponent<ArcadeCharacter>();
			if( arcadeCharacter) {
				// A null or differently typed result falls through to the default camera
				// behaviour.
				var rampExitCameraBehaviour = CameraBehaviourFactory.GetBehaviourWithDefaultPriority(CameraBehaviourDefinitions.BEHAVIOUR_ID.RAMP_EXIT) as RampExitFollowTargetCameraBehaviour;
				if (rampExitCameraBehaviour != null) {
					// Falling time becomes the camera transition length back to the player.
					rampExitCameraBehaviour.CameraTime = fallingTime;
					arcadeCharacter.CharacterDidJumpOffRamp(GetRampContainer(), rampExitCameraBehaviour);
				}
				else {
					if (LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.I_K) 
						&& LogManager.AllowsLog()) {
						Debug.Log("Couldn't create ramp exit behaviour, using default...");
					}
					var fallBackCameraBehaviour = CameraBehaviourFactory.DefaultBehaviour;
					arcadeCharacter.CharacterDidJumpOffRamp(GetRampContainer(), fallBackCameraBehaviour);
				}
				
			}
		}
	}
	
	/// <summary>
	/// Gets the ramp container.
	/// </summary>
	/// <returns>The ramp container.</returns>
	private GameObject GetRampContainer()
	{
		// Uses the direct parent, not the root, unlike the entry point; the exit trigger must be a
		// child of the ramp container.
		return transform.parent.gameObject;
	}
}
