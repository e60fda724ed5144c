/*
 * Stores the in-game crate prize list and its activation flag from a server message. SaveData, run
 * by the base constructor, reads the "prizes" array and the optional "active" value. It checks
 * that the prizes parse through CratePrizeReader, then saves the array re-encoded as JSON together
 * with the flag. If the list is missing or fails to parse, nothing is written.
 */
using UnityEngine;
using System.Collections;
using System;

public class IngameCrateGameStateModifierMessage : PBGameStateModifierMessage
{
	const string INGAME_CRATE_NAME = "sc-ingame-crate-info";
	const string PRIZES_ARRAY_KEY = "prizes";
    const string ACTIVE_KEY = "active";
	/// <summary>
	/// Initializes a new instance of the <see cref="IngameCrateGameStateModifierMessage"/> class.
	/// </summary>
	/// <param name="name">Name of the message.</param>
	/// <param name="payloadData">Payload data from message.</param>
	public IngameCrateGameStateModifierMessage (string name, Hashtable payloadData) : base(name, payloadData) {
	}
	
	#region implemented abstract members of PBGameStateModifierMessage
	
	public override void SaveData (Hashtable pData)
	{
		_shouldBeStoredLocally = true;
		ArrayList tierMessages = null;
		// Default used when the payload has no "active" key.
		string active = "true";
		try 
		{
			// A missing key or a value that is not an ArrayList yields null, and nothing is saved.
			tierMessages = pData[PRIZES_ARRAY_KEY] as ArrayList;
            if (pData.ContainsKey(ACTIVE_KEY))
            {
                active = pData[ACTIVE_KEY].ToString();
                // Any text other than exactly "false" is normalised, so "no" or "0" is stored as
                // "true".
                if (active != "false")
                {
                    active = "true";
                }
            }
		}
		catch(Exception e)
		{
            if (LogManager.AllowsLog())
			{ 
				Debug.LogError("Unexepected format in payload for ingame crate message: " + e.ToString());
			}
		}
		if (tierMessages != null)
		{
			// The parsed result is used only as a validity check. The raw array is what gets
			// stored.
			if (CratePrizeReader.ReadFromArrayList(tierMessages, false) != null)
			{
				string tierInfoString = FPLMiniJSON.jsonEncode(tierMessages);
				PlayerPrefs.SetString(DebugPanel.PREF_KEY.INGAME_CRATE_INFO.ToString(), tierInfoString);
                // The flag is written only together with the prize info, so a rejected list leaves
                // both earlier values in place.
                PlayerPrefs.SetString(DebugPanel.PREF_KEY.INGAME_CRATE_SHOULD_ACTIVATE.ToString(), active);
			}
		}
	}
	
	#endregion

	public static bool RespondsToMessage(string name, Hashtable payloadData)
	{
		return (name == INGAME_CRATE_NAME);
	}

}
