using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using ValdeFen.Analytics;

/// <summary>
/// This class will be responsible of setting the initial configuration of the app
/// </summary>
public class InitialConfigurationManager
{
	#region Constants
	private const String CONFIGURATION_ID_KEY = "id";
	private const String FEATURES_TO_CONFIGURE_KEY = "features_to_configure";
	#endregion
	
	#region Singleton
	private static InitialConfigurationManager _instance = null;
    public static InitialConfigurationManager Instance
    { 
        get 
        { 
            if (_instance == null) 
            { 
                _instance = new InitialConfigurationManager(); 
            } 
            return _instance; 
        } 
    }
	#endregion
	
	#region Private Properties
	
	private List<InitialConfigurationPack> _validConfigurationPacks = new List<InitialConfigurationPack>();
	
	#endregion
	
	#region Functions
	
	/// <summary>
	/// Used by the server manager,
	/// This is the main function to call when the server manager finishes downloading a configuration
	/// file. The InitialConfigurationManager will parse the possible configurations retrieved and then
	/// choose the one that will be rendered applied to the game.
	/// Assumptions: We assume that the server manager is taking care of retrieving a random configuration
	/// </summary>
	/// <param name='pPossibleConfigurations'>
	/// P possible configurations.
	/// </param>
	public void InitialConfigurationWasDownloaded(ArrayList pPossibleConfigurations)
	{
		// A null list is treated like an empty one and falls through to the default pack below.
		if(pPossibleConfigurations != null)
		{
			// Entries that are not Hashtables are logged and skipped. A missing id throws on
			// ToString and is caught here, so one bad entry does not stop the rest.
			foreach(var treeItem in pPossibleConfigurations)
			{
				Hashtable table = treeItem as Hashtable;
				if(table != null)
				{
					try{
						String configurationKey = table[CONFIGURATION_ID_KEY].ToString();
						// A value that is not an ArrayList becomes null here;
						// InitialConfigurationPack decides whether that counts as set up
						// correctly.
						ArrayList modifiers = table[FEATURES_TO_CONFIGURE_KEY] as ArrayList;
						AddInitialConfigurationPack(new InitialConfigurationPack(configurationKey, modifiers));
					} catch(Exception e) {
						if(LogManager.AllowsLog())
                        {
							Debug.LogWarning("Unable to add configuration pack. Details: " + e.ToString());
						}
					}
				}
				else
				{
					if(LogManager.AllowsLog())
                    {
						Debug.LogWarning("Unexpected format on possible configuration. Ignoring.");
					}
				}
			}
		}
		
		//Add a default would be nice if server configuration failed (or not possible)
		if(_validConfigurationPacks.Count <= 0)
		{
			if(LogManager.AllowsLog())
            {
				Debug.Log("Didn't receive any valid configuration packs...Using default ");
			}
			// Packs accumulate across calls, so the default is added only when no valid pack
			// exists yet.
			AddInitialConfigurationPack(InitialConfigurationPack.DefaultConfigurationPack());
		}
	}
	
	/// <summary>
	/// Adds the initial configuration pack. If the pack is not set up correctly it is ignored
	/// </summary>
	/// <param name='pPack'>
	/// Pack.
	/// </param>
	public void AddInitialConfigurationPack(InitialConfigurationPack pPack)
	{
		if(pPack != null && pPack.WasSetUpCorrectly)
		{
			_validConfigurationPacks.Add(pPack);
		}
		else
        {
			if(LogManager.AllowsLog())
            {
				Debug.LogWarning("Initial configuration manager doesn't accept invalid configuration packs...Ignoring.");
            }
        }
	}
	
	/// <summary>
	/// Choose a random initial configuration and apply changes to features.
	/// Assumptions: We already called <see cref="InitialConfigurationWasDownloaded(ArrayList)"/>
	/// </summary>
	public void ApplyRandomConfigurationPack()
	{
		// Without this guard, Random.Range(0, 0) returns 0 and indexing the empty list would
		// throw.
		if(_validConfigurationPacks.Count <= 0)
		{
			AddInitialConfigurationPack(InitialConfigurationPack.DefaultConfigurationPack());
		}
	
		// The int overload excludes the upper bound, so with 3 packs the index is 0, 1 or 2.
		int randomIndex = UnityEngine.Random.Range(0, _validConfigurationPacks.Count);
		ApplyConfigurationPack(_validConfigurationPacks[randomIndex]);
	}
	
	/// <summary>
	/// Applies the configuration pack.
	/// </summary>
	/// <param name='pPack'>
	/// P pack.
	/// </param>
	private void ApplyConfigurationPack(InitialConfigurationPack pPack)
	{
		// Modifiers run in list order. The pack key is saved only after all of them succeed, so an
		// exception here leaves the previously saved key in place.
		foreach(InitialConfigurationModifier modifier in pPack.Modifiers)
		{
			modifier.ApplyChanges();
		}
		//Set what we picked so that we can send it to tracking and use it in displays
		PlayerPrefs.SetString(string.Empty + DebugPanel.PREF_KEY.CONFIGURATION_PACK_USED, pPack.PackKey);
	}
	
	#endregion
}
