/*
 * Base for cameras that switch between a base target and an alternate target. Subclasses supply
 * both transforms, the lerp speeds, the alternate hold time and the trigger test. Each
 * PositionCamera call checks the trigger and switches to the alternate target with a time stamp;
 * once the hold time has passed, it switches back. The camera is reparented to the current target
 * and eased toward its position. RotateCamera blends pitch toward the current target on a scratch
 * object, lets a RegularCameraBehaviour steer yaw, then eases the camera toward that result.
 */
using UnityEngine;

public abstract class TwoTargetsCameraBehaviour : DoNothingCameraBehaviour
{
    /// <summary>
    /// These three defaults are meant to be replaced by subclasses inside SetUpBaseState and
    /// SetUpAlternateState.
    /// </summary>
    protected float _stayInAlternateStateTime = 1;
    protected float _goToAlternateStateLerpSpeed = 1;
    protected float _goToBaseStateLerpSpeed = 1;

    /// <summary>
    /// Only its HelpRotate is used here, for yaw; its smoothed offset carries over from one call to
    /// the next.
    /// </summary>
    private RegularCameraBehaviour _regularBehaviour = new RegularCameraBehaviour();

    /// <summary>
    /// Replaced in InitializeBehaviour by the base-state speed, and afterwards by whichever state
    /// is current.
    /// </summary>
    private float _positionLerpSpeed = 5;
    private GameObject _tempGameObject;

    protected Transform _baseStateTargetTransform;
    protected Transform _alternateStateTargetTransform;
    private Transform _currentTargetTransform;
    private float _startTime;
    private bool _startedCountingTime;

    ///////// DECLARING ABSTRACT METHODS

    public abstract override CameraBehaviourDefinitions.BEHAVIOUR_ID Id { get; }

    protected abstract void SetUpBaseState(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState);
    protected abstract void SetUpAlternateState(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState);
    protected abstract bool ShouldActivateAlternateState();
    protected abstract void ActivateBaseState();
    protected abstract void ActivateAlternateState();

    public override void InitializeBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Both setups must finish before the base target is read below.
        SetUpBaseState(pTransform, pCameraState, pCharacterState);
        SetUpAlternateState(pTransform, pCameraState, pCharacterState);

        _currentTargetTransform = _baseStateTargetTransform;
        // Parenting makes the camera move along with the current target between steps, on top of
        // the lerp.
        pTransform.parent = _baseStateTargetTransform;
        _positionLerpSpeed = _goToBaseStateLerpSpeed;

        _tempGameObject = new GameObject("temp_cowboy_camera");
        // The scratch object sits under the character's target transform and is synced to the
        // camera every step.
        _tempGameObject.transform.parent = pCharacterState.TargetTransform;
    }

    public override void PositionCamera(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // The scratch object copies the camera so the rotation step starts from the camera's
        // actual pose.
        _tempGameObject.transform.position = pTransform.position;
        _tempGameObject.transform.rotation = pTransform.rotation;

        if (ShouldActivateAlternateState())
        {
            ActivateAlternateState();
            _startTime = Time.time;
            _currentTargetTransform = _alternateStateTargetTransform;
            pTransform.parent = _alternateStateTargetTransform;
            _positionLerpSpeed = _goToAlternateStateLerpSpeed;
            _startedCountingTime = true;
        }

        // Trigger at t = 10 with a 1.4 s hold returns to base on the first step after t = 11.4;
        // the flag is never cleared, so from then on this branch and ActivateBaseState run on
        // every step until the trigger fires again.
        if (_startedCountingTime && _startTime + _stayInAlternateStateTime < Time.time)
        {
            ActivateBaseState();
            _currentTargetTransform = _baseStateTargetTransform;
            pTransform.parent = _baseStateTargetTransform;
            _positionLerpSpeed = _goToBaseStateLerpSpeed;
        }

        // With a 0.02 s step and a speed of 5, 10% of the gap to the current target closes per
        // call.
        pTransform.position = Vector3.Lerp(pTransform.position, _currentTargetTransform.position, _positionLerpSpeed * Time.fixedDeltaTime);
    }

    public override void RotateCamera(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        _tempGameObject.transform.rotation = pTransform.rotation;

        // Keeps the camera's yaw and roll but takes pitch from the current target.
        var targetRotation = Quaternion.Euler(_currentTargetTransform.eulerAngles.x, pTransform.eulerAngles.y, pTransform.eulerAngles.z);

        // Pitch blend at 2 × fixedDeltaTime, i.e. 4% per 0.02 s step.
        _tempGameObject.transform.rotation = Quaternion.Lerp(_tempGameObject.transform.rotation, targetRotation, 2f * Time.fixedDeltaTime);

        // Yaw is applied after pitch, so the regular behaviour's heading and offset steer the
        // scratch object last.
        _regularBehaviour.HelpRotate(_tempGameObject.transform, pCameraState, pCharacterState);

        // The camera follows the blended scratch rotation at 5 × fixedDeltaTime.
        pTransform.rotation = Quaternion.Lerp(pTransform.rotation, _tempGameObject.transform.rotation, 5f * Time.fixedDeltaTime);
    }

    public override void ExitBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        base.ExitBehaviour(pTransform, pCameraState, pCharacterState);

        GameObject.Destroy(_tempGameObject);
    }
}
