/*
 * Stores the daily crate prize list and an activation flag in PlayerPrefs when a message with the
 * daily crate name is saved. SaveData reads both values inside a try block, then writes them only
 * after CratePrizeReader accepts the prize list.
 */
using System.Collections;
using UnityEngine;

public class DailyCrateGameStateModifierMessage : PBGameStateModifierMessage
{
	private const string DAILY_CRATE_NAME = "sc-daily-crate-info";
	private const string PRIZES_ARRAY_KEY = "prizes";
	private const string ACTIVE_KEY = "active";
	
	public DailyCrateGameStateModifierMessage( string name, Hashtable payloadData ) : base( name, payloadData ) {}
	
	public override void SaveData( Hashtable pData )
	{
		_shouldBeStoredLocally = true;
		
		ArrayList daiylCratePrizes = null;
		// Defaults to "true" when the payload has no active key.
		string active			   = "true";
		
		try
		{
			daiylCratePrizes = pData[PRIZES_ARRAY_KEY] as ArrayList;

			if( pData.ContainsKey( ACTIVE_KEY ) ) 
			{
				active = pData[ACTIVE_KEY].ToString();
				// Any text other than exactly "false" is normalised, so "0" or "no" are stored as
				// "true".
				if( active != "false" )
				{
					active = "true";
				}
			}	
		}
		catch (System.Exception exc)
		{
			if( LogManager.AllowsLog() )
			{
				Debug.LogError( "Unexepected format in payload for daily crate message: " + exc.ToString() );
			}
		}
		
		// Nothing is written unless a prize list was read and CratePrizeReader returns non-null
		// for it, so earlier stored crate data is kept otherwise.
		if( daiylCratePrizes != null && CratePrizeReader.ReadFromArrayList( daiylCratePrizes, false ) != null )
		{
			PlayerPrefs.SetString( string.Empty + DebugPanel.PREF_KEY.DAILY_CRATE_INFO , FPLMiniJSON.jsonEncode( daiylCratePrizes ) );
			PlayerPrefs.SetString( string.Empty + DebugPanel.PREF_KEY.DAILY_CRATE_SHOULD_ACTIVATE , active );
		}
	}
	
	public static bool RespondsToMessage( string name, Hashtable payloadData ) 
	{
		return name == DAILY_CRATE_NAME;
	}
}
