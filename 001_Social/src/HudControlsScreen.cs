/*
 * Runs the in-game HUD. On Start it reads the saved control scheme from PlayerPrefs, defaulting to
 * TAP, and keeps the matching control component as the active scheme. It deactivates and hides
 * some of the other control objects, then links the scheme and the Character tagged "Player" to
 * this screen. After that, steering, orientation, multiplier and camera queries go through this
 * screen to the active scheme. The static pin and shot counters are shared by every instance. Exit
 * stops play, pauses and deactivates the controls before the base exit, and several virtual hooks
 * do nothing unless a subclass overrides them.
 */
using UnityEngine;
using ValdeFen.Analytics;

/// <summary>
/// Hud controls screen.
/// </summary>
public class HudControlsScreen : PolarBowlerMenuScreen {
	/// <summary>
	/// Controls schemes.
	/// </summary>
	public enum ControlsScheme { TAP, TILT, SLIDE, ANY_PLACE_SLIDE }
	
	/// <summary>
	/// Start overwrites this field with the Character found on the object tagged "Player", so a
	/// value set in the Inspector does not survive.
	/// </summary>
	public Character        mainCharater;
    public FPLUIButton      choosePowerUp;
    public GameObject       bumperButton;
    public FPLUIButton      pauseButton;
    public FPLUIButton      cheatButton;
    public BELVONIASprite        scoreScrollerArea;
    /// <summary>
    /// The number of pins.
    /// </summary>
    public static float     numberOfPins;
    /// <summary>
    /// The pin count.
	/// </summary>
	public static float pinCount = 0;
	public static int numberShoots = 2;
	/// <summary>
	/// The selected control.
	/// </summary>
	public static ControlsScheme selectedControl;
	
	/// <summary>
	/// The slider.
	/// </summary>
	public Slider           _sliderControl;
	/// <summary>
	/// The tap control.
	/// </summary>
	public TapControl       _tapControl;
	/// <summary>
	/// The tilt control.
	/// </summary>
	public TiltControl      _tiltControl;
	/// <summary>
	/// The control slider anywhere.
	/// </summary>
	public AnyPlaceSlider   _anyPlaceSliderControl;

    /// <summary>
    /// Stays null until Start assigns it in one of the four scheme branches. The forwarding methods
    /// below dereference it, so they only work after Start has run.
    /// </summary>
    protected ControlScheme _selectedControlScheme;

    protected int           _shootsTaken = 0;
    /// <summary>
    /// Scale for GetBearAngleRotation. For example, a basic multiplier of 0.5 gives 30 × 0.5 = 15.
    /// </summary>
    protected float         _maxBearRotation = 30f;

