/*
 * Reads the analytics distributor string from the build configuration once, on the first read of
 * AnalyticsDistributor, and caches it. The flag is set whatever the result, so a null value is
 * cached and returned from then on.
 */
using UnityEngine;

public class ArcadeAnalyticsTrackingDefinitions : MonoBehaviour
{
	private const string ANALYTICS_FEATURE_ID = "Analytics";
	private const string DISTRIBUTOR_KEY      = "Distributor";

    private static bool _didReadConfiguration = false;

    private static string _analyticsDistributor;

    public static string AnalyticsDistributor
	{
		get 
		{
			if(!_didReadConfiguration)
			{
				ReadConfiguration();
			}
			return _analyticsDistributor;
		}
	}	

    private static void ReadConfiguration()
    {
		_analyticsDistributor = BuildConfigurationReader.Instance.ReadStringConfiguration(ANALYTICS_FEATURE_ID, DISTRIBUTOR_KEY);
		_didReadConfiguration = true;

		if(LogManager.AllowsLog())
		{
		    Debug.Log("Got analytics distributor: " + _analyticsDistributor);
		}
    }
}
