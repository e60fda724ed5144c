/*
 * Drives the overhead camera. Buttons, keys or observer calls pan it forward, back and sideways; a
 * pinch zooms it; and the control source's orientation, finger drags or swipe inertia yaw it,
 * within ±360 degrees of the target's initial heading. InitializeBehaviour finds the scene
 * objects, raises the four border colliders and retunes the pinch and tap recognizers.
 * WillStartWorking attaches the pinch handlers, and ExitBehaviour detaches them and restores the
 * colliders and recognizers. Input callbacks only set flags and amounts, which PositionCamera and
 * RotateCamera consume and reset on their next call; raycasts of COLLISION_DISTANCE block pans and
 * zooms toward nearby colliders.
 */
using UnityEngine;
public class TopViewCameraBehaviour : CameraBehaviour, ITopViewControlsObserver
{

	#region Constants

	public const float MAXIMUM_ROTATION_ALLOWED = 360f;
	private const float TAP_ROTATION_CONTROLS_BOOST = 1.5f;
	private const float SWIPE_VELOCITY_TRANSLATION = 0.0195f;
	private const float SWIPE_VELOCITY_REDUCE_FACTOR = 20f;
	private const float SWIPE_ON_FINGER_DOWN_REDUCE_FACTOR = 0.1f;
	private const float SWIPE_BOUNCE_REDUCE_FACTOR = 0.6f;
	private const float DRAG_ROTATION_BOOST = 32f;
	/// <summary>
	/// Value of _dragFingerIndex while no finger is dragging.
	/// </summary>
	private const int NO_FINGER = -1;
	private const float COLLISION_DISTANCE = 8f;
	private const float SPEED_ZOOM_MODIFIER = 50f;
	/// <summary>
	/// ApplyZoomToCamera uses these as upper caps: a zoom target's z and y are lowered to
	/// MIN_ZOOM_Z and MIN_ZOOM_Y when they exceed them.
	/// </summary>
	private const float MIN_ZOOM_Z = 102.8611f;
	private const float MIN_ZOOM_Y = 49.52872f;
	private const float MIN_ZOOM_X = -15.62222f;
	/// <summary>
	/// Replaces the pinch recognizer's MinDOT while this view is active. The original value is kept
	/// in _defaultPinchMinDOT and restored on exit.
	/// </summary>
	private const float PINCH_MIN_DOT = 76.72f;
	private const float COLLIDER_Y_SIZE = 23.5f;
	private const string FINGER_GESTURE_PINCH_PATH = "TouchScreen Gestures/Global Components/Default Pinch";
	private const string FINGER_GESTURE_TAP_PATH = "TouchScreen Gestures/Global Components/Default Tap";

#endregion

	#region Variables

	private ArcadeCharacter _arcadeCharacter;

	private TopViewCameraTarget _target;
	private ITopViewControlsObservable _cameraControlSource;

	/// <summary>
	/// Swipe rotation speed in degrees per second. RotateCamera decays it toward zero, and
	/// OnFingerDown cuts it to a tenth.
	/// </summary>
	private float _moveAmount;

	private bool _hasSetTotalRotation;
	/// <summary>
	/// Accumulated yaw relative to the target's initial heading. It is seeded once from the target
	/// and kept within ±MAXIMUM_ROTATION_ALLOWED.
	/// </summary>
	private float _totalRotation;

	private Vector2 _dragBeginPosition;
	private int _dragFingerIndex = NO_FINGER;
	/// <summary>
	/// Drag direction set by MoveSlider: -1, 0 or 1.
	/// </summary>
	private int _orientation;

	private DigitalInputManager _inputManager;

	private BoxCollider _gameBorderA;
	private BoxCollider _gameBorderB;
	private BoxCollider _gameBorderC;
	private BoxCollider _gameBorderD;
	/// <summary>
	/// Only border A's original height is stored; ExitBehaviour gives that height back to all four
	/// borders.
	/// </summary>
	private float _boxColliderInitialYSize;
	private bool _isPinching;
	/// <summary>
	/// +1 or -1, taken from the sign of the latest pinch delta; _currentZoom holds that delta's
	/// magnitude.
	/// </summary>
	private int direction;
	private float _currentZoom;
	private int _moveForward;
	private int _moveRight;
	private GameObject _hudControl;
	/// <summary>
	/// Cleared by pan taps and pinches so that a pan does not combine with a rotation or zoom in
	/// the same call. RotateCamera and the pan steps set them back.
	/// </summary>
	private bool _canRotate = true;
	private bool _canPinch = true;
	private bool _controlsEnable;
	private bool _isResetingPosition;
	private PinchGestureRecognizer _pinchScript;
	private TapGestureRecognizer _tapScript;
	private bool _initialized;
	private float _defaultPinchMinDOT;

