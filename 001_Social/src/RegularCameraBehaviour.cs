/*
 * Camera that pins its position to the character state's target transform and turns toward the
 * character's heading plus a smoothed yaw offset, with pitch taken from the target. The field of
 * view eases toward 60 degrees. It never asks to exit and recommends no successor. HelpRotate is
 * the yaw-only half of RotateCamera and is also driven by TwoTargetsCameraBehaviour; both methods
 * advance the same _currentOffset.
 */
using UnityEngine;

public class RegularCameraBehaviour : CameraBehaviour
{
    /// <summary>
    /// Yaw offset in degrees, eased toward CameraState.Offset; InitializeBehaviour resets it to 0
    /// so each activation starts centred and drifts toward the requested offset.
    /// </summary>
    protected float _currentOffset = 0;
    /// <summary>
    /// Multiplied by fixedDeltaTime as a Quaternion.Lerp fraction, which is clamped to 1; with a
    /// 0.02 s step that gives 1.2, so the rotation reaches its target on every call.
    /// </summary>
    protected float _followSpeed = 60;
    protected float _zoomSpeed = 1;

    public CameraBehaviourDefinitions.BEHAVIOUR_ID Id
    {
        get
        {
            return CameraBehaviourDefinitions.BEHAVIOUR_ID.REGULAR_CAMERA_NO_SMOOTH;
        }
    }

    public CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY Priority
    {
        get;
        set;
    }

    public bool CanWaitToBeUsed
    {
        get
        {
            return true;
        }
    }

    public bool WillExitEventually
    {
        get
        {
            return false;
        }
    }

    public virtual void InitializeBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        _currentOffset = 0;
    }

    public virtual Transform AcceptedInitialState(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Starts from the character state's target transform.
        return pCharacterState.TargetTransform;
    }

    public virtual float NewFieldOfViewForCamera(CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Uses frame time rather than the fixed step; at 60 fps, about 1/60 of the gap to 60
        // degrees closes per call.
        return Mathf.Lerp(pCameraState.FieldOfView, 60, _zoomSpeed * Time.deltaTime);
    }

    public virtual void PositionCamera(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        pTransform.position = pCharacterState.TargetTransform.position;
    }

    public virtual void RotateCamera(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        Vector3 targetAngle = pTransform.eulerAngles;
        // With a 0.02 s step, 2% of the gap to the requested offset closes per call.
        _currentOffset = Mathf.Lerp(_currentOffset, pCameraState.Offset, Time.fixedDeltaTime);

        // Yaw follows the character's body plus the offset, pitch comes from the target transform,
        // and roll is kept from the camera's current angles.
        targetAngle.y = pCharacterState.CharacterTransform.rotation.eulerAngles.y + _currentOffset;
        targetAngle.x = pCharacterState.TargetTransform.rotation.eulerAngles.x;
        pTransform.rotation = Quaternion.Lerp(pTransform.rotation, Quaternion.Euler(targetAngle), Time.fixedDeltaTime * _followSpeed);
    }

    public virtual void HelpRotate(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Unlike RotateCamera, pitch and roll of the given transform are left as they are; only
        // yaw is steered.
        Vector3 targetAngle = pTransform.eulerAngles;
        _currentOffset = Mathf.Lerp(_currentOffset, pCameraState.Offset, Time.fixedDeltaTime);

        targetAngle.y = pCharacterState.CharacterTransform.rotation.eulerAngles.y + _currentOffset;
        pTransform.rotation = Quaternion.Lerp(pTransform.rotation, Quaternion.Euler(targetAngle), Time.fixedDeltaTime * _followSpeed);
    }

    public virtual bool ShouldExitBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        return false;
    }

    public void WillStartWorking() { }

    public virtual void ExitBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState) { }

    public virtual CameraBehaviour RecommendedBehaviourAfterExit()
    {
        return null;
    }
}
