/*
 * Turns drags on an on-screen slider into steering. A drag that starts inside logicBackground
 * moves the visual and logic buttons sideways to the finger's world x. The logic button's local x
 * then gives the direction (its sign) and the strength (its distance) of the steering. In arcade
 * mode, or when tapTriggerMechanic is set, a touch on boostButton outside the slider holds
 * selectedBoost active until that same finger lifts. No handler acts until both reset positions
 * have been assigned, because ending a drag snaps the buttons back to them.
 */
using UnityEngine;

public class Slider : ControlScheme
{
	/// <summary>
	/// Static, so every instance shares it; it scales GetMultiplier's normalised 0..1 distance up
	/// to the steering power.
	/// </summary>
	public static float SLIDE_STEER_POWER = 45f;
	
	//consts on editors
	private const float HORIZONTAL_OFFSET = 0.12f;
	
	public BELVONIASprite logicBackground;
	public BELVONIASprite visualButton;
	public BELVONIASprite logicButton;
	public BELVONIASprite deadZone;
	public BELVONIASprite boostButton;
	
	/// <summary>
	/// Set once EnableSlider has subscribed the drag handlers, so ActivateControls does not
	/// subscribe them a second time and make each drag event fire twice.
	/// </summary>
	private bool _controlsAdded = false;
	/// <summary>
	/// -1 means no finger owns the slider; drag move and end events act only for the finger stored
	/// here.
	/// </summary>
	private int _dragFingerIndex = -1;
	private bool _isDragging = false;

	private bool _visualButtonInitialStateHasBeenSet = false;
	private Vector3 _visualButtonResetPosition;
	/// <summary>
	/// Assigning through this setter is what marks the visual reset position as set; writing the
	/// field directly would leave the handlers disabled.
	/// </summary>
	public Vector3 VisualButtonResetPosition
	{
		get
		{
			return _visualButtonResetPosition;
		}
		set
		{
			_visualButtonInitialStateHasBeenSet = true;
			_visualButtonResetPosition = value;
		}
	}
	
	private bool _logicButtonInitialStateHasBeenSet = false;
	private Vector3 _logicButtonResetPosition;
	/// <summary>
	/// As with the visual button, only assignment through the setter counts toward
	/// SliderInitialStateHasBeenSet.
	/// </summary>
	public Vector3 LogicButtonResetPosition
	{
		get
		{
			return _logicButtonResetPosition;
		}
		set
		{
			_logicButtonInitialStateHasBeenSet = true;
			_logicButtonResetPosition = value;
		}
	}

	// Load info from editors
	private float _maxValue;
	/// <summary>
	/// Together with _maxValue, this bounds the offset distance that GetMultiplier maps onto 0..1.
	/// </summary>
	private float _minValue;
	/// <summary>
	/// True when the last in-area finger position hit deadZone; it forces orientation and
	/// multiplier to zero.
	/// </summary>
	private bool _isOnDeadZone;
	
	// Use this for initialization
	void Start () 
	{
		//for some reason, it is giving wrong values as starting point
		_maxValue = 0.52f;
		// With these values the normalising range in GetMultiplier is 0.52 - 0.1 = 0.42.
		_minValue = 0.1f;
	}
	
