/*
 * Base for the UI controls: it keeps a per-instance disabled flag and active flag, plus two static
 * flags shared by all instances, one for a global disable and one for whether any component is
 * active. Only one component can be active at a time: Activate succeeds only while none is active,
 * and while one is, every other instance reports IsDisable as true. Unity's Update and FixedUpdate
 * go to the OnComponent methods only when no TabController is set.
 */
using UnityEngine;

public class FPLUIComponent : MonoBehaviour
{

	///////////////////////////
	// nested classes
	///////////////////////////
	
	public delegate void OnComponentDelegate( FPLUIComponent sender );

	public delegate void OnAllComponentsDisabledValueChangedDelegate( bool pNewValue );


	public static OnAllComponentsDisabledValueChangedDelegate OnAllComponentsDisabledValueChanged = null;


	///////////////////////////
	// variables
	///////////////////////////

	public object	customTag;
	
	public bool			ignoreAllComponentsDisable;

	///////////////////////////
	// protected variables
	///////////////////////////

	protected static bool 		_areAllComponentsDisabled;

	protected static bool		_isAComponentActive;

	protected bool				_isDisable;

	protected bool				_isActive;
	
	
	///////////////////////////
	// private properties
	///////////////////////////
	
	private OnComponentDelegate	_onActivated;

	private OnComponentDelegate	_onDeactivated;

	private FPLUITabController	_tabController;
	
	///////////////////////////
	// public properties
	///////////////////////////

	public bool IgnoreAllComponentsDisable { get{ return ignoreAllComponentsDisable; } set{ ignoreAllComponentsDisable = value; } }

	public FPLUITabController TabController { get{ return _tabController; } set{ _tabController = value; } }


	public static bool AreAllComponentsDisabled { get{ return _areAllComponentsDisabled; } set{ _areAllComponentsDisabled = value; } }

	public virtual bool IsDisable 
	{
		get
		{ 
			// Example: if A is active and B is not, B.IsDisable is true (B is not active and the
			// shared flag is set) while A's stays false.
			return this._isDisable || ( AreAllComponentsDisabled == true && ignoreAllComponentsDisable == false ) || ( this._isActive == false && _isAComponentActive == true );
		} 

		set
		{ 
			this._isDisable 	= value; 

			// Disabling the active component frees the shared active slot for the others.
			if( value == true && this._isActive )
			{
				Deactivate(); 
			}
		} 
	}

	public OnComponentDelegate OnActivated { get{ return _onActivated; } set{ _onActivated = value; } }

	public OnComponentDelegate OnDeactivated { get{ return _onDeactivated; } set{ _onDeactivated = value; } }

	///////////////////////////
	// private methods
	///////////////////////////

	private void Update()
	{
		if( this._tabController == null )
		{
			OnComponentUpdate();
		}
	}

	protected virtual void FixedUpdate()
	{
		if( this._tabController == null )
		{
			OnComponentFixedUpdate();
		}
	}
	
	public virtual void OnComponentUpdate()
	{
		CheckForDeactivation();
	}

	public virtual void OnComponentFixedUpdate()
	{
	}

	protected virtual void CheckForDeactivation()
	{
		// A global disable takes effect on the active component at its next update, unless it
		// ignores the global flag.
		if( _isActive == true && _areAllComponentsDisabled == true && ignoreAllComponentsDisable == false )
		{
			Deactivate();
		}
	}
	
	
	protected virtual void Activate()
	{
		if( _isAComponentActive == false )
		{
			this._isActive				= true;
			// The shared flag is cleared only by Deactivate on the instance that set it, because
			// Deactivate checks _isActive.
			_isAComponentActive			= true;

			if( this._onActivated != null ) this._onActivated( this );
		}
	}

	protected virtual void Deactivate()
	{
		if( this._isActive == true )
		{
			this._isActive				= false;
			_isAComponentActive			= false;

			if( this._onDeactivated != null ) this._onDeactivated( this );
		}
	}
	
	/// <summary>
	/// Releases the shared active slot when the object is disabled or destroyed, so that others are
	/// not left blocked.
	/// </summary>
	protected virtual void OnDisable()
	{
		if( this._isActive == true )
		{
			Deactivate();
		}
	}

	protected virtual void OnDestroy()
	{
		if( this._isActive == true )
		{
			Deactivate();
		}
	}

}
