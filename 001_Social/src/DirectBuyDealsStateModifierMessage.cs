using System.Collections;
using UnityEngine;

/// <summary>
/// This class is in charge of receiving a message that modifies the direct buy deals and persisting the new data.
/// </summary>
public class DirectBuyDealsStateModifierMessage : PBGameStateModifierMessage
{
    private const string PURCHASES_CONFIGURATION = "sc-directbuy-configuration";

    public DirectBuyDealsStateModifierMessage(string name, Hashtable payloadData)
        : base( name, payloadData )
	{
	}
	
	/// <summary>
	/// Stores the data that changes the direct buy deals.
	/// </summary>
	/// <param name="pData">Hashtable containing data.</param>	
	public override void SaveData( Hashtable pData )
	{
		// This logs whether or not LogManager allows logging.
		Debug.Log( "direct buy config updated" );
        // The whole "DirectBuy" configuration is handed over to be replaced. Validation is up to
        // UpdateConfiguration.
        ConfigurationFilesLoadingUtils.UpdateConfiguration( "DirectBuy", pData ); 
	}
	
	/// <summary>
	/// Determines whether this message responds to the referenced message with the specified name and payloadData.
	/// </summary>
	/// <returns><c>true</c> if this message responds to the referenced message; otherwise, <c>false</c>.</returns>
	/// <param name="name">Name of the message, this can be used to figure out the type of message.</param>
	/// <param name="payloadData">Payload data.</param>
	public static bool RespondsToMessage( string name, Hashtable payloadData ) 
	{
		return name == PURCHASES_CONFIGURATION;
	}
}
