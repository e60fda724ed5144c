/*
 * Exposes a build configuration flag for in-game messaging, reading it from
 * BuildConfigurationReader on first access and caching it in static fields.
 */
using UnityEngine;

public class GameBoostDefinitions 
{
	private const string GAME_BOOST_ID = "GameBoost";
	private const string IN_GAME_MESSAGING_ACTIVE_KEY = "IngameMessagingActive";
	
	private static bool _didReadConfiguration;
	
	private static bool _ingameMessagingActive;
	
	/// <summary>
	/// Returns true if the feature is allowed.
	/// </summary>
	/// <value>
	/// The ingame messaging active.
	/// </value>
	public static bool IngameMessagingActive
	{
		get
		{
			if(!_didReadConfiguration)
			{
				ReadConfiguration();
			}			
			return _ingameMessagingActive;
		}		
	}
	
	private static void ReadConfiguration()
	{		
		_ingameMessagingActive = BuildConfigurationReader.Instance.ReadBoolConfiguration(GAME_BOOST_ID, IN_GAME_MESSAGING_ACTIVE_KEY);
		
		if(LogManager.AllowsLog()) Debug.Log("Got game boost definitions. In game messaging active: " + _ingameMessagingActive);
		// The flag is set only after the read completes, so if the reader throws, the next access
		// tries again.
		_didReadConfiguration = true;
	}
	
}
