/*
 * Turns horizontal finger drags anywhere outside a no-slide zone into a steering orientation of
 * -1, 0 or 1 plus a speed multiplier, and routes touches on the boost button to the selected
 * boost. ActivateControls reads the sensitivity and subscribes the handlers to the FingerGestures
 * events; DeactivateControls and OnDestroy remove them. During a drag, each move compares the
 * finger with the previous sample held in LogicButtonResetPosition, and every change of direction
 * records an anchor in _lastPositionBeforeChangeOfOrientation. GetMultiplier scales with how far
 * the finger has travelled from that anchor, so a long sweep in one direction steers harder than a
 * short one.
 */
using System;
using UnityEngine;


public class AnyPlaceSlider : ControlScheme
{
    
    public static float SLIDE_STEER_POWER = 45f;
	
	/// <summary>
	/// Edges of the travel bands used by GetMultiplier: below 4 the multiplier is 0, and from 500
	/// on it stays at its top value.
	/// </summary>
	const float MINIMUM_DISTANCE = 4f;
	const float MEDIUM_DISTANCE = 100f;
	const float MAXIMUM_DISTANCE = 500f;
	
	/// <summary>
	/// Multipliers at each band edge; both LinearFunction fields share the point (100, 1.4), so the
	/// two bands meet there.
	/// </summary>
	const float MINIMUM_MULTIPLIER = 0;
	const float MEDIUM_DISTANCE_MULTIPLIER = 1.4f;
	const float MAXIMUM_DISTANCE_MULTIPLIER = 1.75f;
	
    const float DEFAULT_STEER_POWER = 45f;

    /// <summary>
    /// Scales the stored slide sensitivity preference in ActivateControls: a stored 0.5 gives 0.5 ×
    /// 45 × 2 = 45, the same as the default.
    /// </summary>
    const float SENSITIVITY_FACTOR = 2f;
    /// <summary>
    /// Set by EnableSlider so that ActivateControls does not subscribe the drag handlers a second
    /// time.
    /// </summary>
    bool _controlsAdded;
    /// <summary>
    /// Finger position where the current steering direction began; GetMultiplier measures travel
    /// from here, and MoveSlider updates only its x.
    /// </summary>
    private Vector3 _lastPositionBeforeChangeOfOrientation = Vector3.zero;

    /// <summary>
    /// Last finger position seen on the slider area; each drag move compares against it and then
    /// overwrites it, so it holds the previous sample rather than a fixed origin.
    /// </summary>
    public Vector3 LogicButtonResetPosition
    {
        get
        {
            return this._logicButtonResetPosition;
        }
        set
        {
            this._logicButtonResetPosition = value;
        }
    }

    public BELVONIASprite boostButton;
    public BELVONIASprite noSlideZone;
    Vector3 _logicButtonResetPosition;
	
	/// <summary>
	/// Set only in ActivateControls, so GetMultiplier returns 0 until the controls have been
	/// activated.
	/// </summary>
	float _sensitivity;
	
	LinearFunction _mediumDistance = new LinearFunction(new Vector2(MINIMUM_DISTANCE, MINIMUM_MULTIPLIER), new Vector2(MEDIUM_DISTANCE, MEDIUM_DISTANCE_MULTIPLIER));
	LinearFunction _largeDistance = new LinearFunction(new Vector2(MEDIUM_DISTANCE, MEDIUM_DISTANCE_MULTIPLIER), new Vector2(MAXIMUM_DISTANCE, MAXIMUM_DISTANCE_MULTIPLIER));

    // Use this for initialization
    void Start()
    {
        // Both buttons start hidden; ActivateControls shows them.
        this.powerUpButton.gameObject.SetActiveRecursively(false);
        this.boostButton.gameObject.SetActiveRecursively(false);
    }

