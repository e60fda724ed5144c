using System.Collections;

public class LevelParametersGameStateModifierMessage : PBGameStateModifierMessage
{
	const string LEVEL_PARAMETERS_CONFIGURATION = "sc-per-level-configuration";

	/// <summary>
	/// Initializes a new instance of the <see cref="LevelParametersGameStateModifierMessage"/> class.
	/// </summary>
	/// <param name="name">Name of the message.</param>
	/// <param name="payloadData">Payload data from message.</param>
	public LevelParametersGameStateModifierMessage (string name, Hashtable payloadData) : base(name, payloadData) {
	}
	
	#region implemented abstract members of PBGameStateModifierMessage
	
	/// <summary>
	/// Replaces the stored "LEVEL_PARAMETERS" configuration with the whole payload, without
	/// validating it.
	/// </summary>
	public override void SaveData (Hashtable pData)
	{
		// The configuration name must match the one the loader reads back.
		ConfigurationFilesLoadingUtils.UpdateConfiguration("LEVEL_PARAMETERS", pData);
	}
	
	#endregion

	public static bool RespondsToMessage(string name, Hashtable payloadData)
	{
        return name == LEVEL_PARAMETERS_CONFIGURATION;
	}
}
