using UnityEngine;

/// <summary>
/// Control scheme.
/// </summary>
public class ControlScheme : MonoBehaviour
{
	/// <summary>
	/// The _orientation is a number between -1 and 1 indicating the steering orientation. + is right and - is left.
	/// </summary>
	protected float _orientation;

	/// <summary>
	/// Default multiplier for schemes that do not override GetMultiplier or GetBasicMultiplier.
	/// </summary>
	protected float _multiplier = 1f;

	protected float _maxCameraRotation = 5f;

	/// <summary>
	/// A flag that indicates if controls were activated. Mostly it is managed in child classes.
	/// </summary>
	protected bool _controlsActivated;

	/// <summary>
	/// Reference to the HUD. Useful when the control could move or has something that require the HUD.
	/// </summary>
	protected HudControlsScreen _hud;
	
	/// <summary>
	/// Static, so it is shared by every scheme; when set, AnyPlaceSlider handles finger-up outside
	/// the in-game menu state.
	/// </summary>
	public static bool tapTriggerMechanic = false;
	
	/// <summary>
	/// Control field.
	/// </summary>
	protected bool _powerButtonPressed;
	protected bool _powerButtonControllerPressed;
	protected int _powerButtonFingerIndex = -1;
	
	protected bool _gestureWereAdded;
	

    public BELVONIASprite powerUpButton;
    public BELVONIAAnimatedSprite visualPowerUpButton;

    private ArcadeBowlingLevelController levelController;

    private void Awake() {
        levelController = ArcadeBowlingLevelController.GetInstance();
    }

    // Use this for initialization
    void Start()
    {
        this._controlsActivated = false;
    }

    /// <summary>
    /// Return selected boost (temporary hack).
    /// </summary>
    public Boost selectedBoost
    {
        get { return BoostManager.Singleton.SelectedBoost; }
    }

    /// <summary>
    /// Gets the orientation. It is the direction of the bowler slide.
    /// </summary>
    /// <returns>The orientation.</returns>
    public virtual float GetOrientation()
    {
        return this._orientation;
    }

    /// <summary>
    /// Gets the multiplier. It is usefull to give better experience to the user in sliding the bowler control.
    /// </summary>
    /// <returns>The multiplier.</returns>
    public virtual float GetMultiplier()
    {
        return this._multiplier;
    }

    /// <summary>
    /// Gets the camera rotation. Some camera effect like motion blur need to get which rotation the camera will have.
    /// This information can be used in childs to make the bowler moves faster.
    /// </summary>
    /// <returns>The camera rotation.</returns>
    public virtual float GetCameraRotation()
    {
        // Scales the orientation to a camera angle, e.g. -1 gives -5 and 0.5 gives 2.5.
        return this._maxCameraRotation * _orientation;
    }

    /// <summary>
    /// The slider multiplier affects the movement regardless of the player wanting to move or not
    /// Used mainly to speed up movement in greater lane distances
    /// </summary>
    /// <returns>
    /// The slider multiplier.
    /// </returns>
    public virtual float GetBasicMultiplier()
    {
        return this._multiplier;
    }

    /// <summary>
    /// Activates the controls.
    /// </summary>
    public virtual void ActivateControls()
    {        
        this._controlsActivated = true;
		// Unity's bool conversion on the boost makes this false for both a null and a destroyed
		// boost.
		if (this.selectedBoost && !this.selectedBoost.IsDone)
		{
			this.selectedBoost.StartTestingHints = true;
		}
    }
    
    /// <summary>
    /// Shows the power-up button only for a current boost that is not done and allows use;
    /// otherwise it hides both the button and its visual after resetting the visual to the
    /// choose_boost frame.
    /// </summary>
    public virtual void ChangeBoostTriggerUIStatus(bool pActive) {
        if(levelController.CurrentBoost && !levelController.CurrentBoost.IsDone && levelController.CurrentBoost.AllowUse) 
		{
			if (this.powerUpButton) 
			{			
				MenuManager.SetVisible(this.powerUpButton.gameObject, pActive);
				// Selects the frame named after the current boost, so its boostName must match a
				// frame of the animated sprite.
				visualPowerUpButton.GotoAndStop(levelController.CurrentBoost.boostName);
				MenuManager.SetVisible(this.visualPowerUpButton.gameObject, pActive);
			}
		}
		else
        {
            if (this.powerUpButton)
            {            
				MenuManager.SetVisible(this.powerUpButton.gameObject, false);
                visualPowerUpButton.GotoAndStop("choose_boost");
                MenuManager.SetVisible(this.visualPowerUpButton.gameObject, false);
            }
        }
    }

    /// <summary>
    /// Deactivates the controls.
    /// </summary>
    public virtual void DeactivateControls()
    {
        this._controlsActivated = false;
		if (this.selectedBoost && !this.selectedBoost.IsDone)
		{
			this.selectedBoost.StartTestingHints = false;
		}
    }
    /// <summary>
    /// Sets the selected control.
    /// </summary>
    /// <param name="pHud">P hud.</param>
    public void SetSelectedControl(HudControlsScreen pHud)
    {
        this._hud = pHud;
    }

    public void SetVisible(bool pVisible)
    {
        // Unity's overloaded equality makes this false for a destroyed component, so a call after
        // destruction does nothing.
        if (this != null)
        {
			PolarBowlerUtils.SetVisible(this.gameObject, pVisible);
        }
        else
        { 
        }
    }

    public virtual bool IsSteeringRight()
    {
        // Exact comparison, so only full orientations of -1 or 1 count as steering; a partial
        // value such as 0.5 reports neither side.
        return this._orientation == 1f; ;
    }

    public virtual bool IsSteeringLeft()
    {
        return this._orientation == -1f;

    }

    public Character GetMainCharacter()
    {
        // Needs SetSelectedControl to have run first, otherwise _hud is null.
        return this._hud.mainCharater;
    }
}
