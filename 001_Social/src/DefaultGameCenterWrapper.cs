/*
 * Fallback for platforms without an achievements or leaderboard service. Every call logs when
 * logging is allowed and then reports failure: callbacks receive Error or false, and queries
 * return null or false. Callbacks run synchronously before the method returns, so callers get
 * their answer at once and must pass a non-null callback.
 */
using System;

using UnityEngine;

public class DefaultGameCenterWrapper : GameCenterWrapper
{
    public string GetPlayerAlias()
    {
		if (LogManager.AllowsLog())
		{
			Debug.Log("Device achievements and leaderboards online service is not supported. Returning null for the player alias.");
		}
		return null;
    }
	
	public void AuthenticatePlayer(Action<GameCenterResultCode> callback)
    {
        if (LogManager.AllowsLog())
        {
			Debug.Log("Device does not support authenticating players. Player will not be authenticated.");
        }
        callback(GameCenterResultCode.Error);
    }
	
	public void ShowAchievementsUI()
	{
		if (LogManager.AllowsLog())
		{
			Debug.Log("Device does not have support for showing achievements UI");
		}
	}
	
	public bool IsPlayerAuthenticated()
	{
		if (LogManager.AllowsLog())
		{
			Debug.Log("Device does not support authenticating players");
		}
		return false;
	}

    public bool IsInternetConnectionRequired()
    {
		return false;
    }
	
	public void RegisterAchievementProgressToServer(string achievementID, int progress, Action <bool> callback)
	{
		callback(false);
	}
	
    /// <summary>
    /// Unlike the overload below, this one takes no callback, so the failure is only logged and the
    /// caller is not told.
    /// </summary>
    public void ReportLeaderboardScore(string leaderboardId, long score)
    {
        if (LogManager.AllowsLog())
        {
            Debug.Log("Device does not support online leaderbords");
        }
    }
    
    public void ReportLeaderboardScore(string leaderboardId, long score, Action<bool> callback)
    {
        if (LogManager.AllowsLog())
        {
            Debug.Log("Device does not support online leaderbords");
        }
		callback(false);
    }

    public void ResetOnlineAchievements(Action<bool> callback)
    {
        if (LogManager.AllowsLog())
        {
            Debug.Log("Device does not support online achievements");
        }
        callback(false);
    }
}
