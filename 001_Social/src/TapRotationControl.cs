/*
 * Turns touch, mouse, arrow-key and gamepad input into a steering direction of -1, 0 or 1, plus a
 * multiplier based on how long the current press has lasted. Each frame, Update first runs
 * HandleKeyInterface for keys and the gamepad. Then, while mouse button 0 is held, it hit-tests
 * the left and right sprites. Every input path goes through the Activate and Deactivate button
 * methods, which keep the pressed flags, orientation, press start time and pressed tint in step.
 * Steering input is ignored until ActivateControls is called, and Start must find the scene object
 * that holds the DigitalInputManager.
 */
using UnityEngine;


public class TapRotationControl : MonoBehaviour {
	
	public BELVONIASprite _steerLeftButton;
	public BELVONIASprite _steerRightButton;
	
	private bool _controlsActivated = false;
	/// <summary>
	/// -1 steers left, 1 steers right and 0 means no steering. Other code reads it through
	/// GetOrientation.
	/// </summary>
	private float _orientation = 0;
	private float _timeStartPress;
	private bool _rightDownButtonPressed = false;
	private bool _leftDownButtonPressed = false;
	
	public static float  TAP_STEER_POWER = 10; 
	
	
	//Draw
	public BELVONIASprite visualSteerLeft;
	public BELVONIASprite visualSteerRight;
	
	/// <summary>
	/// Tint shown while a button is held. Release restores the colors captured in ActivateControls.
	/// </summary>
	private Color DEFAULT_PRESSED_COLOR = new Color(0.7f, 0.7f, 0.7f, 0.5f);
	private Color _originalLeftColor;
	private Color _originalRightColor;
	
	[SerializeField]
	private bool _hideOnAwake = true;
	
	//Gamepad
	private DigitalInputManager _inputManager;
	private bool _usingGamePad = false;
	
	
	/// <summary>
	/// Optional. While it reports IsMoving, touches don't start a steer press, but releases still
	/// apply.
	/// </summary>
	[SerializeField]
	private PanControl _panControl; 
	
	private LinearFunction timeMultiplier = new LinearFunction(new Vector2(0, 1), new Vector2(3, 150)); 

	
	
	void Awake() {
		if (_hideOnAwake) SetVisible(false);
	}
	
	// Use this for initialization
	void Start () {
		_inputManager = GameObject.Find("input_manager_pf").GetComponent<DigitalInputManager>();
	}
	
	public void  ActivateControls(bool forceActivation  = false) {
		if (forceActivation) ActivateControlObjects();
		SetVisible(true);
		_controlsActivated = true;
		// Colors are captured here so the Deactivate methods can restore them after the pressed
		// tint.
		_originalLeftColor = visualSteerLeft.Color;
		_originalRightColor = visualSteerRight.Color;
		_orientation = 0;
	}
	
	private void ActivateControlObjects() {
		_steerLeftButton.gameObject.SetActive(true);
		_steerRightButton.gameObject.SetActive(true);
		visualSteerLeft.gameObject.SetActive(true);
		visualSteerRight.gameObject.SetActive(true);
	}
	
	public void  DeactivateControls() {
		_controlsActivated = false;
		_usingGamePad = false;
		DeactivateLeftButton();
		DeactivateRightButton();
		SetVisible(false);
		_orientation = 0;
	}
	
	private bool CheckLeftTapAtPosition(Vector3 tapPosition) {
		// A held gamepad axis counts as a hit at any position, so this returns true for every
		// touch while the axis is held.
		return (_steerLeftButton && _steerLeftButton.gameObject.activeInHierarchy && 
					_steerLeftButton.HitTest(tapPosition))
					|| _inputManager.IsAxisPressed(DigitalInputDirection.Left);
	}

	private bool CheckRightTapAtPosition(Vector3 tapPosition) {
		return (_steerRightButton && _steerRightButton.gameObject.activeInHierarchy && 
					_steerRightButton.HitTest(tapPosition))
					|| _inputManager.IsAxisPressed(DigitalInputDirection.Right);
	}

	
	private bool CheckLeftTap() {
		// When there are touches, each one is tested. Otherwise the mouse position is used.
		if (Input.touchCount > 0)
		{
			for(var i = 0; i < Input.touchCount; ++i)
			{
				if (CheckLeftTapAtPosition(Input.GetTouch(i).position))
					return true;
			}
			return false;
		}
		else
		{
			return CheckLeftTapAtPosition(Input.mousePosition);
		}
	}

	private bool CheckRightTap() {
		if (Input.touchCount > 0)
		{
			for(var i = 0; i < Input.touchCount; ++i)
			{
				if (CheckRightTapAtPosition(Input.GetTouch(i).position))
					return true;
			}
			return false;
		}
		else
		{
			return CheckRightTapAtPosition(Input.mousePosition);
		}
	}
	
