/*
 * Starts and ends a plugin session with the component's enable state and stores plugin results in
 * PlayerPrefs. Awake, which Unity runs before OnEnable, subscribes the callbacks and initializes
 * the in-game message and push managers, so results arriving once the session begins are handled.
 * Secure configs are saved as one JSON string; version results set or delete an update flag and
 * may save the version, message and URL.
 */
using UnityEngine;
using System;

using ValdeFen.GameBoost;


/**
 * Single point to initialize the notification plugins
 */
public class GameBoostInitializer : MonoBehaviour 
{	
	void Awake() 
	{
		SubscribeToMessages();
		InGameMessageManager.Instance.Initialize();
		PushNotifications.Instance.Initialize();
	}	
	
	void OnEnable() 
	{ 
		Debug.Log( "GB: Begin" );
		
		string gameName 		= "YOUR_GAMEBOOST_GAME_ID";
		string keyFilePath 		= "";
		string language 		= "en";
		string userDataPath     = Application.persistentDataPath;
		string country 			= "US";
		// UTC offset in milliseconds, floored: UTC+2 gives 7200000, and zones west of UTC give
		// negative values.
		int timeOffset 			= Mathf.FloorToInt((float) TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).TotalMilliseconds);

		Debug.Log ("DATA PATH: " + userDataPath);

		GameBoostPlugin.Instance.BeginSession(userDataPath, gameName, keyFilePath, 1, 
		                                      language, country, timeOffset);
		
		PushNotifications.Instance.OnSessionStarted();
	}
	
	void OnDisable() 
	{ 
		Debug.Log( "GB: End" );
		GameBoostPlugin.Instance.EndSession();
	}
	
	private void SubscribeToMessages()
	{
		GameBoostPlugin.Instance.CallbackHandler.SecureConfigsFoundEvent += MessagesReady;
		GameBoostPlugin.Instance.CallbackHandler.AppVersionFoundEvent += OnVersionReady; 
	}
	
	private void MessagesReady(bool fromNetwork, System.Collections.Generic.Dictionary<string, string> values)
	{
		string args = FPLMiniJSON.jsonEncode (values);
		
		PlayerPrefs.SetString( ""+DebugPanel.PREF_KEY.DOWNLOADED_MESSAGES, args );
	}
	
	private void OnVersionReady(bool fromNetwork, string installedVersion, string bestVersion, 
		GameBoostCallbackHandler.EGameBoostAppVersionComparison comparison, string updateURL, string message )
	{
		Debug.Log( "Installed version: " + installedVersion );
		Debug.Log( "Best version: " + bestVersion );
		
		switch(comparison)
		{
		case GameBoostCallbackHandler.EGameBoostAppVersionComparison.INSTALLED_VERSION_IS_OLDER:
			// Only an older installed version sets the flag; every other comparison deletes it.
			PlayerPrefs.SetString("GAME_UPDATE_AVAILABLE", "true");
			break;
		default:
		PlayerPrefs.DeleteKey("GAME_UPDATE_AVAILABLE");
			break;
		}
		
		// Version, message and URL are saved only when all three are present; otherwise earlier
		// saved values stay.
		if( message != null && updateURL != null && bestVersion != null )
		{
			PlayerPrefs.SetString( ""+DebugPanel.PREF_KEY.APP_VERSION_SAVE_KEY, bestVersion );
			PlayerPrefs.SetString( ""+DebugPanel.PREF_KEY.APP_VERSION_TEXT_SAVE_KEY, message );
			PlayerPrefs.SetString( ""+DebugPanel.PREF_KEY.APP_VERSION_URL_SAVE_KEY, updateURL );
		}
		
	}
}
