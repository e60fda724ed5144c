/*
 * Drives an arcade camera on each physics step by handing position, rotation and field of view to
 * a swappable CameraBehaviour, which is fed fresh snapshots of camera and character state.
 * Behaviour changes go through ChangeBehaviour. It exits the old behaviour, initializes the new
 * one and may run a Transition that brings the camera to the new behaviour's accepted starting
 * state before that behaviour takes over. Boost, top-view and slingshot requests go through
 * ReplaceBehaviourWith, which honours the current behaviour's priority. The return-bear sequence
 * switches movement off and parents the camera to the bear until it finishes.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GameBoostUnity;

public class ArcadeCameraController : CameraController 
{
    public static Vector3 DEFAULT_ROTATION = new Vector3(357.5f, 0, 0);

    public const float ARCADE_CAMERA_AFTER_SHOT_FIELD_OF_VIEW = 60.0f;
    public const float ARCADE_CAMERA_INITIAL_FIELD_OF_VIEW = 60.0f;

    public ReturnBear ReturnBear
    {
        get
        {
            return _returnBear;
        }
        set
        {
            _returnBear = value;
        }
    }

    /// <summary>
    /// Turning movement off also clears the moved flag and any running transition, so when it is
    /// turned back on FixedUpdate reruns SetInitialState and no half-finished transition resumes.
    /// </summary>
    protected bool AllowCameraMovement
    {
        get
        {
            return _start;
        }

        set
        {
            if (value == false)
            {
                _cameraHasBeenMoved = false;
                _isDoingTransition = false;
            }

            _start = value;
        }
    }

    protected bool _isDoingTransition = false;

    protected Transition _transition = new Transition();

    protected Transform _transform;

    protected CameraState _cameraState = new CameraState();
    protected PBCharacterState _characterState = new PBCharacterState();

    protected CameraBehaviour _cameraBehaviour;
    protected bool _cameraBehaviourHasBeenInitialized = false;

    protected CameraBehaviour _boostCameraBehaviour;

    /// <summary>
    /// Holds the boost id set by BoostStarted and is reset to NONE by SetInitialState and
    /// BoostFinished.
    /// </summary>
    protected Character.POWERUPS_TYPE _cameraPowerUpType = Character.POWERUPS_TYPE.NONE;

    /// <summary>
    /// When true, FixedUpdate changes behaviour even if the behaviour itself does not ask to exit;
    /// ChangeBehaviour clears it.
    /// </summary>
    protected bool _shouldExitCameraBehaviour = false;
    protected ArcadeCharacter _arcadeCharacter;
    /// <summary>
    /// False until the first allowed FixedUpdate has run SetInitialState.
    /// </summary>
    protected bool _cameraHasBeenMoved = false;

    private ReturnBear _returnBear;

    public override void UpdateSettings()
    {
    }

    void Awake()
    {
        _transform = transform;

    }
    
    public override void Start () 
    {
        base.Start();

        // The return bear is optional and stays unset when no object carries the tag; the tag is
        // searched once to test for it and once to fetch it.
        if (GameObject.FindGameObjectWithTag("BearReturn") != null)
        {
            _returnBear = GameObject.FindGameObjectWithTag("BearReturn").GetComponent<ReturnBear>();
        }
        
        _beforeShootFieldOfView = ARCADE_CAMERA_INITIAL_FIELD_OF_VIEW;
        _afterShootFieldOfView = ARCADE_CAMERA_AFTER_SHOT_FIELD_OF_VIEW;
        _arcadeCharacter = GameObject.FindGameObjectWithTag("Player").GetComponent<ArcadeCharacter>();

        _cameraBehaviour = CameraBehaviourFactory.DefaultBehaviour;
        // Cleared so that the first SetInitialState calls InitializeBehaviour on the default
        // behaviour.
        _cameraBehaviourHasBeenInitialized = false;
    }

    void OnDestroy()
    {
        if (_cameraBehaviour != null)
        {
            // Lets the active behaviour run its exit logic before the camera goes away.
            _cameraBehaviour.ExitBehaviour(transform, _cameraState, _characterState);
            _cameraBehaviour = null;
        }
    }
        
    /// <summary>
    /// Each allowed step sets up state once, refreshes both snapshots, then either advances the
    /// transition or lets the behaviour drive the camera. When a transition ends, WillStartWorking
    /// is called and the behaviour takes control on the following step.
    /// </summary>
    void FixedUpdate () 
    {
        if (AllowCameraMovement == true)
        {
            if (_cameraHasBeenMoved == false)
            {
                SetInitialState();
                _cameraHasBeenMoved = true;
            }

            UpdateCameraState();
            UpdateCharacterState();

            if (_isDoingTransition)
            {
                _transition.MakeStep(_cameraState, _characterState);
                _isDoingTransition = !_transition.TransitionFinished();

                if (_isDoingTransition == false)
                {
                    _cameraBehaviour.WillStartWorking();
                }
            }
            else
            {
                _cameraBehaviour.PositionCamera(_transform, _cameraState, _characterState);
                _cameraBehaviour.RotateCamera(_transform, _cameraState, _characterState);
                _camera.fieldOfView = _cameraBehaviour.NewFieldOfViewForCamera(_cameraState, _characterState);
            
                // The exit check runs after the behaviour has moved the camera this step, and the
                // next behaviour is the one the outgoing behaviour recommends.
                if (_cameraBehaviour.ShouldExitBehaviour(_transform, _cameraState, _characterState) || _shouldExitCameraBehaviour)
                {
                    ChangeBehaviour(_cameraBehaviour.RecommendedBehaviourAfterExit());
                }
            }
        }
    }

    public override bool IsDonePreparing()
    {
        return true;
    }

    protected void UpdateCameraState()
    {
        _cameraState.FieldOfView = _camera.fieldOfView;
        _cameraState.Offset = _offset;
    }

    protected void UpdateCharacterState()
    {
        if (_arcadeCharacter)
        {
            // Current values are shifted to old values before the new velocity is read, so
            // behaviours can compare this step with the previous one.
            _characterState.CopyCurrentValuesToOldValues();
            _characterState.CurrentCharacterVelocity = _arcadeCharacter.GetVelocity();
        }
    }

    protected void SetInitialState()
    {
        _camera.fieldOfView = ARCADE_CAMERA_INITIAL_FIELD_OF_VIEW;
        _characterState.CharacterTransform = _arcadeCharacter.transform;
        _characterState.TargetTransform = targetCameraTransform;
        UpdateCameraState();
        UpdateCharacterState();
        // A second copy makes old and current equal, so the first step sees no change in velocity.
        _characterState.CopyCurrentValuesToOldValues();

        _cameraPowerUpType = Character.POWERUPS_TYPE.NONE;

        if (_cameraBehaviour == null)
        {
            _cameraBehaviour = CameraBehaviourFactory.DefaultBehaviour;
        }

        if (_cameraBehaviourHasBeenInitialized == false)
        {
            _cameraBehaviour.InitializeBehaviour(_transform, _cameraState, _characterState);
            _cameraBehaviourHasBeenInitialized = true;
        }
    }

    public void ReplaceBehaviourWith(CameraBehaviour pNewBehaviour)
    {
        if (pNewBehaviour == null)
        {
            pNewBehaviour = CameraBehaviourFactory.DefaultBehaviour;
        }

        // Replacement is allowed unless the current behaviour is DONT_REPLACE. A DONT_REPLACE
        // behaviour can still be replaced by another with the same priority. A request whose id
        // matches the current behaviour does nothing.
        if (_cameraBehaviour.Priority != CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.DONT_REPLACE || _cameraBehaviour.Priority == pNewBehaviour.Priority)
        {
            if (_cameraBehaviour.Id != pNewBehaviour.Id)
            {
                ChangeBehaviour(pNewBehaviour);
                // ChangeBehaviour has already called InitializeBehaviour, so SetInitialState must
                // not initialize it again.
                _cameraBehaviourHasBeenInitialized = true;
            }
        }
    }

    protected void ChangeBehaviour(CameraBehaviour pRecommendedBehaviour)
    {
        // The camera is reparented to parentTransform first, undoing the parenting done by standby
        // mode.
        transform.parent = parentTransform;
        _cameraBehaviour.ExitBehaviour(_transform, _cameraState, _characterState);

        if (pRecommendedBehaviour == null)
        {
            _cameraBehaviour = CameraBehaviourFactory.DefaultBehaviour;
        }
        else
        {
            _cameraBehaviour = pRecommendedBehaviour;
        }

        _cameraBehaviour.InitializeBehaviour(_transform, _cameraState, _characterState);

        _shouldExitCameraBehaviour = false;
        // The transition runs from the current state toward the state the new behaviour accepts as
        // its start.
        _transition.InitializeTransition(_transform, _cameraBehaviour.AcceptedInitialState(_transform, _cameraState, _characterState), _cameraBehaviour, _cameraState, _characterState);
        // A transition runs only while movement is allowed; otherwise the new behaviour starts
        // working at once.
        _isDoingTransition = _transition.TransitionFinished() == false && AllowCameraMovement;

        if (_isDoingTransition == false)
        {
            _cameraBehaviour.WillStartWorking();
        }
    }
    public void BoostStarted(Boost pPower, bool pShowSpecial)
    {
        CameraBehaviour nCameraBehaviour = BoostCameraBehaviourFactory.BehaviourForBoost(pPower, pShowSpecial);

        ReplaceBehaviourWith(nCameraBehaviour);
        // The requested boost behaviour is stored even if ReplaceBehaviourWith refused it;
        // BoostFinished compares its id with the active one.
        _boostCameraBehaviour = nCameraBehaviour;
        _cameraPowerUpType = pPower.boostID;
    }

    public void BoostFinished(Character.POWERUPS_TYPE pPowerType)
    {
        if (_boostCameraBehaviour != null)
        {
            if (_cameraBehaviour == null)
            {                
                ReplaceBehaviourWith(CameraBehaviourFactory.DefaultBehaviour);
            }
            else if (_cameraBehaviour.Id == _boostCameraBehaviour.Id && _cameraBehaviour != null)
            {
                ReplaceBehaviourWith(_cameraBehaviour.RecommendedBehaviourAfterExit());
            }
        }

        _cameraPowerUpType = Character.POWERUPS_TYPE.NONE;
        _boostCameraBehaviour = null;
    }

    public void MoveCameraToTopView()
    {
        // Movement is enabled first so the behaviour change below can start a transition.
        AllowCameraMovement = true;
        ReplaceBehaviourWith(CameraBehaviourFactory.GetBehaviourWithDefaultPriority(CameraBehaviourDefinitions.BEHAVIOUR_ID.TOP_VIEW));
    }

    public void ReturnToSlingshotView()
    {        
        ReplaceBehaviourWith(CameraBehaviourFactory.GetBehaviourWithDefaultPriority(CameraBehaviourDefinitions.BEHAVIOUR_ID.SLINGSHOT));
    }

    public void EnterCameraSlingshotStandByMode()
    {
        // Assigned directly, which skips the priority check and the previous behaviour's
        // ExitBehaviour; the camera then rides on the character's cameraParent with movement off.
        _cameraBehaviour = CameraBehaviourFactory.DefaultBehaviour;
        _cameraBehaviour.InitializeBehaviour(_transform, _cameraState, _characterState);
        _cameraBehaviourHasBeenInitialized = true;
        AllowCameraMovement = false;
        _transform.parent = _arcadeCharacter.cameraParent.transform;
    }

    public void StartSpeedBoostEffect()
    {
    }

    public void StopSpeedBoostEffect()
    {
    }

    public void ActivateBearReturnProcess()
    {
        _camera.enabled = true;
        EnableReturnBear();
        _returnBear.StartMoving();
    }

    public void EnableReturnBear()
    {
        // Layer 0 is Unity's Default layer. The bear and all its descendants are moved to it,
        // including inactive ones because of the true argument.
        _returnBear.gameObject.layer = 0;

        foreach (Transform nChild in _returnBear.GetComponentsInChildren<Transform>(true)) 
        {
            nChild.gameObject.layer = 0;
        }
    }

    public void DisableReturnBear()
    {
        _returnBear.DeactivateReturnBear();
    }
    
    public void GotoBearReturnCave()
    {
        AllowCameraMovement = false;
        _returnBear.FollowCamera = this;
        _zoomOut = false;
        // The camera is placed at the bear's move point and parented to the bear so it follows the
        // bear's motion; ReturnBearFinished undoes the parenting.
        _camera.transform.position = _returnBear.cameraMovePoint.position;
        _camera.transform.rotation = _returnBear.cameraMovePoint.rotation;
        _camera.transform.parent = _returnBear.transform;
    }
    
    public void ReturnBearFinished()
    {        
        // Because turning movement off cleared the moved flag, the next FixedUpdate reruns
        // SetInitialState before the behaviour resumes.
        AllowCameraMovement = true;
        _camera.transform.parent = parentTransform;
    }
}
