/*
 * Loads the purchased crate's prize setup from the copy saved in PlayerPrefs under
 * PURCHASED_CRATE_INFO. When that read returns null, it falls back to the bundled default text
 * asset.
 */
using UnityEngine;

public class PurchasedCratesReader
{
    #region Variables Declaration
    private const string PATH_TO_DEFAULT_PURCHASED_CRATE_INFO_FILE = "default_config/purchased_crate_config";
    #endregion

    #region Public Methods
    public static PrizeGiver ReadMostRecentDailyCrateInformation()
    {
        PrizeGiver tempGiver = CratePrizeReader.ReadFromPrefs(DebugPanel.PREF_KEY.PURCHASED_CRATE_INFO.ToString(), false);

        if (tempGiver == null)
            tempGiver = ReadDefaultDailyCrateInformation();

        return tempGiver;
    }

    public static PrizeGiver ReadDefaultDailyCrateInformation()
    {
        TextAsset tempCrateConfigAsset = Resources.Load(PATH_TO_DEFAULT_PURCHASED_CRATE_INFO_FILE) as TextAsset;
        // Parses the default asset with the same reader and the same false flag as the prefs read.
        return CratePrizeReader.Read(tempCrateConfigAsset.text, false);
    }
    #endregion
}
