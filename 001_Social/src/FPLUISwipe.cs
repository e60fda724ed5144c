/*
 * Detects swipe gestures that begin with a mouse or touch press on a sprite, and reports them
 * through the OnSwipe callback. Each update first waits for a press that hits the sprite and
 * records the start point. While the button is held, and once more on release, it compares the
 * current pointer position with that start point. CheckSwipe picks the direction tests that
 * detectSwipeDirection allows. Those tests record the direction they accept in _lastDetectedSwipe,
 * so one gesture never reports the same direction twice in a row.
 */
using UnityEngine; 

[ExecuteInEditMode]
public class FPLUISwipe : FPLUIComponent {

	[SerializeField] protected BELVONIASprite _sprite;

	
	public enum SwipeDirections { None, Left, Right, Up, Down, Horizontal, Vertical, All }
	
	public delegate void OnSwipeDeletage(FPLUISwipe sender);

	private Vector3 _swipeStartPosition;
	
	/// <summary>
	/// minSwipeDistance applies on release and detectOnDragDistance applies while dragging. Both
	/// are in screen pixels, because they are compared with differences of Input.mousePosition.
	/// </summary>
	public float minSwipeDistance 				= 2;
	public float detectOnDragDistance 			= 10;
	public SwipeDirections detectSwipeDirection	= SwipeDirections.All;
	
	private OnSwipeDeletage _onSwipe;
	private bool IsActive = false;
	private SwipeDirections _lastDetectedSwipe;
	
	// Properties
	public OnSwipeDeletage OnSwipe {
		get { return _onSwipe; }
		set { _onSwipe = value; }
	}
	
	public SwipeDirections LastDetectedSwipe {
		get { return _lastDetectedSwipe; }
	}

	public BELVONIASprite Sprite {
		get { return _sprite;}
		set { _sprite = value;}
	}
	
	//
	// Mono Behaviour Implementation
	//
	
	protected virtual void Awake() {
		if (!_sprite)
		{
			_sprite = GetComponent<BELVONIASprite>();
		}
	}
	
	public override void OnComponentUpdate() {
		base.OnComponentUpdate();
		
		if(!IsDisable && _sprite) {
			if(!IsActive) {
				bool mouseDown = Input.GetMouseButton(0) && _sprite.HitTest(Input.mousePosition);
				// Check Mouse Pressed & HitTest((Input.mousePosition)
				if(mouseDown) {
					// Resetting to None lets the first direction of the new gesture be reported
					// even if the previous gesture ended in that same direction.
					_lastDetectedSwipe 	= SwipeDirections.None;
					_swipeStartPosition = Input.mousePosition;
					IsActive = true;
					Activate();
				}
			} else {
				bool mouseUp = Input.GetMouseButtonUp(0);
				if(mouseUp) {
					// On release the smaller minSwipeDistance is used. If the drag already
					// reported this direction, CheckSwipe returns false and no second event fires;
					// either way the gesture ends. Example: start x=100, drag to x=85 reports Left
					// (15 > 10); release at x=84 gives 16 > 2, but Left is already recorded, so
					// nothing more is sent.
					if(CheckSwipe(Input.mousePosition, minSwipeDistance)) {
						NotifyOnSwipeEvent();
						IsActive = false;
						Deactivate();
					} else {
						IsActive = false;
						Deactivate();
					}
				} else if (CheckSwipe(Input.mousePosition, detectOnDragDistance)) {
					NotifyOnSwipeEvent();
				}
			}
		}
	}
	
	protected virtual void NotifyOnSwipeEvent() {
		if(_onSwipe != null) {
			_onSwipe(this);
		}
	}
	
	/// <summary>
	/// Distances are start minus current, so a positive x means the pointer moved left. A negative
	/// y means it moved up, since screen y grows upward. The per-direction checks also update
	/// _lastDetectedSwipe, so calling this changes state.
	/// </summary>
	protected bool CheckSwipe(Vector3 pLastSwipePosition, float swipeDistance) {
		// Calculate Start - End Values
		float xDistance 	= _swipeStartPosition.x - pLastSwipePosition.x;
		float yDistance 	= _swipeStartPosition.y - pLastSwipePosition.y;
		float xDistanceAbs	= Mathf.Abs(xDistance);
		float yDistanceAbs	= Mathf.Abs(yDistance);
		switch(detectSwipeDirection) {
		case SwipeDirections.Left:
			return CheckLeftSwipe(xDistanceAbs, xDistance, swipeDistance);
		case SwipeDirections.Right:
			return CheckRightSwipe(xDistanceAbs, xDistance, swipeDistance);
		case SwipeDirections.Up:
			return CheckUpSwipe(yDistanceAbs, yDistance, swipeDistance);
		case SwipeDirections.Down:
			return CheckDownSwipe(yDistanceAbs, yDistance, swipeDistance);
		case SwipeDirections.Horizontal:
			return CheckLeftSwipe(xDistanceAbs, xDistance, swipeDistance) || CheckRightSwipe(xDistanceAbs, xDistance, swipeDistance);
		case SwipeDirections.Vertical:
			return CheckUpSwipe(yDistanceAbs, yDistance, swipeDistance) || CheckDownSwipe(yDistanceAbs, yDistance, swipeDistance);
		case SwipeDirections.All:
			// For All, only the dominant axis is tested. When both absolute distances are equal,
			// the vertical tests run.
			if(xDistanceAbs > yDistanceAbs ) {
				return CheckLeftSwipe(xDistanceAbs, xDistance, swipeDistance) || CheckRightSwipe(xDistanceAbs, xDistance, swipeDistance);
			} else {
				return CheckUpSwipe(yDistanceAbs, yDistance, swipeDistance) || CheckDownSwipe(yDistanceAbs, yDistance, swipeDistance);
			}
		}
		
		// Reached only for None, which therefore never reports a swipe.
		return false;
	}
	
	private bool CheckLeftSwipe(float xDistanceAbs, float xDistance, float swipeDistance) {
		if(xDistanceAbs > swipeDistance && xDistance > 0 && _lastDetectedSwipe != SwipeDirections.Left) {
			_lastDetectedSwipe = SwipeDirections.Left;
			return true;
		}
		return false;
	}
	
	private bool CheckRightSwipe(float xDistanceAbs, float xDistance, float swipeDistance) {
		if(xDistanceAbs > swipeDistance && xDistance < 0 && _lastDetectedSwipe != SwipeDirections.Right) {
			_lastDetectedSwipe = SwipeDirections.Right;
			return true;
		}
		return false;
	}
	
	private bool CheckUpSwipe(float yDistanceAbs, float yDistance, float swipeDistance) {
		if(yDistanceAbs > swipeDistance && yDistance < 0 && _lastDetectedSwipe != SwipeDirections.Up) {
			_lastDetectedSwipe = SwipeDirections.Up;
			return true;
		}
		return false;
	}

	private bool CheckDownSwipe(float yDistanceAbs, float yDistance, float swipeDistance) {
		if(yDistanceAbs > swipeDistance && yDistance > 0 && _lastDetectedSwipe != SwipeDirections.Down) {
			_lastDetectedSwipe = SwipeDirections.Down;
			return true;
		}
		return false;
	}
}
