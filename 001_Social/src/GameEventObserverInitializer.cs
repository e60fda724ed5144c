/// <summary>
/// This class starts up the game event observing managers in the correct order.
/// </summary>
public class GameEventObserverInitializer 
{
	/// <summary>
	/// Run once, the first time GameEventObservable.Instance is read; the order of the Initialize
	/// calls sets the order their observers are called.
	/// </summary>
	public static void AwakeObservers()
	{		
		ArcadePinManager.Initialize();
		ArcadeScoreManager.Initialize();	
		
		ExtraShotGameStateChecker.Initialize();
	}
	
}
