/*
 * A tap button that shows its state through animated-sprite labels for released, press, pressed
 * and disabled. On each update it reads mouse button 0 against the hit area: a press inside
 * activates and plays "press", a release inside plays "pressed" and notifies either at once or
 * once the animation stops, and a release outside deactivates. Key-up on the shortcut activates
 * and notifies at once. The button subscribes to SelectableComponentNavigatorManager in Awake and
 * unsubscribes in OnDestroy, and it also switches that subscription when it is disabled or
 * enabled, if _subscribeToNavigatorAfterEnable is set.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof( BELVONIAAnimatedSprite ) )]
public class FPLUIAnimatedButton : FPLUITap
{
	///////////////////////////
	// nested classes
	///////////////////////////
	
	public delegate void	OnButtonClickDelegate( FPLUIAnimatedButton sender );
	

	///////////////////////////
	// consts
	///////////////////////////	
	
	private const string 	HIT_AREA_SPRITE_NAME	= "hit_area";
	private const string 	RELEASED_LABEL_NAME		= "released";
	private const string 	PRESS_LABEL_NAME		= "press";
	private const string 	PRESSED_LABEL_NAME		= "pressed";
	private const string 	DISABLED_LABEL_NAME		= "disabled";


	///////////////////////////
	// variables
	///////////////////////////
	
	public BELVONIAText			text;

	public KeyCode			shortCut;

	public bool				waitForAnimation		= true;


	///////////////////////////
	// protected properties
	///////////////////////////
	
	[SerializeField]
	protected BELVONIAAnimatedSprite		_animatedSprite;
	protected bool					_isWaitForClickAnimationCompletion;
	

	///////////////////////////
	// private properties
	///////////////////////////
	
	private OnButtonClickDelegate	_onClick;
	

	///////////////////////////
	// public methods
	///////////////////////////
	
	public BELVONIAAnimatedSprite	AnimatedSprite			{ get{ return _animatedSprite; } set{ _animatedSprite = value; } }
	public OnButtonClickDelegate OnClick				{ get{ return _onClick; } set{ _onClick = value; } }
	
	/// <summary>
	/// Changes only the base flag, with no label change and no change to the navigator
	/// subscription.
	/// </summary>
	public bool					IsDisableNoChange		{ get{ return base.IsDisable; } set { base.IsDisable = value; } }

	public override bool		IsDisable
	{ 
		get{ return base.IsDisable; } 
		set
		{ 
			// Acts only on a real change, so setting the same value again neither restarts the
			// label nor subscribes twice.
			if( _isDisable != value )
			{
				this._animatedSprite.GotoAndPlay( value ? DISABLED_LABEL_NAME : RELEASED_LABEL_NAME );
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

	

	///////////////////////////
	// protected methods
	///////////////////////////
	
	protected override void Awake()
	{
		if( this._animatedSprite == null	) this._animatedSprite	= this.GetComponent<BELVONIAAnimatedSprite>();

		if( this._sprite == null ) {
			Transform spriteTF = this.transform.Find( HIT_AREA_SPRITE_NAME );
			if( spriteTF != null ) {	
				this._sprite	= spriteTF.GetComponent<BELVONIASprite>();	
				// A child named by HIT_AREA_SPRITE_NAME serves only as an invisible hit area.
				_sprite.renderer.enabled = false;
			}
		}

		// If no hit area is found, the mouse branches below are skipped; the shortcut key still
		// works.
		if( this._hitArea == null ) this._hitArea = _sprite;

		SelectableComponentNavigatorManager.Instance.Subscribe( this );
	}

	protected override void OnDestroy()
	{
		SelectableComponentNavigatorManager.Instance.Unsubscribe( this );

		base.OnDestroy();
	}

	public override void OnComponentUpdate()
	{
		CheckForDeactivation();

		if( IsDisable == false )
		{
			// While waiting for the click animation, mouse and shortcut input are ignored, and the
			// notification fires on the first update in which the sprite has stopped playing.
			if( this._isWaitForClickAnimationCompletion )
			{
				if( this._animatedSprite.IsPlaying == false )
				{
					this._isWaitForClickAnimationCompletion	= false;
					NotifyEvent( true );
				}
			}
			else
			{

				if( this._isPressed )
				{
					// The press lasts while the button is held, and the frame where GetMouseButton
					// turns false counts as the release.
					this._isPressed	= Input.GetMouseButton( 0 );

					if( this._isPressed == false && this._hitArea != null )
					{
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
				else if( this._hitArea != null )
				{
					// GetMouseButton is used rather than GetMouseButtonDown, so moving onto the
					// hit area with the button already held also starts a press.
					this._isPressed	= Input.GetMouseButton( 0 ) && this._hitArea.HitTest( Input.mousePosition );

					if( this._isPressed )
					{
						Activate();
					}
				}


				// With thowEventOnPress, a non-deactivating notification is sent on every frame
				// the button stays pressed.
				if( this._isPressed && this.thowEventOnPress == true )
				{
					NotifyEvent( false );
				}

				
				// The shortcut skips the "pressed" label and the wait for the animation.
				if( Input.GetKeyUp( shortCut ) == true )
				{
					Activate();
					NotifyEvent( true );
				}
				
			}
			
		}
		
		// Enlarges the button once while a gamepad is connected and the pointer has entered it;
		// the check against _normalButtonScale stops the enlargement from repeating every frame.
		if( this != null && _entered && this.transform.localScale == this._normalButtonScale && GamepadController.Instance.AreControllersConnected() )
		{
			this.transform.localScale = this.transform.localScale * INCREASE_SCALE_FACTOR;
		}
	}

	protected override void Deactivate()
	{
		base.Deactivate();
		
		_animatedSprite.GotoAndPlay( RELEASED_LABEL_NAME );

		this._isPressed = false;
	}

	protected override void Activate()
	{
		base.Activate();

		_animatedSprite.GotoAndPlay( PRESS_LABEL_NAME );
	}

	protected void OnClicked()
	{
		this._animatedSprite.GotoAndPlay( PRESSED_LABEL_NAME );

		if( waitForAnimation )
		{
			this._isWaitForClickAnimationCompletion	= true;
		}
		else
		{
			NotifyEvent( true );
		}
	}

	protected override void NotifyEvent( bool deactivate )
	{
		base.NotifyEvent( deactivate );
		
		// OnClick is raised after the base notification for every notification, including the
		// per-frame press ones.
		if( _onClick != null ) _onClick( this );
	}

}
