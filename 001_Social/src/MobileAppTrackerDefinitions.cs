/*
 * Lazily loads the MobileAppTracker settings from the build configuration: the active flag,
 * package name, conversion key and advertiser id. Whichever public property is read first triggers
 * a single ReadConfiguration call that fills all four fields. Every property then returns the
 * cached fields. Nothing reads the configuration again, so changes made after the first access are
 * not seen.
 */
using UnityEngine;

public class MobileAppTrackerDefinitions
{
    private const string MOBILE_APP_TRACKER_ID = "MobileAppTracker";
    private const string ACTIVE_KEY = "Active";
    private const string PACKAGE_NAME_KEY = "PackageName";
    private const string CONVERSION_KEY_KEY = "ConversionKey";
    private const string ADVERTISER_ID_KEY = "AdvertiserId";

    private static bool _didReadConfiguration = false;
    /// <summary>
    /// These hold the type defaults, false and null, until the first property read fills them.
    /// </summary>
    private static bool _active;
    private static string _packageName;
    private static string _conversionKey;
    private static string _advertiserId;

    #region Public Interface

    public static bool Active
    {
        get
        {
            if(!_didReadConfiguration)
            {
                ReadConfiguration();
            }
            return _active;
        }
    }

    public static string PackageName
    {
        get
        {
            if(!_didReadConfiguration)
            {
                ReadConfiguration();
            }
            return _packageName;
        }
    }

    public static string ConversionKey
    {
        get
        {
            if(!_didReadConfiguration)
            {
                ReadConfiguration();
            }
            return _conversionKey;
        }
    }

    public static string AdvertiserId
    {
        get
        {
            if(!_didReadConfiguration)
            {
                ReadConfiguration();
            }
            return _advertiserId;
        }
    }

    #endregion

    #region Auxiliar Methods

    private static void ReadConfiguration()
    {
        
        // All four values come from the same MOBILE_APP_TRACKER_ID section and differ only by key.
        _active = BuildConfigurationReader.Instance.ReadBoolConfiguration(MOBILE_APP_TRACKER_ID, ACTIVE_KEY);
        _packageName = BuildConfigurationReader.Instance.ReadStringConfiguration(MOBILE_APP_TRACKER_ID, PACKAGE_NAME_KEY);
        _conversionKey = BuildConfigurationReader.Instance.ReadStringConfiguration(MOBILE_APP_TRACKER_ID, CONVERSION_KEY_KEY);
        _advertiserId = BuildConfigurationReader.Instance.ReadStringConfiguration(MOBILE_APP_TRACKER_ID, ADVERTISER_ID_KEY);

        if(LogManager.AllowsLog())
        {
            // The conversion key is left out of this log line.
            Debug.Log("MAT active = " + _active + " Package name = " + _packageName + " Advertiser id = " + _advertiserId);
        }

        // The flag is set last, after all four reads and the log. If any read throws, it stays
        // false and the next property read tries the whole configuration again.
        _didReadConfiguration = true;
    }

    #endregion
}
