using UnityEngine;
using System.Collections;

public class SuggestionsPerLevelGameStateModifierMessage : PBGameStateModifierMessage
{
	const string LEVEL_SUGGESTIONS_CONFIGURATION = "sc-per-level-suggestions";

	/// <summary>
	/// Initializes a new instance of the <see cref="SuggestionsPerLevelGameStateModifierMessage"/> class.
	/// </summary>
	/// <param name="name">Name of the message.</param>
	/// <param name="payloadData">Payload data from message.</param>
	public SuggestionsPerLevelGameStateModifierMessage (string name, Hashtable payloadData) : base(name, payloadData) {
	}
	
	#region implemented abstract members of PBGameStateModifierMessage
	
	public override void SaveData (Hashtable pData)
	{
		// The whole payload is stored as JSON under the "LEVEL_SUGGESTIONS" key, without
		// validation.
		PlayerPrefs.SetString("LEVEL_SUGGESTIONS", FPLMiniJsonExtensions.toJson(pData));
	}
	
	#endregion

	public static bool RespondsToMessage(string name, Hashtable payloadData)
	{
        return name == LEVEL_SUGGESTIONS_CONFIGURATION;
	}

}
