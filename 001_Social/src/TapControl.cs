/*
 * Provides two-button tap steering plus a boost button, fed by FingerGestures touches, arrow and
 * space keys, DigitalInputManager axes, and gamepad A through GamepadController. Pressing a side
 * sets _orientation to -1 or 1 and tints that side's visual. Releasing it falls back to the other
 * side if that side is still held, otherwise to 0. Touch steering counts only while
 * ArcadeCharacter.BearInAction is true, and a touch on the power-up button takes priority over
 * steering. ActivateControls and DeactivateControls subscribe and unsubscribe handlers and set
 * flags that Update applies on the next frame; several presses also advance tutorial steps and
 * restore Time.timeScale.
 */
using UnityEngine;
using System;

public class TapControl : ControlScheme
{
	public static float TAP_STEER_POWER = 45f;
	
	//Change this value for make it more sensitive
	private const float SENSITIVITY_FACTOR = 2f;
	/// <summary>
	/// Used as _sensitivity when no preference is stored, outside arcade mode, or when reading the
	/// preference fails.
	/// </summary>
	private const float DEFAULT_TAP_POWER = 45f;
	
	public BELVONIASprite _steerLeftButton, _steerRightButton;
	public BELVONIASprite visualSteerLeft, visualSteerRight;
	private bool _rightDownButtonPressed, _leftDownButtonPressed;
	/// <summary>
	/// -1 means no finger owns that button; key and axis presses leave these at -1, so a finger up
	/// cannot release them.
	/// </summary>
	private int _leftDownButtonFingerIndex = -1;
	private int _rigthDownButtonFingerIndex = -1;
	/// <summary>
	/// Captured in ActivateControls and restored whenever a pressed button is released.
	/// </summary>
	private Color _originalLeftColor;
	private Color _originalRightColor;
	/// <summary>
	/// Deferred flags consumed by Update on the following frame.
	/// </summary>
	private bool _shouldActivateControls = false;
	private bool _shouldDeactivateControls = false;
	private Color DEFAULT_PRESSED_COLOR = new Color(0.7f,0.7f,0.7f,0.5f);
	
	private float _sensitivity;
	private DigitalInputManager _inputManager;
	/// <summary>
	/// True when the latest side press came from an axis; only then does the axis no longer being
	/// pressed count as a release.
	/// </summary>
	private bool _usingGamePad = false;
    /// <summary>
    /// Reset on every finger down; when the touch hits the boost button it stays set and stops that
    /// touch from also steering.
    /// </summary>
    private bool _boostBottonWasPressed = false;
	
	/// <summary>
	/// Refreshed every Update from ArcadeCharacter.BearInAction; it gates touch steering only, not
	/// keys or axes.
	/// </summary>
	private bool _bottonsEnabled = false;
	
    // Use this for initialization
    void Start()
    {
		// The scene must contain an object with this name carrying a DigitalInputManager, which
		// the key handling polls every frame. The power-up button stays hidden until controls are
		// activated.
		_inputManager = GameObject.Find("input_manager_pf").GetComponent<DigitalInputManager>();
		powerUpButton.gameObject.SetActiveRecursively(false);
    }