	#endregion

	#region Startup

	/// <summary>
	/// Registers this instance as an observer of the TopCameraViewScreen component in both
	/// branches, then caches the digital input manager. Setting _initialized stops PositionCamera
	/// from repeating this work.
	/// </summary>
	private void InitializeCameraPanControl() 
	{
		_initialized = true;
		_hudControl = GameObject.FindGameObjectWithTag("HudControlsEditorArcade");
		if (_hudControl == null) {
			_hudControl = GameObject.FindGameObjectWithTag ("TopCameraViewScreen");
			TopViewCameraScreen screen = _hudControl.GetComponent<TopViewCameraScreen> ();
			if (screen != null) {
				_cameraControlSource = screen;
				_cameraControlSource.AddObserver (this);
			}
		} else {
			GameObject screenObject = GameObject.FindGameObjectWithTag ("TopCameraViewScreen");
			TopViewCameraScreen screen = screenObject != null ? screenObject.GetComponent<TopViewCameraScreen> () : null;
			if (screen != null) {
				_cameraControlSource = screen;
				_cameraControlSource.AddObserver (this);
			}
		}

		_inputManager = GameObject.Find ("input_manager_pf").GetComponent<DigitalInputManager> ();
	}


	/// <summary>
	/// Must run before the other calls, because PositionCamera, RotateCamera, AcceptedInitialState
	/// and WillStartWorking rely on the borders, target, control source, character and recognizers
	/// found here.
	/// </summary>
	public void InitializeBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		_gameBorderA = GameObject.Find ("border_a").GetComponent<BoxCollider> ();
		_gameBorderB = GameObject.Find ("border_b").GetComponent<BoxCollider> ();
		_gameBorderC = GameObject.Find ("border_c").GetComponent<BoxCollider> ();
		_gameBorderD = GameObject.Find ("border_d").GetComponent<BoxCollider> ();
		// Only border A's height is saved; ExitBehaviour restores that value on all four borders.
		_boxColliderInitialYSize = _gameBorderA.size.y;
		_gameBorderA.size = new Vector3 (_gameBorderA.size.x, COLLIDER_Y_SIZE, _gameBorderA.size.z);
		_gameBorderB.size = new Vector3 (_gameBorderB.size.x, COLLIDER_Y_SIZE, _gameBorderB.size.z);
		_gameBorderC.size = new Vector3 (_gameBorderC.size.x, COLLIDER_Y_SIZE, _gameBorderC.size.z);
		_gameBorderD.size = new Vector3 (_gameBorderD.size.x, COLLIDER_Y_SIZE, _gameBorderD.size.z);

		InitializeCameraPanControl ();

		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		if (player && player.GetComponent<ArcadeCharacter> ()) {
			_arcadeCharacter = player.GetComponent<ArcadeCharacter> ();
		} else if (LogManager.AllowsLog ()) {
			Debug.LogError ("Couldn't find arcade character on scene");
		}

		GameObject targetGO = GameObject.FindGameObjectWithTag ("TopViewLookPoint");
		if (targetGO == null) {
			if (LogManager.AllowsLog ()) {
				Debug.LogError ("Couldn't find zoom out look point!");
			}
		} else {
			_target = targetGO.GetComponent<TopViewCameraTarget> ();
			if (_target == null) {
				if (LogManager.AllowsLog ()) {
					Debug.LogError ("Target game object doesn't have TopViewCameraTarget script attached");
				}
			} else {
				// Tells the target that the camera now follows it. ExitBehaviour pairs this with
				// CameraFinishedWorking.
				_target.CameraWillStartFollowingTarget ();
			}
		}

		_pinchScript = GameObject.Find (FINGER_GESTURE_PINCH_PATH).GetComponent<PinchGestureRecognizer> ();
		_defaultPinchMinDOT = _pinchScript.MinDOT;
		_pinchScript.MinDOT = PINCH_MIN_DOT;

