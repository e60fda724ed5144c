/*
 * Forwards the server's list of possible initial configurations to InitialConfigurationManager.
 * SaveData runs from the base constructor and marks the message for local storage. It forwards the
 * "possible_initial_configurations" array only when the key is present and holds an ArrayList. Any
 * exception, including one raised by the manager, is logged here and not passed on.
 */
using UnityEngine;
using System.Collections;
using System;

public class InitialConfigGameStateModifierMessage : PBGameStateModifierMessage
{
    const string MESSAGE_NAME = "sc-initial-configuration";
    const string POSSIBLE_CONFIGURATIONS_KEY = "possible_initial_configurations";
	/// <summary>
	/// Initializes a new instance of the <see cref="InitialConfigGameStateModifierMessage"/> class.
	/// </summary>
	/// <param name="name">Name of the message.</param>
	/// <param name="payloadData">Payload data from message.</param>
    public InitialConfigGameStateModifierMessage(string name, Hashtable payloadData) : base(name, payloadData)
    {
	}
	
	#region implemented abstract members of PBGameStateModifierMessage
	
	public override void SaveData (Hashtable pData)
	{
		// Set before any parsing, so the message is flagged even when the payload lacks the key.
		_shouldBeStoredLocally = true;
        try
        {
            if (pData.ContainsKey(POSSIBLE_CONFIGURATIONS_KEY))
            {
                ArrayList possibleInitialConfigurations = pData[POSSIBLE_CONFIGURATIONS_KEY] as ArrayList;
                // A wrong-typed value becomes null through the cast and is skipped without an
                // error or log.
                if (possibleInitialConfigurations != null)
                {
                    InitialConfigurationManager.Instance.InitialConfigurationWasDownloaded(possibleInitialConfigurations);
                }
            }
        }
        catch (Exception e)
        {
            if (LogManager.AllowsLog())
            {
                Debug.LogError("Invalid initial config message received. Details: " + e.ToString());
            }
        }
	}
	
	#endregion

	public static bool RespondsToMessage(string name, Hashtable payloadData)
    {
        return name == MESSAGE_NAME;
	}

}
