/*
 * Supplies the wings camera's follow target: SetUpTargetGameObject stores the object tagged
 * WingsLookPoint in the inherited _targetGameObject field and logs an error if it is absent.
 */
using UnityEngine;

public class WingsFollowTargetCameraBehaviour : FollowTargetRegularCameraBehaviour
{
    public override CameraBehaviourDefinitions.BEHAVIOUR_ID Id
    {
        get
        {
            return CameraBehaviourDefinitions.BEHAVIOUR_ID.WINGS_NORMAL;
        }
    }

    public override void SetUpTargetGameObject(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Null when no active object carries the tag.
        _targetGameObject = GameObject.FindGameObjectWithTag("WingsLookPoint");

        if (_targetGameObject == null && LogManager.AllowsLog())
        {
            Debug.LogError("Couldn't find wings look point!");
        }
    }
}
