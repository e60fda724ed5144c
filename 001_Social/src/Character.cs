/*
 * Player character base that tracks shot, steering, rotation and power-up state and maps it to
 * bear animations. Start looks up the motor and controller, clears velocity and picks the restore
 * delay for the current game mode. LateUpdate then moves the visual transform onto bearTrasnform
 * each frame and runs a rotate-back handshake through _rotate, _wasRotating, _rotatingBack and
 * _doneRotating. UpdateAnimation turns _currentState, powerupState and an idle timer into
 * ChangeAnimation calls. Many hooks are empty virtual methods here, so a derived class supplies
 * the visual transform, animation and rotate-back behaviour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Character: MonoBehaviour
{
	/// <summary>
	/// Bounds in seconds for the random idle wait drawn by ResetAlternativeIdle; float Random.Range
	/// includes both ends, so the wait lands anywhere from 2 to 8.
	/// </summary>
	private const float MIN_ALTERNATIVE_IDLE_WAIT = 2f;
	private const float MAX_ALTERNATIVE_IDLE_WAIT = 8f;

	#region states
	/// <summary>
	/// Member order fixes each numeric value, so removing DEPRECATED_1 or DEPRECATED_2 would
	/// renumber JUMPING, DRAGGING, COVER_EYES and BOUNCING.
	/// </summary>
	public enum CHARACTER_STATE
	{
		IDLE,
		STEER_RIGHT,
		STEER_LEFT,
		ROTATING,
		DEPRECATED_1,
		JUMPING,
		DRAGGING,
		COVER_EYES,
		DEPRECATED_2,
		BOUNCING
	}

	/// <summary>
	/// Only Dragging is read in this class, through IsDragging; _dragState starts at Relaxed.
	/// </summary>
	public enum DragState
	{
		Relaxed,
		Dragging,
		Shoot,
		Finished
	}

	/// <summary>
	/// UNICORN_BOOST_USED has the same value as SNOWBALL_BOOST_USED, so HasDoneEvent reports both
	/// as done when either one was added.
	/// </summary>
	public enum GameEvent {
		SNOWBALL_BOOST_USED,
		BALLOON_POP_BOOST_USED,
		SPLIT_7_10,
		FALL_IN_GUTTER,
		UNICORN_BOOST_USED = SNOWBALL_BOOST_USED // Needed to reuse enum in DiskManager
	}
	#endregion
	
	#region enums
	public enum POWERUPS_TYPE
	{
		NONE,
		SPEED_POWERUP,
		SNOWBALL_GUN,
		BALLOON_POP,
		SNOW_BALL_TRHOW,
		TESLA,
		SUPER_SUIT,
		INFLATE,
		HORSE_SHOE,
		CIRCUS,
		MAGNET,
		LAB_VIALS,
		WINGS,
		UNICORN
	}
	
	/// <summary>
	/// In UpdateAnimation, AVAILABLE selects the in-motion idle and steer animations and keeps the
	/// idle timer at zero; only UNAVAILABLE lets it build toward an alternative idle.
	/// </summary>
	public enum POWERUP_STATE
	{
		AVAILABLE,
		UNAVAILABLE
	}
	#endregion
	
	#region variables
	protected const string _pinManagerTag = "PinManager";
	protected const float BOUNCE_TIME = 1f;
	
	protected float _maxFieldOfView = 80f;
	protected float _minFieldOfView = 50f;
	protected float _friction = .1f;
	/// <summary>
	/// Start copies one of these two into _restoreWaitTime by game mode: 2 s for arcade, 1.5 s for
	/// any other mode. The 1 s default lasts only until then.
	/// </summary>
	protected float _arcadeWaitTime = 2f;
	protected float _regularBowlingWaitTime = 1.5f;
	protected float _restoreWaitTime = 1f;
	/// <summary>
	/// Gates LateUpdate from copying the physics rotation onto the visual transform; it is false
	/// from the start of a rotate-back until IsDoneRotatingBack reports true.
	/// </summary>
	protected bool _doneRotating = true;
	
	protected CharacterMotor _motor;
	protected CharacterController _controller;
	protected POWERUP_STATE powerupState;

	protected float _acceleration;
	protected bool _speedBoostPowerActive;
	protected bool _balloonPopBoostPowerActive;
	protected Vector3 _moveSpeed;
	protected float _lastSpeed;
	protected bool _crash;
	protected bool _readyToRestore;
	protected bool _shoot;
	protected bool _shooted;
	protected HudControlsScreen _controls;
	protected bool _rotate;
	protected bool _rotatingBack;
	protected bool _steeringAllowed = true;
	protected float _currentRotationSpeed;
	protected float rotationSpeed = 8;
	protected float _rotationAcceleration = 5;
	protected Vector3 _impulseDirection;
	protected float _impulseForce;
	protected bool _impulse = true;
	protected int _steeringLastDir = 1;
	protected bool _isOnPath;
	protected CHARACTER_STATE _currentState;
	protected Vector3 _fingerLastPosition;
	protected Vector3 _initailPosition;
	protected float _slingShootAngleOfView = 9f;
	protected bool _strikeRestore;
	/// <summary>
	/// A list, so AddEvent keeps duplicates; HasDoneEvent only asks whether a value is present.
	/// </summary>
	protected List<GameEvent> _gameEvents = new List<GameEvent>();
	protected bool _didCollectCrater;
	protected Vector3 _lookingPoint;
	protected float _startTime;
	protected Transform _oldParent;
	protected int _bumperHits;
	public Transform dynamicComponents;
	protected bool _isFirstGameTurn = true;
	protected bool _enabledSlingshootAnimation;
	protected Vector3 _initialBearPos;
	protected float _velocityEffectTime = .5f;
	protected float _endVelocityEffectTime;
	protected float _rotatedAngles;
	protected float _rotatedAnglesForAchievment;
	protected float _rotatingDirection = 1;
	
	public Transform lookPoint;
	public Transform gunPosition;
	public Transform smokeSourceForSnowball;
	public Transform activeDragArea;
	public Transform pivotDragArea;
	public Transform dragTransformation;
	public Camera mainCamera;
	public Transform platformReference;
	public GameObject staticEnviroment;
	protected bool _alternativeAnimationPlaying;
	private float _idleWait = MIN_ALTERNATIVE_IDLE_WAIT;
	private float _idleTime;
	/// <summary>
	/// While Time.time is below this, UpdateAnimation forces the BOUNCING state, unless the level
	/// is done.
	/// </summary>
	protected float _endBounceTime;
	
	public Transform dragAreaParent;
	public Transform ballJoint;
	public Transform sprintJoint;
	public Transform bearTrasnform;
	public Transform parentTransform;
	public CameraParent cameraParent;
	public bool levelDone;
	public CameraController cameraController;
	public GameObject polarBearPrefab;
	public CameraParent cameraPrefab;
	public SlingShoot slingShootPrefab;
	public SlingShoot slingShootInstance;
	public bool tapPowerUpControl;

	protected POWERUPS_TYPE _activePowerUp;
	protected bool _readyToPlay;
	protected int _shootsTaken;
	protected int _availableShoots;
	protected float slingShootForceMultiplier = 40;
	
	protected bool _speedBoostActive;
	protected float _speedBoostFinishTime;
	protected Vector3 _beforeBoostVelocity;
	/// <summary>
	/// Speed cap used by CalculateAcceleration when the speed power is off; it covers vertical
	/// speed too, since it uses the full vector magnitude.
	/// </summary>
	private float maxRegularSpeedMagnitude = 70.0f;
	
	public float speedBoostultiplier = 1.5f;
	public float speedBoostTime = 1.0f;
	public float speedPowerUpFuelTime = 3.0f;
	
	protected bool _powerUpSpecialCamera;
	protected bool _wasRotating;
	protected DragState _dragState = DragState.Relaxed;
	private bool _wasLevelDone;
	protected Vector3 _cameraBearOffset;
	
	#endregion
	
	// By default start the player idling
	// and store the initial position
	// to restore it in the future when it's hitting the walls.
	public virtual void Start ()
	{
		_currentState = CHARACTER_STATE.IDLE;
		_initailPosition = transform.position;
		_fingerLastPosition = _initailPosition;
	
	    // The speed power-up component is added only if tapPowerUpControl is set before Start
	    // runs.
	    if(tapPowerUpControl)
		    gameObject.AddComponent<SpeedPoweUp>();

		_controller     = gameObject.GetComponent<CharacterController>();
		// _motor is dereferenced here and in CalculateAcceleration and VelocityMagnitude with no
		// null check; only IsGrounded allows it to be missing.
		_motor          = gameObject.GetComponent<CharacterMotor>();
		_motor.movement.velocity = Vector3.zero;
		// Virtual, so a subclass override of SetReadyToPlay runs during Start as well.
		SetReadyToPlay(false);
		
		// The mode is read once; changing MenuManager.currentIngame later leaves _restoreWaitTime
		// as it is.
		var gameMode =  MenuManager.currentIngame;
		if(gameMode == MenuManager.Ingames.ARCADE)
			_restoreWaitTime = _arcadeWaitTime;
		else
			_restoreWaitTime = _regularBowlingWaitTime;
		
		this.ResetAlternativeIdle();
	}
	
	public float RotatedAnglesForAchievment {
		get {
			return _rotatedAnglesForAchievment;
		}
		set {
			_rotatedAnglesForAchievment = value;
		}
	}

	//when landing the ball after a jump or when it hits the walls
	//we set the ball to readytoRestore if the game mode is arcade
	public bool ReadyToRestore {
		get { return _readyToRestore; }	
		set { _readyToRestore = value; } 
	}	

	public int ShootsTaken {
		get { return _shootsTaken; }	
		set { _shootsTaken = value; } 
	}	

	public bool StrikeRestore {
		get { return _strikeRestore; } 
	}	
	
	public bool HasDoneEvent(GameEvent eventType) {
		return _gameEvents.Contains(eventType);
	}
	
	public void ClearEvents () {
		_gameEvents.Clear();
	}
	
	public void AddEvent(GameEvent newEvent) {
		_gameEvents.Add(newEvent);
	}
	
	public bool DidCollectCrate {
		get { return _didCollectCrater; }
	}

	public int AvailableShoots {
		get {
			return _availableShoots;
		}
		set {
			_availableShoots = value;
		}
	}
	
	//Returns true if the ball is touching the ground
	public bool IsGrounded 
	{
		get
		{
			// A missing motor counts as grounded, so this can be read before Start has found it.
			return _motor == null || _motor.IsGrounded();
		}
	}

	public bool IsShoting {
		get { return _shoot; }
	}

	public bool IsBeingEjectedFromSlingshot {
		get { return _shooted; }
	}

	public bool IsReadyToPlay {
		get { return _readyToPlay; }
	}

	public bool IsDragging {
		get { return _dragState == DragState.Dragging; }
	}

	public bool IsFirstTimeGame {
		get { return _isFirstGameTurn; }
	}

	/// <summary>
	/// Mirrors _rotate as of the last LateUpdate while the level runs; it is false once levelDone
	/// is set.
	/// </summary>
	public bool BearOnIce {
		get { return _bearOnIce; }
	}

	protected bool _wasGrounded = true;
	/// <summary>
	/// Sequence when a spin ends: on the first frame _rotate is false after being true,
	/// _rotatingBack is raised, _doneRotating is cleared and RotateBack is called. The visual
	/// rotation follows bearTrasnform again only once IsDoneRotatingBack returns true.
	/// </summary>
	public virtual void LateUpdate () 
	{
		if(!levelDone)
		{
			_wasGrounded = IsGrounded;
			
			GetVisualTransform().transform.position = bearTrasnform.position;
			
			_bearOnIce = _rotate;
			if(_rotate)
			{
				// A new spin during a rotate-back drops it, but _doneRotating stays false, so the
				// next spin end starts a fresh rotate-back.
				_rotatingBack = false;
			}
			else
			{
				if(_rotatingBack)
				{
					if(this.IsDoneRotatingBack())
					{
						if(!_doneRotating)
						{
							_doneRotating = true;
							_rotatingBack = false;
						}
					}
				}
				else if(_wasRotating && !_bearOnIce)
				{
					_rotatingBack = true;
					_doneRotating = false;
					this.RotateBack();
				}

				if(_doneRotating)
				{
					GetVisualTransform().transform.rotation = bearTrasnform.rotation;
				}
			}
			
			if(!_rotate && _wasRotating)
			{
				// Runs on the same frame as RotateBack, so the angle counters are zero before the
				// rotate-back proceeds.
				FinishedRotating();
			}
			
			_wasRotating = _rotate;
		}
		else
		{
			// After the level ends, every rotation flag is forced to its resting value each frame
			// and any rotate-back is cancelled, so this method no longer moves the visual
			// transform.
			_rotate = false;
			_bearOnIce = false;
			_rotatingBack = false;
			_doneRotating = true;
			_wasRotating = false;
			
			this.CancelRotateBack();
		}
		
		// UpdateAnimation sees levelDone turning true only if it runs between that change and this
		// line.
		_wasLevelDone = levelDone;
	}
	
	protected virtual void CancelRotateBack() {}
	
	public virtual void FinishedRotating()
	{
		_rotatedAngles = 0;
		_rotatedAnglesForAchievment = 0;
	}
	
	/// <summary>
	/// Base answer is false, so a started rotate-back never completes without an override, and the
	/// visual rotation stops following bearTrasnform.
	/// </summary>
	protected virtual bool IsDoneRotatingBack()
	{
		return false;
	}
	
	//When the player hits the border this method is called to restore the player in the field
	public void OnCollisionEnter(Collision pCol)
	{
		if(pCol.gameObject.tag == "Border")
		{
			// Records when the border was hit and raises the restore flag.
			_startTime = Time.time;
			_readyToRestore = true;
			Destroy(gameObject.GetComponent<ConstantForce>());
		}
		
		if(pCol.gameObject.tag == "Pin")
		{
			foreach(var point in pCol.contacts)
			{
				// Each contact point pushes the pin along its negated normal with relative speed
				// times this body's mass. For example, speed 10 and mass 2 give 20 per contact, so
				// three contacts add three such pushes.
				pCol.rigidbody.AddForceAtPosition (point.normal * -1 * pCol.relativeVelocity.magnitude * rigidbody.mass, point.point);
				pCol.rigidbody.useGravity = true;
			}
		}
	}

	/// <summary>
	/// With the speed power on and speed below the boost target, speed eases toward the target
	/// while the horizontal direction turns toward the visual forward. The y velocity is kept. With
	/// the power off, speed is only clamped.
	/// </summary>
	protected void CalculateAcceleration()
	{
		if (_speedBoostPowerActive) {
			if (_motor.movement.velocity.magnitude < SpeedPoweUp.SPEED_BOOST_VEL_MAGNITUDE) {
				//lerp velocity magnitude
				var velNormalized = _motor.movement.velocity.normalized;
				var targetVel = GetVisualTransform().transform.forward.normalized;
				
				 float mag = _motor.movement.velocity.magnitude;
				 // Mathf.Lerp clamps its factor to 0..1. For example, a factor of 0.2 moves a
				 // speed of 10 toward a target of 30 to 14.
				 float lerpedMagnitude = Mathf.Lerp(mag, SpeedPoweUp.SPEED_BOOST_VEL_MAGNITUDE, Time.fixedDeltaTime * SpeedPoweUp.ACCELERATION);
				 Vector3 lerpedVelocity = Vector3.Lerp(velNormalized, targetVel, Time.deltaTime * 10) * lerpedMagnitude;
				
				_motor.movement.velocity = new Vector3(lerpedVelocity.x, _motor.movement.velocity.y, lerpedVelocity.z);
				if (_rotate == true) {
					// During a spin the physics transform takes the visual rotation so the two do
					// not drift apart.
					bearTrasnform.rotation = GetVisualTransform().transform.rotation;
				}
			}
		} else if (_motor.movement.velocity.magnitude > maxRegularSpeedMagnitude) {
			// For example, a velocity of (0, 0, 100) becomes (0, 0, 70).
			_motor.movement.velocity = _motor.movement.velocity.normalized * maxRegularSpeedMagnitude;
		}
	}
	
	/// <summary>
	/// LateUpdate, CalculateAcceleration and CreateSlingShootAnimation dereference this, so a
	/// subclass that uses them has to return a real transform.
	/// </summary>
	protected virtual Transform GetVisualTransform() 
	{
		return null;
	}
	
	/// <summary>
	/// Only records the direction and force and raises _impulse; nothing in this class applies
	/// them.
	/// </summary>
	public void GiveImpulse(Vector3 pDirection, float pForce)
	{
		_impulse = true;
		_impulseDirection = pDirection;
		_impulseForce = pForce;
	}
	
	protected void CreateSlingShootAnimation (float pAcceleration)
	{
		_initialBearPos = GetVisualTransform().position;
		_enabledSlingshootAnimation = true;
	}
	
	#region executes the slingshoot
	protected virtual void Shoot(float pAcceleration) {}
	#endregion

	protected virtual void ApplyShootMechanic() {}

	//after we are restored from the boarders or after a jump we 
	//activate the slingshoot for an other cast
	public virtual void Restore(){}

	//this is called when the user press the restart button in the menu
	public virtual void Restart(){}

	//updates the game parameters based on the sliders from debugpanel
	public virtual void UpdateSettings ()
	{
		// Gravity is applied only when the debug key exists and a motor is present.
		// cameraController is called unconditionally, so it has to be assigned.
		if(PlayerPrefs.HasKey(DebugPanel.PREF_KEY.GRAVITY.ToString()) && _motor)
		{
			_motor.movement.gravity = PlayerPrefs.GetFloat (DebugPanel.PREF_KEY.GRAVITY.ToString());	
		}
		if(PlayerPrefs.HasKey(DebugPanel.PREF_KEY.SLINGSHOOT_POWER.ToString()))
		{
			
		}
		if(PlayerPrefs.HasKey(DebugPanel.PREF_KEY.BEAR_MAX_SPEED.ToString()))
		{
			
		}
		if(PlayerPrefs.HasKey(DebugPanel.PREF_KEY.JET_MAX_SPEED.ToString()))
		{
			
		}
		
		cameraController.UpdateSettings();
	}
	
	public virtual void ActivatePowerUp (POWERUPS_TYPE pPower)
	{
		
	}
	
	public void CheckForBoostActivation()
	{
		// Strict comparison: with a boost scheduled at 5.0, a call at 5.0 waits and a call at 5.02
		// fires. Clearing _waitingForBoostTime first keeps later calls from firing it again.
		if(_boostToActivate && _waitingForBoostTime && _activateBoostTime < Time.time)
		{
			_waitingForBoostTime = false;
			_boostToActivate.ActivatePower();
		}
	}
	
	public virtual void DeactivatePowerupCamera(){}
	public virtual void DeactivatePowerUp( ) {}
	
	//pause function called from MenuManager
	public void PauseGame()
	{
		
	}
	
	public void UnpauseGame()
	{
		
	}
	
	public virtual void SetReadyToPlay (bool pValue)
	{
		_readyToPlay = pValue;
	}

	protected float _activateBoostTime;
	protected Boost _boostToActivate;
	protected bool _waitingForBoostTime;
	

	public void SetControls(HudControlsScreen pControls)
	{
		_controls = pControls;
	}
	
	public void UpdateFriction()
	{
		
	}
	
	protected bool _bearOnIce;

	protected bool _alternativeAnimationPlayed;
	
	protected virtual bool RunAlternativeAnimation() {
		return false;
	}
	
	/// <summary>
	/// Zeroes the idle timer and draws the next wait, which UpdateAnimation compares the timer
	/// against.
	/// </summary>
	private void ResetAlternativeIdle() {
		_idleTime = 0f;
		_idleWait = UnityEngine.Random.Range(MIN_ALTERNATIVE_IDLE_WAIT, MAX_ALTERNATIVE_IDLE_WAIT);
	}

	public float VelocityMagnitude {
		get {
			// Full 3D speed, vertical motion included.
			return _motor.movement.velocity.magnitude;
		}
	}
	
	protected void UpdateAnimation()
	{
		// The bounce window overrides whatever state was set before this call.
		if(Time.time < _endBounceTime && !levelDone)
		{
			_currentState = CHARACTER_STATE.BOUNCING;
		}
		
		if(_currentState == CHARACTER_STATE.IDLE && powerupState == POWERUP_STATE.UNAVAILABLE)
		{
			_idleTime += Time.deltaTime;
		}
		else
		{
			_idleTime = 0;
		}
		
		if(!_wasLevelDone && levelDone)
		{
			// Equal does not pass the strict check below. For example, with a 5 s wait the timer
			// is set to 5, and the next idle frame adds 0.02, reaching 5.02, which triggers the
			// attempt.
			_idleTime = _idleWait;
		}
		
		switch (_currentState)
		{
			case CHARACTER_STATE.IDLE:
			{
				if(POWERUP_STATE.AVAILABLE == powerupState && !levelDone)
				{
					ChangeAnimation(BEAR_ANIMATION.IN_MOTION_IDLE, false);
				}
				else
				{
					if(_idleTime > _idleWait)
					{
						// A new wait is drawn only when an alternative animation reports it
						// started; a false return keeps the timer past the wait, so the attempt
						// repeats every frame.
						if(this.RunAlternativeAnimation())
						{
							this.ResetAlternativeIdle();
						}
					}
					
					if(_alternativeAnimationPlaying)
					{
						// Holding the timer at zero keeps a new attempt from starting while the
						// alternative idle plays.
						_idleTime = 0;
						ChangeAnimation(BEAR_ANIMATION.ALTERNATIVE_IDLE, false);
					}
					else
					{
						ChangeAnimation(BEAR_ANIMATION.IDLE, false);
					}
				}
				
				break;
			}
			case CHARACTER_STATE.ROTATING:
			{
				// ROTATING shares the COVER_EYES animation with the COVER_EYES state.
				ChangeAnimation(BEAR_ANIMATION.COVER_EYES, false);
				break;
			}
			case CHARACTER_STATE.DRAGGING:
			{
				ChangeAnimation(BEAR_ANIMATION.SCOOCH_BACK, false);
				break;
			}
			case CHARACTER_STATE.STEER_LEFT:
			{
				if(POWERUP_STATE.AVAILABLE == powerupState)
				{
					ChangeAnimation(BEAR_ANIMATION.IN_MOTION_STEER_LEFT, false);
				}
				else
				{
					ChangeAnimation(BEAR_ANIMATION.STEER_LEFT, false);
				}
				
				break;
			}
			case CHARACTER_STATE.STEER_RIGHT:
			{
				if(POWERUP_STATE.AVAILABLE == powerupState)
				{
					ChangeAnimation(BEAR_ANIMATION.IN_MOTION_STEER_RIGHT, false);
				}
				else
				{
					ChangeAnimation(BEAR_ANIMATION.STEER_RIGHT, false);
				}
							
				break;
			}
			case CHARACTER_STATE.JUMPING:
			{
				ChangeAnimation(BEAR_ANIMATION.HANDS_UP, false);
				break;
			}
			case CHARACTER_STATE.COVER_EYES:
			{
				ChangeAnimation(BEAR_ANIMATION.COVER_EYES, false);
				break;
			}
			case CHARACTER_STATE.BOUNCING:
			{
				// No animation is requested while bouncing, so whatever was last set remains.
				break;
			}	
		}
	}
	
	protected virtual void RotateBack() {}
	
	protected virtual void ChangeAnimation(BEAR_ANIMATION pType, bool pForce = false ) {}

	public virtual void Inflate(Vector3 pValue) {}

	public virtual void Deinflate(Vector3 pValue) {}

	public virtual void HideCurrentBear() {}

	public virtual void UpdateCharacter() {}

	public virtual Vector3 GetVisualBearScale() {
		return Vector3.zero;
	}

	protected void ReportNewCrateCollected()
	{
		int collectedCrates = 0;
		// A missing key counts as 0, so the first crate stores 1; the count lives in PlayerPrefs
		// across sessions.
		if(PlayerPrefs.HasKey("CollectedCrates"))
		{
			collectedCrates = PlayerPrefs.GetInt("CollectedCrates");
		}
		
		collectedCrates++;
		PlayerPrefs.SetInt("CollectedCrates", collectedCrates);
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_special_hitbox");
	}
}
