/*
 * Tracks weekly level unlocks in PlayerPrefs: the server time of first launch, the number of weeks
 * already credited by time, and a count of purchases. Weeks since first launch are whole days
 * divided by 7, and the last unlocked level is credited weeks plus purchases. GetLastUnlockedLevel
 * stores both the credited weeks and, on its first use, the first launch time. Offline checks and
 * notification counts depend on it having run.
 */
using UnityEngine;
using System;

public class WeeklyLevelsUnlocker
{
	private const string WEEKLY_LEVEL_PURCHASES_KEY = "WLU_PurchasesMade";
	
	private const string LAST_WEEKLY_LEVEL_UNLOCKED_BY_TIME = "WLU_LastLevelUnlockedByTime";

	public static int GetTotalPurchases()
	{
		int totalPurchases = 0;

		if(PlayerPrefs.HasKey(WEEKLY_LEVEL_PURCHASES_KEY))
		{
			totalPurchases = PlayerPrefs.GetInt(WEEKLY_LEVEL_PURCHASES_KEY);
		}

		return totalPurchases;
	}

	public static DateTime GetFirstLaunchTime()
	{
		// DateTime.MaxValue is returned when no first launch is stored.
		DateTime firstLaunch = DateTime.MaxValue;
		
		if(PlayerPrefs.HasKey("WLU_FirstLaunchServerTime"))
		{
			string firstLaunchString = PlayerPrefs.GetString ("WLU_FirstLaunchServerTime");
			firstLaunch = DateTime.Parse(firstLaunchString);
		}

		return firstLaunch;
	}

	public static TimeSpan GetRemainingTimeForNextUnlock()
	{
		TimeSpan remainingTime = TimeSpan.MaxValue;

		if(PlayerPrefs.HasKey("WLU_FirstLaunchServerTime"))
		{
			DateTime nextUnlock = DateTime.Now;
			string firstLaunchString = PlayerPrefs.GetString ("WLU_FirstLaunchServerTime");

			bool parsed = DateTime.TryParse(firstLaunchString, out nextUnlock);
			if(parsed)
			{
				// Example: a first launch on day 0 with 2 weeks credited gives the next unlock on
				// day 21. The remaining time is measured against local DateTime.Now, not server
				// time.
				nextUnlock = nextUnlock.AddDays(7);
				int weeksWhereLastLevelWasUnlocked = PlayerPrefs.GetInt(LAST_WEEKLY_LEVEL_UNLOCKED_BY_TIME, 0);
				nextUnlock = nextUnlock.AddDays(weeksWhereLastLevelWasUnlocked * 7);
				remainingTime = nextUnlock - DateTime.Now;
			}
		}
		return remainingTime;
	}

	public static int GetAmountOfNewLevelsAvailable(DateTime currentServerTime)
	{
		int weeksToDate = GetWeeksPassedToDate(currentServerTime);
		
		int lastLevelUnlocked = PlayerPrefs.GetInt(LAST_WEEKLY_LEVEL_UNLOCKED_BY_TIME, 0);
		
		int differenceInWeeks = weeksToDate - lastLevelUnlocked;
		// Clamped at 0, so a credited count ahead of the elapsed weeks shows no new levels.
		differenceInWeeks = differenceInWeeks < 0 ? 0 : differenceInWeeks;
		return differenceInWeeks;
	}
	
	public static int GetWeeksPassedToDate(DateTime date)
	{
		int weeksPassed = 0;

		if(PlayerPrefs.HasKey("WLU_FirstLaunchServerTime"))
		{
			DateTime firstLaunch = DateTime.UtcNow;
			string firstLaunchString = PlayerPrefs.GetString ("WLU_FirstLaunchServerTime");

			bool parsed = DateTime.TryParse(firstLaunchString, out firstLaunch);
			if(parsed)
			{	
				DateTime currentTime = date;
				TimeSpan timeElapsed = currentTime - firstLaunch;
				// Days drops partial days and the division truncates, so 20 days gives 2 weeks and
				// 13 days gives 1.
				weeksPassed = timeElapsed.Days / 7;
			}
			else if(LogManager.AllowsLog())
			{
				Debug.LogWarning("The date could not be parsed: " + firstLaunchString);
			}
		}

		weeksPassed = weeksPassed < 0 ? 0 : weeksPassed;

		return weeksPassed;
	}
	
	public static int GetLastUnlockedLevel(DateTime currentServerTime)
	{
		int weeksToDate = GetWeeksPassedToDate(currentServerTime);
		int lastUnlockedLevel = 0;

		// Records the weeks credited so far; after this, GetAmountOfNewLevelsAvailable returns 0
		// for the same server time.
		PlayerPrefs.SetInt(LAST_WEEKLY_LEVEL_UNLOCKED_BY_TIME, weeksToDate);
		lastUnlockedLevel = weeksToDate + GetTotalPurchases();

		if(!PlayerPrefs.HasKey("WLU_FirstLaunchServerTime"))
		{
			// The first call stores the given server time as first launch, so weeks count from it;
			// the string comes from ToString and is later read back by Parse and TryParse.
			PlayerPrefs.SetString("WLU_FirstLaunchServerTime", currentServerTime.ToString());
		}

		return lastUnlockedLevel;
	}

	public static bool CanBeBought (int weekIndex)
	{
		bool canBeBought = false;
		if(CanBeAccessedOffline())
		{
			// Only the week right after the last unlocked one can be bought: 3 credited weeks plus
			// 1 purchase allows week 5.
			canBeBought = weekIndex == GetLastUnlockedLevelOffline() + 1;
		}
		return canBeBought;
	}

	public static bool CanBeAccessedOffline()
	{
		// True once GetLastUnlockedLevel has stored the credited weeks.
		return PlayerPrefs.HasKey(LAST_WEEKLY_LEVEL_UNLOCKED_BY_TIME);
	}

	public static int GetLastUnlockedLevelOffline()
	{
		return PlayerPrefs.GetInt(LAST_WEEKLY_LEVEL_UNLOCKED_BY_TIME) + GetTotalPurchases();
	}

	public static void UnlockNextWeeklyLevel()
	{
		// Starts at 1 when no purchase has been stored; otherwise the stored count goes up by one.
		int newTotalOfPurchases = 1;
		if(PlayerPrefs.HasKey(WEEKLY_LEVEL_PURCHASES_KEY))
		{
			newTotalOfPurchases = PlayerPrefs.GetInt(WEEKLY_LEVEL_PURCHASES_KEY);
			newTotalOfPurchases++;
		}
		PlayerPrefs.SetInt(WEEKLY_LEVEL_PURCHASES_KEY, newTotalOfPurchases);
	}

	public static void CancelScheduledWeeklyNotifications()
	{
	}
}