	void Update(){ 
		HandleKeyInterface();
		if (Input.GetMouseButton(0)){
			if (_controlsActivated){
				if (CheckLeftTap()){
					_usingGamePad = _inputManager.IsAxisPressed(DigitalInputDirection.Left);
					if(_panControl != null ){
						if( !_panControl.IsMoving ){
							DeactivateRightButton();
							ActivateLeftButton();
						}
					}else{
						DeactivateRightButton();
						ActivateLeftButton();
					}
				}else{
					DeactivateLeftButton();
				}
				// Right is checked after left, so with both sides held the frame ends with the
				// right button pressed and orientation 1.
				if (CheckRightTap()){
					_usingGamePad = _inputManager.IsAxisPressed(DigitalInputDirection.Right);
					if(_panControl != null ){
						if( !_panControl.IsMoving ) {
							DeactivateLeftButton();
							ActivateRightButton();
						}
					}else{
						DeactivateLeftButton();
						ActivateRightButton();
					}
				}else{
					DeactivateRightButton();
				}
			}
		}else if(Input.GetMouseButtonUp(0) ||
				 _usingGamePad && 
				 !_inputManager.IsAxisPressed(DigitalInputDirection.Right) && 
				 !_inputManager.IsAxisPressed(DigitalInputDirection.Left)) {
			// Reached on mouse release, or when the gamepad was steering and neither axis is held
			// any more.
			DeactivateLeftButton();
			DeactivateRightButton();
		}
	}
	
	private void HandleKeyInterface(){
		// Key-down checks use else-if, so pressing both arrows in the same frame favors left.
		if(_controlsActivated){
			
			//check if one of the buttons has been pressed
			if(Input.GetKeyDown(KeyCode.LeftArrow) ||
				_inputManager.IsAxisPressed(DigitalInputDirection.Left)){
				// Set from the axis, so a keyboard press leaves it false and only gamepad presses
				// enable the axis-release checks below.
				_usingGamePad = _inputManager.IsAxisPressed(DigitalInputDirection.Left);
				DeactivateRightButton();
				ActivateLeftButton();
				
			}else if(Input.GetKeyDown(KeyCode.RightArrow)||
					_inputManager.IsAxisPressed(DigitalInputDirection.Right)){
				_usingGamePad = _inputManager.IsAxisPressed(DigitalInputDirection.Right);
				DeactivateLeftButton();
				ActivateRightButton();
			}
			
			//check if the buttons held are released
			if(Input.GetKeyUp(KeyCode.LeftArrow)
				||(_usingGamePad && !_inputManager.IsAxisPressed(DigitalInputDirection.Left))){
				DeactivateLeftButton();
			}
			
			if(Input.GetKeyUp(KeyCode.RightArrow)||
				(_usingGamePad && !_inputManager.IsAxisPressed(DigitalInputDirection.Right))){
				DeactivateRightButton();
			}
		}
	} 
	
	private void  stopTutorialTapSteerAnimation() {
	    // Pressing or releasing a steer button during the arcade tutorial's steer step stops the
	    // gesture animation and moves the tutorial to its finished step.
	    if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE && ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.STEER_STEP) {
	        ArcadeTutorialManager.Singleton.StopGestureAnimation();
	        ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
	    }
	}
	
	private void ActivateLeftButton(){
		if(!_leftDownButtonPressed){
			_leftDownButtonPressed = true;
			_orientation = -1;
			_timeStartPress = Time.time;
			visualSteerLeft.Color = DEFAULT_PRESSED_COLOR;
			stopTutorialTapSteerAnimation();
			
		}
	}
	
	private void DeactivateLeftButton(){
		if(_leftDownButtonPressed){
			_leftDownButtonPressed = false;
			visualSteerLeft.Color = _originalLeftColor;
			stopTutorialTapSteerAnimation();
		}
		// After a release, the direction falls back to the other button if it is still held.
		// Releasing left while right is down gives 1.
		if(!_rightDownButtonPressed){
			_orientation = 0;
		}else{
			_orientation = 1;
		}
		
	}
	
	private void ActivateRightButton(){
		if(!_rightDownButtonPressed){
			_rightDownButtonPressed = true;
			_orientation = 1;
			_timeStartPress = Time.time;
			
			visualSteerRight.Color = DEFAULT_PRESSED_COLOR;
			stopTutorialTapSteerAnimation();
		}
	}
	
	private void DeactivateRightButton(){
		if(_rightDownButtonPressed){
			_rightDownButtonPressed = false;
			visualSteerRight.Color = _originalRightColor;
			stopTutorialTapSteerAnimation();
		}
		if(!_leftDownButtonPressed){
			_orientation = 0;
		}else{
			_orientation = -1;
		}
		
	}
	
	public float GetOrientation(){ 
		return _orientation;
	}
	
	public float GetMultiplier() {
		// Held time is capped at 10 seconds before evaluation. _timeStartPress is set only when a
		// button goes from released to pressed.
		float multiplier = timeMultiplier.Evaluate(Mathf.Min(10, Time.time - _timeStartPress));	
		return multiplier;
	}
	
	

	public void SetVisible(bool pVisible) {
		// Unity's overloaded equality makes a destroyed component compare equal to null, so this
		// block is skipped after destruction.
		if(this != null){
			visualSteerLeft.renderer.enabled = pVisible;
			visualSteerLeft.gameObject.SetActive(pVisible);
						
			visualSteerRight.renderer.enabled = pVisible;
			visualSteerRight.gameObject.SetActive(pVisible);
		}
	}
}
