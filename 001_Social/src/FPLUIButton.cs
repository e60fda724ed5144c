/*
 * A tap button that shows its state by tinting its sprite, and optionally its text, instead of
 * playing labels. A press inside the hit area activates it and saves the current colours; a
 * release inside plays the optional click sound and then notifies, and a release outside restores
 * the colours. When waitForSound is set and a sound channel comes back, input stops until the
 * sound's completion callback sends the notification. Disabling saves the colours and applies the
 * disabled colours, and enabling restores the saved ones.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUIButton : FPLUITap
{
	///////////////////////////
	// nested classes
	///////////////////////////
	
	public delegate void OnButtonDelegate( FPLUIButton sender );
	
	
	
	///////////////////////////
	// variables
	///////////////////////////
	
	public BELVONIAText			text;
	
	public KeyCode			shortCut;
	
	/// <summary>
	/// The group name and soundPriority apply only to sounds played through PlaySound; the "/sfx"
	/// path below always uses Normal priority.
	/// </summary>
	public string			soundGroupName			= "DefaultSoundGroup";
	public BELVONIASoundChannel.Priorities	soundPriority	= BELVONIASoundChannel.Priorities.Normal;
	public string			onClickSound			= string.Empty;

	public Color			pressedTextColor		= BELVONIASprite.DEFAULT_SPRITE_COLOR;
	public Color			disableTextColor		= BELVONIASprite.DEFAULT_SPRITE_COLOR;

	public bool				waitForSound			= true;
	public bool				changeColorWhenDisabled	= true;

	public bool				enableTextTransformations;
	

	///////////////////////////
	// private properties
	///////////////////////////
	
	private bool					_isWaitingForSound;
	
	private OnButtonDelegate		_onClick;
	
	
	
	///////////////////////////
	// private properties
	///////////////////////////
	
	private Color					_previousColor;
	private Color					_previousTextColor;
	
	
	///////////////////////////
	// public methods
	///////////////////////////
	
	public OnButtonDelegate		OnClick				{ get{ return _onClick; } set{ _onClick = value; } }

	public bool					IsDisableNoChange	{ get{ return base.IsDisable; } set { base.IsDisable = value; } }
	
	public override bool		IsDisable
	{ 
		get{ return base.IsDisable; } 
		set
		{ 
			if( this._isDisable != value )
			{
				if( value == true )
				{
					// The colours are saved only when going from enabled to disabled, so the
					// enable branch restores what was shown before.
					_previousColor = this._sprite.Color;

					if( text != null ) _previousTextColor = text.Color;
				}

				if( enableTextTransformations == true && text != null ) text.Color = value ? disableTextColor : _previousTextColor;
				if( changeColorWhenDisabled == true ) this._sprite.Color = value ? disableColor : _previousColor;

				this._isDisable = value;
				
				if( this._subscribeToNavigatorAfterEnable )
				{
					if( this._isDisable )
					{
						SelectableComponentNavigatorManager.Instance.Unsubscribe( this );
					}
					else
					{
						SelectableComponentNavigatorManager.Instance.Subscribe( this );
					}
				}
			}
	 	} 
	}

	public override void OnComponentUpdate()
	{
		CheckForDeactivation();

		// While a click sound is pending, all input is ignored, including the shortcut.
		if( IsDisable == false && this._isWaitingForSound == false )
		{
			if( this._isPressed == true )
			{
				this._isPressed	= Input.GetMouseButton( 0 );

				if( this._isPressed == false )
				{
					// A release counts as a click only if the pointer is still over the hit area.
					if( this._hitArea.HitTest( Input.mousePosition ) == true )
					{
						OnClicked();
					}
					else
					{
						Deactivate();
					}
				}
			}
			else
			{
				this._isPressed	= Input.GetMouseButton( 0 ) && this._hitArea.HitTest( Input.mousePosition );

				if( this._isPressed )
				{
					Activate();
				}
			}

			
			if( this._isPressed && this.thowEventOnPress == true )
			{
				NotifyEvent( false );
			}

			
			// Unlike the mouse path, the shortcut calls OnClicked directly, but it still plays the
			// sound and may wait for it.
			if( Input.GetKeyUp( shortCut ) == true )
			{
				Activate();
				OnClicked();
			}
			
		}

		// Gamepad highlight: the button is enlarged only while both scale axes are at most 1, so a
		// scale already above 1 is not enlarged again, and the sprite is tinted with pressedColor.
		if( this != null && _entered && GamepadController.Instance.AreControllersConnected() && useScalingFactor == true && this.transform.localScale.x <= 1.0f && this.transform.localScale.y <= 1.0f )
		{
			this.transform.localScale = this.transform.localScale * INCREASE_SCALE_FACTOR;

			if( this._sprite.Texture != null ) this._sprite.Color = pressedColor;
		}
		else if( _entered && this._sprite.Texture != null && this._sprite.Color != pressedColor && useScalingFactor == true && GamepadController.Instance.AreControllersConnected() )
		{
			this._sprite.Color = pressedColor;
		}
	}
	
	protected override void Deactivate()
	{
		base.Deactivate();
		
		if( enableTextTransformations == true && text != null ) text.Color = _previousTextColor;
		// The sprite colour is always restored, while the text colour is restored only when text
		// transformations are on.
		this._sprite.Color	= _previousColor;
		this._isPressed		= false;
	}
	
	protected override void Activate()
	{
		base.Activate();
		
		if( enableTextTransformations == true && text != null )
		{
			_previousTextColor	= text.Color;
			text.Color			= pressedTextColor;
		}
		
		// The colour is captured just before tinting so Deactivate can put it back.
		_previousColor			= this._sprite.Color;
		this._sprite.Color		= pressedColor;
	}
	
	
	protected void OnClicked()
	{  
		if( onClickSound != string.Empty )
		{
			if( BELVONIASoundManager.Instance != null )
			{
				BELVONIASoundChannel soundChannel	= null;

				// A path containing "/sfx" goes to PlaySFX and ignores soundGroupName and
				// soundPriority.
				if( onClickSound.Contains( "/sfx" ) == true )
				{
					soundChannel = BELVONIASoundManager.Instance.PlaySFX( onClickSound, BELVONIASoundChannel.Priorities.Normal, OnSoundPlaybackComplete );
				}
				else
				{
					soundChannel = BELVONIASoundManager.Instance.PlaySound( onClickSound, soundGroupName, soundPriority, OnSoundPlaybackComplete );
				}

				// If no channel comes back or waitForSound is off, the click is notified now
				// rather than waiting for the callback.
				if( soundChannel != null && waitForSound == true )
				{
					_isWaitingForSound	= true;
				}
				else
				{
					NotifyEvent( true );
				}
			}
			else
			{
				NotifyEvent( true );
			}
		}
		else
		{
			NotifyEvent( true );
		}
	}
	
	private void OnSoundPlaybackComplete( BELVONIASoundChannel sender )
	{  
		// The callback is passed even when not waiting, and this flag makes such late callbacks do
		// nothing.
		if( _isWaitingForSound == true )
		{
			_isWaitingForSound	= false;
			NotifyEvent( true );
		}
	}
	
	protected override void NotifyEvent( bool deactivate )
	{
		base.NotifyEvent( deactivate );
		
		if( _onClick != null ) _onClick( this );
	}
}