	/// <summary>
	/// Requiring the touch to be outside the slider area keeps a touch that lands on the slider
	/// from also firing the boost.
	/// </summary>
	public void FingerGesturesOnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
        if (SliderInitialStateHasBeenSet())
        {
            if ((MenuManager.currentIngame == MenuManager.Ingames.ARCADE) || tapTriggerMechanic)
            {
                if (!IsOnSliderArea(fingerPos) && boostButton.HitTest(fingerPos))
                {
                    _powerButtonPressed = true;
                    _powerButtonFingerIndex = fingerIndex;

                    if (selectedBoost)
                    {
                        selectedBoost.ActivatePower();
                    }
                }
            }
        }
	}

	/// <summary>
	/// Only the finger that pressed boost can release it; other fingers lifting leave the power
	/// active.
	/// </summary>
	public void FingerGesturesOnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
        if (SliderInitialStateHasBeenSet())
        {
            if ((MenuManager.currentIngame == MenuManager.Ingames.ARCADE) || tapTriggerMechanic)
            {
                if (_powerButtonPressed && fingerIndex == _powerButtonFingerIndex)
                {
                    _powerButtonFingerIndex = -1;
                    _powerButtonPressed = false;

                    if (selectedBoost)
                    {
                        selectedBoost.DeactivatePower();
                    }
                }
            }
        }
	}
	
	/// <summary>
	/// Any drag during the steer tutorial step restores normal time and advances to the crate step,
	/// even one that starts outside the slider.
	/// </summary>
	void FingerGesturesOnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
	{
        if (SliderInitialStateHasBeenSet())
        {
            if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.STEER_STEP)
            {
                TutorialManager.Singleton.StopGestureAnimation();
                Time.timeScale = 1f;
                TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.CRATE_STEP;
            }

            // Tests the drag's start point, so the slider is claimed only by a drag that begins on
            // it.
            if (logicBackground.HitTest(startPos))
            {
                _dragFingerIndex = fingerIndex;
                _isDragging = true;
                MoveSlider(fingerPos);
            }
        }
	}

	void FingerGesturesOnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
        if (SliderInitialStateHasBeenSet())
        {
            if (fingerIndex == _dragFingerIndex)
            {
                MoveSlider(fingerPos);
            }
        }
	}

	/// <summary>
	/// A finger outside the background changes nothing, so the buttons and orientation stay at the
	/// last position that was inside the area.
	/// </summary>
	private void MoveSlider(Vector2 fingerPos)
	{
        if (SliderInitialStateHasBeenSet())
        {
            if (logicBackground.HitTest(fingerPos))
            {
                float xPos = Camera.main.ScreenToWorldPoint(fingerPos).x;

                visualButton.transform.position = new Vector3(xPos, visualButton.transform.position.y, visualButton.transform.position.z);
                logicButton.transform.position = new Vector3(xPos, logicButton.transform.position.y, logicButton.transform.position.z);

                GetMultiplier();

                if (!deadZone.HitTest(fingerPos))
                {
                    _isOnDeadZone = false;

                    // Orientation comes from the sign of the logic button's local x, that is,
                    // which side of its parent's origin it sits on.
                    if (logicButton.transform.localPosition.x < 0)
                    {
                        _orientation = -1;
                    }
                    else if (logicButton.transform.localPosition.x > 0)
                    {
                        _orientation = 1;
                    }
                    else
                    {
                        _orientation = 0;
                    }
                }
                else
                {
                    _isOnDeadZone = true;
                    _orientation = 0;
                }
            }
        }
	}

	/// <summary>
	/// Ending the owning drag clears steering and returns both buttons to their stored reset
	/// positions.
	/// </summary>
	private void FingerGesturesOnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
	{
        if (SliderInitialStateHasBeenSet())
        {
            if (fingerIndex == _dragFingerIndex)
            {
                _orientation = 0;
                _dragFingerIndex = -1;
                _isDragging = false;
                visualButton.transform.position = VisualButtonResetPosition;
                logicButton.transform.position = LogicButtonResetPosition;
            }
        }
	}
	
	public bool IsOnSliderArea(Vector3 pPos)
	{
		return logicBackground.HitTest(pPos);
	}
	
	public override float GetOrientation() 
	{
		return _orientation;
	}
	
	/// <summary>
	/// Worked example: local x 0.4 gives |0.4 - 0.12| = 0.28, then (0.28 - 0.1) / 0.42 ≈ 0.4286,
	/// then × 45 ≈ 19.3. The result is 0 while no drag is active or the finger is on the dead zone.
	/// </summary>
	public override float GetMultiplier() 
	{
		float v = 0;
		
		if(_isDragging && !_isOnDeadZone)
			v = Mathf.Abs((Mathf.Abs(logicButton.transform.localPosition.x - HORIZONTAL_OFFSET) - _minValue) / (_maxValue - _minValue)) * SLIDE_STEER_POWER;
		
		return v;
	}
	
	/// <summary>
	/// Unlike GetMultiplier, this ignores the offset and the minimum and is not clamped. For
	/// example, local x -0.26 gives 0.5.
	/// </summary>
	public override float GetBasicMultiplier() {
		
		//assuming max value is always positive
		return Mathf.Abs(logicButton.transform.localPosition.x/_maxValue);
	}
	
	/// <summary>
	/// The exact float comparison holds because this class only ever assigns -1, 0 or 1 to
	/// _orientation.
	/// </summary>
	public override bool IsSteeringLeft() 
	{
		return (GetOrientation() == -1);
	}
	
	public override bool IsSteeringRight() 
	{
		return (GetOrientation() == 1);
	}
	
	// The slider already has gestures added to the beginning to allow the user to check how the wheel will control the shark before the race
	public void EnableSlider()
	{
		_isOnDeadZone = false;
		FingerGestures.OnFingerDragBegin += new FingerGestures.FingerDragBeginEventHandler( FingerGesturesOnFingerDragBegin );
		FingerGestures.OnFingerDragMove += new FingerGestures.FingerDragMoveEventHandler( FingerGesturesOnFingerDragMove );
		FingerGestures.OnFingerDragEnd += new FingerGestures.FingerDragEndEventHandler( FingerGesturesOnFingerDragEnd );
		_controlsAdded = true;
	}
	
	public override void ActivateControls()
	{
		_isOnDeadZone = false;
		if (!_controlsAdded)
		{
			FingerGestures.OnFingerDragBegin += new FingerGestures.FingerDragBeginEventHandler( FingerGesturesOnFingerDragBegin );
			FingerGestures.OnFingerDragMove += new FingerGestures.FingerDragMoveEventHandler( FingerGesturesOnFingerDragMove );
			FingerGestures.OnFingerDragEnd += new FingerGestures.FingerDragEndEventHandler( FingerGesturesOnFingerDragEnd );
		}
		
		FingerGestures.OnFingerDown += new FingerGestures.FingerDownEventHandler(FingerGesturesOnFingerDown);
		FingerGestures.OnFingerUp += new FingerGestures.FingerUpEventHandler(FingerGesturesOnFingerUp);
	}
	
	/// <summary>
	/// Removing freshly built delegates works because delegate removal matches on target and
	/// method. Clearing _controlsAdded lets the next ActivateControls subscribe the drag handlers
	/// again.
	/// </summary>
	public override void DeactivateControls()
	{
		_controlsAdded = false;
		FingerGestures.OnFingerDragBegin -= new FingerGestures.FingerDragBeginEventHandler( FingerGesturesOnFingerDragBegin );
		FingerGestures.OnFingerDragMove -= new FingerGestures.FingerDragMoveEventHandler( FingerGesturesOnFingerDragMove );
		FingerGestures.OnFingerDragEnd -= new FingerGestures.FingerDragEndEventHandler( FingerGesturesOnFingerDragEnd );
		FingerGestures.OnFingerDown -= new FingerGestures.FingerDownEventHandler(FingerGesturesOnFingerDown);
		FingerGestures.OnFingerUp -= new FingerGestures.FingerUpEventHandler(FingerGesturesOnFingerUp);
	}

    /// <summary>
    /// Every input handler is gated on this, so input before both reset positions exist is ignored.
    /// </summary>
    private bool SliderInitialStateHasBeenSet()
    {
        return (_logicButtonInitialStateHasBeenSet && _visualButtonInitialStateHasBeenSet);
    }
}
