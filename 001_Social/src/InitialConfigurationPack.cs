using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// A pack is usable only when every entry built a valid modifier and at least one was added;
/// otherwise WasSetUpCorrectly is false and modifiers added before the failure stay in the list.
/// </summary>
public class InitialConfigurationPack
{
    private const string CONFIGURABLE_FEATURE_ID_KEY = "configurable_feature_id";
    private const string DETAILS_KEY = "details";

    private bool _wasSetUpCorrectly;
    private string _packKey;
    private List<InitialConfigurationModifier> _modifiers = new List<InitialConfigurationModifier>();

    /*
        pKey: is the key of the reward pack. Can be anything.
        pConfigurationModifiers: An array list of keys and values that represent an initial configuration.
                                 Format: each element is an Hashtable:
                                    -"configurable_feature_id": This value represents the key of two things:
                                                                    1 - The key that this initial configuration will have in the managed properties (This value has to be unique)
                                                                    2 - The key that represents the type of the initial configuration (see InitialConfigurationModifierFactory to view the initial configurations definitions)
                                    -"details": is an Hashtable value containing the details for this initial configuration.
    */
    public InitialConfigurationPack(string pKey, ArrayList pConfigurationModifiers)
    {
        // An empty key or a null list skips parsing, and the Modifiers.Count check below then
        // marks the pack as not set up.
        if(pKey != null && pKey != string.Empty && pConfigurationModifiers != null)
        {
            _packKey = pKey;
            _wasSetUpCorrectly = true;
            foreach(object configurationModifier in pConfigurationModifiers)
            {
                Hashtable configurationModifierHashtable = configurationModifier as Hashtable;
                    // Each entry must be a Hashtable holding both keys; the first bad entry stops
                    // the loop and leaves the pack flagged as failed.
                    if(configurationModifierHashtable == null || !configurationModifierHashtable.ContainsKey(CONFIGURABLE_FEATURE_ID_KEY) || !configurationModifierHashtable.ContainsKey(DETAILS_KEY))
                    {
                        _wasSetUpCorrectly = false;
                        break;
                    }

                InitialConfigurationModifier modifier = null;
                // A null feature id or a factory error throws here; it is caught so one bad entry
                // fails the pack instead of aborting the caller.
                try
                {
                    string configurableFeatureId = configurationModifierHashtable[CONFIGURABLE_FEATURE_ID_KEY].ToString();
                    // Details that are not a Hashtable become null and go to the factory as null.
                    Hashtable details = configurationModifierHashtable[DETAILS_KEY] as Hashtable;
                    modifier = InitialConfigurationModifierFactory.InitialConfigurationModifierForKey(configurableFeatureId, details);
                }
                catch( Exception e )
                {
                    if(LogManager.AllowsLog())
                    {
                        Debug.LogWarning("Incorrect format on configurable feature. Details: " + e.ToString());
                    }
                    _wasSetUpCorrectly = false;
                    break;
                }

                // A null modifier, or one that reports failed setup, counts as a failure just like
                // a missing key.
                if(!AddModifier(modifier))
                {
                    _wasSetUpCorrectly = false;
                    break;
                }
            }
        }

        // If the pack has no modifiers, then don't use it. The client's want a pack to have at lease one modifier.
        if(Modifiers.Count <= 0)
        {
            _wasSetUpCorrectly = false;
        }
    }

    /// <summary>
    /// Used only for the default pack. An empty key is allowed here and there is no minimum
    /// modifier count, unlike the public constructor.
    /// </summary>
    private InitialConfigurationPack(string pKey, List<InitialConfigurationModifier> pModifiers)
    {
        if(pKey != null && pModifiers !=  null)
        {
            _packKey = pKey;
            _wasSetUpCorrectly = true;
            foreach(InitialConfigurationModifier modifier in pModifiers)
            {
                if(!AddModifier(modifier))
                {
                    _wasSetUpCorrectly = false;
                    break;
                }
            }
        }   
    }

    public List<InitialConfigurationModifier> Modifiers
    {
        get
        {
            return _modifiers;
        }
    }

    public string PackKey
    {
        get
        {
            return _packKey;
        }
    }

    public bool WasSetUpCorrectly
    {
        get
        {
            return _wasSetUpCorrectly;
        }
    }

    public static InitialConfigurationPack DefaultConfigurationPack()
    {
        InitialConfigurationPack defaultConfigurationPack = new InitialConfigurationPack("default_pack", InitialConfigurationModifierFactory.DefaultInitialConfiguration()); 
        return defaultConfigurationPack;
    }

    // Adds the given modifier and returns if it was successful
    private bool AddModifier( InitialConfigurationModifier pModifier )
    {
        // Only modifiers that report WasSetUpCorrectly are kept, so Modifiers never holds a null
        // or half-built entry.
        bool success = pModifier != null && pModifier.WasSetUpCorrectly;
        if(success) Modifiers.Add(pModifier);
        return success;
    }
}
