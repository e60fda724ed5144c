/*
 * Synchronous IPersistenceManager over PlayerPrefs: callbacks run before each getter returns, and
 * keys get a "persistence_" prefix, so "coin-balance" is stored as "persistence_coin-balance".
 */
using UnityEngine;

public class PlayerPrefsPersistenceManager : MonoBehaviour, IPersistenceManager
{
    private const string PREFIX = "persistence_";

    public void GetStringValue(string pItemKey, string pDefaultStr, System.Action<string> pCallback)
    {
        string lValue = PlayerPrefs.GetString(PREFIX + pItemKey, pDefaultStr);
        
        pCallback( lValue );
    }

    public void GetIntValue(string pItemKey, int pDefaultValue, System.Action<int> pCallback)
    {
        int lValue = PlayerPrefs.GetInt(PREFIX + pItemKey, pDefaultValue);

        pCallback( lValue );
    }

    public void SetIntValue(string pItemKey, int pValue)
    {
        PlayerPrefs.SetInt(PREFIX + pItemKey, pValue);
    }

    public void SetStringValue(string pItemKey, string pValue)
    {
        PlayerPrefs.SetString(PREFIX + pItemKey, pValue);
    }

    /// <summary>
    /// The listener is invoked once, immediately, with false and is not kept, so no later update
    /// reaches it.
    /// </summary>
    public void AddInventoryUpdateListener( System.Action<bool> pListener )
    {
        pListener( false );
    }
}
