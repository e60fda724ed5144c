/// <summary>
/// Shared, lazily created relay for arcade score events: code that changes the score calls the
/// notify methods, which pass the current and total score to every callback registered through
/// AddObserver, in registration order.
/// </summary>
public class ArcadeScoreObservable  
{

    protected ArcadeScoreObservable.ArcadeScoreIncrementedToValue _incrementedCallback;
    protected ArcadeScoreObservable.ArcadeScoreWillBeReset _resetCallback;

    public delegate void ArcadeScoreIncrementedToValue(int pCurrentScore, int pTotalScore);
    public delegate void ArcadeScoreWillBeReset(int pCurrentScore, int pTotalScore);

    protected static ArcadeScoreObservable _instance = null;

    public static ArcadeScoreObservable Instance 
    {
        get 
	    {
            // Created on first access; later accesses return the same object.
            if( _instance == null )
                _instance = new ArcadeScoreObservable();

            return _instance;
        }
    }

	public void AddObserver(ArcadeScoreObservable.ArcadeScoreIncrementedToValue pIncrementCallback, 
        ArcadeScoreObservable.ArcadeScoreWillBeReset pResetCallback)
	{
		// Each callback is checked separately, so a null in one slot still registers the other; a
		// null only logs a warning when LogManager allows it.
		if (pIncrementCallback != null) {
		    _incrementedCallback += pIncrementCallback;
        } else if (LogManager.AllowsLog ()) {
		    UnityEngine.Debug.LogWarning("The ArcadeScoreObservable does not allow null observers...");
		}	

		if (pResetCallback != null) {
			_resetCallback += pResetCallback;
		} else if (LogManager.AllowsLog ()) {
			UnityEngine.Debug.LogWarning("The ArcadeScoreObservable does not allow null observers...");
		}
	}
	
	public void RemoveObserver(ArcadeScoreObservable.ArcadeScoreIncrementedToValue pIncrementCallback, 
        ArcadeScoreObservable.ArcadeScoreWillBeReset pResetCallback)
	{
		// If a callback was added twice, one removal drops only one copy.
		if (_incrementedCallback != null) {
		    _incrementedCallback -= pIncrementCallback;
        }

		if (_resetCallback != null) {
			_resetCallback -= pResetCallback;
		}
	}	
	
	public void NotifyObserversThatScoreIncrementedToValue(int pCurrentScore, int pTotalScore)
	{
		// Removing the last callback sets the delegate back to null, so this check also skips
		// invoking once everyone has unsubscribed.
		if (_incrementedCallback != null) { 
		    _incrementedCallback(pCurrentScore, pTotalScore);
        }
	}
	
	public void NotifyObserversThatScoreWillBeReset(int pCurrentScore, int pTotalScore)
	{
		if (_resetCallback != null) {
		    _resetCallback(pCurrentScore, pTotalScore);
        }
	}
}
