/*
 * Reads extra-shot settings from a JSON object that is stored as one string under
 * EXTRA_SHOT_CONFIGURATION. Each public getter reads and parses that string again through one of
 * three private helpers. A helper returns its default when the pref is missing, when the string is
 * empty or when the key is absent, and the int helper also returns it when the value does not
 * parse. ShouldAskForCondition tests only whether a condition's key exists, apart from its value.
 * Callers can therefore tell a zero threshold from a condition that was never configured.
 */
using System;
using System.Collections;

using UnityEngine;
public class ExtraShotConfigurationReader
{

    private const string ACTIVE_KEY = "active";
    private const string TIMER_KEY = "timer";
    private const string RESTARTS_KEY = "restarts";
    private const string FAILURES_KEY = "failures";
    private const string IMPERFECT_KEY = "less_than_3_stars";
    /// <summary>
    /// GetExtraShotTime always returns this value.
    /// </summary>
    private const int DEFAULT_TIME = 5;

    private const int DEFAULT_RESTARTS = 0;
    private const int DEFAULT_FAILURES = 0;



    public static bool IsExtraShotActive()
    {
        bool active = GetBoolFromPlayerPrefs(ACTIVE_KEY, false);
        return active;
    }

    public static int GetExtraShotTime()
    {
        int time = GetIntFromPlayerPrefs(TIMER_KEY, DEFAULT_TIME) ;
        // The stored timer is read and then overwritten, so it never reaches callers.
        time = DEFAULT_TIME; //DEPRECATED
        return time;
    }

    public static int GetRestartsRequiredForExtraShot()
    {
        // With no configuration, zero restarts are required.
        int restarts = GetIntFromPlayerPrefs(RESTARTS_KEY , DEFAULT_RESTARTS);
        return restarts;
    }

    public static int GetFailuresRequiredForExtraShot()
    {
        int failures = GetIntFromPlayerPrefs(FAILURES_KEY, DEFAULT_FAILURES);
        return failures;
    }

    public static bool ShouldShowExtraShotWithLessThan3Stars()
    {
        bool showIt = GetBoolFromPlayerPrefs(IMPERFECT_KEY, false);
        return showIt;
    }

    /// <summary>
    /// A key that is present counts even when its value is zero. For example, {"restarts": 0}
    /// returns true for Restarts. Any condition not listed below returns false.
    /// </summary>
    public static bool ShouldAskForCondition(ExtraShotCondition condition)
    {
        bool result = false;
        switch (condition)
        {
            case ExtraShotCondition.Restarts:
                result = IsKeyPresentInJson(RESTARTS_KEY);
                break;
            case ExtraShotCondition.Failures:
                result = IsKeyPresentInJson(FAILURES_KEY);
                break;
            case ExtraShotCondition.LessThan3Stars:
                result = IsKeyPresentInJson(IMPERFECT_KEY);
                break;
            default:
                break;
        }

        return result;
    }

    private static int GetIntFromPlayerPrefs(string key, int defaultValue)
    {
        int value = defaultValue;
        if (PlayerPrefs.HasKey (string.Empty + DebugPanel.PREF_KEY.EXTRA_SHOT_CONFIGURATION))
        {
            string jsonString = PlayerPrefs.GetString (string.Empty + DebugPanel.PREF_KEY.EXTRA_SHOT_CONFIGURATION, string.Empty);
            if (!string.IsNullOrEmpty(jsonString))
            {
                // The whole JSON is parsed again on every getter call, and nothing is cached.
                Hashtable configHash = FPLMiniJsonExtensions.hashtableFromJson (jsonString);
                if (configHash.ContainsKey (key))
                {
                    string configString = configHash [key].ToString ();
                    // int.TryParse sets value to 0 when it fails. For example, "abc" or "2.5"
                    // would leave 0, so the default is restored below.
                    bool success = int.TryParse (configString, out value);
                    if (!success)
                    {
                        value = defaultValue;
                    }
                }
            }
		}

		return value;
    }

    private static bool GetBoolFromPlayerPrefs(string key, bool defaultValue)
    {
        bool value = defaultValue;
        if (PlayerPrefs.HasKey(string.Empty + DebugPanel.PREF_KEY.EXTRA_SHOT_CONFIGURATION))
        {
            string jsonString = PlayerPrefs.GetString(string.Empty + DebugPanel.PREF_KEY.EXTRA_SHOT_CONFIGURATION, string.Empty);
            if (!string.IsNullOrEmpty(jsonString))
            {
                Hashtable configHash = FPLMiniJsonExtensions.hashtableFromJson(jsonString);
                if (configHash.ContainsKey(key))
                {
                    string configString = configHash[key].ToString();
                    // Only the text "true", in any letter case, counts as true; any other value,
                    // such as 1, reads as false.
                    value = configString.Equals("true", StringComparison.OrdinalIgnoreCase) ? true : false;
                }
            }
        }

		return value;
    }

    private static bool IsKeyPresentInJson(string key)
    {
        bool value = false;
        if (PlayerPrefs.HasKey(string.Empty + DebugPanel.PREF_KEY.EXTRA_SHOT_CONFIGURATION))
        {
            string jsonString = PlayerPrefs.GetString(string.Empty + DebugPanel.PREF_KEY.EXTRA_SHOT_CONFIGURATION, string.Empty);
            if (!string.IsNullOrEmpty(jsonString))
            {
                Hashtable configHash = FPLMiniJsonExtensions.hashtableFromJson(jsonString);
                // Only the top-level keys of the object are checked.
                value = configHash.ContainsKey(key);
            }
        }

        return value;


    }
}
