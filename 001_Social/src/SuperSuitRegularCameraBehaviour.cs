/*
 * Supplies the follow target for the super suit camera by storing the scene object tagged
 * SuperSuitLookPoint in the inherited _targetGameObject field, logging an error when there is
 * none.
 */
using UnityEngine;

public class SuperSuitRegularCameraBehaviour : FollowTargetRegularCameraBehaviour
{
    public override CameraBehaviourDefinitions.BEHAVIOUR_ID Id
    {
        get
        {
            return CameraBehaviourDefinitions.BEHAVIOUR_ID.SUPER_SUIT_NORMAL;
        }
    }

    public override void SetUpTargetGameObject(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Null when no active object carries the tag.
        _targetGameObject = GameObject.FindGameObjectWithTag("SuperSuitLookPoint");

        if (_targetGameObject == null && LogManager.AllowsLog())
        {
            Debug.LogError("Couldn't find super suit look point!");
        }
    }
}
