/*
 * Supplies the message system's base URL, time URL and distributor from the build configuration,
 * under the MessageSystem section. The first access to any of the three properties loads all three
 * together, and later accesses return the cached static fields.
 */
using UnityEngine;

public class MessageSystemURLHelperDefinitions
{
	const string MESSAGE_SYSTEM_ID = "MessageSystem";
	
	const string SERVER_URL_KEY 		   = "ServerURL";
	const string TIME_URL_KEY 			   = "TimeURL";
	const string DISTRIBUTOR_KEY		   = "Distributor";

	static bool _didReadConfiguration = false;
	
	static string _messageSystemBaseURL;
	static string _timeURL;
	static string _distributor;

    public static string BaseURL
    {
		get 
		{
			if( !_didReadConfiguration ) 
			{
				ReadConfiguration();
			}
			return _messageSystemBaseURL;
		}
    }
	
	public static string TimeURLForCurrentDevice 
	{
		get 
		{
			if( !_didReadConfiguration ) 
			{
				ReadConfiguration();
			}
			return _timeURL;
		}
    }
	
	public static string Distributor 
	{
		get 
		{
			if( !_didReadConfiguration ) 
			{
				ReadConfiguration();
			}
			return _distributor;
		}
    }
	
	static void ReadConfiguration()
	{
		_messageSystemBaseURL   =  BuildConfigurationReader.Instance.ReadStringConfiguration( MESSAGE_SYSTEM_ID, SERVER_URL_KEY );
		_timeURL 			    =  BuildConfigurationReader.Instance.ReadStringConfiguration( MESSAGE_SYSTEM_ID, TIME_URL_KEY );
		_distributor		    =  BuildConfigurationReader.Instance.ReadStringConfiguration( MESSAGE_SYSTEM_ID, DISTRIBUTOR_KEY );	
		
		if( LogManager.AllowsLog() )
		{
			Debug.Log("Got message system definitions. Base URL: " + _messageSystemBaseURL + " Time URL = " + _timeURL + " Distributor: " + _distributor);
		}
		
		// The flag is set only after all three reads, so if a read throws, the next property
		// access tries the whole configuration again.
		_didReadConfiguration = true;
	}
}
