/*
 * Stores integer arrays in PlayerPrefs as one string of space-terminated numbers and parses them
 * back; saving replaces the whole string and adding appends one value to it.
 */
using UnityEngine;

public class IntegerArraySaver
{
    public static int[] RetrieveArrayFromPlayerPrefsKey(string pKey)
    {
        int[] lReturnArray = null;
        if (PlayerPrefs.HasKey(pKey))
        {
            try
            {
                string lArrayString = PlayerPrefs.GetString(pKey);
                // Dropping empty entries discards the trailing space; e.g. "3 7 " yields {3, 7},
                // and an empty stored string yields an empty array rather than null.
                string[] lSplitArray = lArrayString.Split(" ".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                lReturnArray = new int[lSplitArray.Length];
                for (int i = 0; i < lReturnArray.Length; i++)
                {
                    lReturnArray[i] = int.Parse(lSplitArray[i]);
                }
            }
            catch (System.Exception e)
            {
                // A single bad token discards the whole array instead of returning the values
                // parsed so far.
                lReturnArray = null;
                if (LogManager.AllowsLog()) Debug.LogError("Error retreiving int array from Player Prefs! " + e.ToString());
            }
        }
        return lReturnArray;
    }

    public static void SaveIntArrayToPlayerPrefsKey(string pKey, int[] pArray)
    {
        if (pArray != null && pKey != null)
        {
            string lArrayString = string.Empty;
            for (int i = 0; i < pArray.Length; i++)
            {
                // Each value is written with a trailing space, so {3, 7} becomes "3 7 "; an empty
                // array stores an empty string.
                lArrayString += pArray[i].ToString() + " ";
            }

            PlayerPrefs.SetString(pKey, lArrayString);
            if (LogManager.AllowsLog())
                Debug.Log("Saved: " + lArrayString + " to key: " + pKey);
        }
        else
        {
            if (LogManager.AllowsLog()) Debug.LogError("Received null parameters in SaveIntArrayToPlayerPrefsKey");
        }
    }

    public static void AddIntToPlayerPrefsKey(string pKey, int pValue)
    {
        if (pKey != null)
        {
            if (PlayerPrefs.HasKey(pKey))
            {
                try
                {
                    string lArrayString = PlayerPrefs.GetString(pKey, string.Empty);
                    // Appending relies on the stored string ending in a space, as these methods
                    // write it; e.g. "3 7 " plus 9 gives "3 7 9 ".
                    lArrayString += pValue + " ";
                    PlayerPrefs.SetString(pKey, lArrayString);
                }
                catch (System.Exception e)
                {
                    if (LogManager.AllowsLog()) Debug.LogWarning("Error trying to add int to player prefs key: " + pKey + " " + e.ToString());
                }
            }
            else
            {
                PlayerPrefs.SetString(pKey, pValue + " ");
            }
        }
    }
}
