/*
 * Applies the server message that sets the extra-shot price in coins. The base constructor hands
 * the payload to SaveData, which parses "coins" and writes it to PlayerPrefs only when it is
 * positive.
 */
using UnityEngine;
using System.Collections;
using System;

public class ExtraShotPriceChangeGameStateModifierMessage : PBGameStateModifierMessage
{
    const string PRICE_CHANGE_NAME = "sc-extra-shot-price-change";
    const string COINS_ATTRIBUTE = "coins";
	/// <summary>
	/// Initializes a new instance of the <see cref="ExtraShotPriceChangeGameStateModifierMessage"/> class.
	/// </summary>
	/// <param name="name">Name of the message.</param>
	/// <param name="payloadData">Payload data from message.</param>
	public ExtraShotPriceChangeGameStateModifierMessage (string name, Hashtable payloadData) : base(name, payloadData) {
	}
	
	#region implemented abstract members of PBGameStateModifierMessage
	
	public override void SaveData (Hashtable pData)
	{
        try
        {
            // ToString before parsing accepts a number or numeric text, for example 25 or "25". A
            // missing key or non-numeric text throws, and the catch below logs it.
            int priceInCoins = int.Parse(pData[COINS_ATTRIBUTE].ToString());
            // A zero or negative price keeps whatever price was stored before.
            if (priceInCoins > 0)
            {
                PlayerPrefs.SetInt(DebugPanel.PREF_KEY.EXTRA_SHOT_PRICE.ToString(), priceInCoins);
            }
            else
            {
                if (LogManager.AllowsLog())
                {
                    Debug.LogError("Received non positive price for extra shot! Ignoring...");
                }
            }
        }
        catch (Exception e)
        {
            if (LogManager.AllowsLog())
            { 
                Debug.LogError("Unexepected format in payload for price update message: " + e.ToString());
            }
        }
	}
	
	#endregion

	public static bool RespondsToMessage(string name, Hashtable payloadData)
	{
        return name == PRICE_CHANGE_NAME;
	}

}
