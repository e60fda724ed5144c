/*
 * Drives the player's bear through one shot: aiming and pulling the slingshot, launching, moving
 * over terrain and through boosts, then handing the finished shot to the level controller and
 * resetting. Update runs the drag state machine (Relaxed, Dragging, Shoot) through
 * ApplyShootMechanic until ShootBear sets _shoot. From then on FixedUpdate either follows a
 * loop-d-loop transform or runs HandleCharacterMovement, which applies pin hits, speed boosts,
 * impulses, steering, wings gravity, terrain friction and speed adjustments in that order.
 * Velocity changes in this class go through SetVelocity, which caps the upward component on the
 * shared motor. When the bear stops, PrepareForCameraEndingMovement sets levelDone, FixedUpdate2
 * later reports the shot once, and Restore clears the shot state and rebuilds the camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArcadeCharacter : Character
{
    /// <summary>
    /// Serves two checks: the smallest slingshot rotation boost that starts the crank sound in
    /// RotateDynamicGameObjects, and the smallest speed at which curve auto-steering in
    /// SteeringMechanic keeps the bear moving instead of zeroing its velocity.
    /// </summary>
    private const float MINIMUM_VELOCITY_MAGNITUDE_FOR_CURVE_STEERING_MECHANIC = 0.001f;
    private const float MINIMUM_VELOCITY_FOR_FAST_BEAR_ROTATION = 10.0f;
    /// <summary>
    /// Number of movement steps ApplySpeedBoost keeps easing toward the goal speed after
    /// ChangePlayersVelocityMagnitudeSmoothlyTo starts a boost.
    /// </summary>
    private const int FRAMES_FOR_GETTING_TO_GOAL_VELOCITY = 32;
    /// <summary>
    /// Fraction of the remaining gap to the goal speed closed per step. With 32 steps, going from
    /// 20 toward a goal of 40 ends near 32.5, because 0.97^32 leaves about 38 percent of the gap.
    /// </summary>
    private const float CHANGE_IN_VELOCITY_MAGNITUDE_AFTER_SPEED_BOOST = 0.03f;
    /// <summary>
    /// Start of the pull-distance range fed into _dragAccelerationFunction; StartShot only
    /// evaluates it for pulls shorter than the maximum below, and longer pulls keep the previous
    /// _acceleration.
    /// </summary>
    private const float MINIMUM_DISTANCE_FOR_SLINGSHOT_ACCELERATION = 2.1f;
    private const float MAXIMUM_DISTANCE_OF_SLINGSHOT_POSSIBLE = 6.0f;
    protected const float MINIMUM_MAGNITUDE_ALLOWED_BEFORE_RESTORE = 1f;
    private const float MINIMUM_CENTER_DISTANCE_FOR_ROTATION = 0.1f;
    /// <summary>
    /// Rotation boost bounds for GetCurrentRotationBoost: any touch outside the central band gives
    /// at least 3, and the outermost band edge gives 65, in degrees per second once multiplied by
    /// frame time.
    /// </summary>
    private const float MINIMUM_SLINGSHOT_ROTATION_SPEED = 3f;
    private const float MAXIMUM_SLINGSHOT_ROTATION_SPEED = 65f;
    /// <summary>
    /// RotateDynamicGameObjects refuses any step that would take the summed platform rotation to 95
    /// degrees or beyond in either direction.
    /// </summary>
    private const float MAXIMUM_ROTATION_PLATFORM_ROTATION = 95f;
    /// <summary>
    /// FixedUpdate stops the post-release return animation once the ball joint is within this
    /// distance of the spring joint.
    /// </summary>
    private const float MAXIMUM_ROTATION_DISTANCE_TO_BORDER = 0.1f;
    /// <summary>
    /// Lowest local z of the slingshot parent; MoveDynamicGameObjects clamps to it, and
    /// AdjustCameraPosition divides by it to turn the ball joint's pull into a roughly 0 to 1
    /// factor.
    /// </summary>
    private const float MINIMUM_SLINGSHOT_BEAR_LOCAL_Z_COORDINATE = -5.7f;
    /// <summary>
    /// Adding this to the ball joint's local z makes a joint resting at -0.7 produce zero camera
    /// pull and the default 60 degree field of view.
    /// </summary>
    private const float INITIAL_SLINGSHOT_BEAR_LOCAL_Z_COORDINATE = 0.7f;
    private const float SLINGSHOT_SPEED_AFTER_RELEASE_BOOST = 1.15f;
    /// <summary>
    /// At full pull (ball joint z of -6.3, factor about 0.98) the camera moves about 2.26 units
    /// back from its start z and the field of view grows to about 73.8.
    /// </summary>
    private const float SLINGSHOT_CAMERA_MOVEMENT_BOOST = 2.3f;
    private const float SLINGSHOT_CAMERA_FIELD_OF_VIEW_BOOST = 14f;
    /// <summary>
    /// Number of frames WaitForCameraPositioningBeforeEnablingDrag eases the camera before the
    /// player may pull.
    /// </summary>
    private const int FRAMES_BEFORE_ENABLING_DRAG = 20;
    /// <summary>
    /// Ball joint z offsets: MoveDynamicGameObjects keeps the joint 0.95 behind the touch point
    /// along the slingshot axis.
    /// </summary>
    private const float BALL_JOINT_OFFSET_AT_MINIMUM_Z = -0.6f;
    private const float BALL_JOINT_NORMAL_OFFSET = -0.95f;
    private const float MAXIMUM_SPEED_WHILE_ROTATING_ON_ICE = 30.0f;
    /// <summary>
    /// Easing rate for turning the bear's forward toward its velocity while spinning on ice,
    /// defined by the points (speed 0, rate 1) and (speed 30, rate 5); a straight line through them
    /// gives 3 at speed 15. The const values it reads are compile-time, so declaring them further
    /// down is valid.
    /// </summary>
    private Function _forwardChangeWhileRotatingOnIce = new MinMaxLinearFunction(new Vector2(0.0f, MINIMUM_FORWARD_CHANGE_BOOST), new Vector2(MAXIMUM_SPEED_WHILE_ROTATING_ON_ICE, MAXIMUM_FORWARD_CHANGE_BOOST));
    private const float MAXIMUM_FORWARD_CHANGE_BOOST = 5f;
    private const float MINIMUM_FORWARD_CHANGE_BOOST = 1f;
    /// <summary>
    /// Loop-d-loops need more than this speed both to be entered and to get a speed-based duration
    /// in LoopDLoopAnimationDuration.
    /// </summary>
    private const float MINIMUM_VELOCITY_MAGNITUDE_TO_ENTER_LOOP = 17f;
    /// <summary>
    /// ReflectAgainst raises any velocity x component smaller than this to 6 with the same sign
    /// before reflecting.
    /// </summary>
    private const float X_DEFAULT_VALUE_FOR_REFLECT = 6.0f;
    /// <summary>
    /// SetVelocity caps the upward component at 12; downward speed is left unbounded.
    /// </summary>
    private const float MAXIMUM_Y_COMPONENT_OF_VELOCITY = 12f;
    /// <summary>
    /// Share of speed kept after bouncing off walls tagged BigBounceWall (0.9) versus plain walls
    /// (0.5).
    /// </summary>
    private const float BIG_BOUNCE_BUMPING_FRICTION = 0.9f;
    private const float SMALL_BOUNCE_BUMPING_FRICTION = 0.5f;
    /// <summary>
    /// HandleFlying keeps the bear at or below this height while it holds the wings boost.
    /// </summary>
    private const float MAXIMUM_Y_ALLOWED = 30f;

    /// <summary>
    /// Scratch storage for one CheckForFrontPins pass: pins keyed by instance ID so each is pushed
    /// once, and their hits; both are cleared at the end of the pass.
    /// </summary>
    private Dictionary<int, GameObject> _affectedObjects = new Dictionary<int, GameObject>();
    private List<RaycastHit> _allHits = new List<RaycastHit>();

    /// <summary>
    /// AdjustCharacterMovement records grounded velocity scaled by 1.04, so the horizontal speed
    /// restored in the air is 4 percent above the take-off speed.
    /// </summary>
    private const float LANDING_BOOST_FOR_PLAYER = 1.04f;

    public PinChecker pinChecker;
    public Transform resetArea;
    public Transform rotatingPlatform;
    public Transform referenceForParentTransform;
    public Transform mainCameraStartLocalReference;
    public Transform cameraParentStartLocalReference;
    public SlingshotCamera slingshotCamera;

    private AchievementChecker _achievementChecker;
    public Transform[] rayCastSources;

    /// <summary>
    /// Highest speed reached during the current shot; FixedUpdate2 reports it to the score manager
    /// and zeroes it when the shot is handed over.
    /// </summary>
    private float _maxVelocity;
    public WingColliders wingColliders;

    public PinChecker BearPinChecker
    {
        get
        {
            return pinChecker;
        }
    }

    /// <summary>
    /// Reads and writes the motor's gravity directly; the wings logic raises it gradually in the
    /// air and Restore or landing set it back to the default.
    /// </summary>
    float Gravity
    {
        get
        {
            return _motor.movement.gravity;
        }
        set
        {
            _motor.movement.gravity = value;
        }

    }

    /// <summary>
    /// Multiplies launch speed in Shoot and the momentum handed to pushed ice cubes.
    /// </summary>
    private const float ICE_CUBE_SPEED_BOOST = 1.8f;
    /// <summary>
    /// Speed needed both for the bounce animation and for CheckForFrontPins to look for pins ahead.
    /// </summary>
    private const float MIN_VELOCITTY_MAGNITUDE_FOR_BOUNCE_ANIM = 15f;
    private const int DURATION_REQUIRED_FOR_GIVE_STOPPING_ACHIEVMENT = 90;

    /// <summary>
    /// True while the unused-boost countdown runs, so FixedUpdate2 does not start it again each
    /// step; CancelCountdown, ActivateCameraEffectForPowerUp and Restore clear it.
    /// </summary>
    private bool _waitingForCountdown;
    /// <summary>
    /// While true, Update stops processing slingshot input and FixedUpdate2 stops moving the bear.
    /// </summary>
    private bool _waitingForTopViewCamera;
    /// <summary>
    /// Makes FixedUpdate2 call CharacterShootJustFinished once per shot;
    /// PrepareForCameraEndingMovement and Restore clear it.
    /// </summary>
    private bool _didNotifyControllerOfShootFinished;
    Transform _transform;
    /// <summary>
    /// Set by StopMoving; HandleCharacterMovement then multiplies speed by 0.975 every movement
    /// step until Restore clears it.
    /// </summary>
    private bool _shouldApplyBreaksToPlayer;
    /// <summary>
    /// Doubles as the speed under which AdjustCharacterMovement damps the bear and the speed curve
    /// auto-steering needs to steer on its own.
    /// </summary>
    private const float SHOULD_REDUCE_SPEED_THRESHOLD = 15f;
    /// <summary>
    /// Speed of 1 below which the bear counts as stopped: used by IsMoving, the end-of-shot check
    /// and the steering step that rotates velocity.
    /// </summary>
    private const float NO_ROTATION_SPEED_THRESHOLD = 1f;
    /// <summary>
    /// Applied once per movement step, 0.975 roughly halves speed after 28 steps (0.975^28 is about
    /// 0.49).
    /// </summary>
    private const float REDUCE_SPEED_FACTOR = 0.975f;
    private const float BREAK_IMMEDIATELY_SPEED_FACTOR = 0.975f;
    /// <summary>
    /// Limits how many distinct pins one CheckForFrontPins pass can push, summed over all ray
    /// sources.
    /// </summary>
    private const int MAX_AFFECTED_PINS_PER_FRAME = 5;
    private const float LEAF_REDUCTION_RATE = 2.3f;
    private const int LEAF_MAX_EMISIONS = 60;
    private const float GLIDING_DOWN_VOLUME_RATE = 0.1f;
    private const float GLIDING_UP_VOLUME_RATE = 0.7f;
    private const float MINIMUN_NUMBER_OF_PINS_FOR_SEE_HANDSUP_ANIM = 20f;
    /// <summary>
    /// CheckRotation waits until the need to spin has lasted longer than 0.4 seconds before
    /// reporting it.
    /// </summary>
    private const float ROTATION_START_DELAY = 0.4f;
    /// <summary>
    /// After a wing flap the bear is lifted for 0.5 seconds, with _levitateFunction easing the lift
    /// speed from 20 down to 5 units per second.
    /// </summary>
    private const float MOVE_UPWARDS_TIME = 0.5f;
    private const float MAXIMUM_UPWARDS_BOOST = 20f;
    private const float MINIMUM_UPWARDS_BOOST = 5f;
    /// <summary>
    /// Camera easing rate per second toward the start pose before the player has dragged; after a
    /// drag AdjustCameraPosition snaps instead.
    /// </summary>
    private const float CAMERA_LERP_TO_INITIAL_POSITION_SPEED = 7.5f;
    /// <summary>
    /// Length of the rays CheckForFrontPins casts ahead of the bear.
    /// </summary>
    private const float TEST_PIN_DISTANCE = 5f;
    private const float MIN_VELOCITY_FOR_TESTING = 15f;

    /// <summary>
    /// Horizontal velocity the bear should keep while airborne; AdjustCharacterMovement writes it
    /// on the ground, or in the air while the wings boost is in use.
    /// </summary>
    private Vector3 _velocityBeforeJumping;
    private bool _isOnCurve;
    private float _currentCurveDirection;
    private ArcadeCameraController _arcadeCameraController;
    public ArcadeVisualBear visualBear;

    public ParticleSystem bushParticles;
    /// <summary>
    /// Looping crank sound and a one-shot rotation sound for turning the slingshot; StopJrotating
    /// stops both.
    /// </summary>
    private BELVONIASoundChannel _crankAudioChannel;
    private BELVONIASoundChannel _crankRotatingAudioChannel;
    /// <summary>
    /// Looping glide sound whose volume follows speed; HandleGlidingSound starts it and the stop
    /// helpers end it.
    /// </summary>
    private BELVONIASoundChannel _glideOnTerrainChannel;

    /// <summary>
    /// Speed before a loop-d-loop; RecoverState reuses its magnitude on exit.
    /// </summary>
    [NonSerialized]
    protected Vector3 _velocityStateBeforeLoop;
    /// <summary>
    /// Transform the bear eases toward during a loop, and the transform the camera follows there.
    /// </summary>
    [NonSerialized]
    protected Transform _transformToFollowDuringLoop;
    [NonSerialized]
    protected Transform _transformForCameraToFollowDuringLoop;
    /// <summary>
    /// True for the whole loop-d-loop, making FixedUpdate run FixedUpdate1 instead of normal
    /// movement.
    /// </summary>
    [NonSerialized]
    protected bool _shouldFollowLoopTransform;
    [NonSerialized]
    protected bool _startedFollowingLoopTransform;
    /// <summary>
    /// Loop timing: FixedUpdate1 ends the loop once the start time plus this duration has passed.
    /// </summary>
    private float _loopDLoopStartTime;
    private float _loopDLoopDuration;
    /// <summary>
    /// Rate used to ease the bear's x position during a loop; it starts at 3 and reaches 8 at its
    /// second point, which FixedUpdate1 moves to half the loop duration.
    /// </summary>
    private MinMaxLinearFunction _positionLoopDLoopFollowSpeed = new MinMaxLinearFunction(new Vector2(0.0f, 3.0f), new Vector2(1f, 8f));
    private Vector3 _exitDirection;
    [NonSerialized]
    protected int _loopDLoopCounterBeforeFollow = 1;
    /// <summary>
    /// Target speed and the active flag for ApplySpeedBoost.
    /// </summary>
    [NonSerialized]
    protected float _goalVelocityMagnitude;
    [NonSerialized]
    protected bool _shouldChangeVelocityMagnitudeToGoalVelocity;

    [NonSerialized]
    protected int _framesForGettingToGoalVelocity;

    /// <summary>
    /// Summed slingshot rotation in degrees, kept inside plus or minus 95 and zeroed by Restore.
    /// </summary>
    private float _amountOfRotatingPlatformRotation;
    /// <summary>
    /// Camera local position at rest, taken from mainCameraStartLocalReference in RestartCamera;
    /// AdjustCameraPosition offsets its z.
    /// </summary>
    private Vector3 _initialCameraLocalPosition;

    /// <summary>
    /// Stops PlayJrotating from stacking crank sounds while one loops; StopJrotating sets it back.
    /// </summary>
    private bool _canPlayCrank = true;
    private Function _dragAccelerationFunction;
    /// <summary>
    /// Acceleration for the shortest counted pull; Start adds the saved slingshot multiplier to it
    /// to get the maximum.
    /// </summary>
    private float _minimumSlingshotAcceleration = 7f;
    private float _maximumSlingshotAcceleration;
    /// <summary>
    /// Height captured while dragging; until launch FixedUpdate2 pins the bear to it.
    /// </summary>
    private bool _slingshotYSet;
    private float _slingshotY;
    /// <summary>
    /// Set when the ending camera animation completes or is skipped; FixedUpdate2 waits for it or
    /// an 8 second timeout.
    /// </summary>
    private bool _cameraEndAnimationFinished;
    /// <summary>
    /// Wings gravity flags: _didSetGravity marks that airborne gravity was set up for this flight,
    /// _boostGravity selects the fast rather than the slow gravity increase.
    /// </summary>
    private bool _didSetGravity;
    private bool _boostGravity;
    /// <summary>
    /// Upward lift over time after a wing flap: 20 units per second at the flap and 5 after 0.5
    /// seconds.
    /// </summary>
    private MinMaxLinearFunction _levitateFunction = new MinMaxLinearFunction(new Vector2(0, MAXIMUM_UPWARDS_BOOST), new Vector2(MOVE_UPWARDS_TIME, MINIMUM_UPWARDS_BOOST));
    /// <summary>
    /// Levitation to _expectedHeight requested by PlayerShouldLevitate; HandleFlying ends it once
    /// the bear is higher.
    /// </summary>
    private bool _startLevitating;
    private float _expectedHeight;
    private bool _movePlayerUpwards;
    private float _movePlayerUpwardsStartTime;
    private FlyingScoreManager _flyingScoreManager = new FlyingScoreManager();
    /// <summary>
    /// Distance covered while moving during this shot; reset in Shoot and reported when the bear
    /// stops.
    /// </summary>
    private float _distanceTraveled;
    /// <summary>
    /// Ramp-to-ramp tracking used by CheckRampToRampJump.
    /// </summary>
    private bool _checkRampToRampJump;
    private GameObject _currentRampInUse;

    public enum ArcadeScreenArea
    {
        CENTER,
        LEFT,
        RIGHT,
    }
     
    /// <summary>
    /// Casts the base camera controller once and caches it; RestartCamera clears the cache so the
    /// rebuilt camera gets picked up.
    /// </summary>
    public ArcadeCameraController IngameCameraController
    {
        get
        {
            if (!_arcadeCameraController)
            {
                _arcadeCameraController = (ArcadeCameraController)cameraController;
            }

            return _arcadeCameraController; ;
        }
    }

    public int TotalShotDurationCounter
    {
        get { return _totalShotDurationCounter; }
    }

    public int Bounces
    {
        get { return _bounces; }
    }

    public bool ReadyToPullSlingshot
    {
        get { return _readyToPullSlingshot; }
    }

    public bool IsOnCurve
    {
        get { return _isOnCurve; }
        set { _isOnCurve = value; }
    }

    public bool IsOnAir
    {
        get { return !IsGrounded; }
    }

    public bool IsOnLoopDLoop
    {
        get { return _shouldFollowLoopTransform; }
    }

    private HudControlsEditorArcade ArcadeControls
    {
        get { return (HudControlsEditorArcade)_controls; }
    }

    public Transform TransformForCameraToFollowDuringLoop
    {
        get { return _transformForCameraToFollowDuringLoop; }
    }

    public CHARACTER_STATE CurrentState
    {
        get { return _currentState; }
    }

    public Boost CurrentPowerUp
    {
        get { return BoostManager.Singleton.SelectedBoost; }
    }

    /// <summary>
    /// Found by name on first use in showCrateScreen.
    /// </summary>
    protected MenuManager _menuController;
    /// <summary>
    /// Position at the last fixed step, used to sum the distance travelled.
    /// </summary>
    private Vector3 _previousFrameBearPosition = Vector3.zero;
    protected bool _crateShowed;

    FrictionController.TERRAINS _currentTerrain = FrictionController.TERRAINS.SNOW;
    private Color[] cachedMeshColors;
    private int[] cachedMeshTriangles;
    private int _totalShotDurationCounter = 0;
    private bool _canCountForTotalShotDuration = false;
    /// <summary>
    /// Static, so all instances share it: StartShot sets it, PrepareForCameraEndingMovement clears
    /// it, and FixedUpdate only runs the sound handlers while it is set.
    /// </summary>
    private static bool _bearInAction = false;
    private bool _launchingOffRamp = false;
    private bool _canPlayBearJumpSound = true;
    /// <summary>
    /// True while the looping glide channel plays, so HandleGlidingSound does not start a second
    /// one.
    /// </summary>
    private bool _playinGlidindSound = false;
    private float _onFanfareMusicVolume;
    /// <summary>
    /// Set when the terrain under the bear changes; HandleStopGlidingSoundVolume then fades the
    /// glide sound out and the volume follower stays idle.
    /// </summary>
    private bool _canReduceAudio;

    /// <summary>
    /// Gate for slingshot input in Update: cleared when the camera path to the slingshot starts and
    /// set again 20 frames after it ends.
    /// </summary>
    private bool _readyToPullSlingshot;
    /// <summary>
    /// End-of-shot handshake: _waitingForBanner blocks repeating the all-pins banner,
    /// _canShowScoreCard lets FixedUpdate2 report the shot.
    /// </summary>
    private bool _waitingForBanner;
    private bool _canShowScoreCard;

    public static bool BearInAction
    {
        get { return ArcadeCharacter._bearInAction; }
    }

    /// <summary>
    /// The game-event observer is registered here and removed in OnDestroy with a delegate for the
    /// same method.
    /// </summary>
    private void Awake()
    {
        _transform = transform;
        GameEventObservable.Instance.AddObserver(new GameEventObservable.GameEventOcurred(GameEventOcurred));
    }

    private void OnDestroy()
    {
        GameEventObservable.Instance.RemoveObserver(new GameEventObservable.GameEventOcurred(GameEventOcurred));
    }

    /// <summary>
    /// Seconds the terrain has kept asking for a spin, reset to zero when it stops.
    /// </summary>
    private float _rotateTime = 0f;

    /// <summary>
    /// Eases the camera for 20 frames after the camera path reaches the slingshot, so the pull
    /// starts from a settled view.
    /// </summary>
    private System.Collections.IEnumerator WaitForCameraPositioningBeforeEnablingDrag()
    {
        for (int i = 0; i < FRAMES_BEFORE_ENABLING_DRAG; i++)
        {
            AdjustCameraPosition();
            yield return null;
        }

        _readyToPullSlingshot = true;
    }

    /// <summary>
    /// Reacts to camera path and game end events: the path's end rebuilds the camera, starts the
    /// delayed drag unlock and relaxes the drag state; its start blocks pulling; game end or quit
    /// clears levelDone.
    /// </summary>
    public void GameEventOcurred(GameEventObservable.GAME_EVENTS pEventId)
    {
        if (pEventId == GameEventObservable.GAME_EVENTS.CAMERA_PATH_TO_SLINGSHOT_BEAR_DID_END)
        {
            RestartCamera();
            StartCoroutine(WaitForCameraPositioningBeforeEnablingDrag());
            _dragState = DragState.Relaxed;
        }
        else if (pEventId == GameEventObservable.GAME_EVENTS.CAMERA_PATH_TO_SLINGSHOT_BEAR_WILL_START)
        {
            _readyToPullSlingshot = false;
        }
        else if (pEventId == GameEventObservable.GAME_EVENTS.GAME_DID_END || pEventId == GameEventObservable.GAME_EVENTS.PLAYER_QUIT_GAME)
        {
            levelDone = false;

        }
    }

    /// <summary>
    /// Calls base.Start first, then builds the pull-to-acceleration curve from the saved slingshot
    /// multiplier.
    /// </summary>
    public override void Start()
    {
        base.Start();
        _readyToPullSlingshot = false;
        powerupState = POWERUP_STATE.UNAVAILABLE;
        // The pref key is the enum member's name, since concatenating an enum to a string uses its
        // ToString.
        _maximumSlingshotAcceleration = PlayerPrefs.GetFloat(string.Empty + DebugPanel.PREF_KEY.SLINGSHOT_MULTIPLIER, Definitions.SLINGSHOT_MULTIPLIER_DEFAULT_VALUE) + _minimumSlingshotAcceleration;
        // With a saved multiplier M, a 2.1 unit pull yields 7 and a 6 unit pull yields 7 + M.
        _dragAccelerationFunction = new MinMaxLinearFunction(new Vector2(MINIMUM_DISTANCE_FOR_SLINGSHOT_ACCELERATION, _minimumSlingshotAcceleration), new Vector2(MAXIMUM_DISTANCE_OF_SLINGSHOT_POSSIBLE, _maximumSlingshotAcceleration));
        _achievementChecker = new AchievementChecker();
        _achievementChecker.MainCharacter = this;
        PinSetObservable.Instance.AddSetHitObserver(new PinSetObservable.PinSetWasHit(PinSetWasHit));
        _inputManager = GameObject.Find("input_manager_pf").GetComponent<DigitalInputManager>();
    }

    /// <summary>
    /// Pin sets hit during the current shot, keyed by instance ID; Shoot clears it.
    /// </summary>
    private Dictionary<int, ArcadePinSet> _hitPinSets = new Dictionary<int, ArcadePinSet>();

    public Dictionary<int, ArcadePinSet> HitPinSets
    {
        get { return _hitPinSets; }
    }

    /// <summary>
    /// Records each pin set once per shot, so the Tesla achievement check runs at most once per set
    /// per shot and only while the Tesla boost is selected.
    /// </summary>
    private void PinSetWasHit(ArcadePinSet pinSet)
    {
        if (pinSet.gameObject && !_hitPinSets.ContainsKey(pinSet.gameObject.GetInstanceID()))
        {
            _hitPinSets.Add(pinSet.gameObject.GetInstanceID(), pinSet);
            Boost boost = CurrentPowerUp;
            if (boost != null && boost.boostID == POWERUPS_TYPE.TESLA)
            {
                _achievementChecker.CheckTeslaAchievements();
            }
        }
    }

    /// <summary>
    /// Starts the bear's motion for a shot: clears per-shot data, sets a flat launch velocity,
    /// switches the HUD to boost mode and makes power-ups available.
    /// </summary>
    protected override void Shoot(float pAcceleration)
    {
        _hitPinSets.Clear();
        _distanceTraveled = 0f;
        visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.IDLE);
        ArcadeCharacterObservable.Instance.NotifyObserversThatCharacterWillShoot();
        // Example: acceleration 10 facing level forward gives a horizontal speed of 18 after the
        // 1.8 boost; the y component is then zeroed.
        _moveSpeed = (_transform.forward) * pAcceleration * ICE_CUBE_SPEED_BOOST;
        _moveSpeed.y = 0;
        SetVelocity(_moveSpeed);
        if (_controls != null)
        {
            _controls.DisableBoostButton();
            _controls.EnableBoostActivationUi();
        }
        else if (LogManager.AllowsLog())
        {
            Debug.LogWarning("Controls in the scene are null");
        }
        ArcadePinManager.Instance.PinDroppedOnIce = 0;
        powerupState = POWERUP_STATE.AVAILABLE;
        _slingshotYSet = false;
        _shoot = true;
        // Launching ends any slingshot rotation, so the crank sounds are stopped.
        StopJrotating();
    }

    /// <summary>
    /// Fetches the CharacterController once and caches it in the base field.
    /// </summary>
    private CharacterController ArcadeCharacterController
    {
        get
        {
            if (_controller == null)
            {
                _controller = GetComponent<CharacterController>();
            }

            return _controller;
        }
    }

    /// <summary>
    /// Cleared at the start of each CalculateFriction and set again when the highest surface below
    /// is not the level terrain.
    /// </summary>
    public bool OnTopOfWall
    {
        get; private set;
    }

    /// <summary>
    /// Makes the current position the start of the next drag and the last finger point.
    /// </summary>
    public void UpdateInitialPosition()
    {
        _initailPosition = this.transform.position;
        _fingerLastPosition = _initailPosition;
    }

    /// <summary>
    /// Replaces the camera rig with a fresh copy of cameraPrefab and rewires the controller's
    /// target, look point and parent to this bear.
    /// </summary>
    public void RestartCamera()
    {
        // Name, parent and pose are read before the old rig is destroyed so the new one can take
        // over its place.
        Transform cameraPrefabParentTransform = cameraParent.gameObject.transform.parent;
        Vector3 cameraControllerPosition = cameraController.transform.position;
        Quaternion cameraControllerRotation = cameraController.transform.rotation;
        String cameraParentName = cameraParent.gameObject.name;
        GameObject.Destroy(cameraParent.gameObject);
        CameraParent temporalCamerParent = null;
        if (GameObject.FindGameObjectWithTag("Main Camera") != null)
        {
            GameObject.Destroy(GameObject.FindGameObjectWithTag("Main Camera"));
        }
        // Clearing the cache makes the next IngameCameraController access cast the new controller.
        _arcadeCameraController = null;
        temporalCamerParent = ((GameObject)GameObject.Instantiate(cameraPrefab.gameObject)).GetComponent<CameraParent>();
        temporalCamerParent.gameObject.name = cameraParentName;
        temporalCamerParent.gameObject.transform.parent = cameraPrefabParentTransform;
        temporalCamerParent.pullDragArea = activeDragArea;
        cameraController = temporalCamerParent.followBallCamera;
        cameraParent = temporalCamerParent;
        mainCamera = cameraController.camera;
        cameraController.target = _transform;
        cameraController.targetCameraTransform = lookPoint;
        cameraController.newParent = _transform;
        IngameCameraController.Initialize();
        // On a first shot the new rig adopts the slingshot reference pose and the old controller
        // pose; on a restart it keeps the pose from instantiation.
        if (!ArcadeBowlingLevelController.GetInstance().IsRestart)
        {
            cameraParent.transform.position = cameraParentStartLocalReference.position;
            cameraParent.transform.rotation = cameraParentStartLocalReference.rotation;
            cameraController.transform.position = cameraControllerPosition;
            cameraController.transform.rotation = cameraControllerRotation;
        }
        if (IngameCameraController.IngameCamera != null)
        {
            // 60 is the field of view AdjustCameraPosition aims for with no pull.
            IngameCameraController.IngameCamera.fieldOfView = 60f;
        }
        _initialCameraLocalPosition = mainCameraStartLocalReference.localPosition;
        SetWaitingForTopViewCamera(false);
    }

    private DigitalInputManager _inputManager;
    private int _bounces = 0;
    private bool _usingGamePad = false;
    private bool _hasDragged = false;

    ArcadeBowlingLevelController _levelControler;

    public ArcadeBowlingLevelController LevelControler
    {
        get
        {
            return _levelControler;
        }
        set
        {
            _levelControler = value;
        }
    }

    /// <summary>
    /// Reports the spin angles to the score manager before the base class finishes the rotation.
    /// </summary>
    public override void FinishedRotating()
    {
        if (_rotatedAngles != 0)
        {
            ArcadeScoreManager.Instance.ReportAngles(_rotatedAngles);
        }

        base.FinishedRotating();
    }

    public void SetReadyToRestore(bool pValue)
    {
        _readyToRestore = pValue;
    }

    /// <summary>
    /// Runs Restore only after SetReadyToRestore(true); Restore clears the flag, so one request
    /// restores once.
    /// </summary>
    public void CheckIfRestoreNeeded()
    {
        if (_readyToRestore)
        {
            Restore();
            resetAchievmentsInfo();
        }
    }

    /// <summary>
    /// Opens the crates screen at most once until Restore clears _crateShowed.
    /// </summary>
    public void showCrateScreen()
    {
        if (!_crateShowed)
        {
            if (_menuController == null)
            {
                _menuController = GameObject.Find("pb_menu_manager_pf").GetComponent<MenuManager>();
            }

            _menuController.Goto(MenuManager.Screens.ARCADE_CRATES_SCREEN, null);

            _crateShowed = true;
        }
    }

    private void resetAchievmentsInfo()
    {
        _bounces = 0;
    }

    /// <summary>
    /// Turns the drag point's horizontal screen position into a slingshot rotation speed; the
    /// central band from 0.4 to 0.6 of the viewport gives 0.
    /// </summary>
    public float GetCurrentRotationBoost()
    {
        float rotationOrientation = 0;

        Vector3 point;
        if (_inputManager.IsAxisPressed(DigitalInputDirection.Down))
        {
            point = mainCamera.ScreenToViewportPoint(_gamepadDragPoint);
        }
        else
        {
            point = mainCamera.ScreenToViewportPoint(Input.mousePosition);
        }

        float threshold;
        // Left band: x = 0.25 gives a parameter of -0.15, -0.15 / 0.3 * 65 = -32.5, so 32.5 is
        // returned after the sign flip; x = 0.39 would give -2.17, which the minimum raises to 3
        // in magnitude; x below 0.1 is clamped to the full 65.
        if (point.x <= 0.4)
        {
            threshold = 0.4f;
            float currentObjectParameter = Mathf.Max(point.x - threshold, MINIMUM_CENTER_DISTANCE_FOR_ROTATION - threshold);
            rotationOrientation = (Mathf.Min(-MINIMUM_SLINGSHOT_ROTATION_SPEED, currentObjectParameter / (threshold - MINIMUM_CENTER_DISTANCE_FOR_ROTATION) * MAXIMUM_SLINGSHOT_ROTATION_SPEED));
        }
        else if (point.x >= 0.6)
        {
            threshold = 0.6f;
            float currentObjectParameter = Mathf.Min(point.x - threshold, 1 - threshold - MINIMUM_CENTER_DISTANCE_FOR_ROTATION);
            rotationOrientation = (Mathf.Max(MINIMUM_SLINGSHOT_ROTATION_SPEED, currentObjectParameter / (1 - threshold - MINIMUM_CENTER_DISTANCE_FOR_ROTATION) * MAXIMUM_SLINGSHOT_ROTATION_SPEED));
        }
        // Negated so that touching left and right turn the platform in opposite directions, with
        // left giving a positive angle.
        return -1 * rotationOrientation;
    }

    private bool _usedWingsBoost = false;

    private int _touchId = 0;

    /// <summary>
    /// Fixed screen point used as the drag position while the gamepad down axis is held.
    /// </summary>
    private readonly Vector3 _gamepadDragPoint = new Vector3(550f, 0f, 0f);

    /// <summary>
    /// Per frame: plays the end-of-shot pose, or processes slingshot input only when pulling is
    /// unlocked and no loop, top view, shot or path is active, then updates peak speed and the
    /// per-frame trackers.
    /// </summary>
    public void Update()
    {
        if (levelDone == true)
        {
            SetLevelDoneAnimation();
        }

        else if (_readyToPullSlingshot && !_shouldFollowLoopTransform && !_waitingForTopViewCamera && !_shoot && !_isOnPath)
        {
            ApplyShootMechanic();
        }

        // The peak speed is tracked every frame, including during the drag.
        float velocity = GetVelocity().magnitude;
        if (velocity > _maxVelocity)
        {
            _maxVelocity = velocity;
        }

        CheckForAcumulatedDurationonAir();
        CheckForUseGliderOfRamp();
        CheckFor3secondsPin();
    }

    /// <summary>
    /// After the shot, the bear celebrates if enough pins fell for stars and idles otherwise.
    /// </summary>
    void SetLevelDoneAnimation()
    {
        if (ArcadePinManager.Instance.DroppedPins >= StarGiverUtils.MinimumPinsRequiredForStars())
        {
            _currentState = CHARACTER_STATE.JUMPING;
        }
        else
        {
            _currentState = CHARACTER_STATE.IDLE;
        }
        UpdateAnimation();
    }

    /// <summary>
    /// Counts Update frames, not seconds, while the level controller allows it; Restore zeroes the
    /// count.
    /// </summary>
    private void CheckFor3secondsPin()
    {
        if (ArcadeBowlingLevelController.GetInstance().CanCountForShotDuration)
        {
            _totalShotDurationCounter++;
        }
    }

    /// <summary>
    /// Publishes whether the bear is airborne for the time-on-air achievement.
    /// </summary>
    private void CheckForAcumulatedDurationonAir()
    {
        AmountOfTimeOnAirAchievementChecker.PlayerIsOnAir = !IsGrounded;
    }

    /// <summary>
    /// The ramp launch flag lasts one Update: it is checked for the wings achievement, then cleared
    /// and turned into the jumping state.
    /// </summary>
    private void CheckForUseGliderOfRamp()
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode && _launchingOffRamp == true && IsUsingBoost(POWERUPS_TYPE.WINGS))
        {
            AchievementManager.Instance.RegisterAchievementProgress("Head_In_The_Clouds", 100);
        }

        if (_launchingOffRamp == true)
        {
            _launchingOffRamp = false;
            _currentState = CHARACTER_STATE.JUMPING;
        }
    }

    /// <summary>
    /// Moves the slingshot parent in x and z only, so its height is kept.
    /// </summary>
    private void ChangeParentPosition(Vector3 newPosition)
    {
        newPosition.y = parentTransform.position.y;
        parentTransform.position = newPosition;
    }

    public void StartReturnBearProcess()
    {
        IngameCameraController.GotoBearReturnCave();
        IngameCameraController.ActivateBearReturnProcess();
    }
    
    /// <summary>
    /// Fixed step: eases the slingshot back after release, runs loop or normal movement, adds
    /// distance, and updates terrain sounds and bush leaves.
    /// </summary>
    private void FixedUpdate()
    {
        //If the player is returning to the slingshot position after shooting
        if (_enabledSlingshootAnimation)
        {
            // The slingshot band returns at 1.15 times the launch acceleration per second and
            // stops animating within 0.1 units.
            if (Vector3.Distance(ballJoint.position, sprintJoint.position) > MAXIMUM_ROTATION_DISTANCE_TO_BORDER)
            {
                ballJoint.position = Vector3.MoveTowards(ballJoint.position, sprintJoint.position, _acceleration * SLINGSHOT_SPEED_AFTER_RELEASE_BOOST * Time.fixedDeltaTime);
            }
            else
            {
                _enabledSlingshootAnimation = false;
            }
        }

        if (_shouldFollowLoopTransform)
        {
            FixedUpdate1();
        }
        else
        {
            FixedUpdate2();
        }

        // Distance counts only while speed exceeds 1, so jitter while stopped adds nothing.
        if(IsMoving())
        {
            _distanceTraveled += Vector3.Distance(_transform.position, _previousFrameBearPosition);
        }
        _previousFrameBearPosition = _transform.position;

        // Terrain sounds run only between StartShot and PrepareForCameraEndingMovement.
        if (_bearInAction == true)
        {
            HandleGlidingSound(); 
            HandleGlidingSoundVolume(); 
            HandleLandingSound();
            HandleStopGlidingSoundVolume(); 
        }

        HandleBushLeafs();
    }

    /// <summary>
    /// Loop-d-loop step: ends the loop when its duration has passed, otherwise waits one step and
    /// then eases the bear toward the loop transform.
    /// </summary>
    private void FixedUpdate1()
    {
        // The duration was cut to 90 percent in SetUpForLoopDLoop, so this timeout normally fires
        // before the loop animation itself ends.
        if (_loopDLoopStartTime + _loopDLoopDuration < Time.time)
        {
            if (LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.I_K) && LogManager.AllowsLog())
            {
                Debug.Log("Cancelling loop animation because of time");
            }
            LoopDLoopAnimationFinished();
        }
        else if (_startedFollowingLoopTransform)
        {
            // Height and depth ease at a fixed rate of 8 per second, while x uses the time-ramped
            // rate; for a 2 second loop the x rate climbs from 3 to 8 over the first second.
            Vector3 desiredPosition = Vector3.Lerp(
                _transform.position,
                _transformToFollowDuringLoop.position,
                8f * Time.fixedDeltaTime
            );

            Vector3 desiredPositionFromSpeed = Vector3.Lerp(
                _transform.position,
                _transformToFollowDuringLoop.position,
                _positionLoopDLoopFollowSpeed.Evaluate(Time.time - _loopDLoopStartTime) * Time.fixedDeltaTime
            );

            _transform.position = new Vector3(desiredPositionFromSpeed.x, desiredPosition.y, desiredPosition.z);
            _transform.rotation = Quaternion.Lerp(
                _transform.rotation,
                _transformToFollowDuringLoop.rotation,
                8f * Time.fixedDeltaTime
            );

        }
        else
        {
            // Following starts on the second fixed step, and the loop camera behaviour is set up
            // at that moment.
            if (_loopDLoopCounterBeforeFollow <= 0)
            {
                _startedFollowingLoopTransform = true;
                _positionLoopDLoopFollowSpeed.secondX = _loopDLoopDuration * 0.5f;
                CameraBehaviour behaviour = CameraBehaviourFactory.GetBehaviour(
                    CameraBehaviourDefinitions.BEHAVIOUR_ID.LOOP_D_LOOP,
                    CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.DONT_REPLACE);
                IngameCameraController.ReplaceBehaviourWith(behaviour);
            }
            _loopDLoopCounterBeforeFollow--;

        }
            
    }

    /// <summary>
    /// Normal fixed step: moves the bear during a shot, holds its drag height before launch,
    /// detects the stop, and after the stop hands the shot to the level controller.
    /// </summary>
    private void FixedUpdate2()
    {
        if (!levelDone && !_waitingForTopViewCamera)
        {
            
            
            //Move with current velocity
            if (_shoot)
            {
                if (!_isOnPath && cameraController.IsDonePreparing() && !levelDone)
                {
                    HandleCharacterMovement();
                }
            }
            else if (_slingshotYSet)
            {
                // Keeps the bear at the height it had while dragging, from the drag until the shot
                // launches.
                _transform.position = new Vector3(_transform.position.x, _slingshotY, _transform.position.z);
            }

            // Wait until the bear has stopped


            if (!_waitingForCountdown && ShouldBeginPreparingForEndingCamera())
            {
                // && binds tighter than ||, so this reads: no boost, or a boost that is done and
                // not running a camera effect; pins must also be ready to restore.
                if (CurrentPowerUp == null || CurrentPowerUp.IsDone && !CurrentPowerUp.IsUsingCameraEffect)
                {
                    if (ArcadePinManager.Instance.ArePinsReadyToRestore())
                    {
                        PrepareForCameraEndingMovement();
                    }
                }
                // A boost still unused when the bear stops starts a countdown; OnCountDownFinished
                // then ends the shot.
                if (CurrentPowerUp != null && !CurrentPowerUp.IsBeingUsed && !CurrentPowerUp.IsUsingCameraEffect && !CurrentPowerUp.IsDone)
                {
                    _waitingForCountdown = true;
                    ArcadeControls.StartCountdown(OnCountDownFinished);
                }
            }

        }

        if (levelDone)
        {
            // Waits for the end camera animation or 8 seconds after the stop, whichever comes
            // first, and for pins to settle.
            if (_cameraEndAnimationFinished || _startTime + _restoreWaitTime < Time.time)
            {

                if (!_didNotifyControllerOfShootFinished && ArcadePinManager.Instance.ArePinsReadyToRestore())
                {
                    if (!_waitingForBanner)
                    {
                        // If every pin fell, the banner is shown and the score card waits for
                        // OnFanfareEnd; otherwise it can show at once.
                        if (ArcadePinManager.Instance.DroppedPins == ArcadePinManager.Instance.TotalPins)
                        {
                            ShowAllPinsNotification();
                            _waitingForBanner = true;
                        }
                        else
                        {
                            _canShowScoreCard = true;
                        }
                    }

                    // Reports the shot once: records peak speed, clears _shoot and tells the level
                    // controller.
                    if (_canShowScoreCard)
                    {
                        _didNotifyControllerOfShootFinished = true;
                        _shoot = false;
                        ArcadeScoreManager.Instance.SetMaxVelocityForShot(_maxVelocity);
                        _maxVelocity = 0;
                        ArcadeBowlingLevelController.GetInstance().CharacterShootJustFinished();
                    }
                }
            }
        }

        // Restore runs here when requested, so it happens at a fixed step.
        CheckIfRestoreNeeded();

        // Boosts that animate the bear themselves suppress this, except once the shot is over.
        if (CurrentPowerUp == null || !CurrentPowerUp.IsUsingBearAnimation || levelDone)
            UpdateAnimation();

    }

    /// <summary>
    /// One movement step for the flying or sliding bear; the order matters because later steps read
    /// the velocity earlier steps wrote.
    /// </summary>
    protected void HandleCharacterMovement()
    {
        if (CurrentPowerUp != null && CurrentPowerUp.IsDone)
        {
            powerupState = POWERUP_STATE.UNAVAILABLE;
        }
        // Pins are pushed before boosts change speed, so they feel this step's incoming speed.
        CheckForFrontPins();
        ApplySpeedBoost();
        ApplyImpulse();
        // A crash from ApplyImpulse or a collision re-applies _moveSpeed as the velocity.
        if (_crash)
        {
            _crash = false;
            SetVelocity(_moveSpeed);
        }

        CalculateAcceleration();

        // Player steering is skipped while the bear spins on ice or is still rotating back.
        if(!_rotate && _doneRotating)
        {
            SteeringMechanic();
        }

        HandleFlying();
        // Friction is sampled and the ice spin applied before AdjustCharacterMovement damps and
        // restores speed.
        CalculateFriction();
        AdjustCharacterMovement();

        if (_shouldApplyBreaksToPlayer)
        {
            SetVelocity(GetVelocity() * REDUCE_SPEED_FACTOR);
        }

    }

    /// <summary>
    /// Eases speed magnitude toward the goal by 3 percent of the gap per step for 32 steps, keeping
    /// direction, then ends the camera speed effect.
    /// </summary>
    protected void ApplySpeedBoost()
    {
        if (_shouldChangeVelocityMagnitudeToGoalVelocity)
        {
            float desiredMagnitude = Mathf.Lerp(GetVelocity().magnitude, _goalVelocityMagnitude, CHANGE_IN_VELOCITY_MAGNITUDE_AFTER_SPEED_BOOST);
            SetVelocity(GetVelocity().normalized * desiredMagnitude);

            _framesForGettingToGoalVelocity--;
            if (_framesForGettingToGoalVelocity <= 0)
            {
                _shouldChangeVelocityMagnitudeToGoalVelocity = false;
                IngameCameraController.StopSpeedBoostEffect();
            }

        }

    }

    /// <summary>
    /// Turns the velocity toward _impulseDirection by _impulseForce while keeping its magnitude,
    /// then flags a crash so HandleCharacterMovement reapplies it.
    /// </summary>
    protected void ApplyImpulse()
    {

        if (_impulse)
        {

            //This speed should not be changed no matter what the normal is
            float speed = _motor.movement.velocity.magnitude;
            Vector3 newDir = Vector3.Lerp(_motor.movement.velocity.normalized, _impulseDirection, _impulseForce);
            SetVelocity(newDir * speed);

            _moveSpeed = _motor.movement.velocity;

            _crash = true;
            _impulse = false;
        }
    }

    /// <summary>
    /// Plays a landing sound on the step the bear goes from air to ground; rocks reuse the snow
    /// landing sound.
    /// </summary>
    protected void HandleLandingSound()
    {
        if (IsGrounded && !_wasGrounded)
        {

            if (FrictionController.Instance.CurrentTerrain == FrictionController.TERRAINS.SNOW)
            {
                BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_tube_land_snow");
            }
            else if (FrictionController.Instance.CurrentTerrain == FrictionController.TERRAINS.ICE)
            {
                BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_tube_land_ice");
            }
            else if (FrictionController.Instance.CurrentTerrain == FrictionController.TERRAINS.CRACKED)
            {
                BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_tube_land_cracked_ice");
            }
            else if (FrictionController.Instance.CurrentTerrain == FrictionController.TERRAINS.ROCKS)
            {
                BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_tube_land_snow");
            }
        }
    }

    /// <summary>
    /// Starts the looping glide sound at zero volume when the bear slides on the ground, stops it
    /// in the air or below speed 2, and flags a fade when the terrain changes.
    /// </summary>
    protected void HandleGlidingSound()
    {
        FrictionController.TERRAINS currentTerrain = FrictionController.Instance.CurrentTerrain;

        if (IsGrounded)
        {

            if (!_playinGlidindSound && IsMoving() && !levelDone)
            {
                string soundName = string.Empty;
                    
                // Unknown terrain uses the snow glide; ice and cracked ice share the slide sound.
                if (currentTerrain == FrictionController.TERRAINS.SNOW || currentTerrain == FrictionController.TERRAINS.UNKNOW)
                {
                    soundName = "sounds/arcade/sfx/sound_arcade_tube_glide_snow";
                }
                else if (currentTerrain == FrictionController.TERRAINS.ROCKS)
                {
                    soundName = "sounds/arcade/sfx/sound_arcade_tube_glide_stone";
                }
                else if (currentTerrain == FrictionController.TERRAINS.ICE)
                {
                    soundName = "sounds/arcade/sfx/sound_arcade_ice_slide";
                }
                else if (currentTerrain == FrictionController.TERRAINS.CRACKED)
                {
                    soundName = "sounds/arcade/sfx/sound_arcade_ice_slide";
                }

                _glideOnTerrainChannel = BELVONIASoundManager.Instance.PlaySFX(soundName, BELVONIASoundChannel.Priorities.Normal);
                _glideOnTerrainChannel.Channel.loop = true;
                _glideOnTerrainChannel.Channel.volume = 0f;
                _playinGlidindSound = true;
                _currentTerrain = currentTerrain;
            }

        }
        else
        {
            StopGlidingSound();  
        }

        if (GetVelocity().magnitude < 2f && _playinGlidindSound)
        {
            StopGlidingSound();
        }

        // Comparing with the terrain the sound started on lets HandleStopGlidingSoundVolume fade
        // and stop it so a matching sound can start.
        if (currentTerrain != _currentTerrain)
        {
            _canReduceAudio = true;
        }
    }

    /// <summary>
    /// Makes glide volume follow speed / 30, capped by the general volume. Example: at speed 15 the
    /// target is 0.5; from 0 the volume first jumps by 0.7 to 0.7, and the next step sets it to
    /// 0.5.
    /// </summary>
    protected void HandleGlidingSoundVolume()
    {
        if (!_canReduceAudio && BELVONIASoundManager.Instance.GeneralVolume > 0 && _glideOnTerrainChannel != null && !levelDone)
        {
            if (_glideOnTerrainChannel.Channel.volume < GetVelocity().magnitude / MAXIMUM_SPEED_WHILE_ROTATING_ON_ICE)
            {
                _glideOnTerrainChannel.Channel.volume = _glideOnTerrainChannel.Channel.volume + GLIDING_UP_VOLUME_RATE;
                if (_glideOnTerrainChannel.Channel.volume > BELVONIASoundManager.Instance.GeneralVolume)
                {
                    _glideOnTerrainChannel.Channel.volume = BELVONIASoundManager.Instance.GeneralVolume;
                }
            }
            else
            {
                _glideOnTerrainChannel.Channel.volume = GetVelocity().magnitude / MAXIMUM_SPEED_WHILE_ROTATING_ON_ICE;
                if (_glideOnTerrainChannel.Channel.volume > BELVONIASoundManager.Instance.GeneralVolume)
                {
                    _glideOnTerrainChannel.Channel.volume = BELVONIASoundManager.Instance.GeneralVolume;
                }
            }
        }
    }

    /// <summary>
    /// Fades the glide sound by 0.1 per fixed step; from 0.5 it stops after about four steps,
    /// clearing the flags so a new glide can start.
    /// </summary>
    protected void HandleStopGlidingSoundVolume()
    {
        if (_canReduceAudio && _glideOnTerrainChannel != null)
        {
            if (_glideOnTerrainChannel.Channel.volume > 0)
            {
                _glideOnTerrainChannel.Channel.volume = _glideOnTerrainChannel.Channel.volume - GLIDING_DOWN_VOLUME_RATE;
            }

            if (_glideOnTerrainChannel.Channel.volume <= GLIDING_DOWN_VOLUME_RATE)
            {
                _canReduceAudio = false;
                _glideOnTerrainChannel.Channel.loop = false;
                _glideOnTerrainChannel.Stop();
                _playinGlidindSound = false;
            }
        }
    }

    protected void StopGlidingSound()
    {
        if (_glideOnTerrainChannel != null && _glideOnTerrainChannel.IsPlaying)
        {
            _glideOnTerrainChannel.Channel.loop = false;
            _glideOnTerrainChannel.Stop();
            _playinGlidindSound = false;
        }
    }

    /// <summary>
    /// Turns bush leaf emission off once emission is zero, the bear stands still or the shot is
    /// over; OnTriggerEnter turns it on.
    /// </summary>
    protected void HandleBushLeafs()
    {
        if (bushParticles != null)
        {
            if (bushParticles.emissionRate == 0 || _motor.movement.velocity.magnitude == 0 || levelDone == true)
            {
                bushParticles.enableEmission = false;
            }
        }
    }

    /// <summary>
    /// Wings boost flight: wing colliders while airborne, levitation to a set height, slowly rising
    /// gravity while gliding, a short lift after each flap, a 30 unit ceiling and a full reset on
    /// landing.
    /// </summary>
    protected void HandleFlying()
    {
        _flyingScoreManager.IsFlying(!IsGrounded);
        bool hasWIngs = HasBoost(POWERUPS_TYPE.WINGS);

        if (hasWIngs)
        {
            if (!IsGrounded && !wingColliders.CollidersAreActive)
            {
                wingColliders.ActivateColliders(true);
            }
            else if (IsGrounded && wingColliders.CollidersAreActive)
            {
                wingColliders.ActivateColliders(false);
            }

            // Levitation nearly cancels gravity and lifts the bear at a speed-dependent rate until
            // it passes _expectedHeight, then starts the wings countdown or, without a wings
            // boost, falls with boosted gravity.
            if (_startLevitating)
            {
                if (!_didSetGravity)
                {
                    _didSetGravity = true;
                }

                Gravity = 0.0001f;
                _transform.position += Vector3.up * WingsPowerUp.GetYIncrementForSpeed(GetVelocity().magnitude) * Time.fixedDeltaTime;

                if (_transform.position.y > _expectedHeight)
                {
                    _startLevitating = false;
                    WingsPowerUp wings = CurrentPowerUp as WingsPowerUp;
                    if (wings)
                    {
                        wings.StartCountdown();
                    }
                    else
                    {
                        WingsCountdownFinished(false);
                    }
                }
            }

            // The first airborne step with the wings in use selects the slow gravity increase.
            if (!IsGrounded && IsUsingBoost(POWERUPS_TYPE.WINGS) && !_startLevitating && !_didSetGravity)
            {
                _didSetGravity = true;
                _boostGravity = false;
            }

            // While gliding, gravity grows each step, slowly by default and faster after a flap or
            // the countdown.
            if (!_startLevitating && !IsGrounded && !_movePlayerUpwards)
            {
                if (!_boostGravity)
                {
                    Gravity += WingsPowerUp.WINGS_GRAVITY_SLOW_INCREMENT_RATE * Time.fixedDeltaTime;
                }
                else
                {
                    Gravity += WingsPowerUp.WINGS_GRAVITY_INCREMENT_RATE * Time.fixedDeltaTime;
                }
            }

            if (_movePlayerUpwards)
            {
                // The lift is skipped whenever it would carry the bear to 30 or above.
                float increment = _levitateFunction.Evaluate(Time.time - _movePlayerUpwardsStartTime);
                if (base.transform.position.y < MAXIMUM_Y_ALLOWED && base.transform.position.y + (increment * Time.fixedDeltaTime) < MAXIMUM_Y_ALLOWED)
                {
                    base.transform.position += Vector3.up * (increment * Time.fixedDeltaTime);
                }
                _movePlayerUpwards = Time.time < _movePlayerUpwardsStartTime + MOVE_UPWARDS_TIME;
            }

            base.transform.position = new Vector3(base.transform.position.x, Mathf.Min(MAXIMUM_Y_ALLOWED, base.transform.position.y), base.transform.position.z);


            // Landing restores default gravity and clears every wings flight flag and the wing
            // colliders.
            if (IsGrounded)
            {
                Gravity = Definitions.DEFAULT_GRAVITY;
                _boostGravity = false;
                _didSetGravity = false;
                _launchingOffRamp = false;
                _movePlayerUpwards = false;
                wingColliders.ActivateColliders(false);
            }
        }

        visualBear.ShowShadow(IsGrounded);
    }

    /// <summary>
    /// Terrain vertex colors and triangle indices are copied from the mesh once and reused; Restore
    /// drops the caches.
    /// </summary>
    private Color[] GetMeshColors()
    {
        if (cachedMeshColors == null)
        {
            cachedMeshColors = _levelControler.TerrainMesh.colors;
        }
        return cachedMeshColors;
    }

    private int[] GetMeshTriangles()
    {
        if (cachedMeshTriangles == null)
        {
            cachedMeshTriangles = _levelControler.TerrainMesh.triangles;
        }
        return cachedMeshTriangles;
    }

    /// <summary>
    /// Returns the highest hit, skipping the player, inflate objects and the two drag layers; if
    /// every hit is skipped, the first hit is returned, and with no hits it returns null.
    /// </summary>
    private RaycastHit? GetHighestHit(RaycastHit[] hits)
    {
        float minHit = float.MinValue;
        RaycastHit? finalHit = null;
        int activateColliderLayer = LayerMask.NameToLayer("ActivateDragArea");
        int dragLayer = LayerMask.NameToLayer("DragLayer");
        if (hits != null && hits.Length > 0)
        {
            finalHit = hits[0];
            foreach (RaycastHit hit in hits)
            {
                GameObject go = hit.transform.gameObject;
                if (hit.point.y > minHit && go.tag != "Player" && go.tag != "Inflate" && go.layer != dragLayer && go.layer != activateColliderLayer)
                {
                    minHit = hit.point.y;
                    finalHit = hit;
                }
            }
        }
        return finalHit;
    }

    private Color[] _hitColors = { new Color(), new Color(), new Color() };

    /// <summary>
    /// Stores the vertex colors of the hit triangle: triangle index 10 reads vertex indices from
    /// triangles[30], [31] and [32]. FrictionController maps these colors to friction.
    /// </summary>
    private void FillHitColors(RaycastHit hit)
    {
        Color[] colors = GetMeshColors();
        int[] triangles = GetMeshTriangles();


        int hitIndex = hit.triangleIndex;
        Color vertex1Color = colors[triangles[hitIndex * 3 + 0]];
        Color vertex2Color = colors[triangles[hitIndex * 3 + 1]];
        Color vertex3Color = colors[triangles[hitIndex * 3 + 2]];
        _hitColors[0] = vertex1Color;
        _hitColors[1] = vertex2Color;
        _hitColors[2] = vertex3Color;
    }

    /// <summary>
    /// Reports a spin only after the terrain has asked for one for more than 0.4 seconds in a row;
    /// inside the fixed step Time.deltaTime reads the fixed step length.
    /// </summary>
    private bool CheckRotation()
    {
        bool rotationNeeded = false;
        if (FrictionController.Instance.NeedToRotate())
        {
            _bearOnIce = true;
            _rotateTime += Time.deltaTime;
            if (_rotateTime > ROTATION_START_DELAY)
                rotationNeeded = true;
        }

        else
        {
            _rotateTime = 0f;
        }

        return rotationNeeded;
    }

    /// <summary>
    /// Chooses friction from the highest surface under the bear: terrain color friction on ground,
    /// air friction in the air, wall friction on other objects, 0.005 with nothing below.
    /// </summary>
    private void HandleFrictionForHits(RaycastHit[] hits, out bool rotationNeeded)
    {
        rotationNeeded = false;
        RaycastHit? hit = GetHighestHit(hits);

        if (hit.HasValue)
        {
            if (hit.Value.transform.gameObject == _levelControler.LevelTerrain)
            {
                FillHitColors(hit.Value);
                if (IsGrounded)
                {
                    _motor.friction = FrictionController.Instance.GetFriction(_hitColors);
                    rotationNeeded = CheckRotation();
                }
                else
                {
                    _motor.friction = Definitions.AIR_FRICTION;
                }
            }
            else
            {
                FrictionController.Instance.CurrentTerrain = FrictionController.TERRAINS.SNOW;
                rotationNeeded = false;
                _motor.friction = Definitions.WALL_SURFACE_FRICTION;
                OnTopOfWall = true;
            }
        }
        else
        {
            rotationNeeded = false;
            _motor.friction = 0.005f;
        }
    }

    /// <summary>
    /// While spinning on ice, turns the visual bear by an angle proportional to speed, records the
    /// angles for score and achievement, and eases its forward toward the velocity.
    /// </summary>
    private void HandleRotation()
    {
        if (_rotate)
        {
            _rotatingDirection = _steeringLastDir;
            transform.forward = Vector3.Lerp(transform.forward.normalized, GetVelocity().normalized, _forwardChangeWhileRotatingOnIce.Evaluate(GetVelocity().magnitude) * Time.fixedDeltaTime).normalized;
            _doneRotating = false;
            _currentState = CHARACTER_STATE.ROTATING;
            _currentRotationSpeed = Mathf.Lerp(_currentRotationSpeed, rotationSpeed, Time.deltaTime * _rotationAcceleration);
            // Example: direction 1, speed 10, rotation speed 20 and a 0.02 second step give 4
            // degrees this step.
            float angles = _steeringLastDir * _motor.movement.velocity.magnitude * _currentRotationSpeed * Time.deltaTime;
            _rotatedAngles += Mathf.Abs(angles);
            _rotatedAnglesForAchievment += Mathf.Abs(angles);
            GetVisualTransform().transform.Rotate(0, angles, 0, Space.World);
            CheckForTonyHawkAchivment();
        }
    }

    protected void CalculateFriction()
    {
        // The ray starts 2 units above the bear so the ground it stands on is hit, and it reaches
        // 50 units down.
        RaycastHit[] allHits = Physics.RaycastAll(new Ray(transform.position + Vector3.up * 2, Vector3.down), 50);
        bool rotateNeeded = false;
        OnTopOfWall = false;
        HandleFrictionForHits(allHits, out rotateNeeded);
        _rotate = rotateNeeded;
        HandleRotation();
    }

    /// <summary>
    /// Speed corrections after friction: damping at low speed, extra pull to stay on the ground,
    /// and keeping horizontal speed through a jump.
    /// </summary>
    protected void AdjustCharacterMovement()
    {
        // Below speed 15 the bear loses 2.5 percent per step, so slow slides come to a stop.
        if (GetVelocity().magnitude < SHOULD_REDUCE_SPEED_THRESHOLD)
        {
            SetVelocity(GetVelocity().normalized * GetVelocity().magnitude * REDUCE_SPEED_FACTOR);
        }

        // When grounded on this and the last step, an extra gravity move keeps the controller
        // pressed to the slope.
        if (IsGrounded && _wasGrounded && !IsUsingBoost(POWERUPS_TYPE.WINGS))
        {
            ArcadeCharacterController.Move(Physics.gravity * Time.fixedDeltaTime);
        }

        // Remembers wings use since the last grounded step.
        _usedWingsBoost = _usedWingsBoost || IsUsingBoost(POWERUPS_TYPE.WINGS) || (true && _movePlayerUpwards) || (true && _startLevitating);

        if (IsGrounded)
        {
            _velocityBeforeJumping = GetVelocity() * LANDING_BOOST_FOR_PLAYER;
        }
        else if (_usedWingsBoost)
        {
            _velocityBeforeJumping = GetVelocity();
        }


        // In the air, horizontal speed is raised back to the stored take-off value when it is
        // higher and current speed is still above 75 percent of it. Example: take-off 20 gives a
        // stored 20.8; an airborne speed of 19 is lifted, one of 15 is not.
        if (!IsGrounded)
        {
            if (!_wasGrounded || !_usedWingsBoost)
            {
                Vector3 desiredSpeed = new Vector3(_velocityBeforeJumping.x, GetVelocity().y, _velocityBeforeJumping.z);
                if (GetVelocity().magnitude > 0.75f * desiredSpeed.magnitude)
                {
                    if (desiredSpeed.magnitude > GetVelocity().magnitude)
                    {
                        SetVelocity(desiredSpeed);
                    }
                }
            }
        }

        if(_wasGrounded)
        {
            _usedWingsBoost = false;
        }
    }

    /// <summary>
    /// Chooses the drag screen point: the fixed gamepad point, the touch whose finger matches the
    /// saved ID (falling back to the first touch), or the mouse.
    /// </summary>
    private Vector3 DragPoint()
    {
        Vector3 dragPoint;
        if (_inputManager.IsAxisPressed(DigitalInputDirection.Down))
        {
            dragPoint = _gamepadDragPoint;
        }
        else if (Input.touchCount > 0)
        {
            dragPoint = Input.GetTouch(0).position;
            for (int h = 0; h < Input.touchCount; h++)
            {
                if (Input.GetTouch(h).fingerId == _touchId)
                {
                    dragPoint = Input.GetTouch(h).position;
                }
            }
        }
        else
        {
            dragPoint = Input.mousePosition;
        }

        return dragPoint;
    }

    private Ray GetRay(Vector3 point)
    {
        return IngameCameraController.IngameCamera.ScreenPointToRay(point);
    }

    /// <summary>
    /// Casts one ray from the drag point against each named layer in order and returns the first
    /// layer that hits.
    /// </summary>
    private bool RaycastAgainstLayers(out RaycastHit hit, params string[] layers)
    {
        Vector3 dragPoint = DragPoint();
        Ray ray = GetRay(dragPoint);
        for (int i = 0; i < layers.Length; i++)
        {
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer(layers[i])))
            {
                return true;
            }
        }
        hit = new RaycastHit();
        return false;
    }

    /// <summary>
    /// A release counts as a shot only over the drag layer and not over the reset area.
    /// </summary>
    private bool CheckValidShot()
    {
        RaycastHit hit;
        if (RaycastAgainstLayers(out hit, "DragLayer") && hit.transform != resetArea)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starting a drag needs a point the HUD accepts and a hit on the slingshot's drag areas; it
    /// also records that a drag was tried and whether the gamepad drove it.
    /// </summary>
    private bool ShouldStartDrag()
    {
        _hasDragged = true;
        _usingGamePad = _inputManager.IsAxisPressed(DigitalInputDirection.Down);
        Vector3 point = DragPoint();

        RaycastHit hit;

        if (_controls && _controls.ValidateButtonPosition(point) && RaycastAgainstLayers(out hit, "DragLayer", "ActivateDragArea") && IsValidDragArea(hit.transform))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Dragging continues while the pointer stays over the active drag area or the reset area.
    /// </summary>
    private bool ShouldKeepDragging(out RaycastHit hit)
    {
        if (RaycastAgainstLayers(out hit, "DragLayer"))
        {
            if (hit.transform == dragTransformation || hit.transform == resetArea)
            {
                return true;
            }
        }

        hit = new RaycastHit();
        return false;
    }

    /// <summary>
    /// Prepares a launch: measures the pull, sets acceleration, notifies boosts, observers and the
    /// tutorial, and plays the slingshot animation; ShootBear performs the launch later.
    /// </summary>
    private void StartShot()
    {
        _slingshotYSet = false;

        if (ArcadeTutorialManager.IsOnTutorialMode)
        {

            UpdateTutorialPhase();
        }       

        _currentState = CHARACTER_STATE.IDLE;

        // Pull length is the distance from the slingshot's reference point; 4.05, halfway along
        // the 2.1 to 6 range, gives 7 + M / 2 on a straight-line curve.
        float power = (transform.position - referenceForParentTransform.position).magnitude;
        ArcadeScoreManager.Instance.SetCurrentShotVelocity(power);

        if (power < MAXIMUM_DISTANCE_OF_SLINGSHOT_POSSIBLE)
        {
            _acceleration = _dragAccelerationFunction.Evaluate(power);
        }

        if (CurrentPowerUp)
        {
            CurrentPowerUp.PlayerJustShooted();
        }

        GameEventObservable.Instance.NotifyObserversThatPlayerWillLaunch();
        ChangeAnimation(BEAR_ANIMATION.SLINGSHOT);

        _bearInAction = true;
        visualBear.StartTraceAnimation();
    }

    /// <summary>
    /// Runs in the Shoot drag state; Shoot sets _shoot, which stops Update from calling
    /// ApplyShootMechanic, so it runs once per shot.
    /// </summary>
    private void ShootBear()
    {
        ChangeParentPosition(ballJoint.position);

        if (_controls)
        {
            _controls.ActivateControls();
        }

        CreateSlingShootAnimation(_acceleration);
        cameraController.StartFollow(_acceleration);
        Shoot(_acceleration);
    }

    /// <summary>
    /// Applies one drag step: holds height, tracks whether the finger moved, turns the platform
    /// from the touch position and moves the slingshot to the touch point.
    /// </summary>
    private void PerformDrag(RaycastHit hit)
    {
        _slingshotY = _transform.position.y;
        _slingshotYSet = true;
        Vector3 point = DragPoint();
        if (_fingerLastPosition != point)
        {
            _currentState = CHARACTER_STATE.DRAGGING;
        }
        else
        {
            _currentState = CHARACTER_STATE.IDLE;
        }
        _fingerLastPosition = point;
        RotateDynamicGameObjects(GetCurrentRotationBoost());
        MoveDynamicGameObjects(hit.point, rotatingPlatform.rotation.eulerAngles.y);
    }

    /// <summary>
    /// The first touch's finger is saved at drag start so DragPoint follows the same finger.
    /// </summary>
    private void SaveTouchId()
    {
        if (Input.touchCount > 0)
        {
            _touchId = Input.GetTouch(0).fingerId;
        }
    }

    /// <summary>
    /// With no touches (mouse or gamepad) the check passes.
    /// </summary>
    private bool CheckTouchId()
    {
        if (Input.touchCount > 0)
        {
            return Input.GetTouch(0).fingerId == _touchId;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// In the third tutorial phase, starting a drag switches the tutorial to the first crate step
    /// and restarts its gesture hint.
    /// </summary>
    private void CheckForTopviewCameraTutorialInterruption()
    {
        if (ArcadeTutorialManager.IsOnTutorialMode &&
            ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_3 &&
            ArcadeTutorialManager.Singleton.CurrentStep != ArcadeTutorialManager.TUTORIAL_STEPS.CRATE_STEP_1 &&
            ArcadeTutorialManager.Singleton.CurrentStep != ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_STEP)
        {
            ArcadeTutorialManager.Singleton.StopGestureAnimation();
            ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.CRATE_STEP_1;     
            ArcadeTutorialManager.Singleton.StartGestureAnimation();
        }
    }

    /// <summary>
    /// Slingshot input state machine, run from Update: Relaxed waits for a press over the drag
    /// area, Dragging follows the pointer until release, and Shoot launches.
    /// </summary>
    protected override void ApplyShootMechanic()
    {
        switch (_dragState)
        {
            case DragState.Relaxed:
                // drag starts
                if (Input.GetMouseButton(0) || _inputManager.IsAxisPressed(DigitalInputDirection.Down))
                {
                    if (ShouldStartDrag())
                    {
                        SaveTouchId();
                        _dragState = DragState.Dragging;
                        _initailPosition = this.transform.position;
                        CheckForTopviewCameraTutorialInterruption();
                    }
                }
                // Tap rotation buttons turn the platform in both the relaxed and dragging states.
                if (ArcadeControls && ArcadeControls.PlayerWantsToRotateSlingshot())
                {
                    RotateDynamicGameObjects(ArcadeControls.GetTapRotationOrientation() * ArcadeControls.GetTapRotationMultiplier());
                }

                // While relaxed the camera, slingshot parent and ball joint ease back to rest, at
                // 3 times the fixed step per frame.
                AdjustCameraPosition();
			    parentTransform.position = Vector3.Lerp(parentTransform.position, referenceForParentTransform.position, 3f * Time.fixedDeltaTime);
			    ballJoint.position = Vector3.Lerp(ballJoint.position, sprintJoint.position, 3f * Time.fixedDeltaTime);
                break;
            case DragState.Dragging:
                if (ArcadeControls && ArcadeControls.PlayerWantsToRotateSlingshot())
                {
					RotateDynamicGameObjects(ArcadeControls.GetTapRotationOrientation() * ArcadeControls.GetTapRotationMultiplier());
                }
                else
                {
                    // Release over the drag layer fires; release elsewhere cancels back to
                    // relaxed.
                    if (Input.GetMouseButtonUp(0) || (_usingGamePad && !_inputManager.IsAxisPressed(DigitalInputDirection.Down)))
                    {
                        if (CheckValidShot())
                        {
                            StartShot();
                            _dragState = DragState.Shoot;
                        }
                        else
                        {
                            ResetShoot();
                            _dragState = DragState.Relaxed;
                        }
                    }
                    else
                    {
                        AdjustCameraPosition();
                        if (!Input.GetMouseButton(0))
                        {
                            //Update positions to reference
                            parentTransform.position = Vector3.Lerp(parentTransform.position, referenceForParentTransform.position, 3f * Time.fixedDeltaTime);
                            ballJoint.position = Vector3.Lerp(ballJoint.position, sprintJoint.position, 3f * Time.fixedDeltaTime);
                        }
                    }


                    // Leaving the drag and reset areas cancels the drag.
                    RaycastHit hit;
                    if (ShouldKeepDragging(out hit))
                    {
                        PerformDrag(hit);
                    }
                    else
                    {
                        ResetShoot();
                        _dragState = DragState.Relaxed;
                    }
                }
                break;
            case DragState.Shoot:
                ShootBear();
                break;
        }

        // Releasing the mouse or arrow keys, or leaving all gamepad axes when controllers are
        // connected, silences the crank.
        if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.LeftArrow) ||
            (GamepadController.Instance.AreControllersConnected() &&
             !_inputManager.IsAxisPressed(DigitalInputDirection.Right) &&
             !_inputManager.IsAxisPressed(DigitalInputDirection.Left) &&
             !_inputManager.IsAxisPressed(DigitalInputDirection.Down)))
        {
            StopJrotating();
        }
    }

    private bool IsValidDragArea(Transform hitTransform)
    {
        return hitTransform == dragTransformation || hitTransform == pivotDragArea.transform || hitTransform == resetArea;
    }

    /// <summary>
    /// Above speed 15, casts rays along the bear's facing from each source, pushes up to 5 new pins
    /// per pass and tells any igloo hit about the collision.
    /// </summary>
    private void CheckForFrontPins()
    {
        int contPins = 0;
        if (_motor.movement.velocity.magnitude > MIN_VELOCITTY_MAGNITUDE_FOR_BOUNCE_ANIM)
        {
            foreach (Transform rayCastSource in rayCastSources)
            {
                
                RaycastHit[] allHits = Physics.RaycastAll(rayCastSource.position, visualBear.transform.forward, TEST_PIN_DISTANCE, 1 << LayerMask.NameToLayer("Pins"));
                foreach (RaycastHit hit in allHits)
                {
                    if (contPins < MAX_AFFECTED_PINS_PER_FRAME && !_affectedObjects.ContainsKey(hit.transform.gameObject.GetInstanceID()))
                    {
                        _affectedObjects.Add(hit.transform.gameObject.GetInstanceID(), hit.transform.gameObject);
                        _allHits.Add(hit);
                        contPins++;
                    }

                    // The igloo check runs for every hit, including those past the 5 pin limit.
                    if (hit.collider.gameObject.name == "igloo_pin_collider" && hit.collider.gameObject.GetComponent<DestroyableIgloo>())
                    {
                        DestroyableIgloo igloo = hit.collider.gameObject.GetComponent<DestroyableIgloo>();
                        igloo.CollidedWithCharacter(this);
                    }
                }
            }

            foreach (RaycastHit hitInfo in _allHits)
            {
                ArcadePin pin = hitInfo.transform.gameObject.GetComponent<ArcadePin>();
                if (pin && !pin.WasHit)
                {
                    pin.OnCollisionWithCharacter(true);
                    // Pushes the pin into its surface with force speed * mass * 0.5; speed 20 and
                    // mass 2 give a force of 20.
                    hitInfo.rigidbody.AddForceAtPosition(hitInfo.normal * -1f * _motor.movement.velocity.magnitude * rigidbody.mass * 0.5f, hitInfo.point);
                }
            }
            _affectedObjects.Clear();
            _allHits.Clear();
       }
    }

    public void DisableReturnBear()
    {
        IngameCameraController.DisableReturnBear();
    }

    private void ResetShoot()
    {
        _fingerLastPosition = Vector3.zero;
        _currentState = CHARACTER_STATE.IDLE;
    }

    /// <summary>
    /// Turns the platform by boost times frame time and plays or stops the crank sound; a step that
    /// would reach 95 degrees total is dropped. Example: a boost of 32.5 at 0.02 seconds per frame
    /// turns 0.65 degrees.
    /// </summary>
    private void RotateDynamicGameObjects(float pRotationBoost)
    {
        if (Mathf.Abs(pRotationBoost) < MINIMUM_VELOCITY_MAGNITUDE_FOR_CURVE_STEERING_MECHANIC )
        {
            StopJrotating();
        }
        else if (_canPlayCrank)
        {
            PlayJrotating();
        }

        if (Mathf.Abs(_amountOfRotatingPlatformRotation + Time.deltaTime * pRotationBoost) < MAXIMUM_ROTATION_PLATFORM_ROTATION)
        {
            _amountOfRotatingPlatformRotation += Time.deltaTime * pRotationBoost;
            rotatingPlatform.rotation = Quaternion.Euler(new Vector3(rotatingPlatform.eulerAngles.x, rotatingPlatform.eulerAngles.y + Time.deltaTime * pRotationBoost, rotatingPlatform.eulerAngles.z));
        }
        else
        {
            StopJrotating();
        }
    }

    private void PlayJrotating()
    {
        _crankAudioChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_J_rotating_crank");
        _crankAudioChannel.Channel.loop = true;
        _canPlayCrank = false;
        PlayCrackRotating();
    }

    private void StopJrotating()
    {
        if (_crankAudioChannel != null)
        {
            _crankAudioChannel.Channel.loop = false;
            _crankAudioChannel.Stop();
        }

        if (_crankRotatingAudioChannel != null)
        {
            _crankRotatingAudioChannel.Stop();
        }

        _canPlayCrank = true;
    }

    private void PlayCrackRotating()
    {
        // The integer Random.Range excludes its upper bound, so one of the five short sounds is
        // picked.
        int soundType = UnityEngine.Random.Range(1, 6);
        switch (soundType)
        {
            case 1:
                _crankRotatingAudioChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_launcher_rotate_short1");
                break;
            case 2:
                _crankRotatingAudioChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_launcher_rotate_short2");
                break;
            case 3:
                _crankRotatingAudioChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_launcher_rotate_short3");
                break;
            case 4:
                _crankRotatingAudioChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_launcher_rotate_short4");
                break;
            case 5:
                _crankRotatingAudioChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_launcher_rotate_short5");
                break;
            default:
                _crankRotatingAudioChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_launcher_rotate_short5");
                break;
        }
    }

    /// <summary>
    /// Slides the slingshot along its own axis: rotating by the platform's yaw aligns that axis
    /// with world z, the parent's z is set to the touch point's z, and the inverse rotation brings
    /// it back.
    /// </summary>
    private void MoveDynamicGameObjects(Vector3 pHitPoint, float yRotation)
    {
        Vector3 hitPointAfterRotation = RotatePointAroundYAxis(pHitPoint, 1f * yRotation * Mathf.Deg2Rad);
        Vector3 pivotPointAfterRotation = RotatePointAroundYAxis(parentTransform.position, 1f * yRotation * Mathf.Deg2Rad);

        pivotPointAfterRotation.z = hitPointAfterRotation.z;

        parentTransform.position = RotatePointAroundYAxis(pivotPointAfterRotation, -1f * yRotation * Mathf.Deg2Rad);

        // Past the lowest allowed z, parent and ball joint are held at their limits, -5.7 and
        // -6.3.
        if (parentTransform.localPosition.z < MINIMUM_SLINGSHOT_BEAR_LOCAL_Z_COORDINATE)
        {
            parentTransform.localPosition = new Vector3(parentTransform.localPosition.x, parentTransform.localPosition.y, MINIMUM_SLINGSHOT_BEAR_LOCAL_Z_COORDINATE);
            ballJoint.localPosition = new Vector3(ballJoint.localPosition.x, ballJoint.localPosition.y, -6.3f);
        }
        else
        {
            // Otherwise the ball joint sits 0.95 behind the touch point along the same axis.
            Vector3 ballJointAfterRotation = RotatePointAroundYAxis(ballJoint.position, 1f * yRotation * Mathf.Deg2Rad);
            ballJointAfterRotation.z = hitPointAfterRotation.z + BALL_JOINT_NORMAL_OFFSET;
            ballJoint.position = RotatePointAroundYAxis(ballJointAfterRotation, -1f * yRotation * Mathf.Deg2Rad);
        }
    }

    /// <summary>
    /// Rotates around the world y axis through the origin by an angle in radians; passing the
    /// negative angle undoes it.
    /// </summary>
    private Vector3 RotatePointAroundYAxis(Vector3 pPoint, float yRotation)
    {
        return new Vector3(pPoint.x * Mathf.Cos(yRotation) - pPoint.z * Mathf.Sin(yRotation), pPoint.y, pPoint.x * Mathf.Sin(yRotation) + pPoint.z * Mathf.Cos(yRotation));
    }

    /// <summary>
    /// Moves the camera back and widens the view in proportion to the pull, or returns it to the
    /// start pose while relaxed or before any drag.
    /// </summary>
    private void AdjustCameraPosition()
    {
        Vector3 objectiveCameraPosition = IngameCameraController.IngameCamera.transform.localPosition;
        // After a drag the lerp factor is 1, so the camera jumps to its target each call.
        float lerpSpeed = _hasDragged ? 1f : CAMERA_LERP_TO_INITIAL_POSITION_SPEED * Time.fixedDeltaTime;
        // Pull factor = (ball joint z + 0.7) / -5.7: 0 at rest and about 0.98 at -6.3, moving the
        // camera about 2.26 units back.
        objectiveCameraPosition.z = _initialCameraLocalPosition.z - SLINGSHOT_CAMERA_MOVEMENT_BOOST * (ballJoint.localPosition.z + INITIAL_SLINGSHOT_BEAR_LOCAL_Z_COORDINATE) / MINIMUM_SLINGSHOT_BEAR_LOCAL_Z_COORDINATE;
        if (!_hasDragged || _dragState == DragState.Relaxed)
        {
            IngameCameraController.IngameCamera.transform.position = Vector3.Lerp(IngameCameraController.IngameCamera.transform.position, mainCameraStartLocalReference.transform.position, lerpSpeed);
            IngameCameraController.IngameCamera.transform.rotation = Quaternion.Lerp(IngameCameraController.IngameCamera.transform.rotation, mainCameraStartLocalReference.transform.rotation, lerpSpeed);
        }
        else
        {
            IngameCameraController.IngameCamera.transform.localPosition = Vector3.Lerp(IngameCameraController.IngameCamera.transform.localPosition, objectiveCameraPosition, lerpSpeed);
        }
        float objectiveFielOfView = 60 + SLINGSHOT_CAMERA_FIELD_OF_VIEW_BOOST * (ballJoint.localPosition.z + INITIAL_SLINGSHOT_BEAR_LOCAL_Z_COORDINATE) / MINIMUM_SLINGSHOT_BEAR_LOCAL_Z_COORDINATE;
        IngameCameraController.IngameCamera.fieldOfView = Mathf.Lerp(IngameCameraController.IngameCamera.fieldOfView, objectiveFielOfView, lerpSpeed);
    }

    /// <summary>
    /// Resets the bear, slingshot, motor, camera and tutorial for the next shot; observers get a
    /// will-start notice now and a did-finish notice one frame later.
    /// </summary>
    public override void Restore()
    {
        cachedMeshColors = null;
        cachedMeshTriangles = null;
        _bearOnIce = false;
        _doneRotating = true;
        _rotatingBack = false;
        _hasDragged = false;
        _currentRotationSpeed = 0;
        OnTopOfWall = false;
        _currentTerrain = FrictionController.TERRAINS.SNOW;
        _waitingForBanner = false;
        _canShowScoreCard = false;
        _didNotifyControllerOfShootFinished = false;
        _readyToRestore = false;
        _waitingForCountdown = false;
        _slingshotYSet = false;
        ArcadeCharacterObservable.Instance.NotifyObserversThatRestoreWillStart();

        _shouldFollowLoopTransform = false;
        _startedFollowingLoopTransform = false;

        // The motor and rigidbody are woken, since a loop-d-loop put them to sleep.
        _motor.sleep = false;
        _motor.friction = 1;
        rigidbody.isKinematic = false;

        powerupState = POWERUP_STATE.UNAVAILABLE;

        SetVelocity(Vector3.zero);
        levelDone = false;
        _dragState = DragState.Relaxed;
        _shoot = false;
        _rotate = false;
        _doneRotating = true;
        _amountOfRotatingPlatformRotation = 0f;

        _currentState = CHARACTER_STATE.IDLE;
        _cameraEndAnimationFinished = false;
        _shouldApplyBreaksToPlayer = false;

        _motor.movement.gravity = Definitions.DEFAULT_GRAVITY;
        _didSetGravity = false;
        _boostGravity = false;
        _startLevitating = false;
        _movePlayerUpwards = false;
        IsOnCurve = false;

        _crateShowed = false;
        _totalShotDurationCounter = 0;
        if (_controls)
        {
            _controls.DeactivateControls();
        }

        // Each slingshot part returns to its stored state before the ball joint is snapped onto
        // the spring joint.
        rotatingPlatform.gameObject.GetComponent<ResetScript>().ResetObject();
        dynamicComponents.gameObject.GetComponent<ResetScript>().ResetObject();
        parentTransform.gameObject.GetComponent<ResetScript>().ResetObject();
        referenceForParentTransform.gameObject.GetComponent<ResetScript>().ResetObject();
        gameObject.GetComponent<ResetScript>().Reset(false, false, false, true);
        gameObject.transform.localPosition = Vector3.zero;
        bearTrasnform.GetComponent<ResetScript>().ResetToLocal();
        ballJoint.GetComponent<ResetScript>().ResetObject();

        visualBear.ResetTransform();

        ballJoint.position = sprintJoint.position;

        // A fresh camera rig is built after the transforms are reset, so it starts from the
        // slingshot pose.
        RestartCamera();
        IngameCameraController.UpdateStartCameraPosition();

        if (MenuManager.currentIngame == MenuManager.Ingames.NORMAL)
        {
            dragTransformation = activeDragArea;
        }

        GetVisualTransform().rotation = _transform.rotation;

        StartCoroutine(NotifyAboutRestore());

        // Tutorial steps: phase 1 repeats the steering step and replays the hint, phase 2 moves to
        // stop-steer on a first try, and outside the tutorial it is marked finished.
        if (ArcadeTutorialManager.IsOnTutorialMode)
        {

            if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_1)
            {
                if (ArcadeTutorialManager.Singleton.CurrentStep != ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP &&
                    ArcadeTutorialManager.Singleton.CurrentStep != ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP)
                {
                    if (ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.STOP_STEER_STEP)
                    {
                        ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.STEER_STEP;
                    }

                    ArcadeTutorialManager.Singleton.StartGestureAnimation();
                }
            }
            else
            {
                if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_2 && !ArcadeBowlingLevelController.GetInstance().IsRestart)
                {
                    ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.STOP_STEER_STEP;
                }
            }

        }
        else
        {
            ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
        }
    }

    /// <summary>
    /// Waits one frame so observers see the reset objects in place before the finish notice.
    /// </summary>
    private System.Collections.IEnumerator NotifyAboutRestore()
    {
        yield return null;
        ArcadeCharacterObservable.Instance.NotifyObserversThatRestoreDidFinish();
	}

    /// <summary>
    /// Puts the bear on a scripted path: copies the path component onto the bear, parents the
    /// camera to it and sets the travel time to path length over current speed, so 30 units at
    /// speed 15 take 2 seconds.
    /// </summary>
    public void AddPath(SinglePath pPath)
    {
        SinglePath f;
        f = gameObject.AddComponent<SinglePath>();
        _isOnPath = true;
        _oldParent = cameraController.gameObject.transform.parent;
        cameraController.gameObject.transform.parent = transform;
        f.CopyComponent(pPath);
        f.paused = false;
        f.SetInitialLocation(visualBear.transform.position);
        _lastSpeed = _motor.movement.velocity.magnitude;
        f.time = f.CalculateDistance() / _lastSpeed;
        f.moveToEnd();
    }

    /// <summary>
    /// Brakes the bear by 2.5 percent per movement step from now until Restore.
    /// </summary>
    public void StopMoving()
    {
        _shouldApplyBreaksToPlayer = true;
    }

    public Vector3 GetVelocity ()
    {
        return _motor.movement.velocity;
    }

    /// <summary>
    /// Only upward velocity is capped, at 12, so launches and bounces cannot throw the bear too
    /// high.
    /// </summary>
    public void SetVelocity(Vector3 pVelocity)
    {
        if (pVelocity.y > MAXIMUM_Y_COMPONENT_OF_VELOCITY)
        {
            pVelocity.y = MAXIMUM_Y_COMPONENT_OF_VELOCITY;
        }
        _motor.movement.velocity = pVelocity;
    }

    public void SetCurveDirection(float pOrientation)
    {
        _currentCurveDirection = pOrientation;
    }

    /// <summary>
    /// Steering step: reads HUD steering, auto-steers on curves, rotates velocity while grounded or
    /// using wings, rolls the camera, and turns the bear toward its motion within 45 degrees of
    /// tilt.
    /// </summary>
    protected void SteeringMechanic()
    {

        Vector3 desiredCameraRotation = IngameCameraController.IngameCamera.transform.rotation.eulerAngles;
        if (_controls)
        {
            float orientation = _controls.GetOrientation();
            float cameraOrientation = _controls.GetCameraRotation();
            float multiplier = _controls.GetMultiplier();
            //If on Curve and not touching steering mechanic
            if (orientation == 0 && IsOnCurve)
            {
                // On a curve without input, speeds above 15 follow the curve direction and speeds
                // at or below 0.001 are set to zero.
                if (GetVelocity().magnitude > MINIMUM_VELOCITY_MAGNITUDE_FOR_CURVE_STEERING_MECHANIC)
                {
                    if (GetVelocity().magnitude > SHOULD_REDUCE_SPEED_THRESHOLD)
                    {
                        orientation = _currentCurveDirection;
                        cameraOrientation = _currentCurveDirection * 5;
                        multiplier = 1f;
                    }
                }
                else
                {
                    SetVelocity(Vector3.zero);
                }
            }

            bool steered = false;
            if (_steeringAllowed)
            {

                if (IsGrounded || IsUsingBoost(POWERUPS_TYPE.WINGS))
                {
                    if (orientation != 0)
                    {
                        float oldSpeed = _motor.movement.velocity.magnitude;
                        // Velocity turns by multiplier * orientation * step degrees around y and
                        // keeps its speed, but only above speed 1.
                        Vector3 newSpeed = Quaternion.Euler(0, Time.deltaTime * multiplier * orientation, 0) * _motor.movement.velocity;

                        if (_motor.movement.velocity.magnitude > NO_ROTATION_SPEED_THRESHOLD)
                        {
                            SetVelocity(newSpeed.normalized * oldSpeed);
                        }

                        desiredCameraRotation.z = cameraOrientation;
                        if (orientation > 0)
                        {
                            cameraController.SteerRight(_controls.GetBasicMultiplier());
                        }
                        else
                        {
                            cameraController.SteerLeft(_controls.GetBasicMultiplier());
                        }

                        steered = true;
                    }
                }
            }

            if (!steered)
            {
                desiredCameraRotation.z = 0;
                cameraController.NoSteer();
            }

            // The camera rolls toward the steering tilt, or back to level, by a fraction of the
            // step each call.
            mainCamera.transform.rotation = Quaternion.Lerp(mainCamera.transform.rotation, Quaternion.Euler(desiredCameraRotation), Time.deltaTime);


            _moveSpeed = _motor.movement.velocity;

            // Look target: points 5 units ahead along velocity and along facing, kept at or above
            // y 0 and blended a little toward the velocity each step.
            Vector3 positionWithMovementInXZPlane = transform.position + _moveSpeed.normalized * 5f;
            positionWithMovementInXZPlane.y = Mathf.Max(positionWithMovementInXZPlane.y, 0);

            Vector3 positionWithCurrentRotation = transform.position + transform.forward.normalized * 5f;
            positionWithCurrentRotation.y = Mathf.Max(positionWithCurrentRotation.y, 0);

            Vector3 finalPointToLookAt = Vector3.Lerp(positionWithCurrentRotation, positionWithMovementInXZPlane, Time.deltaTime * 3f);
            transform.LookAt(finalPointToLookAt);
            ClampRotation(transform, 45f);
            _lookingPoint = finalPointToLookAt;

            if (_steeringAllowed)
            {
                if (CurrentPowerUp != null)
                {
                    CurrentPowerUp.PlayerSetOrientation((int)orientation);
                }

                if (IsGrounded || IsUsingBoost(POWERUPS_TYPE.WINGS))
                {
                    if (orientation > 0)
                    {
                        bearTrasnform.localRotation = Quaternion.Lerp(bearTrasnform.localRotation, Quaternion.Euler(bearTrasnform.localRotation.x, _controls.GetBearAngleRotation(), bearTrasnform.localRotation.z), Time.deltaTime * 2.5f);
                        _steeringLastDir = 1;
                        if (_currentState != CHARACTER_STATE.COVER_EYES)
                        {
                            _currentState = CHARACTER_STATE.STEER_RIGHT;
                        }
                        // Steering returns early, so the idle-state and bear look-at code below
                        // runs only without steering input.
                        return;
                    }
                    if (orientation < 0)
                    {
                        bearTrasnform.localRotation = Quaternion.Lerp(bearTrasnform.localRotation, Quaternion.Euler(bearTrasnform.localRotation.x, -_controls.GetBearAngleRotation(), bearTrasnform.localRotation.z), Time.deltaTime * 2.5f);
                        _steeringLastDir = -1;
                        if (_currentState != CHARACTER_STATE.COVER_EYES)
                        {
                            _currentState = CHARACTER_STATE.STEER_LEFT;
                        }
                        return;
                    }
                }
            }

            // On the ground without steering the state becomes idle unless the bear is covering
            // its eyes.
            if (IsGrounded && _currentState != CHARACTER_STATE.COVER_EYES)
            {
                _currentState = CHARACTER_STATE.IDLE;
            }

            _lookingPoint = Vector3.Lerp(bearTrasnform.position + bearTrasnform.forward, finalPointToLookAt, Time.deltaTime);
            bearTrasnform.LookAt(_lookingPoint);
            ClampRotation(bearTrasnform, 45f);
        }
    }

    /// <summary>
    /// Clamps pitch and roll to within the offset either way; Euler angles below 180 count as
    /// positive, so pitch 60 becomes 45 and pitch 300 (minus 60) becomes 315.
    /// </summary>
    public void ClampRotation(Transform pTransform, float angleOffset)
    {
        Vector3 desiredRotation = pTransform.rotation.eulerAngles;
        bool changed = false;
        if (desiredRotation.x < 180)
        {
            if (desiredRotation.x > angleOffset)
            {
                changed = true;
                desiredRotation.x = angleOffset;
            }
        }
        else if (desiredRotation.x < 360 - angleOffset)
        {
            changed = true;
            desiredRotation.x = 360 - angleOffset;
        }

        if (desiredRotation.z < 180)
        {
            if (desiredRotation.z > angleOffset)
            {
                changed = true;
                desiredRotation.z = angleOffset;
            }
        }
        else if (desiredRotation.z < 360 - angleOffset)
        {
            changed = true;
            desiredRotation.z = 360 - angleOffset;
        }
        if (changed)
        {
            pTransform.rotation = Quaternion.Euler(desiredRotation);
        }
    }

    public bool IsValidSteeringState(CHARACTER_STATE state)
    {
        return state == CHARACTER_STATE.STEER_LEFT || state == CHARACTER_STATE.STEER_RIGHT;
    }

    public bool IsMoving()
    {
        bool result = false;
        float velocity = GetVelocity().magnitude;
        if (velocity > NO_ROTATION_SPEED_THRESHOLD)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Top view: the waiting flag pauses input and movement until CameraGotToSlingshotView or
    /// RestartCamera clears it.
    /// </summary>
    public void MoveToTopView()
    {
        SetWaitingForTopViewCamera(true);
        IngameCameraController.MoveCameraToTopView();
    }

    public void CameraGotToTopView()
    {

    }

    public void CameraGotToSlingshotView()
    {
        SetWaitingForTopViewCamera(false);
    }

    public void ReturnToSlingshotView()
    {
        IngameCameraController.ReturnToSlingshotView();
    }

    public void SetWaitingForTopViewCamera(bool pWaiting)
    {
		_waitingForTopViewCamera = pWaiting;
    }

    public float GetOrientationForTopViewCamera()
    {
        return ArcadeControls.GetTapRotationOrientation();
    }

    /// <summary>
    /// Loop-d-loops keep the entry speed: SaveState stores velocity, RecoverState applies its
    /// magnitude along the exit direction.
    /// </summary>
    protected void SaveState()
    {
        _velocityStateBeforeLoop = GetVelocity();
    }

    protected void RecoverState(Vector3 pExitDirection)
    {
        SetVelocity(_velocityStateBeforeLoop.magnitude * pExitDirection);
    }

    /// <summary>
    /// Enters a loop-d-loop: saves speed, picks the follow transforms, starts the timer at 90
    /// percent of the animation, and puts motor and rigidbody to sleep so only FixedUpdate1 moves
    /// the bear.
    /// </summary>
    public void SetUpForLoopDLoop(LoopAnimationBehaviour pLoopAnimationBehaviour, Vector3 pExitDirection)
    {
        SaveState();
        _transformToFollowDuringLoop = pLoopAnimationBehaviour.GetParentGameObjectForBear().transform;
        _transformForCameraToFollowDuringLoop = pLoopAnimationBehaviour.GetFollowGameObjectForCamera().transform;
        _loopDLoopStartTime = Time.time;
        _loopDLoopDuration = pLoopAnimationBehaviour.AnimationDuration * 0.9f;
        _shouldFollowLoopTransform = true;
        _startedFollowingLoopTransform = false;
        _loopDLoopCounterBeforeFollow = 1;
        _exitDirection = pExitDirection;
        _motor.sleep = true;
        rigidbody.isKinematic = true;
        _currentState = CHARACTER_STATE.IDLE;


    }

    public bool IsCharacterCapableOfPerformingLoop(LoopDLoopBehaviour pLoop)
    {
        return GetVelocity().magnitude > MINIMUM_VELOCITY_MAGNITUDE_TO_ENTER_LOOP;
    }

    /// <summary>
    /// Loop duration is loop length over speed when fast enough (40 units at 20 takes 2 seconds);
    /// otherwise 2.46 seconds.
    /// </summary>
    public float LoopDLoopAnimationDuration(float pDistanceOfLoop)
    {
        float velocity = GetVelocity().magnitude;
        float resultingDuration = 2.46f;
        if (velocity > MINIMUM_VELOCITY_MAGNITUDE_TO_ENTER_LOOP)
        {
            resultingDuration = pDistanceOfLoop / velocity;
        }

        return resultingDuration;
    }

    /// <summary>
    /// Leaves a loop once: wakes physics and exits at the entry speed along _exitDirection.
    /// </summary>
    public void LoopDLoopAnimationFinished()
    {
        if (_shouldFollowLoopTransform)
        {
            rigidbody.isKinematic = false;
            _motor.sleep = false;

            RecoverState(_exitDirection);

            _shouldFollowLoopTransform = false;
            _startedFollowingLoopTransform = false;

            if (LogManager.AllowsLog())
                Debug.LogWarning("Recovered state!");
        }

    }

    /// <summary>
    /// Starts ApplySpeedBoost's 32 step ease toward the new speed and the camera speed effect.
    /// </summary>
    public void ChangePlayersVelocityMagnitudeSmoothlyTo(float pGoalVelocityMagnitude)
    {
        _goalVelocityMagnitude = pGoalVelocityMagnitude;
        _shouldChangeVelocityMagnitudeToGoalVelocity = true;
        _framesForGettingToGoalVelocity = FRAMES_FOR_GETTING_TO_GOAL_VELOCITY;

        IngameCameraController.StartSpeedBoostEffect();


    }

    /// <summary>
    /// Reports a ramp-to-ramp landing. Enter ramp A: tracking starts with A. Jump off A: A is kept.
    /// Touch ramp B: a landing is reported and tracking resets, so the next ramp starts it again.
    /// </summary>
    private void CheckRampToRampJump(GameObject rampObject)
    {
        if (_currentRampInUse != null)
        {
            if (_checkRampToRampJump && _currentRampInUse.GetInstanceID() != rampObject.GetInstanceID())
            {
                
                ArcadeScoreManager.Instance.ReportLanding();
                _checkRampToRampJump = false;
                _currentRampInUse = null;
                return;
            }
        }
        else
        {
            _checkRampToRampJump = true;
        }

        _currentRampInUse = rampObject;
    }

    public void CharacterDidEnterRamp(GameObject rampObject, CameraBehaviour pBehaviour)
    {
        CheckRampToRampJump(rampObject);
        IngameCameraController.ReplaceBehaviourWith(pBehaviour);
    }

    public void CharacterDidJumpOffRamp(GameObject rampObject, CameraBehaviour pBehaviour)
    {
        CheckRampToRampJump(rampObject);
        IngameCameraController.ReplaceBehaviourWith(pBehaviour);
        _launchingOffRamp = true;
        // The jump sound does not overlap itself; OnEnded allows it again when it finishes.
        if (_canPlayBearJumpSound == true)
        {
            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_bear_jump_ramp", BELVONIASoundChannel.Priorities.Normal, OnEnded);
            _canPlayBearJumpSound = false;
        }
    }

    private void OnEnded(BELVONIASoundChannel sender)
    {
        _canPlayBearJumpSound = true;
    }

    /// <summary>
    /// Collision responses: tree tops stop the bear, walls bounce it during a shot with sound above
    /// speed 5, and ice cubes are pushed with the bear's momentum.
    /// </summary>
    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
        

        if (hit.gameObject.tag == "TreeTop")
        {
            StopBear(hit);
            if (!ArcadeTutorialManager.IsOnTutorialMode)
            {
                AchievementManager.Instance.RegisterAchievementProgress("How_Do_I_Get_Down", 100);
            }
        }

        if (hit.gameObject.tag == "Wall" || hit.gameObject.tag == "BigBounceWall")
        {
            // Outside a shot, walls only start the bounce animation.
            if (_shoot)
            {
                float bouncingFriction = SMALL_BOUNCE_BUMPING_FRICTION;
                if (hit.gameObject.tag == "BigBounceWall")
                {
                    bouncingFriction = BIG_BOUNCE_BUMPING_FRICTION;
                    if (GetVelocity().magnitude > 5f)
                    {
                        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tube_hitting_stone");
                    }
                }
                else if (GetVelocity().magnitude > 5f)
                {
                    BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_bear_hit_rock");
                }

                ReflectAgainst(hit.normal, bouncingFriction);
                CheckForBounces();
            }
            StartBounce();
        }

        if (hit.gameObject.tag == "IceCube")
        {
            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_hit_large_cube");
            PushableIceCube iceCube = hit.gameObject.GetComponent<PushableIceCube>();
            float speed = GetVelocity().magnitude;
            float mass = rigidbody.mass;
            // With the speed power-up the cube gets extra mass and at least speed 30.
            if (_speedBoostPowerActive)
            {
                mass *= SpeedPoweUp.MASS_MULTIPLIER;
                speed = Mathf.Max(speed, 30f);
            }
            iceCube.HandleCollision(mass, _transform.forward * speed * ICE_CUBE_SPEED_BOOST, hit.point);
            StartBounce();
        }
    }

    /// <summary>
    /// The bounce end time is always set, but the animation only plays at speed 15 or more.
    /// </summary>
    private void StartBounce()
    {
        float time = visualBear.GetAnimationLength(BEAR_ANIMATION.BOUNCE);
        _endBounceTime = Time.time + time;
        if(_motor.movement.velocity.magnitude >= MIN_VELOCITTY_MAGNITUDE_FOR_BOUNCE_ANIM)
        {
            ChangeAnimation(BEAR_ANIMATION.BOUNCE, true);
        }
    }

    
    /// <summary>
    /// Outside the tutorial, each wall bounce resets the spin count for its achievement, and the
    /// fourth bounce of a shot grants one.
    /// </summary>
    private void CheckForBounces()
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode)
        {
            RotatedAnglesForAchievment = 0;
            _bounces++;
            if(_bounces == 4)
            {
                AchievementManager.Instance.RegisterAchievementProgress("Whiplash", 100);
            }

        }
    }

    public void OnTriggerEnter(Collider pCol)
    {
        if (pCol.gameObject.tag == "Crater")
        {

            if (ArcadeCratesIngameManager.Instance.CrateWasCollected(pCol.gameObject))
            {
                visualBear.PlayCollectAnimation();
            }
        }
        else if (pCol.gameObject.tag == "TerrainRock")
        {
            // Terrain rocks remove 20 percent of speed on contact.
            SetVelocity(GetVelocity() * 0.8f);
        }
        else if (pCol.gameObject.tag == "Bush")
        {
            // Bushes spray leaves and bounce the bear only while it moves and the shot is running.
            if(_motor.movement.velocity.magnitude != 0 && levelDone == false)
            {
                bushParticles.enableEmission = true;
                bushParticles.Simulate(1f);
                ChangeAnimation(BEAR_ANIMATION.BOUNCE, true);
            }
        }
    }

    protected override void RotateBack()
    {
        visualBear.RotateTo(bearTrasnform, _rotatingDirection, (GetVelocity().magnitude > MINIMUM_VELOCITY_FOR_FAST_BEAR_ROTATION));
        _doneRotating = false;
        _rotatingBack = true;
    }

    protected override void CancelRotateBack()
    {
        visualBear.CancelRotateBack();
    }

    protected override bool IsDoneRotatingBack()
    {
        return visualBear.IsDoneRotatingBack();
    }

    /// <summary>
    /// Bounces off a surface: x is raised to at least 6 (0 counts as positive, since Mathf.Sign of
    /// 0 is 1), the velocity reflected and rescaled to old speed times friction. Example: (2, 0,
    /// 10) off normal (0, 0, -1) becomes (6, 0, -10), then about (2.62, 0, -4.37) with friction
    /// 0.5.
    /// </summary>
    private void ReflectAgainst(Vector3 pNormal, float pBounceFriction)
    {
        Vector3 currentVelocity = GetVelocity();
        float oldMagnitude = currentVelocity.magnitude;

        float currentX = currentVelocity.x;
        if (Mathf.Abs(currentX) < X_DEFAULT_VALUE_FOR_REFLECT)
        {
            float sign = 1f;
            if (Mathf.Sign(currentX) != 0)
            {
                sign = Mathf.Sign(currentX);
            }
            currentX = X_DEFAULT_VALUE_FOR_REFLECT * sign;
        }
        currentVelocity = new Vector3(currentX, currentVelocity.y, currentVelocity.z);

        _moveSpeed = Vector3.Reflect(currentVelocity, pNormal).normalized * oldMagnitude * pBounceFriction;

        // On the ground the bounce stays flat.
        if (IsGrounded)
        {
            _moveSpeed.y = 0f;
        }

        SetVelocity(_moveSpeed);
        _crash = true;
    }

    /// <summary>
    /// Moves the visual bear onto the tree object and leaves only a small upward velocity.
    /// </summary>
    private void StopBear(ControllerColliderHit hit)
    {
        visualBear.transform.position = hit.gameObject.transform.position;
        _moveSpeed = Vector3.zero;
        _moveSpeed.y = 1f;
        SetVelocity(_moveSpeed);
        _crash = true;
    }

    /// <summary>
    /// Boosts cannot start during a loop-d-loop.
    /// </summary>
    public bool CanBoostBeActivated(Boost pSender)
    {
        return !_shouldFollowLoopTransform;
    }

    /// <summary>
    /// A special boost effect started while the bear is stopping cancels the end countdown so the
    /// shot is not ended under it.
    /// </summary>
    public void ActivateCameraEffectForPowerUp(Boost pPower, bool pShowSpecial)
    {
        if (!levelDone)
        {
            if (pShowSpecial && ShouldBeginPreparingForEndingCamera())
            {
                ArcadeControls.CancelCountdown();
                _waitingForCountdown = false;
            }
            IngameCameraController.BoostStarted(pPower, pShowSpecial);
        }
    }

    public void DeactivateCameraEffectForPowerUp(POWERUPS_TYPE pPower)
    {
        IngameCameraController.BoostFinished(pPower);
    }

    /// <summary>
    /// Boost activation cancels the end countdown and starts the matching bear animation; only the
    /// speed boost changes physics, through mass and speed in ice cube hits.
    /// </summary>
    public override void ActivatePowerUp(POWERUPS_TYPE pPower)
    {
        CancelCountdown();
        _activePowerUp = pPower;
        if (pPower == POWERUPS_TYPE.SPEED_POWERUP)
        {
            _speedBoostPowerActive = true;
            visualBear.StartJetBoostAnimation();
        }
        else if (pPower == POWERUPS_TYPE.BALLOON_POP)
        {
            visualBear.StartBalloonPopAnimation();
        }
        else if (pPower == POWERUPS_TYPE.SNOW_BALL_TRHOW)
        {
            visualBear.StartSnowBallThrowAnimation();
        }
    }

    public void PowerUpWillBeActivated(POWERUPS_TYPE pPower)
    {

        CancelCountdown();
        
    }

    public override void DeactivatePowerUp()
    {
        if (_activePowerUp == POWERUPS_TYPE.SPEED_POWERUP)
        {
            _speedBoostPowerActive = false;
            _currentState = CHARACTER_STATE.IDLE;
        }
    }

    public bool HasBoost(POWERUPS_TYPE pPowerType)
    {
        return CurrentPowerUp != null && CurrentPowerUp.boostID == pPowerType;
    }

    /// <summary>
    /// A boost is in use when it is selected, being used and not done.
    /// </summary>
    public bool IsUsingBoost(POWERUPS_TYPE pPowerType)
    {
        return HasBoost(pPowerType) && CurrentPowerUp.IsBeingUsed && !CurrentPowerUp.IsDone;
    }

    /// <summary>
    /// A flap resets gravity to the initial wings value, switches to fast gravity growth and starts
    /// the 0.5 second lift.
    /// </summary>
    public void PlayerFlappedWings(float pImpulse)
    {
        Gravity = WingsPowerUp.INITIAL_WINGS_GRAVITY;
        _boostGravity = true;
        _movePlayerUpwards = true;
        _movePlayerUpwardsStartTime = Time.time;
    }

    /// <summary>
    /// After the wings countdown, gravity jumps to the dive value or stays at least at the initial
    /// wings value, then keeps growing fast.
    /// </summary>
    public void WingsCountdownFinished(bool pGoDownImmediately)
    {
        _boostGravity = true;
        if(pGoDownImmediately)
        {
            Gravity = WingsPowerUp.WINGS_GRAVITY_AFTER_DOWN_BUTTON_PRESS;
        }
        else
        {
            Gravity = Mathf.Max(Gravity, WingsPowerUp.INITIAL_WINGS_GRAVITY);
        }
    }

    /// <summary>
    /// Asks HandleFlying to lift the bear to this height with gravity nearly off; its airborne
    /// gravity is set up again afterwards.
    /// </summary>
    public void PlayerShouldLevitate(float pHeight)
    {
        _expectedHeight = pHeight;
        _didSetGravity = false;
        _startLevitating = true;
    }

    private void CancelCountdown()
    {
        _waitingForCountdown = false;
        ArcadeControls.CancelCountdown();
    }

    protected override void ChangeAnimation(BEAR_ANIMATION pType, bool pForce = false)
    {
        visualBear.ChangeAnimation(pType, pForce);
    }

    public override void Inflate(Vector3 pValue)
    {
        visualBear.Inflate(pValue);
    }

    public override void Deinflate(Vector3 pValue)
    {
        visualBear.Deinflate(pValue);
    }

    public override void HideCurrentBear()
    {
        visualBear.HideCurrentBear();
    }

    public override void UpdateCharacter()
    {
        visualBear.UpdateCharacter();
    }

    public override Vector3 GetVisualBearScale()
    {
        return visualBear.transform.localScale;
    }

    protected override Transform GetVisualTransform()
    {
        return visualBear.transform;
    }

    /// <summary>
    /// Finishing the end camera also removes the fast-forward button and handler added in
    /// PrepareForCameraEndingMovement.
    /// </summary>
    public void SetCameraEndAnimationFinished(bool pFinished)
    {
        _cameraEndAnimationFinished = pFinished;
        if (pFinished)
        {
            ArcadeControls.EnableFastForwardButton(false);
            ArcadeControls.fastForwardClicked -= SkipEndCamera;
            
        }
    }

    private void OnCountDownFinished(AnimatedCountdown pSender)
    {
        PrepareForCameraEndingMovement();
    }

    /// <summary>
    /// Fast-forward replaces the end camera with a do-nothing behaviour and counts the end
    /// animation as finished.
    /// </summary>
    private void SkipEndCamera()
    {
        if (LogManager.AllowsLog())
        {
            Debug.Log("skip end camera");
        }
        CameraBehaviour pBehaviour = CameraBehaviourFactory.GetBehaviour(
            CameraBehaviourDefinitions.BEHAVIOUR_ID.DO_NOTHING,
            CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.NORMAL);
        IngameCameraController.ReplaceBehaviourWith(pBehaviour);

        SetCameraEndAnimationFinished(true);
       
    }

    /// <summary>
    /// Ends the shot once the bear stopped: silences glide, offers fast-forward, locks boosts,
    /// reports distance, sets levelDone with an 8 second fallback, switches to the stopped camera
    /// and runs achievement checks.
    /// </summary>
    private void PrepareForCameraEndingMovement()
    {
        StopGlidingSound();  

        ArcadeControls.EnableFastForwardButton(true);
        ArcadeControls.fastForwardClicked += SkipEndCamera;
        if (BoostManager.Singleton.SelectedBoost)
        {
            BoostManager.Singleton.SelectedBoost.AllowUse = false;
        }
        GameEventObservable.Instance.NotifyObserversThatPlayerMovementFinished();
        
        ArcadeScoreManager.Instance.ReportDistanceTraveled(_distanceTraveled);
        levelDone = true;
        _shootsTaken++;
        _startTime = Time.time;
        _restoreWaitTime = 8f;
        _cameraEndAnimationFinished = false;
        _didNotifyControllerOfShootFinished = false;
        // The Finished drag state keeps the slingshot input idle until Restore relaxes it.
        _dragState = DragState.Finished;
        CameraBehaviour pBehaviour = CameraBehaviourFactory.GetBehaviour(
            CameraBehaviourDefinitions.BEHAVIOUR_ID.BEAR_STOPPED_MOVING,
            CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.NORMAL);
        IngameCameraController.ReplaceBehaviourWith(pBehaviour);
        powerupState = POWERUP_STATE.UNAVAILABLE;
        AddUsedBoostEvent();
        _achievementChecker.ArcadeCheck();
        ArcadePinManager.Instance.PinDroppedOnIce = 0;
        _bearInAction = false;
        HideRangeObjects();
    }

    private void HideRangeObjects()
    {
        // Deactivates every object tagged as a range clue when the shot ends.
        GameObject[] r = GameObject.FindGameObjectsWithTag("RangeVisualClueTag");

        if (r != null)
        {
            foreach (var se in r)
            {
                se.active = false;
            }
        }
    }

    private void ShowAllPinsNotification()
    {
        AllPinsNotificator.ShowAllPinsNotification(OnFanfareEnd);
    }

    private void OnFanfareEnd(AllPinsNotificator pSender)
    {
        _canShowScoreCard = true;
    }

    /// <summary>
    /// The bear counts as stopped when slower than 1, grounded, with HUD controls, in a shot, off
    /// any path and not yet finished.
    /// </summary>
    public bool ShouldBeginPreparingForEndingCamera()
    {
        return _motor.movement.velocity.magnitude < NO_ROTATION_SPEED_THRESHOLD && IsGrounded && _controls && _shoot && !_isOnPath && !levelDone;
    }

    /// <summary>
    /// Only a UNICORN selection adds an event, SNOWBALL_BOOST_USED, to the shot's events.
    /// </summary>
    private void AddUsedBoostEvent()
    {
        if (BoostManager.Singleton.IsBoostSelected)
        {
            POWERUPS_TYPE powerup = BoostManager.Singleton.SelectedBoostId;
            switch (powerup)
            {
                case POWERUPS_TYPE.UNICORN:
                    _gameEvents.Add(GameEvent.SNOWBALL_BOOST_USED);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Outside the tutorial, 720 degrees of spin (two full turns) grants the achievement.
    /// </summary>
    protected void CheckForTonyHawkAchivment()
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode)
        {
            if (Mathf.Abs(_rotatedAnglesForAchievment) >= 720f)
            {
                AchievementManager.Instance.RegisterAchievementProgress("Tony_Hawk_Style", 100);
            }   
        }
    }
    
    /// <summary>
    /// Advances the tutorial when a shot is fired; which step comes next, and whether the game
    /// pauses after the shot, depends on the current step and phase.
    /// </summary>
    private void UpdateTutorialPhase()
    {
        switch (ArcadeTutorialManager.Singleton.CurrentStep)
        {
            case ArcadeTutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP:
                if (ArcadeTutorialManager.CurrentPhase != ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_2)
                {
                    ArcadeTutorialManager.Singleton.PauseGameAfterShoot(bearTrasnform);
                    ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.STOP_STEER_STEP;
                    ArcadeTutorialManager.Singleton.StopGestureAnimation();
                }
                else
                {
                    ArcadeTutorialManager.Singleton.StopGestureAnimation();
                    ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
                }
                break;


            case ArcadeTutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_02:
                ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.STEER_STEP;
                ArcadeTutorialManager.Singleton.StopGestureAnimation();
                break;
            case ArcadeTutorialManager.TUTORIAL_STEPS.STEER_STEP:
                ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.STOP_STEER_STEP;
                ArcadeTutorialManager.Singleton.StopGestureAnimation();
                break;
            case ArcadeTutorialManager.TUTORIAL_STEPS.CRATE_STEP_1:
            case ArcadeTutorialManager.TUTORIAL_STEPS.CRATE_STEP_2:
                ArcadeTutorialManager.Singleton.StopGestureAnimation();
                break;
            case ArcadeTutorialManager.TUTORIAL_STEPS.BOOST_STEP:

                ArcadeTutorialManager.Singleton.StopGestureAnimation();
                ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
                // Finishing at the boost step is saved to player prefs so the tutorial stays
                // completed.
                PlayerPrefs.SetInt("ArcadeTutorialState", (int)ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP);
                break;
            case ArcadeTutorialManager.TUTORIAL_STEPS.STOP_STEER_STEP:
            case ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_STEP:
            case ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_SHORT_STEP:
                ArcadeTutorialManager.Singleton.PauseGameAfterShoot(bearTrasnform);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns false when the bear has no alternative idle animation; otherwise flags it as playing
    /// for its length.
    /// </summary>
    protected override bool RunAlternativeAnimation()
    {
        float time = visualBear.GetAnimationLength(BEAR_ANIMATION.ALTERNATIVE_IDLE);

        if (time == 0)
        {
            return false;
        }

        StartCoroutine(RunAlternativeAnimationHelper());

        return true;
    }

    private System.Collections.IEnumerator RunAlternativeAnimationHelper()
    {
        _alternativeAnimationPlaying = true;
        float animationLength = visualBear.GetAnimationLength(BEAR_ANIMATION.ALTERNATIVE_IDLE);
        yield return new WaitForSeconds(animationLength);
        _alternativeAnimationPlaying = false;
    }
}
