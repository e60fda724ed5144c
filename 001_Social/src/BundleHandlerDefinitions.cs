/*
 * Supplies the remote bundle base URL, read from the build configuration on first access and kept
 * in static fields for later calls.
 */
using UnityEngine;

public class BundleHandlerDefinitions : MonoBehaviour
{
	private const string BASE_ASSETS_FEATURE_ID = "BaseAssets";
	private const string BASE_URL_KEY = "BaseURL";

	private static bool _didReadConfiguration = false;
	private static string _baseURL;

	public static string BaseURL
	{
		get
		{
			if(!_didReadConfiguration)
			{
				ReadConfiguration();
			}
			return _baseURL;
		}
	}

	private static void ReadConfiguration()
	{
		_baseURL  = BuildConfigurationReader.Instance.ReadStringConfiguration(BASE_ASSETS_FEATURE_ID, BASE_URL_KEY);
		if(LogManager.AllowsLog())
		{
			Debug.Log("Got base assets definitions. Base URL: " + _baseURL);
		}

		// Set after the read, so a null URL from the configuration is also kept and is not read
		// again.
		_didReadConfiguration = true;
	}
}
