/*
 * Gives lazy access to one shared analytics tracker and creates a hidden GameObject carrying this
 * component that survives scene loads, so Unity pause events reach the tracker. ShouldUseDummy
 * returns true, so the tracker built is the do-nothing EmptyArcadeAnalyticsTracking.
 */
using UnityEngine;

public class ArcadeAnalyticsTracking : MonoBehaviour
{
	private static EmptyArcadeAnalyticsTracking _singleton;

    #region Singleton
    public static EmptyArcadeAnalyticsTracking Singleton//fetch tracking service singleton
	{
        get
		{
			// The first access stores the tracker before creating the GameObject, so every later
			// access returns that same instance.
			if(_singleton == null)
			{
                if(ShouldUseDummy())
                {
                    _singleton = new EmptyArcadeAnalyticsTracking();
                }
                else
                {
                    _singleton = new RealArcadeAnalyticsTracking();
                }
				
                GameObject gob = new GameObject("analytics_tracking");
                _analyticsTrackingGO = gob.AddComponent<ArcadeAnalyticsTracking>();
                DontDestroyOnLoad(_analyticsTrackingGO);
			}
			return _singleton;
		}
	}

    private static ArcadeAnalyticsTracking _analyticsTrackingGO;
	private static bool ShouldUseDummy()
	{
		return true;
	}

    private void OnApplicationPause(bool pPause)
    {
        Debug.Log("ON PAUSE: "+pPause);
        // By calling singleton we guarantee it has been initialized.
        ArcadeAnalyticsTracking.Singleton.OnApplicationPause(pPause);
    }

    #endregion
}
