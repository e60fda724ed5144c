/*
 * Saves the extra shot configuration payload as a JSON string in PlayerPrefs. A null payload
 * writes nothing and leaves any earlier stored value in place. RespondsToMessage matches the
 * message by name alone.
 */
using System.Collections;
using UnityEngine;

public class ExtraShotConfigurationGameStateModifierMessage : PBGameStateModifierMessage
{
	private const string EXTRA_SHOT_CONFIGURATION_NAME = "sc-extra-shot-configuration";
	
	public ExtraShotConfigurationGameStateModifierMessage( string name, Hashtable payloadData ) : base( name, payloadData ) {}
	
	public override void SaveData( Hashtable pData )
	{
		if( pData != null )
		{	
			string jsonOfData = FPLMiniJsonExtensions.toJson( pData );
			PlayerPrefs.SetString( string.Empty + DebugPanel.PREF_KEY.EXTRA_SHOT_CONFIGURATION, jsonOfData );
		}
	}
	
	public static bool RespondsToMessage( string name, Hashtable payloadData ) 
	{
		return name == EXTRA_SHOT_CONFIGURATION_NAME;
	}
}