    public void FingerGesturesOnFingerDown( int fingerIndex, Vector2 fingerPos)
    {
        // A touch on the boost button claims that finger index, so FingerGesturesOnFingerUp can
        // tell its release apart from a steering finger; with a null boostButton the touch falls
        // through to the slider check.
        if (this.boostButton != null && this.boostButton.HitTest(fingerPos))
        {
            this._powerButtonPressed = true;
            this._powerButtonFingerIndex = fingerIndex;
            if (this.selectedBoost) {
                this.selectedBoost.BoostButtonWasPressedByUser();
            }
        }
        else if (this.IsOnSliderArea(fingerPos)) {
            // Setting both the previous sample and the anchor to the touch point starts the touch
            // with zero travel, so GetMultiplier stays 0 until the finger moves at least 4 units
            // in one direction.
            this.LogicButtonResetPosition = fingerPos;
            this._lastPositionBeforeChangeOfOrientation = fingerPos;
        }
        // Any finger down while the arcade tutorial is paused on its stop-steer step ends the
        // tutorial: sound resumes, time scale returns to 1 and the step becomes FISNISHED_STEP.
        if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE)
        {
            if (ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.STOP_STEER_STEP
                && ArcadeTutorialManager.Singleton.GamePaused)
            {
                BELVONIASoundManager.Instance.ResumeAllChannels();
                ArcadeTutorialManager.Singleton.StopGestureAnimation();
                Time.timeScale = 1f;
                ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
            }
        }
    }

    public void FingerGesturesOnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        // Outside arcade mode and with tapTriggerMechanic off, lifting a finger does nothing here,
        // and steering stops only through FingerGesturesOnFingerDragEnd.
        if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE || ControlScheme.tapTriggerMechanic)
        {
            if (this._powerButtonPressed && fingerIndex == this._powerButtonFingerIndex)
            {
                this._powerButtonFingerIndex = -1;
                this._powerButtonPressed = false;
                if (this.selectedBoost)
                {
                    this.selectedBoost.OnButtonReleased();
                }
            }
            else
            {
                // Lifting any finger other than the boost finger stops steering, even if another
                // finger is still dragging.
                this._orientation = 0;
            }
        }
    }

    void FingerGesturesOnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        // A drag is valid only if it begins outside the no-slide zone; later moves of an invalid
        // drag are ignored even when they enter the slider area.
        if (this.IsOnSliderArea(fingerPos))
        {
            this.LogicButtonResetPosition = fingerPos;
            this.SetValidDrag(fingerIndex, true);
        }
        else
        {
            this.SetValidDrag(fingerIndex, false);
        }
    }

    /// <summary>
    /// One flag per finger index 0-7; indices from 8 up are never stored, and ValidDrag treats them
    /// as valid.
    /// </summary>
    bool[] _validDrag = new bool[8];

    private void SetValidDrag(int fingerIndex, bool value)
    {
        if (fingerIndex < this._validDrag.Length)
        {
            this._validDrag[fingerIndex] = value;
        }
    }

    private bool ValidDrag(int fingerIndex)
    {
        if (fingerIndex < this._validDrag.Length)
        {
            return this._validDrag[fingerIndex];
        }
        else
        {
            return true;
        }
    }

    void FingerGesturesOnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (this.IsOnSliderArea(fingerPos) && this.ValidDrag(fingerIndex))
        {
            // MoveSlider has to run before the position is overwritten, because it compares the
            // new finger x with the previous one.
            this.MoveSlider(fingerPos);
            this.LogicButtonResetPosition = fingerPos;
        }
    }

    void MoveSlider(Vector2 fingerPos)
    {
        // Moves of 0.01 units or less in x leave orientation and anchor unchanged, so a finger
        // held still keeps steering in its last direction until the drag ends.
        if (Mathf.Abs(fingerPos.x - LogicButtonResetPosition.x) > 0.01f)
        {
            if (fingerPos.x > LogicButtonResetPosition.x)
            {
                // The anchor moves to the previous sample only on a change of direction; continued
                // movement the same way keeps the anchor and so grows the travel distance.
                if (this._orientation != 1)
                {
                    this._lastPositionBeforeChangeOfOrientation.x = this.LogicButtonResetPosition.x;
                }
                this._orientation = 1f;
            }
            else if (fingerPos.x < LogicButtonResetPosition.x)
            {
                if (this._orientation != -1)
                {
                    this._lastPositionBeforeChangeOfOrientation.x = this.LogicButtonResetPosition.x;
                }
                this._orientation = -1f;
            }
            //If there is no mouse move then set _orientation to 0.
            else
            {
				this._lastPositionBeforeChangeOfOrientation.x = fingerPos.x;
                this._orientation = 0;
            }
        }
    }

    void FingerGesturesOnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        // Ending an invalid drag leaves the orientation alone, so steering from another finger is
        // not cut off.
        if (this.ValidDrag(fingerIndex))
        {
            this._orientation = 0f;
            this.SetValidDrag(fingerIndex, false);
        }
    }

    public bool IsOnSliderArea(Vector3 pFingerPos)
    {
        // Any position outside noSlideZone counts as slider area.
        if (this.noSlideZone.HitTest(pFingerPos)) return false;
        return true;
    }

    /// <summary>
    /// Gets the orientation ranging from -1 to 1 and 0 when it is not turning.
    /// </summary>
    /// <returns>The orientation.</returns>
    public override float GetOrientation()
    {
        return this._orientation;
    }
        
    /// <summary>
    /// Gets the multipler which controls the speed of the turning.
    /// </summary>
    /// <returns>The multiplier.</returns>
    public override float GetMultiplier()
    {
		// Travel is the x distance from the direction-change anchor to the latest finger position.
		// Below 4 it gives 0, below 100 _mediumDistance (built on (4, 0) and (100, 1.4)), below
		// 500 _largeDistance (built on (100, 1.4) and (500, 1.75)), and from 500 on 1.75. With the
		// default sensitivity 45, a travel of 600 gives 45 × 1.75 = 78.75, and a travel of 3 gives
		// 0.
		float distanceDiference = Mathf.Abs(this.LogicButtonResetPosition.x - this._lastPositionBeforeChangeOfOrientation.x);
        float distanceMultiplier = 0;
		
		if (distanceDiference < MINIMUM_DISTANCE)
		{
			distanceMultiplier = MINIMUM_MULTIPLIER;
		}
		else if (distanceDiference < MEDIUM_DISTANCE)
		{
			distanceMultiplier = this._mediumDistance.Evaluate(distanceDiference);
		}
		else if (distanceDiference < MAXIMUM_DISTANCE)
		{
			distanceMultiplier = this._largeDistance.Evaluate(distanceDiference);
		}
		else
		{
			distanceMultiplier = MAXIMUM_DISTANCE_MULTIPLIER;
		}	
        return this._sensitivity * distanceMultiplier;
    }

    public override float GetBasicMultiplier()
    {
        // Fixed value, independent of finger input and sensitivity.
        return 0.8f;
    }

    public override bool IsSteeringLeft()
    {
        // Exact comparison works because this class only ever sets the orientation to -1, 0 or 1.
        return GetOrientation() == -1.0f;
    }

    public override bool IsSteeringRight()
    {
        return GetOrientation() == 1.0f;
    }

    /// <summary>
    /// Subscribes only the drag handlers; finger down and up, the buttons and visibility are left
    /// to ActivateControls.
    /// </summary>
    public void EnableSlider()
    {
        FingerGestures.OnFingerDragBegin += this.FingerGesturesOnFingerDragBegin;
        FingerGestures.OnFingerDragMove += this.FingerGesturesOnFingerDragMove;
        FingerGestures.OnFingerDragEnd += this.FingerGesturesOnFingerDragEnd;
        this._controlsAdded = true;
    }
	
    /// <summary>
    /// Activates the controls.
    /// </summary>
    public override void ActivateControls() {

        // The enum value becomes its name through string concatenation to form the preference key.
        // The stored value is used only in arcade mode; elsewhere the default 45 applies.
        if (PlayerPrefs.HasKey(string.Empty + DebugPanel.PREF_KEY.SLIDE_SENSIBILITY)
            && MenuManager.currentIngame == MenuManager.Ingames.ARCADE)
        {
            try
            {
                this._sensitivity = PlayerPrefs.GetFloat(string.Empty + DebugPanel.PREF_KEY.SLIDE_SENSIBILITY) * DEFAULT_STEER_POWER * SENSITIVITY_FACTOR;
            }
            catch (Exception ex)
            {
                if (LogManager.AllowsLog())
                    Debug.LogWarning("Invalid value for slide sensitivity. Will use default value " + ex.ToString());
                this._sensitivity = DEFAULT_STEER_POWER;
            }
                
        }
        else
        {
            this._sensitivity = DEFAULT_STEER_POWER;
        }

        // Skipped while the drag handlers added by EnableSlider are still attached; DeactivateControls
        // clears _controlsAdded, so they are added again here after they were removed.
        if (!this._controlsAdded)
        {
            FingerGestures.OnFingerDragBegin += this.FingerGesturesOnFingerDragBegin;
            FingerGestures.OnFingerDragMove += this.FingerGesturesOnFingerDragMove;
            FingerGestures.OnFingerDragEnd += this.FingerGesturesOnFingerDragEnd;
        }

        // Keeps finger down and up from being subscribed twice across repeated ActivateControls
        // calls.
        if (!this._gestureWereAdded)
        {
            FingerGestures.OnFingerDown += this.FingerGesturesOnFingerDown;
            FingerGestures.OnFingerUp += this.FingerGesturesOnFingerUp;
            this._gestureWereAdded = true;
        }

        this.powerUpButton.gameObject.SetActiveRecursively(true);
        this.boostButton.gameObject.SetActiveRecursively(true);        
        // base.ActivateControls marks the controls active and lets an unfinished selected boost
        // start testing hints.
        base.ActivateControls();
        this.SetVisible(true);
    }

    /// <summary>
    /// Deactivates the controls.
    /// </summary>
    public override void DeactivateControls() {

        // Flags are cleared so that the next ActivateControls subscribes everything again;
        // removing a handler that is not subscribed leaves the event unchanged.
        this._gestureWereAdded = false;
        this._controlsAdded = false;
        FingerGestures.OnFingerDragBegin -= this.FingerGesturesOnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= this.FingerGesturesOnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= this.FingerGesturesOnFingerDragEnd;
        FingerGestures.OnFingerDown -= this.FingerGesturesOnFingerDown;
        FingerGestures.OnFingerUp -= this.FingerGesturesOnFingerUp;

        base.DeactivateControls();		
        this.powerUpButton.gameObject.SetActiveRecursively(false);
        this.boostButton.gameObject.SetActiveRecursively(false);

        this.SetVisible(false);
    }


    void OnDestroy()
    {
        // The events are reached through the FingerGestures type rather than an instance, so
        // handlers left attached would keep calling this component after it is destroyed.
        FingerGestures.OnFingerDragBegin -= this.FingerGesturesOnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= this.FingerGesturesOnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= this.FingerGesturesOnFingerDragEnd;
        FingerGestures.OnFingerDown -= this.FingerGesturesOnFingerDown;
        FingerGestures.OnFingerUp -= this.FingerGesturesOnFingerUp;
    }
}
