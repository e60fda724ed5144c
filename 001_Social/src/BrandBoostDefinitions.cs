/*
 * Reads the brand boost switch and the game, partner and site names from the "BrandBoost" section
 * of the build configuration. The read happens once, on the first access of any of the four
 * properties. Every getter checks the same flag, so a single ReadConfiguration call fills all
 * values, and later accesses return the cached fields even if the configuration changes.
 */
using GameBoostUnity;
using UnityEngine;

public class BrandBoostDefinitions
{
    private const string BRANDBOOST_ID = "BrandBoost";
    private const string ACTIVE_KEY = "Active";
    private const string GAME_NAME_KEY = "GameName";
    private const string PARTNER_NAME_KEY = "PartnerName";
    private const string SITE_NAME_KEY = "SiteName";

    private static bool _active;
    private static string _gameName;
    private static string _siteName;
    private static string _partnerName;
    private static bool _didReadConfiguration = false;
    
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
    
    public static string GameName
    {
        get
        {
            if(!_didReadConfiguration)
            {
                ReadConfiguration();
            }
            return _gameName;
        }
    }
    
    public static string SiteName
    {
        get
        {
            if(!_didReadConfiguration)
            {
                ReadConfiguration();
            }
            return _siteName;
        }
    }
    
    public static string PartnerName
    {
        get
        {
            if(!_didReadConfiguration)
            {
                ReadConfiguration();
            }
            return _partnerName;
        }
    }

    /// <summary>
    /// Active comes from ReadBoolConfiguration and the three names from ReadStringConfiguration.
    /// The flag is raised only after all four reads and the log line, so if a read throws, the next
    /// property access repeats the whole read.
    /// </summary>
    private static void ReadConfiguration()
    {
        _active = BuildConfigurationReader.Instance.ReadBoolConfiguration(BRANDBOOST_ID, ACTIVE_KEY);
        _gameName = BuildConfigurationReader.Instance.ReadStringConfiguration(BRANDBOOST_ID, GAME_NAME_KEY);
        _partnerName = BuildConfigurationReader.Instance.ReadStringConfiguration(BRANDBOOST_ID, PARTNER_NAME_KEY);
        _siteName = BuildConfigurationReader.Instance.ReadStringConfiguration(BRANDBOOST_ID, SITE_NAME_KEY);

        if( LogManager.AllowsLog() )
            Debug.Log("Brandboost active = " + _active + " Game name = " + _gameName + " Partner name = " + _partnerName + " Site name = " + _siteName);
        
        _didReadConfiguration = true;
    }
}
