using UnityEngine;
using System;

public class ShouldDownloadMessagesHelper
{
	/// <summary>
	/// Determines whether the appropriate interval has pass since the last time we checked for the server
	/// to download messages.
	/// </summary>
	/// <returns>
	/// true if the time for checking has passed, otherwise false.
	/// </returns>
	public static bool TimeIntervalForCheckingServerForMessagesExpired ()
	{

		bool hasPassedTimeInterval = false;		
		// No stored time means nothing was fetched yet, so the check succeeds.
		if (!PlayerPrefs.HasKey (string.Empty + DebugPanel.PREF_KEY.LAST_TIME_MESSAGES_WERE_RETRIEVED_FROM_SERVER)) {			
			hasPassedTimeInterval = true;
		} else {			
			string lastTimeDownloaded = PlayerPrefs.GetString (string.Empty + DebugPanel.PREF_KEY.LAST_TIME_MESSAGES_WERE_RETRIEVED_FROM_SERVER);			
			DateTime result;
			// Parsed with the current culture and compared to local time; a clock moved back gives
			// a negative gap, which waits.
			bool parsed = DateTime.TryParse(lastTimeDownloaded, out result);			
			if (parsed) {
				DateTime currentTime = DateTime.Now;
				TimeSpan difference = currentTime.Subtract (result);
				if (Debug.isDebugBuild) {
					if(LogManager.AllowsLog()) Debug.Log ("Difference: " + difference.TotalSeconds);
				}
				float differenceInSeconds = (float)difference.TotalSeconds;
				
				if (differenceInSeconds >= Definitions.TIME_INTERVAL_FOR_CHECKING_MESSAGES) {  // if between today and the last date, lastTime is greatert than 24 hours then proceed to execute the code to look for messages
					hasPassedTimeInterval = true;
					if (Debug.isDebugBuild) {
						if(LogManager.AllowsLog()) Debug.Log ("Enough time has passed since we checked the server. Messages will be retrieved.");
					}
				} else {
					hasPassedTimeInterval = false;
					if (Debug.isDebugBuild) {
						if(LogManager.AllowsLog()) Debug.Log ("Enough time hasnt passed since the messages were retrieved from the server. Messages won't be retrieved yet.");
					}
				}			
			} else {
				if (Debug.isDebugBuild) {
					if(LogManager.AllowsLog()) Debug.Log ("The stored date is invalid, assuming the time has expired to overwrite the date");
				}				
				// An unreadable date counts as expired so the next save overwrites it.
				hasPassedTimeInterval = true;
			}			
		}
		
		return hasPassedTimeInterval;
	}

}
