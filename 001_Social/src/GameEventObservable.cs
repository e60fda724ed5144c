/*
 * Broadcasts game flow events to subscribers through one shared multicast delegate. Instance
 * builds the object lazily on first access and then calls
 * GameEventObserverInitializer.AwakeObservers, so the observer managers start as soon as anything
 * reaches the hub. Each NotifyObserversThat method only forwards a fixed GAME_EVENTS value to
 * NotifyObserversOfGameEvent, which invokes the registered callbacks in subscription order.
 * PlayerGoHome is separate: a static event raised by NotifyPlayerGoHome rather than through the
 * delegate.
 */
using System;

public class GameEventObservable
{	
	public enum GAME_EVENTS 
	{
		LEVEL_LOAD_FINISHED,
		LEVEL_LOAD_WILL_START,
		GAME_WILL_START,
		RESTART_BUTTON_PRESSED,
		PLAYER_QUIT_GAME,
		PLAYER_GO_HOME,
		GAME_STATS_WILL_BE_SHOWN,
		GAME_DID_END,
		FIRST_PLAYER_SHOOT_WILL_START,
		NEW_PLAYER_SHOOT_WILL_START,
		PLAYER_WILL_LAUNCH,
		POWERUP_WAS_USED,
		PLAYER_SHOOT_JUST_FINISHED,
		PLAYER_CONTROL_PHASE_FINISHED,
		CAMERA_PATH_TO_SLINGSHOT_BEAR_WILL_START,
		CAMERA_PATH_TO_SLINGSHOT_BEAR_DID_END,
		SCORECARD_DID_EXIT,
		RETURN_SCREEN_WILL_START,
		BOOST_SCREEN_APPEARS,
		PLAY_BUTTON_PRESSED,
		MESSAGES_LOADED
	};

	public delegate void GameEventOcurred( GAME_EVENTS pEventId ); 
	protected GameEventOcurred _gameEventOcurredCallback;

	protected static GameEventObservable _instance = null;
	public static GameEventObservable Instance
	{
	    get
	    {
			// _instance is assigned before AwakeObservers runs, so any read of Instance made
			// during that call returns this object instead of creating another.
			if (_instance == null) 
			{
				_instance = new GameEventObservable();
				GameEventObserverInitializer.AwakeObservers();
			}
			
			return _instance;
		}    
	}
	/// <summary>
	/// A null callback is rejected, with a warning only when logging is allowed. Adding the same
	/// callback twice subscribes it twice, and it then fires twice per event.
	/// </summary>
	public void AddObserver( GameEventOcurred pCallback )
	{
		if (pCallback != null)
		{
			_gameEventOcurredCallback += pCallback;
		}
		else if (LogManager.AllowsLog())
		{
			UnityEngine.Debug.LogWarning( "The GameEventObservable does not allow null observers...");
		}
	}
	
	/// <summary>
	/// Removing a callback that was never added leaves the subscriber list unchanged.
	/// </summary>
	public void RemoveObserver( GameEventOcurred pCallback)
	{	
		if (_gameEventOcurredCallback != null)
		{
			_gameEventOcurredCallback -= pCallback;
		}
	}
	
	public void NotifyObserversThatLevelLoadWillStart()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.LEVEL_LOAD_WILL_START );
	}
	public void NotifyObserversThatLevelLoadDidEnd()
	{		
		NotifyObserversOfGameEvent( GAME_EVENTS.LEVEL_LOAD_FINISHED );
	}
	
	public void NotifyObserversThatGameWillStart()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.GAME_WILL_START );
	}
	
	public void NotifyObserversThatBoostScreenAppears()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.BOOST_SCREEN_APPEARS );
	}
	
	public void NotifyObserversThatPlayButtonPressed()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.PLAY_BUTTON_PRESSED );		
	}
	
	public void NotifyObserversThatCameraPathToSlingshotWillStart()
	{		
		NotifyObserversOfGameEvent( GAME_EVENTS.CAMERA_PATH_TO_SLINGSHOT_BEAR_WILL_START );
	}
	
	public void NotifyObserversThatCameraPathToSlingshotDidEnd()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.CAMERA_PATH_TO_SLINGSHOT_BEAR_DID_END );
	}
	
	public void NotifyObserversThatCharacterShootJustFinished()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.PLAYER_SHOOT_JUST_FINISHED );
	}
	
	public void NotifyObserversThatFirstShootWillStart()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.FIRST_PLAYER_SHOOT_WILL_START );		
	}
	
	public void NotifyObserversThatNewPlayerShootWillStart()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.NEW_PLAYER_SHOOT_WILL_START);
	}
	
	public void NotifyObserversThatPlayerWillLaunch()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.PLAYER_WILL_LAUNCH );
	}
	
	public void NotifyObserversThatPowerupWasUsed()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.POWERUP_WAS_USED );
	}
	
	public void NotifyObserversThatReturnScreenWillStart()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.RETURN_SCREEN_WILL_START );
	}
	
	public void NotifyObserversThatPlayerMovementFinished()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.PLAYER_CONTROL_PHASE_FINISHED );
	}
	
	public void NotifyObserversThatGameStatsWillBeShown()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.GAME_STATS_WILL_BE_SHOWN );
	}
	
	public void NotifyObserversThatPlayerRestartedGame()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.RESTART_BUTTON_PRESSED );
	}
	
	public void NotifyObserversThatGameDidEnd()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.GAME_DID_END );
	}
	
	public void NotifyObserversThatPlayerQuitTheGame()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.PLAYER_QUIT_GAME );
	}
	
	public void NotifyObserversThatScoreCardDidExit()
	{
		NotifyObserversOfGameEvent( GAME_EVENTS.SCORECARD_DID_EXIT );
	}
	
	/// <summary>
	/// With no observers nothing happens. An exception thrown by one callback stops the callbacks
	/// after it from running.
	/// </summary>
	public void NotifyObserversOfGameEvent( GAME_EVENTS pEventIdentifier)
	{
		if (_gameEventOcurredCallback != null)
		{
			_gameEventOcurredCallback( pEventIdentifier );
		}
	}
	
	protected void CleanObservers()
	{
	}
	
	/// <summary>
	/// This event is static and needs no instance, so raising it does not touch Instance or wake
	/// the observers.
	/// </summary>
	public static event Action PlayerGoHome;
	public static void NotifyPlayerGoHome()
	{
		if(PlayerGoHome != null)
			PlayerGoHome();
	}
}
