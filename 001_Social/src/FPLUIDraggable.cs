/*
 * Lets the user drag this object with mouse button 0. A press on the sprite (or anywhere if
 * checkForTouch is off) starts the drag: it records the starting positions, claims the shared
 * active slot and raises OnDragStarted. Each update during the drag moves the object and raises
 * OnDragUpdated, and the release ends the drag, frees the slot and raises OnDragComplete. Start
 * records a home position that ResetPosition returns to.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUIDraggable : FPLUIComponent
{

	///////////////////////////
	// nested classes
	///////////////////////////
	
	public delegate void OnDragDelegate( FPLUIDraggable sender );
	
	public enum DragTypes
	{
		DragFromCenter,
		DragFromInitialMousePosition
	}


	///////////////////////////
	// public variables
	///////////////////////////
	
	public bool						checkForTouch		= true;
	
	/// <summary>
	/// DragFromCenter snaps the object's position to the pointer; DragFromInitialMousePosition
	/// keeps the offset the pointer had at grab time.
	/// </summary>
	public DragTypes	 			dragType;
	

	///////////////////////////
	// private variables
	///////////////////////////
	
	private bool 					_isMouseDragging;

	private Vector3					_initialPosition;
	private Vector3					_initialDraggingPosition;
	private Vector3					_initialDraggingMousePosition;
	

	///////////////////////////
	// protected properties
	///////////////////////////
	
	[SerializeField]
	protected BELVONIASprite				_sprite;


	///////////////////////////
	// private properties
	///////////////////////////

	private OnDragDelegate			_onDragComplete;
	private OnDragDelegate			_onDragStarted;
	private OnDragDelegate			_onDragUpdated;

	
	///////////////////////////
	// public methods
	///////////////////////////
	
	public BELVONIASprite		Sprite { get{ return this._sprite; } set{ _sprite = value; } }
	

	public Vector3	InitialPosition { get{ return _initialPosition; } set{ _initialPosition = value; } }
	
	public Vector3	InitialDraggingPosition { get{ return _initialDraggingPosition; } set{ _initialDraggingPosition = value; } }

	

	public OnDragDelegate OnDragComplete { get{ return _onDragComplete; } set{ _onDragComplete = value; } }
	public OnDragDelegate OnDragUpdated { get{ return _onDragUpdated; } set{ _onDragUpdated = value; } }
	public OnDragDelegate OnDragStarted { get{ return _onDragStarted; } set{ _onDragStarted = value; } }
	

	
	///////////////////////////
	// private methods
	///////////////////////////

	protected virtual void Awake()
	{
		if( this._sprite == null )
		{
			this._sprite	= this.GetComponent<BELVONIASprite>();
		}
	}

	protected virtual void Start()
	{
		// The home position is taken once in Start and can be overwritten through InitialPosition.
		_initialPosition	= this.transform.position;
	}

	public override void OnComponentUpdate()
	{	
		base.OnComponentUpdate();
		
		// Disabled also covers the case where another component holds the active slot, so no drag
		// can start then.
		if( IsDisable == false )
		{
			UpdateDragging();
		}
	}

	protected virtual void UpdateDragging()
	{
		if( this._isMouseDragging == false && Input.GetMouseButtonDown( 0 ) == true )
		{
			// With checkForTouch off, any press starts a drag, even outside the sprite.
			if( this.checkForTouch == false || this._sprite.HitTest( Input.mousePosition ) == true )
			{
				StartDragging();
			}
		}

		// A press and a release seen in the same update start and end the drag there, without
		// moving the object.
		if( this._isMouseDragging && Input.GetMouseButtonUp( 0 ) == true )
		{
			EndDragging();
		}

		
		// This runs after the release check, so the release frame does not move the object.
		if( this._isMouseDragging == true )
		{
			switch( dragType )
			{
				case DragTypes.DragFromCenter :
				{
					Vector2	mousePosition	= FPLUIUtils.GetWorldMousePosition();
					this.transform.position	= new Vector3( mousePosition.x, mousePosition.y, this.transform.position.z );

					break;
				}

				case DragTypes.DragFromInitialMousePosition :
				{
					Vector2 mousePosition				= FPLUIUtils.GetWorldMousePosition();
					// Example: object at (2,1), pointer at grab (3,1), pointer now (5,4): the
					// offset is (2,3), so the object moves to (4,4). Both z values come from the
					// transform, so z stays unchanged while the transform's z is unchanged.
					Vector3	mousePositionWithOffset		= new Vector3( mousePosition.x, mousePosition.y, this.transform.position.z ) - this._initialDraggingMousePosition;

					this.transform.position				= this._initialDraggingPosition + mousePositionWithOffset;
					break;
				}
			}

			if( this._onDragUpdated != null ) this._onDragUpdated( this );
		}
	}

	protected virtual void StartDragging()
	{
		this._isMouseDragging				= true;
		// Captured at grab time as the base for the offset drag mode.
		this._initialDraggingPosition		= this.transform.position;

		Vector2 mousePosition				= FPLUIUtils.GetWorldMousePosition();
		this._initialDraggingMousePosition	= new Vector3( mousePosition.x, mousePosition.y, this.transform.position.z );

		Activate();

		if( this._onDragStarted != null ) this._onDragStarted( this );
	}

	protected virtual void EndDragging()
	{
		this._isMouseDragging				= false;

		// Frees the shared active slot so other components can be used again.
		Deactivate();

		if( this._onDragComplete != null ) this._onDragComplete( this );
	}

	public virtual void ResetPosition()
	{
		// Returns to the position from Start (or the last InitialPosition set), not to where the
		// last drag began.
		this.transform.position	= this._initialPosition;
	}

}
