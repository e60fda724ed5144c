/*
 * Broadcasts character events as string identifiers to subscribed callbacks, usually through the
 * lazily created shared Instance. Observers register a delegate with AddObserver. Each
 * NotifyObserversThat method passes its event constant to NotifyObserversOfCharacterEvent, which
 * invokes the combined delegate when at least one observer is registered.
 */
using UnityEngine;

public class ArcadeCharacterObservable {
	
	public const string RESTORE_WILL_START_EVENT = "restoreWillStartEvent";
	public const string RESTORE_DID_END_EVENT = "restoreDidEndEvent";
	public const string CHARACTER_WILL_SHOOT_EVENT = "characterWillShootEvent";
	public const string DID_COLLECT_CRATE = "characterCollectedCrate";
	
	#region Delegates
	public delegate void CharacterEventOcurred( string pCharacterActionIdentifier );
	#endregion
	
	#region Protected Delegates
	protected CharacterEventOcurred _characterEventOcurredCallback;
	#endregion
	
	#region Singleton Methods
	/// <summary>
	/// Stays null until Instance is first read.
	/// </summary>
	protected static ArcadeCharacterObservable _instance = null;
	
	public static ArcadeCharacterObservable Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new ArcadeCharacterObservable();
			}
			
			return _instance;
		}
	}
	#endregion

	/// <summary>
	/// Objects built here keep their own observer list, separate from the one on Instance.
	/// </summary>
	public ArcadeCharacterObservable () { }
	
	#region Public Methods
	public void AddObserver( CharacterEventOcurred pCallback )
	{
		if( pCallback != null )
		{
			// Adding the same callback twice makes it run twice per event.
			_characterEventOcurredCallback += pCallback;
		}
		else if( LogManager.AllowsLog() )
		{
			Debug.LogWarning( "The ArcadeCharacterObservable does not allow null observers..." );
		}
	}
	
	public void RemoveObserver( CharacterEventOcurred pCallback )
	{
		if( _characterEventOcurredCallback != null && pCallback != null )
		{
			// This removes one occurrence of the callback, and removing one that was never added
			// leaves the list unchanged.
			_characterEventOcurredCallback -= pCallback;
		}
	}
	
	public void NotifyObserversThatRestoreWillStart()
	{
		NotifyObserversOfCharacterEvent( RESTORE_WILL_START_EVENT );
	}
	
	public void NotifyObserversThatRestoreDidFinish()
	{
		NotifyObserversOfCharacterEvent( RESTORE_DID_END_EVENT );
	}
	
	public void NotifyObserversThatCharacterWillShoot()
	{
		NotifyObserversOfCharacterEvent( CHARACTER_WILL_SHOOT_EVENT );
	}
	
	public void NotifyObserversThatCharacterDidCollectCrate()
	{
		NotifyObserversOfCharacterEvent( DID_COLLECT_CRATE );
	}
	#endregion

	#region Protected Methods
	protected void NotifyObserversOfCharacterEvent( string pEventIdentifier )
	{
		// The delegate becomes null again after its last observer is removed, so this check skips
		// the call.
		if( _characterEventOcurredCallback != null)
		{
			_characterEventOcurredCallback( pEventIdentifier );
		}
	}
	#endregion
}
