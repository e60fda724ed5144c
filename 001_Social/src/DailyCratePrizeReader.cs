using UnityEngine;

/// <summary>
/// Methods to read the information for the daily crate prize from
/// the storage.
/// </summary>
public class DailyCratePrizeReader
{
	private const string PATH_TO_DEFAULT_DAILY_CRATE_INFO_FILE = "default_config/daily_crate_config";
	
	/// <summary>
    /// Read the information of the daily crate the player should be receiving the day
    /// we're checking.
    /// </summary>
    /// <returns>
    /// A <see cref="PrizeGiver"/>, the prize giver with the information of the daily crate. NULL if the
    /// information is not available in the player prefs.
    /// </returns>
    public static PrizeGiver ReadMostRecentDailyCrateInformation() {
        // Prefs are tried first; the bundled default is used when they are missing, invalid or
        // hold no valid prize.
        var prizeGiver = CratePrizeReader.ReadFromPrefs(string.Empty + DebugPanel.PREF_KEY.DAILY_CRATE_INFO, false);
        if (prizeGiver == null) {
            prizeGiver = ReadDefaultDailyCrateInformation();
        }
        return prizeGiver;
    }
    
    /// <summary>
    /// Read the default information for the daily crate prizes and return that.
    /// </summary>
    /// <returns>
    /// A <see cref="PrizeGiver"/>, the prize giver with the information of the daily crate. NULL if the
    /// information is not available in the player prefs.
    /// </returns>
    public static PrizeGiver ReadDefaultDailyCrateInformation()
    {
        var defaultConfigFile = Resources.Load(PATH_TO_DEFAULT_DAILY_CRATE_INFO_FILE) as TextAsset;
        // A missing resource makes defaultConfigFile null and this line throws rather than
        // returning null.
        return CratePrizeReader.Read(defaultConfigFile.text, false);
    }
}
