/*
 * Saves the purchased crate payout prize list from a server message. SaveData, called by the base
 * constructor, takes the "purchased_crate_prize" array and validates it with CratePrizeReader. On
 * success it stores the array, re-encoded as JSON, under the purchased crate PlayerPrefs key. A
 * missing, wrong-typed or unparseable list leaves the stored value unchanged.
 */
using UnityEngine;
using System.Collections;
using System;

public class PurchasedCrateGameStateModifierMessage : PBGameStateModifierMessage
{
	const string PURCHASED_CRATE_MESSAGE_NAME = "sc-purchased-crate-payout";
	const string PRIZES_ARRAY_KEY = "purchased_crate_prize";

    const string PRIZE_TYPE_KEY = "prize_type";
    const string PRIZE_DETAILS_KEY = "prize_details";
    const string PROBABILITY_KEY = "probability";
	/// <summary>
	/// Initializes a new instance of the <see cref="PurchasedCrateGameStateModifierMessage"/> class.
	/// </summary>
	/// <param name="name">Name of the message.</param>
	/// <param name="payloadData">Payload data from message.</param>
	public PurchasedCrateGameStateModifierMessage (string name, Hashtable payloadData) : base(name, payloadData) {
	}
	
	#region implemented abstract members of PBGameStateModifierMessage
	
	public override void SaveData (Hashtable pData)
	{
		_shouldBeStoredLocally = true;
		ArrayList tierMessages = null;
		try 
		{
			// Hashtable returns null for a missing key, and the cast turns a non-ArrayList into
			// null, so both cases skip the save without logging.
			tierMessages = pData[PRIZES_ARRAY_KEY] as ArrayList;
		}
		catch(Exception e)
		{
			if (LogManager.AllowsLog())
			{ 
				Debug.LogError("Unexepected format in payload for purchased crate message: " + e.ToString());
			}
		}
		if (tierMessages != null)
		{
			// Same validation as the in-game crate message. The parsed result only gates the
			// write.
			if (CratePrizeReader.ReadFromArrayList(tierMessages, false) != null)
			{
				string tierInfoString = FPLMiniJSON.jsonEncode(tierMessages);
				PlayerPrefs.SetString(DebugPanel.PREF_KEY.PURCHASED_CRATE_INFO.ToString(), tierInfoString);
			}
		}
	}
	
	#endregion

	public static bool RespondsToMessage(string name, Hashtable payloadData)
	{
		return (name == PURCHASED_CRATE_MESSAGE_NAME);
	}

}
