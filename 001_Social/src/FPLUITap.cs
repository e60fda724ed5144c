/*
 * Turns a press and release on a sprite's hit area into a tap callback, and lets a gamepad
 * navigator select the same component. OnComponentUpdate tracks the pressed state across frames.
 * It fires OnTap on release over the hit area, or on every update while held when thowEventOnPress
 * is set. The component registers with SelectableComponentNavigatorManager in Awake and on enable,
 * and unregisters on disable and destroy. The navigator drives Enter, Exit and Select: Enter
 * enlarges and highlights the button while controllers are connected, and Exit undoes that.
 */
using System; 
using UnityEngine; 
[ExecuteInEditMode] 
public class FPLUITap : FPLUIComponent, SelectableComponent {
		/// <summary>
		/// When true, OnTap fires on every update while the button stays pressed, not only on
		/// release.
		/// </summary>
		public bool thowEventOnPress; 
	  public bool _idleColorCatched = false;
	// Definitions
	public delegate void OnTapDelegate(FPLUITap sender);
	
	// Properties
	[SerializeField]
	protected BELVONIASprite _sprite;
	
	[SerializeField]
	protected BELVONIASprite _hitArea;
	
	public readonly static Color DEFAULT_PRESSED_COLOR	 = new Color(0.7f, 0.7f, 0.7f, 0.5f);
	public readonly static Color DEFAULT_DISABLED_COLOR  = new Color(0.3f, 0.3f, 0.3f, 0.5f);
	public readonly static Color DEFAULT_IDLE_COLOR  	 = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	public Color pressedColor  = DEFAULT_PRESSED_COLOR;
	public Color disableColor  = DEFAULT_DISABLED_COLOR;
	private Color _idleColor   = DEFAULT_IDLE_COLOR;
	
	protected bool _isPressed;
	
	private OnTapDelegate _onTap;
	
	protected bool _entered = false;
	protected bool _wasDestroyed = false;
	
	// We need this variable instead of comment the code because in some cases the items of a 
	// groupBox need to subscribe and unsubscribe the same time, in these cases if we comment 
	// the code the item can not be subscribe. The variable fix this problem.
	protected bool _subscribeToNavigatorAfterEnable = true;

	public bool useScalingFactor = true;

	/// <summary>
	/// Enter enlarges the button only when its scale is not above this value; Exit scales back down
	/// only after Enter has enlarged it.
	/// </summary>
	protected Vector3 _normalButtonScale = new Vector3(1f, 1f, 1f);
	private bool _scaledByEnter = false;
	public float INCREASE_SCALE_FACTOR = 1.2f;
	
	//
	// Properties
	//
	
	public virtual OnTapDelegate OnTap {
		get { return _onTap; }
		set { _onTap = value; }
	}

	public virtual BELVONIASprite Sprite {
		get { return _sprite;}
		set { _sprite = value;}
	}
	
	public virtual bool SubscribeToNavigatorAfterEnable {
		get { return _subscribeToNavigatorAfterEnable; }
		set { _subscribeToNavigatorAfterEnable = value; }
	}

	//
	// Methods
	//
	
	//
	// Mono Behaviour Implementation
	//
	
	protected virtual void OnEnable() {
		if(_subscribeToNavigatorAfterEnable && useScalingFactor) {
			SelectableComponentNavigatorManager.Instance.Subscribe(this);
		}
	}
	
	protected override void OnDisable() {
		if(_subscribeToNavigatorAfterEnable && useScalingFactor) {
			SelectableComponentNavigatorManager.Instance.Unsubscribe(this);
		}
		
		base.OnDisable();
	}
	
	protected virtual void Awake() {
		if (!_sprite)
		{
			_sprite = GetComponent<BELVONIASprite>();
		}

		// Without a separate hit area, the visible sprite is used for hit testing.
		if(_hitArea == null) {
			_hitArea = _sprite;
		}
		
		// Awake registers regardless of _subscribeToNavigatorAfterEnable and useScalingFactor,
		// unlike OnEnable and OnDisable.
		SelectableComponentNavigatorManager.Instance.Subscribe(this);

		
	}
	
	protected override void OnDestroy() {
		_wasDestroyed = true;
		SelectableComponentNavigatorManager.Instance.Unsubscribe(this);
		base.OnDestroy();
	}