		_tapScript = GameObject.Find (FINGER_GESTURE_TAP_PATH).GetComponent<TapGestureRecognizer> ();
		// While this view is active, taps require a double tap and no per-tap events are raised.
		// ExitBehaviour sets one tap with per-tap events.
		_tapScript.RequiredTaps = 2;
		_tapScript.RaiseEventOnEachTap = false;
	}

	#endregion

	#region start pan control
	/// <summary>
	/// Snaps to the target's initial pose at once and returns false, so a reset finishes within a
	/// single PositionCamera call.
	/// </summary>
	public bool GoToInitialPosition (Transform pTransform)
	{
		bool shouldContinueGoingToTarget = false;
		pTransform.position = _target.InitialPosition;
		pTransform.rotation = _target.InitialRotation;

		return shouldContinueGoingToTarget;
	}

	/// <summary>
	/// Each pan handler records a unit step for the next PositionCamera call and blocks pinch and
	/// rotation for that call. The sender is not read, which is why the key and observer paths pass
	/// null.
	/// </summary>
	public void OnCameraPanDownButtonTap (FPLUITap sender)
	{
		_canPinch = false;
		_canRotate = false;
		_moveForward = -1;
	}

	public void OnCameraPanUpButtonTap (FPLUITap sender)
	{
		_canPinch = false;
		_canRotate = false;
		_moveForward = 1;
	}

	public void OnCameraPanRightButtonTap (FPLUITap sender)
	{
		_canPinch = false;
		_canRotate = false;
		_moveRight = 1;    
	}

	public void OnCameraPanLeftButtonTap (FPLUITap sender)
	{
		_canPinch = false;
		_canRotate = false;
		_moveRight = -1;
	}

	#endregion
	#region CameraBehaviour implementation

	public Transform AcceptedInitialState (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		return _target.transform;
	}

	/// <summary>
	/// Returns true when any collider lies within size units of origin in the direction of end. The
	/// length of end affects only the debug ray, not the cast.
	/// </summary>
	private bool checkForRaycasHit(Vector3 origin, Vector3 end, float size) 
	{
		bool forward = false;
		//Fire a raycast in front of the object..
		Debug.DrawRay (origin, end*size, UnityEngine.Color.green);
		if (Physics.Raycast (origin, end, size)) {
			forward = true;
		}
		return forward;
	}

	/// <summary>
	/// Applies one call's worth of input. A reset overrides everything; otherwise a pending pinch
	/// zoom is applied, then any queued forward and sideways pans, each consumed once. Finally, key
	/// and axis input is read to queue pans for the next call.
	/// </summary>
	public void PositionCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		float translationVelocity = 5f;
		float movableDistance = 4f;
		//verifica se esta na tecla r pra resetar a camera
		if(Input.GetKey (KeyCode.R))
		{
			_isResetingPosition = true;
		}

		if(_isResetingPosition)
		{
			_isResetingPosition = GoToInitialPosition(pTransform);
		}
		else
		{
			// Reached only when InitializeBehaviour was never run, because that method sets
			// _initialized.
			if(!_initialized)
			{
				InitializeCameraPanControl();
				EnableCameraPanControlGestures();
			}

			if((_isPinching) && _canPinch){
				ApplyZoomToCamera(pTransform, direction);
				// The pinch delta is applied once, so the next zoom waits for another pinch move
				// event.
				_isPinching = false;
			}
			//se nao esta deslizando pode mover pra frente
			if(_moveForward != 0 && !_isPinching)
			{
				Vector3 forwardDirection = pTransform.transform.forward * translationVelocity * movableDistance * _moveForward;
				//Fire a raycast in front of the object..
				if (!checkForRaycasHit (pTransform.position, forwardDirection, COLLISION_DISTANCE)) {
					forwardDirection.y = 0;
					forwardDirection.Normalize ();
					// With its vertical part removed and the vector normalized, each forward step
					// moves exactly one world unit over the ground, whatever the scale factors. A
					// camera facing straight down produces a zero vector and does not move.
					pTransform.position = pTransform.position +  forwardDirection;
				}
				// The step is cleared even when the raycast blocked it, so a blocked tap is
				// dropped rather than retried.
				_moveForward = 0;
				_canPinch = true;
			}
			
			if(_moveRight != 0 && !_isPinching)
			{
				// Time.deltaTime scales this vector, but the later normalization removes it, so a
				// sideways step also moves one world unit.
				Vector3 rightDirection = pTransform.transform.right * translationVelocity * Time.deltaTime * movableDistance * _moveRight;
				//Fire a raycast in front of the object..
				if (!checkForRaycasHit (pTransform.position, rightDirection, COLLISION_DISTANCE)) {
					rightDirection.y = 0;
					rightDirection.Normalize ();
					pTransform.position = pTransform.position + rightDirection;
				}
				_moveRight = 0;
				_canPinch = true;
			}
			HandleKeyControls();
		}
	}


	/// <summary>
	/// Moves the camera along its forward axis by the pinch delta as a share of screen height,
	/// times SPEED_ZOOM_MODIFIER. For example, a 20-pixel delta on a 1000-pixel screen gives
	/// 20/1000*50 = 1 unit: forward for a positive delta, backward for a negative one.
	/// </summary>
	private void ApplyZoomToCamera(Transform pTransform, int direction)
	{
		float distanceZoom = (_currentZoom / Screen.height) * SPEED_ZOOM_MODIFIER;
		Vector3 targetDirection = ((pTransform.transform.forward * distanceZoom) * (float)direction);
		Vector3 targetLocation = pTransform.position + targetDirection;
		
		// The target's z and y are capped so zooming cannot push the camera past MIN_ZOOM_Z or
		// MIN_ZOOM_Y; x is not limited.
		if(MIN_ZOOM_Z < targetLocation.z)
		{
			targetLocation = new Vector3(targetLocation.x, targetLocation.y, MIN_ZOOM_Z);
		}

		if(MIN_ZOOM_Y < targetLocation.y)
		{
			targetLocation = new Vector3(targetLocation.x, MIN_ZOOM_Y, targetLocation.z);
		}

		//Fire a raycast in front of the object..
		if (!checkForRaycasHit (pTransform.position, targetDirection, COLLISION_DISTANCE)) {
			if(!(MIN_ZOOM_Z < targetLocation.z) || !(MIN_ZOOM_Y < targetLocation.y))
			{
				pTransform.transform.position.Normalize();
				pTransform.position = targetLocation;
			}
		}
	}

	/// <summary>
	/// Yaws the camera about world up using one of three sources, in priority order: the control
	/// source's orientation, an active finger drag, or remaining swipe speed above 0.5. Any
	/// rotation that would take _totalRotation past ±360 degrees is dropped.
	/// </summary>
	public void RotateCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		
		if(_canRotate)
		{
			if(!_hasSetTotalRotation)
			{
				// Seeded on the first rotating call, so the limit is measured from the target's
				// initial heading and not from the camera's current yaw.
				_totalRotation = _target.AngleBetweenInitialAndCurrentRotation(pTransform.eulerAngles.y);
				_hasSetTotalRotation = true;
			}
			
			float rotation = 0f;
			
			if(_cameraControlSource.GetOrientation () != 0) 			//rotacao
			{
				// For example, an orientation of 1 gives 1.5 degrees per call. Any swipe speed is
				// discarded so inertia does not resume after the button is released.
				rotation = _cameraControlSource.GetOrientation() * TAP_ROTATION_CONTROLS_BOOST;
				
				_moveAmount = 0;
			}
			else if(_dragFingerIndex != NO_FINGER)
			{
				// For example, with a 0.02 s fixed step a drag gives 0.02*32 = 0.64 degrees per
				// call in the drag's direction.
				rotation = _orientation * Time.fixedDeltaTime * DRAG_ROTATION_BOOST;
			}
			else if(Mathf.Abs(_moveAmount) > 0.5f)
			{
				rotation = _moveAmount * Time.fixedDeltaTime;
				
				if(Mathf.Abs(_totalRotation + rotation) > MAXIMUM_ROTATION_ALLOWED)
				{
					// Reaching the limit reverses the swipe and keeps 60% of its speed, so the
					// view bounces back from the edge.
					_moveAmount = _moveAmount * -1 * SWIPE_BOUNCE_REDUCE_FACTOR;
					rotation = _moveAmount * Time.fixedDeltaTime;
				}
				
				// Speed falls linearly by SWIPE_VELOCITY_REDUCE_FACTOR times the fixed step on
				// each call (0.4 at a 0.02 s step) until it reaches zero.
				_moveAmount = Mathf.MoveTowards(_moveAmount, 0, Time.fixedDeltaTime * SWIPE_VELOCITY_REDUCE_FACTOR);
			}
			
			if(Mathf.Abs(_totalRotation + rotation) > MAXIMUM_ROTATION_ALLOWED)
			{
				rotation = 0;
			}

			pTransform.Rotate(0, rotation,0, Space.World);
			_totalRotation += rotation;
		}
		else
		{
			// A pan tap or pinch skips rotation for this call only. The flag is restored, so the
			// next call rotates unless input clears it again.
			_canRotate = true;
		}
	}

	#endregion

	#region overriding methods and getters

	public CameraBehaviourDefinitions.BEHAVIOUR_ID Id {
		get {
			return CameraBehaviourDefinitions.BEHAVIOUR_ID.TOP_VIEW;
		}
	}
	
	public CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY Priority {
		set;
		get;
	}

	public bool CanWaitToBeUsed { 
		get {
			return true;
		}
	}
	public bool WillExitEventually { 
		get {
			return false;
		}
	}

	#endregion

	#region CameraBehaviour implementation	

	public float NewFieldOfViewForCamera (CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// maintain current field of View
		return pCameraState.FieldOfView;
	}
	
	public bool ShouldExitBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// should never exit
		return false;
	}
	
	public CameraBehaviour RecommendedBehaviourAfterExit ()
	{
		// maintain, previous behaviour, null will do
		return null;
	}
	
	/// <summary>
	/// Depends on InitializeBehaviour having found the character. It also attaches the pinch
	/// handlers, which ExitBehaviour detaches.
	/// </summary>
	public void WillStartWorking ()
	{
		_arcadeCharacter.CameraGotToTopView();
		EnableGestures();
	}
	
	/// <summary>
	/// Undoes InitializeBehaviour and WillStartWorking: detaches the pinch handlers and restores
	/// the border heights, the pinch MinDOT, single-tap recognition and the target's state. Each
	/// restore is skipped for any object that is missing.
	/// </summary>
	public void ExitBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		DisableGestures();
		if(_gameBorderA){
			_gameBorderA.size = new Vector3 (_gameBorderA.size.x, _boxColliderInitialYSize, _gameBorderA.size.z);
		}
		if(_gameBorderB){
			_gameBorderB.size = new Vector3 (_gameBorderB.size.x, _boxColliderInitialYSize, _gameBorderB.size.z);
		}
		if(_gameBorderC){
			_gameBorderC.size = new Vector3 (_gameBorderC.size.x, _boxColliderInitialYSize, _gameBorderC.size.z);
		}
		if(_gameBorderD){
			_gameBorderD.size = new Vector3 (_gameBorderD.size.x, _boxColliderInitialYSize, _gameBorderD.size.z);
		}
		
		if(_pinchScript)
		{
			_pinchScript.MinDOT = _defaultPinchMinDOT;
		}

		if(_tapScript)
		{
			_tapScript.RequiredTaps = 1;
			_tapScript.RaiseEventOnEachTap = true;
		}

		if(_target!= null)
		{
			_target.CameraFinishedWorking();
		}
	}

	#endregion

	#region PinchGestures
	
	private void EnableCameraPanControlGestures()
	{
		_controlsEnable = true;
	}

	/// <summary>
	/// Queues at most one pan per call, with forward checked first. Input axis Up or the Down-arrow
	/// key pans forward; input axis Down or the Up-arrow key pans back. It acts only while
	/// _controlsEnable is set.
	/// </summary>
	private void HandleKeyControls ()
	{
		if (_controlsEnable) {
			if (_inputManager.IsAxisPressed (DigitalInputDirection.Up) || Input.GetKeyDown(KeyCode.DownArrow)) {
				OnCameraPanUpButtonTap (null);
			} else if (_inputManager.IsAxisPressed (DigitalInputDirection.Down) || Input.GetKeyDown(KeyCode.UpArrow)) {
				OnCameraPanDownButtonTap (null);
			}
		}
	}

	#endregion

	#region observable implementation

	/// <summary>
	/// Only pinch events are attached here; the drag handlers are attached when a pinch ends.
	/// </summary>
	private void EnableGestures()
	{
		FingerGestures.OnPinchBegin += FingerGesturesOnPinchBegin;
		FingerGestures.OnPinchMove += OnPinchMoveHandler;
		FingerGestures.OnPinchEnd += FingerGesturesOnPinchEnd;

		EnableCameraPanControlGestures();
	}

	/// <summary>
	/// Requests a reset to the initial pose on the next PositionCamera call.
	/// </summary>
	private void OnScreenDoubleTap(Vector2 fingerPos1, int fingers)
	{
		_isResetingPosition = true;
	}

	/// <summary>
	/// Stores the magnitude and sign of the latest pinch delta for ApplyZoomToCamera and blocks
	/// rotation. Only the last event before PositionCamera runs is applied.
	/// </summary>
	private void OnPinchMoveHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		_canRotate = false;
		_currentZoom = delta;
		_currentZoom = _currentZoom < 0 ? Mathf.Abs(_currentZoom) : _currentZoom;
		direction = delta < 0 ? -1 : 1 ;
		_isPinching = true;
	}

	/// <summary>
	/// Attaches the drag handlers that a pinch start detaches, so one-finger drags rotate the view
	/// after the pinch.
	/// </summary>
	private void FingerGesturesOnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
	{
		_canRotate = true;
		FingerGestures.OnFingerDragBegin += FingerGesturesOnFingerDragBegin;
		FingerGestures.OnFingerDragMove += FingerGesturesOnFingerDragMove;
		FingerGestures.OnFingerDragEnd += FingerGesturesOnFingerDragEnd;
		_isPinching = false;
	}

	/// <summary>
	/// Detaches the drag handlers so the fingers of a pinch are not read as a rotating drag.
	/// </summary>
	private void FingerGesturesOnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
	{
		_canRotate = false;
		FingerGestures.OnFingerDragBegin -= FingerGesturesOnFingerDragBegin;
		FingerGestures.OnFingerDragMove -= FingerGesturesOnFingerDragMove;
		FingerGestures.OnFingerDragEnd -= FingerGesturesOnFingerDragEnd;
		_isPinching = true;
		
	}

	/// <summary>
	/// Detaches the pinch handlers and stops key and axis pans.
	/// </summary>
	private void DisableGestures()
	{
		FingerGestures.OnPinchBegin -= FingerGesturesOnPinchBegin;
		FingerGestures.OnPinchMove -= OnPinchMoveHandler;
		FingerGestures.OnPinchEnd -= FingerGesturesOnPinchEnd;

		_controlsEnable = false;
	}

	/// <summary>
	/// Touching the screen cuts the remaining swipe speed to 10%; for example, 50 becomes 5.
	/// </summary>
	private void OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		_moveAmount *= SWIPE_ON_FINGER_DOWN_REDUCE_FACTOR;
	}

	/// <summary>
	/// A left swipe gives positive speed and a right swipe negative speed; any other direction
	/// keeps the previous speed. The result is then scaled by 0.0195, so a velocity of 1000 becomes
	/// 19.5.
	/// </summary>
	private void OnSwipe(Vector2 position, FingerGestures.SwipeDirection direction, float velocity)
	{
		if(direction == FingerGestures.SwipeDirection.Left)
		{
			_moveAmount = velocity;
		}
		else if(direction == FingerGestures.SwipeDirection.Right)
		{
			_moveAmount =  -1 * velocity;
		}
		
		_moveAmount *= SWIPE_VELOCITY_TRANSLATION;
	}
	
	/// <summary>
	/// Remembers which finger is dragging, so moves by other fingers are ignored.
	/// </summary>
	private void FingerGesturesOnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
	{
		_dragFingerIndex = fingerIndex;
		_dragBeginPosition = fingerPos;
	}
	
	/// <summary>
	/// Each move is compared with the previous move position rather than the drag start, so the
	/// direction reflects the latest movement.
	/// </summary>
	private void FingerGesturesOnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		if(fingerIndex == _dragFingerIndex)
		{
			MoveSlider(fingerPos);
			_dragBeginPosition = fingerPos;
		}
	}
	
	/// <summary>
	/// A finger moving right gives -1 and one moving left gives 1. A move of 0.01 pixels or less
	/// gives 0, which stops drag rotation.
	/// </summary>
	private void MoveSlider(Vector2 fingerPos)
	{
		if(Mathf.Abs(fingerPos.x - _dragBeginPosition.x) > 0.01f)
		{
			if(fingerPos.x > _dragBeginPosition.x)
			{
				_orientation = -1;
			}
			else if(fingerPos.x < _dragBeginPosition.x)
			{
				_orientation = 1;
			}		
		}
		else
		{
			_orientation = 0;
		}
	}

	/// <summary>
	/// Ends drag rotation only for the finger that started it.
	/// </summary>
	private void FingerGesturesOnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
	{
		if(fingerIndex == _dragFingerIndex)
		{
			_orientation = 0;
			_dragFingerIndex = NO_FINGER;
		}
	}

	/// <summary>
	/// Observer entry points that queue pans in the same way as the buttons.
	/// </summary>
	public void MoveDown ()
	{
		OnCameraPanDownButtonTap(null);
	}

	public void MoveLeft ()
	{
		OnCameraPanLeftButtonTap(null);
	}

	public void MoveUp ()
	{
		OnCameraPanUpButtonTap(null);
	}

	public void MoveRight ()
	{
		OnCameraPanRightButtonTap(null);
	}
	#endregion
}