	/// <summary>
	/// Gets or sets the shoots taken.
	/// </summary>
	/// <value>The shoots taken.</value>
	public int ShootsTaken {
		get { return _shootsTaken; }
		set { _shootsTaken = value; }
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
    public override void Start() {
        base.Start();

		// FindGameObjectWithTag returns null when no object has the tag, so a scene without a
		// "Player" object with a Character makes this line throw.
		mainCharater = GameObject.FindGameObjectWithTag("Player").GetComponent<Character>();
		mainCharater.UnpauseGame();
		
		//Control Scheme
		if (PlayerPrefs.HasKey(PlayerPrefsKeys.SELECTED_CONTROL_KEY)){
			// The stored choice is used only when the key exists; a first run falls back to TAP.
			selectedControl = PlayerPrefsKeys.GetControl();
		} else {
			selectedControl = ControlsScheme.TAP;
		}
		
		// Each branch stores its component as the active scheme and deactivates and hides the
		// controls it lists. The null checks let a scene leave those other control objects
		// unassigned. Only the SLIDE branch calls EnableSlider.
		if (selectedControl == ControlsScheme.SLIDE) {
            _selectedControlScheme = _sliderControl;
            _sliderControl.EnableSlider();
            
            
            if(_tapControl) {
                _tapControl.DeactivateControls();
				PolarBowlerUtils.SetVisible(_tapControl.gameObject, false);
            }
            
            if(_tiltControl) {
                _tiltControl.DeactivateControls();
				PolarBowlerUtils.SetVisible(_tiltControl.gameObject, false);
            }
        }
        else if (selectedControl == ControlsScheme.TAP) {        
            _selectedControlScheme = _tapControl;
            
            if(_tiltControl) {
                _tiltControl.DeactivateControls();
				PolarBowlerUtils.SetVisible(_tiltControl.gameObject, false);
            }
            
            if(_sliderControl) {
                _sliderControl.DeactivateControls();
                PolarBowlerUtils.SetVisible(_sliderControl.gameObject, false);
            }           
        }
        else if (selectedControl == ControlsScheme.TILT) {
            _selectedControlScheme = _tiltControl;
            
            if(_tapControl) {
                _tapControl.DeactivateControls();
				PolarBowlerUtils.SetVisible(_tapControl.gameObject, false);
            }
            
            if(_sliderControl) {
                _sliderControl.DeactivateControls();
                PolarBowlerUtils.SetVisible(_sliderControl.gameObject, false);
            }   
            
        } else if (selectedControl == ControlsScheme.ANY_PLACE_SLIDE) {
            _selectedControlScheme = _anyPlaceSliderControl;
            
            if(_tapControl) {
                _tapControl.DeactivateControls();
				PolarBowlerUtils.SetVisible(_tapControl.gameObject, false);
            }
            
            if(_sliderControl) {
                _sliderControl.DeactivateControls();
                PolarBowlerUtils.SetVisible(_sliderControl.gameObject, false);
            }            
        }
        // The scheme gets its back-reference to this screen and is activated before the character
        // is handed this screen as its control source.
        _selectedControlScheme.SetSelectedControl(this);
        _selectedControlScheme.ActivateControls();
        mainCharater.SetControls(this);
 		
        if (pauseButton) {
            // Plain assignment replaces any handler already on the button instead of adding to it.
            pauseButton.OnClick = OnPauseButtonPress;
        }
        
        if (choosePowerUp != null) {
            choosePowerUp.OnClick = SelectBoost;
        }
        
		if (cheatButton) {
			cheatButton.OnClick = OnCheatButtonPress;
		}
		
        // Friction and settings are refreshed before the character is marked ready to play.
        UpdateGameSettings();
        
        mainCharater.SetReadyToPlay(true);
        
        // The accelerometer is set up only when the TILT scheme is in use.
        if( selectedControl == ControlsScheme.TILT) {
			Accelerometer.Initialize();
        }

		if(cheatButton){
			// The cheat button is active only while the shared static cheat flag in the base
			// screen is set.
			if(!PolarBowlerMenuScreen._cheatEnable){
				cheatButton.gameObject.SetActiveRecursively(false);
			} else {
				cheatButton.gameObject.SetActiveRecursively(true);
			}
		}
    }

    /// <summary>
    /// Updates friction on the character first, then its other settings.
    /// </summary>
    public void UpdateGameSettings() {
		mainCharater.UpdateFriction();
		mainCharater.UpdateSettings();
    }
    
    public float GetOrientation() {
        return _selectedControlScheme.GetOrientation();
    }

    public float GetMultiplier() {
        return _selectedControlScheme.GetMultiplier();
    }

    public float GetBasicMultiplier() {
        return _selectedControlScheme.GetBasicMultiplier();
    }

    public float GetCameraRotation() {
        return _selectedControlScheme.GetCameraRotation();
    }

    /// <summary>
    /// Chooses the component by the static enum rather than through _selectedControlScheme. For
    /// example, TILT with a basic multiplier of 0.4 gives 30 × 0.4 = 12. It returns 0 if no branch
    /// matches.
    /// </summary>
    public float GetBearAngleRotation() {
        if(selectedControl == ControlsScheme.TAP) {
            return _maxBearRotation * _tapControl.GetBasicMultiplier();
        }
        else if (selectedControl == ControlsScheme.TILT) {
            return _maxBearRotation * _tiltControl.GetBasicMultiplier();
        }
        else if (selectedControl == ControlsScheme.SLIDE) {
            return _maxBearRotation * _sliderControl.GetBasicMultiplier();
        }
        else if(selectedControl == ControlsScheme.ANY_PLACE_SLIDE) {
            return _maxBearRotation * _anyPlaceSliderControl.GetBasicMultiplier();
        }
        
        return 0;
    }

    /// <summary>
    /// Returns the world position of one of the look points. The tilt and slide paths can read
    /// indices 0 to 2, so the array needs at least three entries. For example, a tilt multiplier of
    /// 0.3 fails the 0.4 test, passes the 0.2 test and returns lookPoints[1]. Zero or negative
    /// values return the last point.
    /// </summary>
    public Vector3 GetBearRotation(Transform[] lookPoints) {        
        if(selectedControl == ControlsScheme.TAP) {
            return lookPoints[(lookPoints.Length -1)].position;
        }
        else if(selectedControl == ControlsScheme.TILT) {
            // Thresholds pick a look point: above 0.4 uses index 2, above 0.2 index 1, above 0
            // index 0, otherwise the last point. Tilt reads the tilt control's multiplier here.
            if (_tiltControl.GetBasicMultiplier() > 0.4f) {
                return lookPoints[2].position;
            }
            else if (_tiltControl.GetBasicMultiplier() > 0.2f) {
                return lookPoints[1].position;
            }
            else if (_tiltControl.GetBasicMultiplier() > 0) {
                return lookPoints[0].position;
            }
            else {
                return lookPoints[(lookPoints.Length -1)].position;
            }
        }
        else if(selectedControl == ControlsScheme.SLIDE || selectedControl == ControlsScheme.ANY_PLACE_SLIDE) {
            // Both slide schemes read the selected scheme, and only the first test uses the basic
            // multiplier; the others use GetMultiplier.
            if (_selectedControlScheme.GetBasicMultiplier() > 0.4f) {
                return lookPoints[2].position;
            }
            else if (_selectedControlScheme.GetMultiplier() > 0.2f) {
                return lookPoints[1].position;
            }
            else if (_selectedControlScheme.GetMultiplier() > 0) {
                return lookPoints[0].position;
            }
            else {
                return lookPoints[(lookPoints.Length -1)].position;
            }
        }
        return lookPoints[lookPoints.Length-1].position;
    }
    
    public virtual void ActivateControls() {
        _selectedControlScheme.ActivateControls();    
    }
	
	/// <summary>
	/// Deactivates the controls.
	/// </summary>
	public virtual void DeactivateControls() {
		_selectedControlScheme.DeactivateControls();		
	}
	
	/// <summary>
	/// Exit this instance.
	/// </summary>
	public override void Exit() {
        // Order matters here: play is stopped and paused before the controls are deactivated and
        // the base exit runs.
        mainCharater.SetReadyToPlay(false);
		mainCharater.PauseGame();
		DeactivateControls();
		base.Exit();
	}
	
	/// <summary>
	/// Raises the button pressed event.
	/// </summary>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	public virtual void OnButtonPressed (FPLUIButton sender) {
		// Routes by comparing the sender with the assigned buttons. A sender that matches none of
		// them is ignored.
		if(sender == pauseButton) {
			OnPauseButtonPress(sender);
        } else if (sender == choosePowerUp && !mainCharater.IsShoting) { //Well, we shouldn't be able to change the power up after the ball as been throw
            SelectBoost(sender);
        } else if (sender == cheatButton) {
            OnCheatButtonPress(sender);
        }

    }
    public virtual void ChangeBoost() {
    }

