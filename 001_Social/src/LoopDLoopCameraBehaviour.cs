/*
 * Eases the camera toward a transform supplied by the player's character for the duration of a
 * loop-the-loop. InitializeBehaviour finds that transform and records the starting field of view
 * and start time. PositionCamera and RotateCamera use the time elapsed since then to pick how fast
 * they close the gap. The behaviour ends once the character reports it is no longer on the loop,
 * and the factory's default behaviour follows it.
 */
using UnityEngine;

public class LoopDLoopCameraBehaviour : CameraBehaviour
{
    protected const float MINIMUM_LERP_SPEED = 1;
    protected const float MAXIMUM_LERP_SPEED = 4;
    protected const float TIME_FOR_MAXIMUM_LERP_SPEED = 0.4f;

    protected ArcadeCharacter _character;
    protected Transform _targetTransform;
    protected float _initialFieldOfView;
    protected float _startTime;

    /// <summary>
    /// Built from the points (0, 1) and (0.4, 4) and evaluated with the seconds since
    /// InitializeBehaviour; the result multiplied by fixedDeltaTime is the lerp fraction, so an
    /// evaluated speed of 4 with a 0.02 s fixed step closes 8% of the remaining gap per call.
    /// </summary>
    protected readonly Function _loopFollowSpeedFunction = new MinMaxLinearFunction(new Vector2(0, MINIMUM_LERP_SPEED), new Vector2(TIME_FOR_MAXIMUM_LERP_SPEED, MAXIMUM_LERP_SPEED));

    public CameraBehaviourDefinitions.BEHAVIOUR_ID Id
    {
        get
        {
            return CameraBehaviourDefinitions.BEHAVIOUR_ID.LOOP_D_LOOP;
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
            return false;
        }
    }

    /// <summary>
    /// Takes the camera exactly as it already stands; no starting pose is imposed.
    /// </summary>
    public Transform AcceptedInitialState(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        return pTransform;
    }

    public void InitializeBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        SearchForTargetTransform();

        _initialFieldOfView = pCameraState.FieldOfView;
        // Shared start point for the elapsed time read by PositionCamera and RotateCamera; every
        // InitializeBehaviour resets it, so the speed ramp restarts on each new loop.
        _startTime = Time.time;
    }

    public float NewFieldOfViewForCamera(CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Returns the value captured at initialization, so the lens holds steady for the whole
        // loop.
        return _initialFieldOfView;
    }

    public void PositionCamera(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        pTransform.position = Vector3.Lerp(pTransform.position, _targetTransform.position, _loopFollowSpeedFunction.Evaluate(Time.time - _startTime) * Time.fixedDeltaTime);
    }

    public void RotateCamera(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Uses the same speed curve as the position step, so position and orientation converge at
        // the same rate.
        pTransform.rotation = Quaternion.Lerp(pTransform.rotation, _targetTransform.rotation, _loopFollowSpeedFunction.Evaluate(Time.time - _startTime) * Time.fixedDeltaTime);
    }

    public virtual bool ShouldExitBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Exit hinges only on the character's loop flag; camera and character state arguments are
        // ignored.
        return !_character.IsOnLoopDLoop;
    }

    public CameraBehaviour RecommendedBehaviourAfterExit()
    {
        return CameraBehaviourFactory.DefaultBehaviour;
    }

    public void WillStartWorking()
    {
        // Nothing should happen
    }

    public void ExitBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Nothing should happen
    }

    protected void SearchForTargetTransform()
    {
        // Takes one active object tagged Player; if none exists, or it has no ArcadeCharacter, the
        // follow transform is left unset and the error below is logged.
        var playerGameobject = GameObject.FindGameObjectWithTag("Player");

        if (playerGameobject)
        {
            _character = playerGameobject.GetComponent<ArcadeCharacter>();

            if (_character != null)
            {
                _targetTransform = _character.TransformForCameraToFollowDuringLoop;
            }
        }

        if (_targetTransform == null && LogManager.AllowsLog())
        {
            Debug.LogError("Couldn't find target transform for Loop d loop camera behaviour.");
        }
    }
}
