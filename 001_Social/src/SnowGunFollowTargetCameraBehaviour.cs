/*
 * Specialises the two-target camera for the snow gun boost. The base state follows the character
 * state's target, and the alternate state goes to the object tagged SnowGunLookPoint. Each new
 * snowball from the selected boost sends the camera up quickly for 1.4 s. After that it drifts
 * back slowly, and the boost is told the camera has stopped showing the effect.
 */
using UnityEngine;

public class SnowGunFollowTargetCameraBehaviour : TwoTargetsCameraBehaviour
{
    private const float STAY_UP_TIME = 1.4f;
    private const float GOING_UP_LERP_SPEED = 3.5f;
    private const float GOING_DOWN_LERP_SPEED = 0.8f;
    private SnowGunPowerUp _boost;
    private SnowBallBullet _currentBullet;

    public override CameraBehaviourDefinitions.BEHAVIOUR_ID Id
    {
        get
        {
            return CameraBehaviourDefinitions.BEHAVIOUR_ID.SNOWGUN_NORMAL;
        }
    }

    protected override void SetUpBaseState(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        _goToBaseStateLerpSpeed = GOING_DOWN_LERP_SPEED;
        _baseStateTargetTransform = pCharacterState.TargetTransform;

        // Null when the selected boost is not a SnowGunPowerUp; the alternate state then never
        // triggers.
        _boost = BoostManager.Singleton.SelectedBoost as SnowGunPowerUp;

        if (_boost == null && LogManager.AllowsLog())
        {
            Debug.LogError("Player does not have a Snow gun power up selected");
        }
    }

    protected override void SetUpAlternateState(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        _goToAlternateStateLerpSpeed = GOING_UP_LERP_SPEED;
        _stayInAlternateStateTime = STAY_UP_TIME;

        var targetGameobject = GameObject.FindGameObjectWithTag("SnowGunLookPoint");

        _alternateStateTargetTransform = targetGameobject.transform;
    }

    protected override bool ShouldActivateAlternateState()
    {
        if (_boost == null)
        {
            return false;
        }

        // Fires once per distinct snowball: the last one shown is remembered, so the same ball
        // does not retrigger the move up.
        return _boost.CurrentSnowBall != null && _currentBullet != _boost.CurrentSnowBall;
    }

    protected override void ActivateAlternateState()
    {
        // Recording the ball makes ShouldActivateAlternateState return false until the boost
        // produces a different one.
        _currentBullet = _boost.CurrentSnowBall;
    }

    protected override void ActivateBaseState()
    {
        // Unity's object-to-bool test, which is also false for a destroyed boost.
        if (_boost)
        {
            _boost.CameraStoppedShowingEffect();
        }
    }
}