    public virtual void SelectBoost(FPLUIButton sender) {
        // The base version only writes a log line.
        print("select boost");
    }
	public virtual void OnPauseButtonPress (FPLUIButton sender) {
	}
	public virtual void OnCheatButtonPress (FPLUIButton sender) {
	}

    /// <summary>
    /// Hands the end of the level to the character's Restore.
    /// </summary>
    public virtual void OnLevelEnded() {
        mainCharater.Restore();
    }

    public bool IsSteeringRight() {
        return _selectedControlScheme.IsSteeringRight();
    }

    public bool IsSteeringLeft() {
        return _selectedControlScheme.IsSteeringLeft();
	}

	public virtual void PinDown(){
		// Static and shared across instances, so the count builds up over calls until other code
		// resets it.
		pinCount ++;
	}
	public virtual void ShowScoreCard(int pNumberOfPlayers){
		
	}
	public virtual void DisableBoostButton(){
		
	}
	public virtual void EnableBoostButton(){
		
	}
	public virtual void EnableBoostActivationUi(){
		
	}
	public virtual void DisableBoostActivationUi() {
		
	}
	public virtual void MoveToCurrentFrameScore(int pCurrentRound){
	}	
	public virtual void ShowSelectedBoost( string pSelectedBoost ) {
		
		
	}
	public virtual void DestroyFreeCrate() {
	}
	
	public virtual bool ValidateButtonPosition(Vector3 pPosition){
		// The base version rejects every position.
		return false;
	}
}
