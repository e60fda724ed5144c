/*
 * Saves boost tier definitions from the tier info server message. SaveData, called from the base
 * constructor, reads the "tiers" array and checks that it parses through BoostTierReader. It then
 * stores the array as JSON under the boost tier PlayerPrefs key. A list that fails to parse logs a
 * warning and keeps the previous value.
 */
using UnityEngine;
using System.Collections;
using System;

public class TierInfoGameStateModifierMessage : PBGameStateModifierMessage
{
	const string TIER_INFO_MESSAGE_NAME = "sc-tier-info";
	const string TIERS_ARRAY_KEY = "tiers";
	/// <summary>
	/// Initializes a new instance of the <see cref="TierInfoGameStateModifierMessage"/> class.
	/// </summary>
	/// <param name="name">Name of the message.</param>
	/// <param name="payloadData">Payload data from message.</param>
	public TierInfoGameStateModifierMessage (string name, Hashtable payloadData) : base(name, payloadData) {
	}
	
	#region implemented abstract members of PBGameStateModifierMessage
	
	public override void SaveData (Hashtable pData)
	{
		_shouldBeStoredLocally = true;
		ArrayList tierMessages = null;
		try 
		{
			// A missing key or a non-ArrayList value gives null, and the save is then skipped
			// without any warning.
			tierMessages = pData[TIERS_ARRAY_KEY] as ArrayList;
		}
		catch(Exception e)
		{
            if (LogManager.AllowsLog())
			{ 
				Debug.LogError("Unexepected format in payload for daily crate message: " + e.ToString());
			}
		}
		if (tierMessages != null)
		{
			if (BoostTierReader.ReadFromArrayList(tierMessages) != null)
			{
				// The stored JSON is re-encoded from the received array, not from what
				// BoostTierReader returned.
				string tierInfoString = FPLMiniJSON.jsonEncode(tierMessages);
				PlayerPrefs.SetString(DebugPanel.PREF_KEY.BOOST_TIER_INFO.ToString(), tierInfoString);
			} 
			else
			{
				if (LogManager.AllowsLog())
				{ 
					Debug.LogWarning("Invalid tier info message. Ignoring message...");
				}
			}
		}
	}
	
	#endregion

	public static bool RespondsToMessage(string name, Hashtable payloadData)
	{
		return (name == TIER_INFO_MESSAGE_NAME);
	}

}
