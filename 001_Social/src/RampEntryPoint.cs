/*
 * A ramp trigger that, when a Player-tagged object with an ArcadeCharacter enters, hands the
 * ramp's root object and a camera behaviour to that character.
 */
using UnityEngine;

/// <summary>
/// Class to indicate an entry ramp point
/// </summary>
public class RampEntryPoint : MonoBehaviour
{
	/// <summary>
	/// The amount of time the camera will restore.
	/// </summary>
    public float cameraTime;

	/// <summary>
	/// Ons the trigger enter.
	/// </summary>
	/// <param name="other">Other.</param>
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player") {
            var arcadeCharacter = other.gameObject.GetComponent<ArcadeCharacter>();
            if (arcadeCharacter) {
                // The as-cast yields null when the factory returns nothing or another behaviour
                // type, which sends control to the fallback branch.
                var rampEnterCameraBehaviour = CameraBehaviourFactory.GetBehaviourWithDefaultPriority(CameraBehaviourDefinitions.BEHAVIOUR_ID.RAMP_ENTER) as RampEnterFollowTargetCameraBehaviour;
                if (rampEnterCameraBehaviour != null) {
                    // cameraTime is set on the behaviour before the character receives it.
                    rampEnterCameraBehaviour.CameraTime = cameraTime;
                    arcadeCharacter.CharacterDidEnterRamp(transform.root.gameObject, rampEnterCameraBehaviour);
                } else {
                    if (LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.I_K) && LogManager.AllowsLog()) {
                        Debug.Log("Couldn't create ramp enter behaviour, using default...");
                    }
                    // The default behaviour is passed without cameraTime, so the character still
                    // gets a camera behaviour on entry.
                    var fallBackCameraBehaviour = CameraBehaviourFactory.DefaultBehaviour;
                    arcadeCharacter.CharacterDidEnterRamp(transform.root.gameObject, fallBackCameraBehaviour);
                }
                
            }
        }
    }
}
