/*
 * Keeps a static in-memory cache of string, int and float values keyed by a fixed enum, and
 * touches PlayerPrefs only in Read and Save. Read clears the cache and reloads each enum key that
 * has a stored value, using a companion type tag to pick the getter. Setters mark the cache
 * modified, and Save then writes every cached value with its tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class PBIngamePlayerPrefs
{
    /// <summary>
    /// Each enum key uses two PlayerPrefs entries: its value under this prefix plus "_" and the key
    /// name, and its type tag under the next prefix.
    /// </summary>
    private const string KEY_VALUE_PREFIX = "_pb_i";
    private const string KEY_TYPE_PREFIX = "_pb_it";

    #region Keys for PlayerPrefs

    /// <summary>
    /// Read visits every name listed here; stored entry names are built from these names, so
    /// renaming one leaves its saved data unread.
    /// </summary>
    public enum PBIngameKey
    {
        FLYING_TIME,
        NUMBER_OF_PINS_CUT_WITH_LASER,
        NUMBER_OF_PINS_EXPLODED_WITH_BOMB,
        NUMBER_OF_PINS_ZAPPED_WITH_TESLA,
        NUMBER_OF_PINS_GRABBED_WITH_MAGNET,
        NUMBER_OF_PINS_EXPLODED_WITH_NITRO,
        NUMBER_OF_IGLOOS_DESTROYED
    }

    #endregion

    #region Data Caching

    /// <summary>
    /// Pairs a boxed value with the tag that decides how it is read back and saved.
    /// </summary>
    private class CacheValue
    {
        public string TypeId { get; private set; }
        public object Value { get; private set; }

        public CacheValue(object pValue, string pTypeId)
        {
            TypeId = pTypeId;
            Value = pValue;
        }
    }

    private const string STRING_TYPE = "s";
    private const string INT_TYPE = "i";
    private const string FLOAT_TYPE = "f";

    private static Dictionary<PBIngameKey, CacheValue> _cache = new Dictionary<PBIngameKey, CacheValue>();
    private static bool _modified = false;

    #endregion

    #region Public Methods

    public static bool HasKey(PBIngameKey key)
    {
        return _cache.ContainsKey(key);
    }

    /// <summary>
    /// Clears only the cache without setting the modified flag; PlayerPrefs is left as it is, and
    /// Save writes only entries still cached.
    /// </summary>
    public static void DeleteAll()
    {
        _cache.Clear();
    }

    public static void DeleteKey(PBIngameKey key)
    {
        _cache.Remove(key);
    }

    private static void SetObject(PBIngameKey key, object val, string type)
    {
        _cache[key] = new CacheValue(val, type);
        // Every setter sets this, including those Read calls, so a Save right after Read writes
        // the loaded values back.
        _modified = true;
    }

    public static void SetString(PBIngameKey key, string val)
    {
        SetObject(key, val, STRING_TYPE);
    }

    public static void SetInt(PBIngameKey key, int val)
    {
        SetObject(key, val, INT_TYPE);
    }

    public static void SetFloat(PBIngameKey key, float val)
    {
        SetObject(key, val, FLOAT_TYPE);
    }

    /// <summary>
    /// Bools are stored as the int 1 or 0, and any nonzero int reads back as true.
    /// </summary>
    public static void SetBool(PBIngameKey key, bool val)
    {
        SetInt(key, val ? 1 : 0);
    }

    public static bool GetBool(PBIngameKey key)
    {
        return (GetInt(key) != 0);
    }

    public static bool GetBool(PBIngameKey key, bool defaultValue)
    {
        return (GetInt(key, defaultValue ? 1 : 0) != 0);
    }

    /// <summary>
    /// The key must be cached with the int tag: a missing key throws KeyNotFoundException and any
    /// other boxed type fails the unboxing cast.
    /// </summary>
    public static int GetInt(PBIngameKey key)
    {
        return (int)_cache[key].Value;
    }

    /// <summary>
    /// Returns defaultValue when the key is absent, holds a float, or holds a string that fails to
    /// parse; e.g. a cached string "42" yields 42.
    /// </summary>
    public static int GetInt(PBIngameKey key, int defaultValue)
    {
        int lReturnValue = defaultValue;

        if (_cache.ContainsKey(key))
        {
            CacheValue lCachedValue = _cache[key];


            if (lCachedValue.TypeId == INT_TYPE)
            {
                lReturnValue = (int)lCachedValue.Value;
            }
            else if (lCachedValue.TypeId == STRING_TYPE)
            {
                try
                {
                    lReturnValue = int.Parse((string)lCachedValue.Value);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e);
                }
            }
        }
        return lReturnValue;
    }

    public static float GetFloat(PBIngameKey key)
    {
        return (float)_cache[key].Value;
    }

    public static float GetFloat(PBIngameKey key, float defaultValue)
    {
        float lReturnValue = defaultValue;

        if (_cache.ContainsKey(key))
        {
            CacheValue lCachedValue = _cache[key];


            // Int entries are not converted, so a key set with SetInt reads back as defaultValue
            // here.
            if (lCachedValue.TypeId == FLOAT_TYPE)
            {
                lReturnValue = (float)lCachedValue.Value;
            }
            else if (lCachedValue.TypeId == STRING_TYPE)
            {
                try
                {
                    lReturnValue = float.Parse((string)lCachedValue.Value);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e);
                }
            }
        }

        return lReturnValue;
    }

    /// <summary>
    /// Formats any cached type with ToString, so an int 5 reads as "5"; a missing key throws.
    /// </summary>
    public static string GetString(PBIngameKey key)
    {
        return _cache[key].Value.ToString();
    }

    public static string GetString(PBIngameKey key, string defaultValue)
    {
        string lReturnValue = defaultValue;

        if (_cache.ContainsKey(key))
        {
            lReturnValue = _cache[key].Value.ToString();
        }

        return lReturnValue;
    }

    public static void Read()
    {
        //Clean out the cache
        DeleteAll();

        //Populate the cache from player prefs
        foreach (PBIngameKey lKey in System.Enum.GetValues(typeof(PBIngameKey)))
        {
            // Keys without a stored value stay absent, so getters given a default return it.
            if (PlayerPrefs.HasKey(PlayerPrefsValueKeyForKey(lKey)))
            {
                // A value entry without its type entry reads as an empty tag and is reported as
                // unknown.
                string lTypeId = PlayerPrefs.GetString(PlayerPrefsTypeKeyForKey(lKey));

                if (lTypeId == INT_TYPE)
                {
                    SetInt(lKey, PlayerPrefs.GetInt(PlayerPrefsValueKeyForKey(lKey)));
                }
                else if (lTypeId == FLOAT_TYPE)
                {
                    SetFloat(lKey, PlayerPrefs.GetFloat(PlayerPrefsValueKeyForKey(lKey)));
                }
                else if (lTypeId == STRING_TYPE)
                {
                    SetString(lKey, PlayerPrefs.GetString(PlayerPrefsValueKeyForKey(lKey)));
                }
                else
                {
                    Debug.LogError("Unknown type: " + lTypeId);
                }
            }
        }
    }

    public static void Save()
    {
        // Nothing is written unless a setter has run since the last Save.
        if (!_modified)
        {
            return;
        }
        //Save back cache into player prefs
        foreach (KeyValuePair<PBIngameKey, CacheValue> lKeyCacheValuePair in _cache)
        {
            PBIngameKey lKey = lKeyCacheValuePair.Key;
            CacheValue lValue = lKeyCacheValuePair.Value;

            // The tag is written with the value so Read can choose the matching PlayerPrefs
            // getter.
            if (lValue.TypeId == INT_TYPE)
            {
                PlayerPrefs.SetInt(PlayerPrefsValueKeyForKey(lKey), (int)lValue.Value);
                PlayerPrefs.SetString(PlayerPrefsTypeKeyForKey(lKey), lValue.TypeId);
            }
            else if (lValue.TypeId == FLOAT_TYPE)
            {
                PlayerPrefs.SetFloat(PlayerPrefsValueKeyForKey(lKey), (float)lValue.Value);
                PlayerPrefs.SetString(PlayerPrefsTypeKeyForKey(lKey), lValue.TypeId);
            }
            else if (lValue.TypeId == STRING_TYPE)
            {
                PlayerPrefs.SetString(PlayerPrefsValueKeyForKey(lKey), (string)lValue.Value);
                PlayerPrefs.SetString(PlayerPrefsTypeKeyForKey(lKey), lValue.TypeId);
            }
            else
            {
                Debug.LogError("Unrecognized type: " + lValue.TypeId);
            }
        }
        _modified = false;
    }

    private static string PlayerPrefsValueKeyForKey(PBIngameKey pKey)
    {
        return KEY_VALUE_PREFIX + "_" + pKey;
    }

    private static string PlayerPrefsTypeKeyForKey(PBIngameKey pKey)
    {
        return KEY_TYPE_PREFIX + "_" + pKey;
    }
    #endregion
}
