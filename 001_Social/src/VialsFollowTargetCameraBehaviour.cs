/*
 * Supplies the vials camera's follow target by storing the scene object tagged VialsLookPoint in
 * the inherited _targetGameObject field; an error is logged when none is found.
 */
using UnityEngine;

public class VialsFollowTargetCameraBehaviour : FollowTargetRegularCameraBehaviour
{
    public override CameraBehaviourDefinitions.BEHAVIOUR_ID Id
    {
        get
        {
            return CameraBehaviourDefinitions.BEHAVIOUR_ID.VIALS_NORMAL;
        }
    }

    public override void SetUpTargetGameObject(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Null when no active object carries the tag.
        _targetGameObject = GameObject.FindGameObjectWithTag("VialsLookPoint");

        if (_targetGameObject == null && LogManager.AllowsLog())
        {
            Debug.LogError("Couldn't find vials look point!");
        }
    }
}
