/*
 * Maps configuration keys to initial configuration modifiers. A lazily built list holds one
 * prototype per supported key. Lookups never hand out a prototype; they ask it for a fresh
 * instance, either one set up from a Hashtable or one holding default values. As a result, the
 * shared list itself is never set up or applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitialConfigurationModifierFactory
{
    /// <summary>
    /// Built on first access through Modifiers, and it holds only the coins modifier.
    /// </summary>
    private static List<InitialConfigurationModifier> _modifiers = null;

    /// <summary>
    /// This returns a list of all the possible modifiers that we support at the moment
    /// </summary>
    private static List<InitialConfigurationModifier> Modifiers
    {
        get
        {
            if (_modifiers == null)
            {
                _modifiers = new List<InitialConfigurationModifier>();
                _modifiers.Add(new CoinsInitialConfigurationModifier());
            }
            return _modifiers;
        }
    }

    /// <summary>
    /// This method returns an InitialConfigurationModifier corresponding to pKey. If there isn't an InitialConfigurationModifier
    /// that corresponds to pKey, it returns null
    /// </summary>
    public static InitialConfigurationModifier InitialConfigurationModifierForKey(string pKey, Hashtable pConfiguration)
    {
        InitialConfigurationModifier result = null;
        foreach (InitialConfigurationModifier modifier in Modifiers)
        {
            // Keys are compared exactly and the first match wins. With no match, the method logs a
            // warning and returns null.
            if (modifier.Key == pKey)
            {
                result = modifier.GetInstance();
                // A failed SetUp still returns the instance, with WasSetUpCorrectly false, so
                // ApplyChanges on it returns false without applying anything.
                result.SetUp(pConfiguration);
                break;
            }
        }
        if (result == null && LogManager.AllowsLog())
        {
            Debug.LogWarning("Couldn't find modifier for key: " + pKey);
        }
        return result;
    }

    public static InitialConfigurationModifier DefaultInitialConfigurationModifierForKey(string pKey)
    {
        InitialConfigurationModifier result = null;
        foreach (InitialConfigurationModifier modifier in Modifiers)
        {
            if (modifier.Key == pKey)
            {
                result = modifier.GetDefaultConfigurationInstance();
                break;
            }
        }
        if (result == null && LogManager.AllowsLog())
        {
            Debug.LogWarning("Couldn't find modifier for key: " + pKey);
        }
        return result;
    }

    public static List<InitialConfigurationModifier> DefaultInitialConfiguration()
    {
        List<InitialConfigurationModifier> result = new List<InitialConfigurationModifier>();
        foreach (InitialConfigurationModifier modifier in Modifiers)
        {
            // Yields one default instance per supported key, in list order.
            result.Add(modifier.GetDefaultConfigurationInstance());
        }
        return result;
    }
}
