/*
 * Recognises the DLC configuration message by its name and, when the message is saved, turns the
 * payload Hashtable into JSON and hands that string to DownloadablePackagesManager. SaveData must
 * serialise first, because ChangeGameState reads the _payloadData field that step sets.
 */
using System.Collections;
using UnityEngine;

//This class defines a message that modifies the dlc that is on the device.
public class DLCGameStateModifierMessage : PBGameStateModifierMessage
{
	private const string DLC_GAME_STATE_MESSAGE_NAME = "sc-bundle-configuration";
	private string _payloadData;
	
	public DLCGameStateModifierMessage( string name, Hashtable payloadData ) : base( name, payloadData ) {}
	
	public override void SaveData( Hashtable pData )
	{
		_shouldBeStoredLocally = true;
		try 
		{
			_payloadData = FPLMiniJsonExtensions.toJson( pData );
			ChangeGameState();
		}
		catch (System.Exception exc)
		{
			if( LogManager.AllowsLog() )
			{
				Debug.LogError( "Unexepected format in payload for dlc message: " + exc.ToString() );
			}		
		}	
	}
	
	private void ChangeGameState() 
	{
	    // If toJson throws, SaveData's catch runs and this method is never reached; the null
	    // branch covers a serialiser that returns null instead.
	    if( _payloadData != null )
	    {	
			DownloadablePackagesManager.Instance.SetPackageData( _payloadData );
	    }
	    else if( LogManager.AllowsLog() )
	    {
            Debug.LogError( "Couldn't change game state. Received invalid payload data" );		
	    }
	}
	
	public static bool RespondsToMessage( string name, Hashtable payloadData ) 
	{
		return name == DLC_GAME_STATE_MESSAGE_NAME;
	}
}
