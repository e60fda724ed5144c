/*
 * Writes the daily crate state that DailyCrateState reads. SetMostRecentServerTime parses a server
 * time, moves it to the start of its UTC day and stores it only if nothing is stored yet or it
 * falls on a later day. Storing it marks a crate as waiting, and the consecutive-day streak is
 * checked before that. DailyCrateWillBeGivenToPlayer clears the waiting flag, records analytics
 * and advances the streak. DailyCrateWasGivenToPlayer then clears the in-memory flag that the
 * previous call set.
 */
using UnityEngine;
using System;

public class DailyCrateStateModifier
{
	private const int MAX_DAYS = 5;

	/// <summary>
	/// This flag lives only in memory and is never saved. It stays true from
	/// DailyCrateWillBeGivenToPlayer until DailyCrateWasGivenToPlayer.
	/// </summary>
	private static bool _dailyCrateWasJustGivenToPlayer = false;
	public static bool DailyCrateWasJustGivenToPlayer
	{
		get
		{
			return _dailyCrateWasJustGivenToPlayer;
		}
	}
	
	public static void SetMostRecentServerTime(string pTime, bool pShouldSaveServerTime )
	{
		DateTime currentTime = DateTime.UtcNow;
		bool hadErrorParsing = false;
		bool shouldSaveTime = false;
		try
		{
			currentTime = DateTime.Parse( pTime );
			currentTime = currentTime.ToUniversalTime();
			// Truncating to the day makes two server times on the same day compare equal, so a
			// second call that day saves nothing and grants no new crate.
			currentTime = DateHelper.SetTimeAtStartOfDay( currentTime );
		}
		catch ( Exception e )
		{
			hadErrorParsing = true;
			if ( LogManager.AllowsLog() )
			{
				Debug.LogError ( "Error parsing server time. Details: " + e.ToString () );
			}
		}
		
		if ( ! hadErrorParsing )
		{
			// If it has never been registered, we should always save the time
			if ( ! DailyCrateState.HasEverRegisteredServerTime )
			{
				shouldSaveTime = true;
			}
			else
			{
				DateTime previousTime = DailyCrateState.MostRecentServerTime;
				// We should only save the time if it is later than the previously stored time!
				if ( currentTime.CompareTo( previousTime ) > 0 )
				{
					// The caller's flag only decides whether a later day is saved. A first
					// registration is saved regardless of it.
					shouldSaveTime = pShouldSaveServerTime;
					// The streak check runs even when the caller chose not to save the time.
					CheckPlayerConsecutiveDayCombo ( currentTime, previousTime );
				}
			}
		}

		if ( shouldSaveTime )
		{
			PlayerPrefs.SetString ( string.Empty + DebugPanel.PREF_KEY.LAST_CONFIRMED_DAILY_CRATE_TIME, currentTime.ToString() );
			SetShouldGiveDailyCrateToPlayer ( true );
		}

	}

	public static void DailyCrateWillBeGivenToPlayer()
	{
		SetShouldGiveDailyCrateToPlayer ( false );

		_dailyCrateWasJustGivenToPlayer = true;

		ArcadeAnalyticsTracking.Singleton.TrackAwardCrate(1, "Daily Crate");
		ArcadeAnalyticsTracking.Singleton.TrackCrateCollected();

		int currentConsecutiveDayCombo = DailyCrateState.ConsecutiveDaysThatThePlayerHasOpenedTheApp;

		if ( PlayerPrefs.HasKey ( string.Empty + DebugPanel.PREF_KEY.CONSECUTIVE_DAYS_THAT_PLAYER_USED_APP ) && currentConsecutiveDayCombo < MAX_DAYS )
		{
			// A streak of 4 becomes 5. A streak of 5, or a key that was deleted by a reset, is
			// written back as 1.
			PlayerPrefs.SetInt ( string.Empty + DebugPanel.PREF_KEY.CONSECUTIVE_DAYS_THAT_PLAYER_USED_APP, currentConsecutiveDayCombo + 1 );	// Player gets an extra day.
		}
		else
		{
			PlayerPrefs.SetInt ( string.Empty + DebugPanel.PREF_KEY.CONSECUTIVE_DAYS_THAT_PLAYER_USED_APP, 1 );						// Player has entered the cycle
		}
	}

	public static void DailyCrateWasGivenToPlayer()
	{
		_dailyCrateWasJustGivenToPlayer = false;
	}

	private static void SetShouldGiveDailyCrateToPlayer ( bool pSet )
	{
		PlayerPrefs.SetInt ( string.Empty + DebugPanel.PREF_KEY.SHOULD_GIVE_DAILY_CRATE_TO_PLAYER, pSet ? 1 : 0 );
	}

	private static void CheckPlayerConsecutiveDayCombo ( DateTime pCurrentServerTime, DateTime pPreviousServerTime )
	{
		// Stored times are start of day, so previous Monday to current Tuesday keeps the streak,
		// while previous Monday to current Wednesday deletes the key. The next award then writes
		// 1.
		if ( pPreviousServerTime.AddDays( 1 ).CompareTo( pCurrentServerTime ) < 0 )
		{
			PlayerPrefs.DeleteKey ( string.Empty + DebugPanel.PREF_KEY.CONSECUTIVE_DAYS_THAT_PLAYER_USED_APP );
		}
	}
}
