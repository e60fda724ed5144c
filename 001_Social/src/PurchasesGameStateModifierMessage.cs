using UnityEngine;
using System.Collections;

public class PurchasesGameStateModifierMessage : PBGameStateModifierMessage
{
	const string PURCHASES_CONFIGURATION = "sc-purchases-configuration";

	/// <summary>
	/// Initializes a new instance of the <see cref="PurchasesGameStateModifierMessage"/> class.
	/// </summary>
	/// <param name="name">Name of the message.</param>
	/// <param name="payloadData">Payload data from message.</param>
	public PurchasesGameStateModifierMessage (string name, Hashtable payloadData) : base(name, payloadData) {
	}
	
	#region implemented abstract members of PBGameStateModifierMessage
	
	/// <summary>
	/// Overwrites the "CoinsDatav2" configuration with the whole payload, without validating it.
	/// </summary>
	public override void SaveData (Hashtable pData)
	{
		Debug.Log("purchases config updated");
		// The configuration name must match the one the purchase data loader reads.
		ConfigurationFilesLoadingUtils.UpdateConfiguration("CoinsDatav2", pData);
	}
	
	#endregion

	public static bool RespondsToMessage(string name, Hashtable payloadData)
	{
        return name == PURCHASES_CONFIGURATION;
	}
}
