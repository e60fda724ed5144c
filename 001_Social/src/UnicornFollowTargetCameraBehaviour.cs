/*
 * Frames the unicorn boost's explosions. Until the first explosion callback, the camera eases
 * toward the object tagged UnicornLookPoint. Each explosion then sets a target at a fixed height,
 * 35 units from the blast in the XZ plane on the side toward the camera's last position, aimed at
 * the blast. Callbacks are registered in InitializeBehaviour and removed in ExitBehaviour. The
 * behaviour exits when the boost reports all explosions done, or when no unicorn boost is
 * selected.
 */
using UnityEngine;

public class UnicornFollowTargetCameraBehaviour : BaseBoostFinishHimCameraBehaviour
{
    /// <summary>
    /// Radius in the XZ plane, around the explosion, on which the framing position is placed.
    /// </summary>
    private const float EXPLOSION_MINIMUM_X_Z_DISTANCE = 35;
    /// <summary>
    /// The camera's absolute world height while it frames an explosion.
    /// </summary>
    private const float CAMERA_HEIGHT = 9;

    private GameObject _targetGameObjectBeforeHorn;
    private GameObject _tempGameObject;
    private UnicornPowerUp _boost;
    private Vector3 _lastPosition;
    private bool _targetPositionHasBeenSet;
    private Vector3 _targetPosition;
    private Quaternion _targetRotation;
    private bool _shouldExit;

    public override CameraBehaviourDefinitions.BEHAVIOUR_ID Id
    {
        get
        {
            return CameraBehaviourDefinitions.BEHAVIOUR_ID.UNICORN_NORMAL;
        }
    }

    public override void InitializeBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterStat)
    {
        base.InitializeBehaviour(pTransform, pCameraState, pCharacterStat);

        _boost = BoostManager.Singleton.SelectedBoost as UnicornPowerUp;

        if (_boost)
        {
            // Both callbacks are registered together and removed as the same pair in
            // ExitBehaviour.
            _boost.AddExplosionCallback(ExplosionWillOccur, AllExplosionsOccured);
        }

        _targetGameObjectBeforeHorn = GameObject.FindGameObjectWithTag("UnicornLookPoint");

        // Scratch object used only to compute LookAt rotations toward explosions.
        _tempGameObject = new GameObject("unicorn_temp_camera");

        // Seeds the reference point with the character's position; after the first PositionCamera
        // it tracks the camera instead.
        _lastPosition = pCharacterStat.CharacterTransform.position;

        // Sets the shared static flag on every initialization; this class never clears it.
        ActionEventManager.ShouldShowMostImportantEventsThisTurn = true;
    }

    public override void PositionCamera(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        if (_targetPositionHasBeenSet)
        {
            // Explosion framing eases at 5 × fixedDeltaTime, faster than the 2 × used while
            // heading to the look point.
            pTransform.position = Vector3.Lerp(pTransform.position, _targetPosition, 5 * Time.fixedDeltaTime);
        }
        else
        {
            pTransform.position = Vector3.Lerp(pTransform.position, _targetGameObjectBeforeHorn.transform.position, 2 * Time.fixedDeltaTime);
        }

        // ExplosionWillOccur reads this last camera position to choose which side of the blast to
        // frame from.
        _lastPosition = pTransform.position;
    }

    public override void RotateCamera(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        if (_targetPositionHasBeenSet)
        {
            pTransform.rotation = Quaternion.Lerp(pTransform.rotation, _targetRotation, 5 * Time.fixedDeltaTime);
        }
        else
        {
            pTransform.rotation = Quaternion.Lerp(pTransform.rotation, _targetGameObjectBeforeHorn.transform.rotation, 2 * Time.fixedDeltaTime);
        }
    }

    public override bool ShouldExitBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // A missing unicorn boost ends the behaviour immediately, because no explosion callbacks
        // could ever arrive.
        return _boost == null || _shouldExit;
    }

    public override void ExitBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        base.ExitBehaviour(pTransform, pCameraState, pCharacterState);

        GameObject.Destroy(_tempGameObject);

        if (_boost)
        {
            // Unsubscribing stops the boost from calling back after the scratch object above has
            // been destroyed.
            _boost.RemoveExplosionCallback(ExplosionWillOccur, AllExplosionsOccured);
        }
    }

    private void ExplosionWillOccur(UnicornPowerUp pSender, Vector3 pPosition, bool pIsHornExplosion)
    {
        // Works in the ground plane: x and z only, with y dropped.
        var explosionPosition = new Vector2(pPosition.x, pPosition.z);
        var characterPosition = new Vector2(_lastPosition.x, _lastPosition.z);

        // The explosion is the centre, 35 the radius, and the last camera XZ position the
        // reference point; despite the local's name, that point is usually the camera's last
        // position, not the character's.
        var newCameraPositionXZ = GeometryHelper.NearestPointInCircunference(explosionPosition, EXPLOSION_MINIMUM_X_Z_DISTANCE, characterPosition);

        _targetPosition = new Vector3(newCameraPositionXZ.x, CAMERA_HEIGHT, newCameraPositionXZ.y);

        // LookAt uses the full 3D explosion position, so the camera at height 9 gets the pitch
        // needed to face the blast.
        _tempGameObject.transform.position = _targetPosition;
        _tempGameObject.transform.LookAt(pPosition);

        _targetRotation = _tempGameObject.transform.rotation;

        // Switches PositionCamera and RotateCamera to explosion framing; each later explosion
        // overwrites the target.
        _targetPositionHasBeenSet = true;
    }

    private void AllExplosionsOccured(UnicornPowerUp pSender)
    {
        // Exit is flagged here and acted on at the next ShouldExitBehaviour check.
        _shouldExit = true;
    }
}
