/*
 * Starts the native mobileapptracker plugin for the app's lifetime and reports the install. Awake
 * starts a coroutine that waits two frames and then reads the advertiser id, conversion key and
 * package name from MobileAppTrackerDefinitions. It initializes the plugin first, then sets the
 * package name and delegate, and in Development builds turns on debug mode and duplicate requests.
 * It calls trackInstall one frame later. The two tracker callbacks only log.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;


public class MobileAppTrackerBehavior : MonoBehaviour
{
	// unity calls our native bridging functions
    [DllImport("mobileapptracker", EntryPoint = "initNativeCode")] private static extern void initNativeCode(string advertiserId, string conversionKey);
    [DllImport("mobileapptracker", EntryPoint = "trackInstall")] private static extern int trackInstall();
    [DllImport("mobileapptracker", EntryPoint = "setPackageName")] private static extern void setPackageName(string package_name);
    /// <summary>
    /// trackAction is the only public binding here, so other classes can call it; the rest are
    /// private to the startup sequence below.
    /// </summary>
    [DllImport("mobileapptracker", EntryPoint = "trackAction")] public static extern void trackAction(string eventName, bool isId, double revenue, string currencyCode);
    [DllImport("mobileapptracker", EntryPoint = "setSiteId")] private static extern void setSiteId(string site_id);
    [DllImport("mobileapptracker", EntryPoint = "setDelegate")] private static extern void setDelegate(bool flag);
    [DllImport("mobileapptracker", EntryPoint = "setDebugMode")] private static extern void setDebugMode(bool flag);
    [DllImport("mobileapptracker", EntryPoint = "setAllowDuplicateRequests")] private static extern void setAllowDuplicateRequests(bool flag);
	
	// we keep our component alive all time
	void Awake()
	{
		// Passing the component keeps its whole GameObject across scene loads, so a scene change
		// does not stop the startup coroutine.
		DontDestroyOnLoad(this);

		StartCoroutine(StartTracking());
	}

	private IEnumerator StartTracking()
	{
		// Wait a couple of frames before initializing the tracker.
		yield return null;
		yield return null;

		string advertiserId = MobileAppTrackerDefinitions.AdvertiserId;
		string conversionKey = MobileAppTrackerDefinitions.ConversionKey;
		string packageName = MobileAppTrackerDefinitions.PackageName;

		initNativeCode (advertiserId, conversionKey);
		setPackageName (packageName);
		setDelegate(true);

		// Other build types leave debug mode and duplicate requests unset.
		if (BuildDefinitions.CurrentBuildType == BuildDefinitions.BuildType.Development)
		{
			setDebugMode(true);
			setAllowDuplicateRequests(true);
		}

		// Wait a frame, to be sure that the tracker has been correctly initialized
		yield return null;
		trackInstall ();
	}
	
	public void trackerDidSucceed(string data) 
	{
		Debug.Log ("Tracker did succeed: " + data);
	}

	private void trackerDidFail(string error) {
		Debug.Log ("Tracker did fail: " + error);
	}
}
