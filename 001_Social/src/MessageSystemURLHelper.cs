/*
 * Builds the message request URL by appending a query string of device details to the configured
 * base URL. URLForCurrentDevice rebuilds the string on every read, so language, country code and
 * screen size reflect their values at call time.
 */
using UnityEngine;

public class MessageSystemURLHelper
{
    private static string CurrentDevicesParameters
    {
        get
        {
			string parameters = "?language=";
			
			parameters += LanguageHelper.GetISOEquivalentOfCurrentLanguage();
			parameters += "&platform=android";
			parameters += "&Distributor=" + MessageSystemURLHelperDefinitions.Distributor;
			// Only the OS description is URL-escaped; the other values are appended as they are.
			parameters += "&osVersion=" + WWW.EscapeURL(SystemInfo.operatingSystem);
			// "Unknown" is sent when no country code has been stored.
			parameters += "&countryCode=" + PlayerPrefs.GetString (string.Empty + DebugPanel.PREF_KEY.DEVICE_COUNTRY_CODE, "Unknown");
            parameters += "&screenHeight=" + Screen.height +"&screenWidth=" + Screen.width;

            return parameters;
        }
    }

    public static string URLForCurrentDevice
    {
        get
        {
			string url = MessageSystemURLHelperDefinitions.BaseURL + CurrentDevicesParameters;
			// Both log checks must pass for the URL to be printed.
			if( LogManager.AllowsLog( LogManager.LogLevel.HIGH_DETAIL_LEVEL, LogManager.LogId.I_K ) )
			{
            	if( LogManager.AllowsLog() )
				{
					Debug.Log( "URL for message system:  " + url);
				}
			}
            return url; 
        }
    }
	
	public static string TimeURLForCurrentDevice 
	{
		get 
		{
			return MessageSystemURLHelperDefinitions.TimeURLForCurrentDevice;
		}
	}
}
