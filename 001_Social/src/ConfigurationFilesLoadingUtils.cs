using System.Collections;
using System.Text;
using System;

using UnityEngine;

/// <summary>
/// Keeps JSON configurations in PlayerPrefs. A stored one is replaced or merged only when the
/// incoming "VERSION" is higher.
/// </summary>
public class ConfigurationFilesLoadingUtils {

    public static void LoadFromConfigurationFile (string fileName, string playerPrefName) {
        TextAsset fileAsset = Resources.Load (fileName) as TextAsset;
        string newConfiguration = fileAsset.text;

        if (!PlayerPrefs.HasKey (playerPrefName)) { // SetFromConfigurationFile it if do not exists
            PlayerPrefs.SetString (playerPrefName, newConfiguration);
        }
        else { // Check for configuration version to change it
            string currentConfiguration = PlayerPrefs.GetString (playerPrefName);
            // Equal versions keep the stored copy, which may already hold server changes.
            if (GetVersion (newConfiguration) > GetVersion (currentConfiguration)) { // Ne configuration is newer, replace it
                PlayerPrefs.SetString (playerPrefName, newConfiguration);
            }
        }
    }

    /// <summary>
    /// Returns null when nothing is stored under the key.
    /// </summary>
    public static Hashtable GetConfigurationAsHash (string playerPrefsName) {
        if (PlayerPrefs.HasKey (playerPrefsName)) {
            string configStr = PlayerPrefs.GetString (playerPrefsName);
            return FPLMiniJsonExtensions.hashtableFromJson (configStr);
        }
        return null;
    }

    public static void UpdateConfiguration (string playerPrefName, Hashtable pData) {
        if (pData != null) { // We should honestly always get a not null dictionary
            Hashtable configToSet = pData; // Set pData in any case
            bool shouldSet = true;
            if (PlayerPrefs.HasKey (playerPrefName)) { // Do not override server configure if it is more current, just override keys that are the same
                string currentConfiguration = PlayerPrefs.GetString (playerPrefName);
                var currentConfig = currentConfiguration.hashtableFromJson();

                //Included version in dictionary - we make sure some fields are always overwritten, if version is newer, any field which is not in the new config file will be preserved
                if (!pData.ContainsKey("VERSION") || GetVersion(pData) > GetVersion(currentConfig))
                {
                    configToSet = currentConfig.Merge (pData);
                }
                else
                {
                    shouldSet = false;
                }
            }
            if (shouldSet)
            {
                string newJsonString = configToSet.toJson ();
                PlayerPrefs.SetString (playerPrefName, newJsonString);
                Debug.Log(playerPrefName + " READ FROM CHANNEL SERVER!: " + newJsonString);
            }
        }
    }

    /// <summary>
    /// A missing VERSION counts as 0. Fractions are cut off, so 2.9 compares as 2.
    /// </summary>
    private static int GetVersion (Hashtable json) {
        if (!json.ContainsKey ("VERSION")) { // Version number does not exist - return 0
            return 0;
        }
        return (int)json.GetDouble ("VERSION");
    }

    private static int GetVersion (string jsonStr) {
        var json = FPLMiniJsonExtensions.hashtableFromJson (jsonStr);

        if (!json.ContainsKey ("VERSION")) { // Version number does not exist - return 0
            return 0;
        }
        return (int)json.GetDouble ("VERSION");
    }

}
