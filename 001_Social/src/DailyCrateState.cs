/*
 * Reads the daily crate state that is kept in PlayerPrefs: the last confirmed server day, whether
 * a crate is waiting, the streak of consecutive days and the coin prize that streak earns. Every
 * key is the name of a DebugPanel.PREF_KEY member, turned into a string by concatenating it with
 * string.Empty. The values are written by DailyCrateStateModifier. GoToDailyCrateScreen reads them
 * to send the menu to the crate screen, the explain screen or the timer screen.
 */
using UnityEngine;
using System;

public class DailyCrateState
{
	public static DateTime MostRecentServerTime
	{
		get
		{
			if ( !HasEverRegisteredServerTime && LogManager.AllowsLog() )
			{
				Debug.LogError ( "Asking for server time but it has never been registered...Returning current time" );
			}
			// The key holds the start-of-day UTC time that DailyCrateStateModifier saved with
			// DateTime.ToString(), and it is parsed back here.
			return DateHelper.StrToDateTime ( PlayerPrefs.GetString(string.Empty + DebugPanel.PREF_KEY.LAST_CONFIRMED_DAILY_CRATE_TIME), DateTime.UtcNow );
		}
	}

	public static bool HasEverRegisteredServerTime
	{
		get
		{
			return PlayerPrefs.HasKey ( string.Empty + DebugPanel.PREF_KEY.LAST_CONFIRMED_DAILY_CRATE_TIME );
		}
	}

	public static bool ShouldGiveDailyCrateToPlayer 
	{
		get 
		{
			// Both conditions must hold. The int flag must be exactly 1, and a missing flag reads
			// as 0. The activation string must equal "true" exactly, so a missing key passes but
			// "True" does not.
			return PlayerPrefs.GetInt ( string.Empty + DebugPanel.PREF_KEY.SHOULD_GIVE_DAILY_CRATE_TO_PLAYER, 0 ) == 1 && PlayerPrefs.GetString ( string.Empty + DebugPanel.PREF_KEY.DAILY_CRATE_SHOULD_ACTIVATE, "true" ) == "true";
		}
	}

	public static TimeSpan TimeRemainingForDailyCrate 
	{
		get 
		{
			// This becomes negative once NextDownloadTime has passed.
			return MessageSystem.Instance.NextDownloadTime - DateTime.UtcNow;
		}
	}

	public static int CoinPrizeForPlayer
	{
		get
		{
			return CoinPrizeForConsecutiveAmountOfDays ( ConsecutiveDaysThatThePlayerHasOpenedTheApp );
		}
	}

	public static int ConsecutiveDaysThatThePlayerHasOpenedTheApp
	{
		get 
		{
			// The default of 1 also covers a streak reset, because a reset deletes the key.
			return PlayerPrefs.GetInt ( string.Empty + DebugPanel.PREF_KEY.CONSECUTIVE_DAYS_THAT_PLAYER_USED_APP, 1 );
		}
	}

	public static int CoinPrizeForConsecutiveAmountOfDays ( int pDays )
	{
		// The prize is capped at five days: a 3-day streak gives 300 coins, and a 7-day streak
		// gives 500.
		if ( pDays >= 5 )
		{
			pDays = 5;
		}
		// Coin price equals 100*pDays
		return pDays*100;
	}

	public static bool ShouldInterruptGameFlowToGiveDailyCrate ( Screens pTargetScreen )
	{
		return true;
	}

	public static void GoToDailyCrateScreen ( MenuManager pMenuController )
	{
		if ( ShouldGiveDailyCrateToPlayer )
		{
			// The first visit sets the awarded key and shows the explain screen, so every later
			// visit with a crate waiting goes straight to the crate screen.
			if ( PlayerPrefs.HasKey ( string.Empty + DebugPanel.PREF_KEY.DAILY_CRATE_HAS_BEEN_AWARDED ) )
			{
				pMenuController.Goto ( MenuManager.Screens.DAILY_CRATE_SCREEN, null );
			}
			else
			{
				PlayerPrefs.SetInt ( string.Empty + DebugPanel.PREF_KEY.DAILY_CRATE_HAS_BEEN_AWARDED, 1 );
				pMenuController.Goto ( MenuManager.Screens.DAILY_CRATE_EXPLAIN_SCREEN, null );
			}
		} 
		else
		{
			pMenuController.Goto ( MenuManager.Screens.DAILY_CRATE_TIMER_SCREEN, null );
		}
	}
}
