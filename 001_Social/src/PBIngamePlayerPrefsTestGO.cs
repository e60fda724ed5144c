/*
 * Exercises the cache in two passes, logging each comparison as an error on a mismatch or as a
 * plain log on a match, without stopping at failures. The first pass checks defaults, overwrites
 * and type handling on the live cache; the second saves, clears the cache and reloads from
 * PlayerPrefs. Both passes wipe all of the application's PlayerPrefs first.
 */
using UnityEngine;

/// <summary>
/// This script tests the Ingame prefs
/// To use, just drag any text GO with this component and run
/// 
/// When the script runs, it will print on erros or messages (using debug.log) on console
/// </summary>
public class PBIngamePlayerPrefsTestGO : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        Test();
	}

    /// <summary>
    /// Compares with object.Equals on boxed values, so the literal types must match: 100 equals a
    /// returned int 100 but would not equal a float 100f; a null first argument throws.
    /// </summary>
    private static void CheckEquals(object a, object b)
    {
        if (!a.Equals(b))
        {
            Debug.LogError(a.ToString() + " does not equal " + b.ToString());
        }
        else
        {
            Debug.Log(a.ToString() + " equals " + b.ToString());
        }
    }

    /// <summary>
    /// Inverse of CheckEquals: logs an error when the two values are equal.
    /// </summary>
    private static void CheckDistinct(object a, object b)
    {
        if (a.Equals(b))
        {
            Debug.LogError(a.ToString() + " equals " + b.ToString());
        }
        else
        {
            Debug.Log(a.ToString() + " does not equal " + b.ToString());
        }
    }

    public static void Test()
    {
        // Clearing both the cache and PlayerPrefs gives every check a known empty start; this
        // erases every saved preference of the application, not only the cache's entries.
        PBIngamePlayerPrefs.DeleteAll();
        PlayerPrefs.DeleteAll();

        TestFreshCache();
        TestSavedCache();
    }

    private static void TestFreshCache()
    {
        // The key is absent, so the default 100 comes back and 50 differs from it.
        CheckEquals(100, PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 100));
        CheckDistinct(50, PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 100));
        CheckEquals(100, PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 100));
        // Once set, the cached 100 overrides any default, so the later call with default 120 still
        // gets 100.
        PBIngamePlayerPrefs.SetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 100);
        CheckEquals(100, PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME));
        CheckDistinct(50, PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME));
        CheckEquals(100, PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 120));
        CheckDistinct(120, PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 120));
        // Overwriting replaces the entry, so the default 100 below is ignored and 120 is returned.
        PBIngamePlayerPrefs.SetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 120);
        CheckEquals(120, PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 100));

        // Same sequence for strings; the key's name does not restrict the type it may hold.
        CheckEquals("hello", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED, "hello"));
        CheckDistinct("HELLO", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED, "hello"));
        CheckEquals("hello", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED, "hello"));
        PBIngamePlayerPrefs.SetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED, "hello");
        CheckEquals("hello", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED));
        CheckDistinct("HELLO", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED));
        CheckEquals("hello", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED, "hellolol"));
        CheckDistinct("hellolol", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED, "hellolol"));
        // A second string key checks that entries stay independent of each other.
        PBIngamePlayerPrefs.SetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_CUT_WITH_LASER, "hello2");
        CheckEquals("hello2", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_CUT_WITH_LASER));
        CheckDistinct("HELLO", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_CUT_WITH_LASER));
        CheckEquals("hello2", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_CUT_WITH_LASER, "hellolol"));
        CheckDistinct("hellolol", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_CUT_WITH_LASER, "hellolol"));

        CheckEquals("hello", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED));
        // Overwriting a string entry returns the new text on the next read.
        PBIngamePlayerPrefs.SetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED, "helloupdated");
        CheckEquals("helloupdated", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED));
        
        // Float checks use 100f literals so the boxed types match those returned.
        CheckEquals(100f, PBIngamePlayerPrefs.GetFloat(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_BOMB, 100f));
        CheckDistinct(50f, PBIngamePlayerPrefs.GetFloat(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_BOMB, 100f));
        CheckEquals(100f, PBIngamePlayerPrefs.GetFloat(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_BOMB, 100f));
        PBIngamePlayerPrefs.SetFloat(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_BOMB, 100f);
        CheckEquals(100f, PBIngamePlayerPrefs.GetFloat(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_BOMB));
        CheckDistinct(50f, PBIngamePlayerPrefs.GetFloat(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_BOMB));
        CheckEquals(100f, PBIngamePlayerPrefs.GetFloat(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_BOMB, 120f));
        CheckDistinct(120f, PBIngamePlayerPrefs.GetFloat(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_BOMB, 120f));
    }

    /// <summary>
    /// Rebuilds a known cache, round-trips it through PlayerPrefs and checks that each type
    /// survives.
    /// </summary>
    private static void TestSavedCache()
    {
        PlayerPrefs.DeleteAll();
        PBIngamePlayerPrefs.DeleteAll();

        PBIngamePlayerPrefs.SetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 100);
        // The int 100 converts implicitly to float, so the entry gets the float tag.
        PBIngamePlayerPrefs.SetFloat(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_BOMB, 100);
        PBIngamePlayerPrefs.SetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_CUT_WITH_LASER, "hello2");
        // Setting the same key twice leaves one entry.
        PBIngamePlayerPrefs.SetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 100);
        PBIngamePlayerPrefs.SetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED, "hello");

        // Save writes because the setters above marked the cache modified.
        PBIngamePlayerPrefs.Save();
        // Clearing the cache means the checks below can only pass through values reloaded by Read.
        PBIngamePlayerPrefs.DeleteAll();

        PBIngamePlayerPrefs.Read();
        // The defaults differ from the saved values, so a missing reload would show as a mismatch.
        CheckEquals(100, PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 120));
        CheckEquals(100f, PBIngamePlayerPrefs.GetFloat(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_BOMB, 120));
        CheckEquals("hello", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED, "HELLO"));
        CheckEquals("hello2", PBIngamePlayerPrefs.GetString(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_CUT_WITH_LASER, "HELLO"));
    }
}
