/*
 * Supplies the zoom-out camera's follow target by storing the object tagged ZoomOutLookPoint in
 * the inherited _targetGameObject field, with an error logged when the scene has none.
 */
using UnityEngine;

public class ZoomOutFollowTargetCameraBehaviour : FollowTargetRegularCameraBehaviour
{
    public override CameraBehaviourDefinitions.BEHAVIOUR_ID Id
    {
        get
        {
            return CameraBehaviourDefinitions.BEHAVIOUR_ID.ZOOM_OUT;
        }
    }

    public override void SetUpTargetGameObject(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Null when no active object carries the tag.
        _targetGameObject = GameObject.FindGameObjectWithTag("ZoomOutLookPoint");

        if (_targetGameObject == null && LogManager.AllowsLog())
        {
            Debug.LogError("Couldn't find zoom out look point!");
        }
    }
}
