/*
 * Grants the starting coins at most once per player-preferences store. A flag preference is set to
 * 1 after the award, and the INITIAL_COINS preference gives the amount, defaulting to 2500 when
 * unset.
 */
using UnityEngine;


public class InitialCoinsHelper
{
	public static bool HasGivenInitialCoinsToPlayer()
	{
		return PlayerPrefs.GetInt("" + DebugPanel.PREF_KEY.ALREADY_GAVE_INITIAL_COINS_TO_PLAYER, 0) == 1;
	}
	
	public static void GiveInitialCoinsToPlayer()
	{
		if (!HasGivenInitialCoinsToPlayer())
		{
     		int amountToGive = InitialAmountOfCoinsThatShouldBeGivenToPlayer();
        	InventoryManager.Singleton.AddCoins(amountToGive);
            ArcadeAnalyticsTracking.Singleton.TrackAwardCoins(amountToGive, "Initial coins");
			// The flag is written only after the coins are added and tracked, so if either step
			// throws, the award is retried on the next call.
			InitialCoinsWereGivenToPlayer();
		}
		else if (LogManager.AllowsLog())
		{
			Debug.LogWarning("Initial coins were already given...We will not give them again");
		}
	}
	
	public static int InitialAmountOfCoinsThatShouldBeGivenToPlayer()
	{
		return PlayerPrefs.GetInt("" + DebugPanel.PREF_KEY.INITIAL_COINS, 2500);
	}
	
	public static void InitialCoinsWereGivenToPlayer()
	{
    	if (LogManager.AllowsLog(LogManager.LogLevel.MEDIUM_DETAIL_LEVEL, LogManager.LogId.I_K) && LogManager.AllowsLog())
		{
			Debug.Log("Initial coins were given to player... Amount: " + InitialAmountOfCoinsThatShouldBeGivenToPlayer());
		}
		PlayerPrefs.SetInt("" + DebugPanel.PREF_KEY.ALREADY_GAVE_INITIAL_COINS_TO_PLAYER, 1);
	}
	
	public static void InitialCoinsWereResetted()
	{
		if (HasGivenInitialCoinsToPlayer())
		{
    		// Takes back the amount currently stored in the preference, which equals the amount
    		// given only if the preference hasn't changed since.
    		InventoryManager.Singleton.ClearInitialCoins(InitialAmountOfCoinsThatShouldBeGivenToPlayer());
		}
		// ToString() yields the same key text as the "" + concatenation used elsewhere in this
		// class.
		PlayerPrefs.SetInt(DebugPanel.PREF_KEY.ALREADY_GAVE_INITIAL_COINS_TO_PLAYER.ToString(), 0);
	}
}