	public override void OnComponentUpdate() {
		base.OnComponentUpdate();
		
		if(!IsDisable && _sprite) {
			if(_isPressed) {
				// The press holds until the frame the button is released; moving off the hit area
				// while holding does not cancel it.
				_isPressed = !(Input.GetMouseButtonUp(0));
				if(!_isPressed) {
					// The release counts as a tap only if the pointer is still over the hit area.
					// NotifyEvent(true) deactivates before invoking the callback.
					if(_hitArea.HitTest(Input.mousePosition)) {
						NotifyEvent(true);
					} else {
						Deactivate();
					}
				}
			} else {
				_isPressed = Input.GetMouseButton(0) && _hitArea.HitTest(Input.mousePosition);
				if(_isPressed) {
					Activate();
				}
			}

			// This runs after the state update, so it also fires on the frame the press begins. It
			// does not fire on the release frame, where _isPressed is already false.
			if(_isPressed && thowEventOnPress) {
				NotifyEvent(false);
			}
		}
	}
	
	protected override void Deactivate () {
		base.Deactivate ();
		// Clearing _isPressed here means any deactivation, including the one from NotifyEvent,
		// leaves no stale press for the next update.
		_isPressed = false;
	}
	
	protected virtual void NotifyEvent(bool deactivate) {
		if(deactivate) {
			Deactivate();
		}
		if(_onTap != null) {
			_onTap(this);
		}
	}
	
	// SelectableComponent Implementation
	public long Id {set; get;}
	
	public virtual Vector2 Center {
		get {
			return Sprite.GetUnityScreenBounds().center;
		}
	}
	
	public virtual bool Visible {
		get { 
			return this.gameObject != null 
				&& Sprite != null 
				&& this.gameObject.active
				&& this.enabled; 
		}
	}
	
	public virtual bool HasSelectedState {
		get {
			return false;
		}
	}
	
	public bool IsDestroyed {
		get {
			return _wasDestroyed;
		}
	}
	
	public virtual void Enter() {
		// Enlarges only while the scale is at or below the normal scale on both axes, so repeated
		// Enter calls do not compound. Example: scale 1 becomes 1.2 and a local z of 0 becomes
		// -0.2; a second Enter sees 1.2 and changes nothing.
		if (transform.localScale.x <= _normalButtonScale.x && transform.localScale.y <= _normalButtonScale.y) {
			if (useScalingFactor && GamepadController.Instance.AreControllersConnected()) {
				transform.localScale = transform.localScale * INCREASE_SCALE_FACTOR;
				_scaledByEnter = true;
				
				if (transform.localPosition.z <= 0) {
					Vector3 localPosition = transform.localPosition;
					localPosition.z = localPosition.z - 0.2f;
					transform.localPosition = localPosition;
				}
				
				if (GamepadController.Instance.AreControllersConnected ()) {
					HighlightButton();
				}
			}
		}
		_entered = true;
	}

	public virtual void HighlightButton() {
		if (_sprite.Texture != null && useScalingFactor) {
		_sprite.Color = pressedColor;
		}
	}

	public virtual void UnHighlightButton() {
		if (_sprite.Texture != null) { 
		_sprite.Color = _idleColor;
		}
	}
	
	public virtual void Exit() {
		// Unity's Vector3 inequality compares approximately, so a scale restored by dividing by
		// 1.2 counts as normal again. The button shrinks only if this component's Enter enlarged
		// it. The z offset of 0.2 is undone only while z is still negative.
		if (transform.localScale != _normalButtonScale && GamepadController.Instance.AreControllersConnected()) {
			if (_scaledByEnter) {
				_scaledByEnter = false;
				transform.localScale /= INCREASE_SCALE_FACTOR;
				
				if (transform.localPosition.z < 0)
				{
					Vector3 localPosition = transform.localPosition;
					localPosition.z = localPosition.z + 0.2f;
					transform.localPosition = localPosition;
				}
			}
				UnHighlightButton();
		}

		_entered = false;
	}
	
	public virtual void Select () {
		// Navigator selection fires OnTap without deactivating, since there is no press to
		// release.
		if (!this._isDisable && enabled) {
			NotifyEvent(false);
		}
	}
	
	public virtual void Deselect () {		
	}

	public virtual void OnKeyPressed(SelectableComponentNavigator.ComponentKey pKey) {
	}
}
