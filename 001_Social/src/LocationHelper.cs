using UnityEngine;

public class LocationHelper : MonoBehaviour
{
    private static bool _hasLookedForLocationPrefKey = false;
    private static bool _hasLocationInformation = false;
    private static bool _errorDidHappen = false;

    public static bool HasLocationInformation
    {
        get
        {
            if (!_hasLookedForLocationPrefKey)
            {
                _hasLocationInformation = PlayerPrefs.HasKey("" + DebugPanel.PREF_KEY.DEVICE_COUNTRY_CODE);
                _hasLookedForLocationPrefKey = true;
            }
            return _hasLocationInformation;
        }

        set { _hasLocationInformation = value; }
    }

    public static bool ErrorDidHappen
    {
        get { return _errorDidHappen; }
    }

    public static bool ShouldDownloadLocationInformationForDevice { get { return Application.platform == RuntimePlatform.IPhonePlayer; } }

    public static void StartLocationInformationSearch()
    {
        _errorDidHappen = false;
        LocationBinding.GetLocationInformation();
    }
    
    public static void CancelLocationInformationSearch()
    {
        _errorDidHappen = true;
        LocationBinding.CancelSearchForLocationInformation();
    }

    public void SetCountryCodeForDevice(string pCountryCode)
    {
        if (pCountryCode != null)
        {
            if (LogManager.AllowsLog(LogManager.LogLevel.MEDIUM_DETAIL_LEVEL, LogManager.LogId.I_K) && LogManager.AllowsLog()) Debug.Log("Device got country code: " + pCountryCode);
            PlayerPrefs.SetString("" + DebugPanel.PREF_KEY.DEVICE_COUNTRY_CODE, pCountryCode);
            _hasLocationInformation = true;
        }
#if UNITY_EDITOR
        else
        {
            if (LogManager.AllowsLog()) Debug.Log("Received null country code while updating country code");
        }
#endif
    }

    public void ErrorHappened(string pError)
    {
        if (LogManager.AllowsLog(LogManager.LogLevel.MEDIUM_DETAIL_LEVEL, LogManager.LogId.I_K) && LogManager.AllowsLog()) Debug.Log("Error happened while finding location information: " + pError);
        _errorDidHappen = true;
    }
}
