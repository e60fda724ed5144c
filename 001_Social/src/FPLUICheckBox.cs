/*
 * A toggle whose checked, unchecked and disabled states are animated-sprite labels. Every click
 * notification from the tap base flips IsChecked, which plays the matching label and raises
 * OnCheckBoxStateChanged only when the value really changes. Enabling replays the label for the
 * current state, and OnEnable redraws it before the base runs.
 */
using UnityEngine;

public class FPLUICheckBox : FPLUITap
{
	///////////////////////////
	// nested classes
	///////////////////////////

	public delegate void OnCheckBoxStateChangedDelegate( FPLUICheckBox sender );

	
	///////////////////////////
	// consts
	///////////////////////////	
	
	private const string HIT_AREA_SPRITE_NAME			= "hit_area";
	private const string CHECKED_LABEL_NAME				= "checked";
	private const string UNCHECKED_LABEL_NAME			= "unchecked";
	private const string DISABLED_LABEL_NAME			= "disabled";

	
	///////////////////////////
	// protected properties
	///////////////////////////
	
	[SerializeField]
	protected BELVONIAAnimatedSprite _animatedSprite;
	

	///////////////////////////
	// private properties
	///////////////////////////
	
	private bool								_isChecked;
	private OnCheckBoxStateChangedDelegate		_onCheckBoxStateChanged;
	


	///////////////////////////
	// public methods
	///////////////////////////
	
	public OnCheckBoxStateChangedDelegate	OnCheckBoxStateChanged 	{ get{ return _onCheckBoxStateChanged; } set{ _onCheckBoxStateChanged = value; } }

	/// <summary>
	/// Setting the current value again does nothing and raises no callback.
	/// </summary>
	public bool								IsChecked				{ get{ return _isChecked; } set{ if( _isChecked != value ) SetCheckboxState( value );  } }
	
	public override bool					IsDisable
	{ 
		get{ return base.IsDisable; } 
		set
		{ 
			if( _isDisable != value )
			{
				if( value == true )
				{
					this._animatedSprite.GotoAndPlay( DISABLED_LABEL_NAME );
				}
				else
				{
					// Replays the label for the stored state; no callback fires because the value
					// passed is the one already stored.
					SetCheckboxState( this._isChecked );
				}

				this._isDisable = value;
			}
	 	} 
	}

	

	///////////////////////////
	// protected methods
	///////////////////////////
	
	protected override void Awake()
	{
		if( this._animatedSprite == null	) this._animatedSprite	= this.GetComponent<BELVONIAAnimatedSprite>();

		if( this._sprite == null ) {
			Transform spriteTF = this.transform.Find( HIT_AREA_SPRITE_NAME );
			if( spriteTF != null )
			{	
				this._sprite	= spriteTF.GetComponent<BELVONIASprite>();	
			}
		}

		if( this._hitArea == null ) this._hitArea = _sprite;
	}
	
	protected override void NotifyEvent( bool deactivate )
	{
		base.NotifyEvent( deactivate );

		// Every notification toggles the state, whatever the deactivate argument is.
		this.IsChecked = !this._isChecked;
	}
	
	protected override void OnEnable()
	{
		// Redraws the label before the base enable logic, so a box turned on again shows its
		// stored state.
		Refresh();
		
		base.OnEnable();
	}

	
	///////////////////////////
	// public methods
	///////////////////////////

	public void Refresh()
	{
		// Redraws the label that matches the stored checked or unchecked state.
		if( this._isChecked == true )
		{
			this._animatedSprite.GotoAndPlay( this._isChecked ? CHECKED_LABEL_NAME : UNCHECKED_LABEL_NAME );
		}
		else
		{
			this._animatedSprite.GotoAndPlay( UNCHECKED_LABEL_NAME );
		}
	}

	public void SetCheckboxState( bool isChecked )
	{
		// The label always plays, but the field and the callback change only when the state
		// differs.
		this._animatedSprite.GotoAndPlay( isChecked ? CHECKED_LABEL_NAME : UNCHECKED_LABEL_NAME );

		if( this._isChecked != isChecked )
		{
			this._isChecked = isChecked;

			if( this._onCheckBoxStateChanged != null ) this._onCheckBoxStateChanged( this );
		}
	}

}