    public override void ActivateControls()
    {
		// _gestureWereAdded stops repeated activations from subscribing the finger handlers more
		// than once.
		if (!_gestureWereAdded)
		{
	        _gestureWereAdded = true;
	        FingerGestures.OnFingerDown += new FingerGestures.FingerDownEventHandler(FingerGesturesOnFingerDown);
	        FingerGestures.OnFingerUp += new FingerGestures.FingerUpEventHandler(FingerGesturesOnFingerUp);
		}
		
        _controlsActivated = true;
        SetVisible(true);
        _originalLeftColor = visualSteerLeft.Color;
        _originalRightColor = visualSteerRight.Color;
		
		// Concatenating with an empty string uses the enum value's name as the preference key. The
		// stored value is only read in arcade mode.
		if (PlayerPrefs.HasKey(""+DebugPanel.PREF_KEY.TAP_SENSIBILITY) && MenuManager.currentIngame == MenuManager.Ingames.ARCADE)
		{
			try
			{
			_sensitivity = PlayerPrefs.GetFloat(""+DebugPanel.PREF_KEY.TAP_SENSIBILITY)*DEFAULT_TAP_POWER*SENSITIVITY_FACTOR;
			}
			catch (Exception e)
			{
				if (LogManager.AllowsLog()) Debug.LogWarning("Invalid value for tap sensitivity. Will use default value. " + e.ToString());
				_sensitivity = DEFAULT_TAP_POWER;
			}
		}
		else
		{
			_sensitivity = DEFAULT_TAP_POWER;
		}
		
		powerUpButton.gameObject.SetActiveRecursively(true);
		
		base.ActivateControls();
		
		// Activated now and again by Update on the next frame through _shouldActivateControls.
		this.gameObject.SetActiveRecursively(true);
        _shouldActivateControls = true;
        
		// Gamepad A goes through BoostButtonPressed, which reuses the on-screen boost logic with a
		// null sender.
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_A, BoostButtonPressed);
    }
	
	void BoostButtonPressed (JoystickButtons pButton)
	{
		BoostButtonWasPressed(null);
	}
	
    public override void DeactivateControls()
    {
        _gestureWereAdded = false;
        FingerGestures.OnFingerDown -= new FingerGestures.FingerDownEventHandler(FingerGesturesOnFingerDown);
        FingerGestures.OnFingerUp -= new FingerGestures.FingerUpEventHandler(FingerGesturesOnFingerUp);
		
		_controlsActivated = false;
		
		// Only buttons still pressed get their colour restored; all press state is then cleared so
		// no steering survives deactivation.
		if (_leftDownButtonPressed) visualSteerLeft.Color = _originalLeftColor;
		if (_rightDownButtonPressed) visualSteerRight.Color = _originalRightColor;
		_leftDownButtonPressed = false;
		_rightDownButtonPressed = false;
		_leftDownButtonFingerIndex = -1;
		_rigthDownButtonFingerIndex = -1;
		_orientation = 0;
		
		_usingGamePad = false;

        SetVisible(false);
		
		if (powerUpButton != null)
		{
	        powerUpButton.gameObject.SetActiveRecursively(false);
		}
        // The power-up button is hidden again on the next Update as well as just above.
        _shouldDeactivateControls = true;
		
		base.DeactivateControls();
		
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_A, BoostButtonPressed);
    }

    void Update()
    {
        if (_shouldActivateControls)
        {
            this.gameObject.SetActiveRecursively(true);
            _shouldActivateControls = false;
        }

        if (_shouldDeactivateControls)
        {
            powerUpButton.gameObject.SetActiveRecursively(false);
            _shouldDeactivateControls = false;
        }
		
		// Mirrors the character state each frame, so touch steering is ignored while the character
		// is not in action.
		if (!ArcadeCharacter.BearInAction)
		{
			_bottonsEnabled = false;
		}
		else
		{
			_bottonsEnabled = true;
		}
		
        HandleDigitalInputAndKeys();
    }
	
	/// <summary>
	/// The finger events and gamepad delegate are static or singleton hooks, so they are detached
	/// here to stop them calling into a destroyed object.
	/// </summary>
	private void OnDestroy()
	{
		FingerGestures.OnFingerDown -= new FingerGestures.FingerDownEventHandler(FingerGesturesOnFingerDown);
	    FingerGestures.OnFingerUp -= new FingerGestures.FingerUpEventHandler(FingerGesturesOnFingerUp);
		
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_A, BoostButtonPressed);
	}
	
	private void HandleDigitalInputAndKeys()
	{
        // Left is checked before right, so left wins a frame where both fire. Keys count only on
        // the frame they go down, while an axis counts on every frame it is held.
        if (_controlsActivated && (Input.GetKeyDown(KeyCode.LeftArrow) || _inputManager.IsAxisPressed(DigitalInputDirection.Left)))
        {
			_usingGamePad = _inputManager.IsAxisPressed(DigitalInputDirection.Left);
			
            _leftDownButtonPressed = true;
            _orientation = -1;
            visualSteerLeft.Color = DEFAULT_PRESSED_COLOR;
        }
        else if (_controlsActivated && (Input.GetKeyDown(KeyCode.RightArrow) || _inputManager.IsAxisPressed(DigitalInputDirection.Right)))
        {
			_usingGamePad = _inputManager.IsAxisPressed(DigitalInputDirection.Right);
			
            _rightDownButtonPressed = true;
            _orientation = 1;
            visualSteerRight.Color = DEFAULT_PRESSED_COLOR;
            // Only this right press advances a paused tutorial here; touch input does so on every
            // finger down.
            StopTutorialSteer();
        }
		
        if ((MenuManager.currentIngame == MenuManager.Ingames.ARCADE) || tapTriggerMechanic)
        {
			// Space calls ActivatePower directly rather than the BoostButtonWasPressedByUser path
			// used by touch and gamepad.
			if (Input.GetKeyDown(KeyCode.Space))
			{
				_powerButtonPressed = true;
				
				if (selectedBoost)
				{
					selectedBoost.ActivatePower();
				}
			}
		}
		
        if (_controlsActivated && _leftDownButtonPressed)
        {
            // && binds tighter than ||, so this releases on left-arrow key up, or on the axis
            // being let go when the press came from the gamepad.
            if (Input.GetKeyUp(KeyCode.LeftArrow) || _usingGamePad && !_inputManager.IsAxisPressed(DigitalInputDirection.Left))
            {
                _leftDownButtonFingerIndex = -1;
                _leftDownButtonPressed = false;

                if (!_rightDownButtonPressed)
                {
                    _orientation = 0;
                }
                else
                {
                    _orientation = 1;
                }

                visualSteerLeft.Color = _originalLeftColor;
            }
        }
		
        if (_controlsActivated && _rightDownButtonPressed)
        {
            if (Input.GetKeyUp(KeyCode.RightArrow) || _usingGamePad && !_inputManager.IsAxisPressed(DigitalInputDirection.Right))
            {
                _rigthDownButtonFingerIndex = -1;
                _rightDownButtonPressed = false;

                if (!_leftDownButtonPressed)
                {
                    _orientation = 0;
                }
                else
                {
                    _orientation = -1;
                }

                visualSteerRight.Color = _originalRightColor;
            }
        }
		
        if ((MenuManager.currentIngame == MenuManager.Ingames.ARCADE) || tapTriggerMechanic)
        {
			if (_powerButtonPressed && Input.GetKeyUp(KeyCode.Space))
			{
				_powerButtonFingerIndex = -1;
				_powerButtonPressed = false;
				
				if (selectedBoost) 
				{
					selectedBoost.DeactivatePower();
				}
			}
		}
		
		// Back to normal speed after the pause
		if (!_inputManager.IsButtonPressed(JoystickButtons.BUTTON_A) && _powerButtonControllerPressed)
		{
			_powerButtonControllerPressed = false;
			BoostButtonWasReleased(null);
		}
	}

    /// <summary>
    /// Two separate checks: a paused story steer step moves on to the crate step, and a paused
    /// arcade stop-steer step returns to the steer step. Each one resumes sound, stops the gesture
    /// animation and restores normal time.
    /// </summary>
    private void StopTutorialSteer()
    {
		// Tutorial story free		
		if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.STEER_STEP && TutorialManager.Singleton.GamePaused)
		{
			BELVONIASoundManager.Instance.ResumeAllChannels();
			
            TutorialManager.Singleton.StopGestureAnimation();
            Time.timeScale = 1f;
			TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.CRATE_STEP;
		}

		// Tutorial Arcade
		if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE && ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.STOP_STEER_STEP && ArcadeTutorialManager.Singleton.GamePaused)
		{
			BELVONIASoundManager.Instance.ResumeAllChannels();
			
            ArcadeTutorialManager.Singleton.StopGestureAnimation();
            Time.timeScale = 1f;
			ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.STEER_STEP;
		}
	}

    /// <summary>
    /// Each button is released only when the lifting finger matches its stored index; the
    /// orientation then falls back to the other side if it is still held.
    /// </summary>
    public virtual void FingerGesturesOnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        if ((_controlsActivated && _leftDownButtonPressed) && (fingerIndex == _leftDownButtonFingerIndex))
        {
            _leftDownButtonFingerIndex = -1;
            _leftDownButtonPressed = false;

            if (!_rightDownButtonPressed)
            {
                _orientation = 0;
            }
            else
            {
                _orientation = 1;
            }

            visualSteerLeft.Color = _originalLeftColor;
        }

        if ((_controlsActivated && _rightDownButtonPressed) && (fingerIndex == _rigthDownButtonFingerIndex))
        {
            _rigthDownButtonFingerIndex = -1;
            _rightDownButtonPressed = false;

            if (!_leftDownButtonPressed)
            {
                _orientation = 0;
            }
            else
            {
                _orientation = -1;
            }

            visualSteerRight.Color = _originalRightColor;
        }
		
        if ((MenuManager.currentIngame == MenuManager.Ingames.ARCADE) || tapTriggerMechanic)
        {
        	// Touch release calls OnButtonReleased, matching the BoostButtonWasPressedByUser call
        	// made on press.
        	if (_powerButtonPressed && fingerIndex == _powerButtonFingerIndex)
			{
				_powerButtonFingerIndex = -1;
				_powerButtonPressed = false;
				
				if (selectedBoost) 
				{
		            selectedBoost.OnButtonReleased();
				}
			}
		}
    }
    /// <summary>
    /// Every finger down first gives StopTutorialSteer a chance to unpause the steer tutorial,
    /// wherever the finger lands.
    /// </summary>
    public virtual void FingerGesturesOnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
       _boostBottonWasPressed = false;
	   StopTutorialSteer();
		
        if ((MenuManager.currentIngame == MenuManager.Ingames.ARCADE) || tapTriggerMechanic)
        {
			if (powerUpButton && selectedBoost && selectedBoost.AllowUse && powerUpButton.HitTest(fingerPos))
			{
				_powerButtonPressed = true;
				_boostBottonWasPressed = true;
                _powerButtonFingerIndex = fingerIndex;
				
				selectedBoost.BoostButtonWasPressedByUser();

                if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE)
                {
                    // If the tutorial is paused on a boost step, this resumes play and finishes
                    // the tutorial; if it is on that step without a pause, it only marks the step
                    // finished.
                    if ((ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_STEP
                        || ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_SHORT_STEP)
                        && ArcadeTutorialManager.Singleton.GamePaused)
                    {
                        // Playing again
                        ArcadeTutorialManager.Singleton.StopGestureAnimation();
                        Time.timeScale = 1f;
                        ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
                        BELVONIASoundManager.Instance.ResumeAllChannels();
                    }
                    else if (ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_STEP
                        || ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_SHORT_STEP)
                    {
                        ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
                    }
                }
            }
        }

        if (!_boostBottonWasPressed)
        {
			// Left is tested first, so one touch can press at most one side.
			if (_bottonsEnabled && _steerLeftButton && _controlsActivated && _steerLeftButton.HitTest(fingerPos))
			{
	            _leftDownButtonPressed = true;
	            _leftDownButtonFingerIndex = fingerIndex;
	            _usingGamePad = false;
	            _orientation = -1;
	            visualSteerLeft.Color = DEFAULT_PRESSED_COLOR;
			}
			else if (_bottonsEnabled && _steerRightButton && _controlsActivated && _steerRightButton.HitTest(fingerPos))
			{
				_rightDownButtonPressed = true;
	            _rigthDownButtonFingerIndex = fingerIndex;
	            _usingGamePad = false;
	            _orientation = 1;
	            visualSteerRight.Color = DEFAULT_PRESSED_COLOR;
			}
		}
	}
	
	/// <summary>
	/// Shares the touch boost logic but records no finger index. It sets
	/// _powerButtonControllerPressed so that HandleDigitalInputAndKeys can detect the release by
	/// polling.
	/// </summary>
	private void BoostButtonWasPressed(FPLUIButton sender)
	{
        if ((MenuManager.currentIngame == MenuManager.Ingames.ARCADE) || tapTriggerMechanic)
        {
			if (powerUpButton && selectedBoost && selectedBoost.AllowUse)
			{
				_powerButtonControllerPressed = true;
				_powerButtonPressed = true;
				_boostBottonWasPressed = true;
				selectedBoost.BoostButtonWasPressedByUser();

                if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE)
                {
                    if ((ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_STEP
                        || ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_SHORT_STEP)
                        && ArcadeTutorialManager.Singleton.GamePaused)
                    {
                        // Playing again
                        ArcadeTutorialManager.Singleton.StopGestureAnimation();
                        Time.timeScale = 1f;
                        ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
                        BELVONIASoundManager.Instance.ResumeAllChannels();
                    }
                    else if (ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_STEP
                        || ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_SHORT_STEP)
                    {
                        ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
                    }
                }
            }
        }
	}
	
	/// <summary>
	/// Ignored unless a boost press is active, so a repeated release does not call OnButtonReleased
	/// twice.
	/// </summary>
	private void BoostButtonWasReleased(FPLUIButton sender)
	{
        if ((MenuManager.currentIngame == MenuManager.Ingames.ARCADE) || tapTriggerMechanic)
        {
			if (_powerButtonPressed)
			{
				_powerButtonPressed = false;

				if (selectedBoost) 
				{
					selectedBoost.OnButtonReleased();
				}
			}
		}
	}
	
	/// <summary>
	/// Full rotation signed by direction: orientation -1 gives -_maxCameraRotation, and 0 gives no
	/// rotation.
	/// </summary>
	public override float GetCameraRotation() 
	{
		return _maxCameraRotation * _orientation;
	}
	
	/// <summary>
	/// Constant for the whole activation and independent of direction; callers combine it with
	/// GetOrientation for the sign.
	/// </summary>
	public override float GetMultiplier() 
	{
		return _sensitivity ;
	}
}
