/*
 * Serves achievements and leaderboards locally, without any online service. Authentication,
 * achievement progress and achievement reset report success at once through their callbacks.
 * Scores for the two known leaderboard ids go into two separate LocalLeaderBoardManager instances
 * that persist under player preferences. The achievements UI is the game's own screen, opened
 * through the MenuManager. Each manager is created on first access and then reused, so all scores
 * for one board pass through a single cached top-score list.
 */
using System;

using UnityEngine;

public class AndroidGameCenterWrapper : GameCenterWrapper
{
	/// <summary>
	/// These save paths also serve as the player-preferences keys that each LocalLeaderBoardManager
	/// loads from and writes to.
	/// </summary>
	protected const string POLAR_SCORE_SAVE_FILE = "Xmls/polar_score_data";
	protected const string BOWLING_SCORE_SAVE_FILE = "Xmls/bowling_score_data";
	protected const string LEADERBOARDS_ROOT_NODE = "LeaderBoardData";
	
	public LocalLeaderBoardManager PolarScoreLeaderBoardManager
	{
		get
		{
			if (_polarScoreLeaderBoardManager == null)
			{
				// The scores node name here equals the leaderboard id that ReportLeaderboardScore
				// matches to pick this board.
				_polarScoreLeaderBoardManager = new LocalLeaderBoardManager(POLAR_SCORE_SAVE_FILE, LEADERBOARDS_ROOT_NODE, "PolarScoreData");
			}
			return _polarScoreLeaderBoardManager;
		}
	}
	protected LocalLeaderBoardManager _polarScoreLeaderBoardManager;
	
	
	public LocalLeaderBoardManager BowlingScoreLeaderBoardManager
	{
		get
		{
			if (_bowlingScoreLeaderBoardManager == null)
			{
				_bowlingScoreLeaderBoardManager = new LocalLeaderBoardManager(BOWLING_SCORE_SAVE_FILE, LEADERBOARDS_ROOT_NODE, "BowlingScoreData");
			}
			return _bowlingScoreLeaderBoardManager;
		}
	}
	protected LocalLeaderBoardManager _bowlingScoreLeaderBoardManager;
	
	public string GetPlayerAlias()
	{
		// Returns null even though IsPlayerAuthenticated returns true, so PlayerAliasHelper falls
		// back to its localized default name.
		return null;
	}
    
    public void AuthenticatePlayer(Action<GameCenterResultCode> callback)
    {
		callback(GameCenterResultCode.Success);
    }
	
	public void ShowAchievementsUI()
	{		
		// The object tagged MenuController is looked up at call time. If it is missing, or has no
		// MenuManager component, only an error is logged and no screen opens.
		GameObject menuController = GameObject.FindGameObjectWithTag("MenuController");
        if (menuController)
        {
            MenuManager menuManager = menuController.GetComponent<MenuManager>();
            if (menuManager)
            {
                menuManager.Goto(MenuManager.Screens.GAME_CENTER_SCREEN, null);
            }
            else
            {
				if (LogManager.AllowsLog())
				{
					Debug.LogError("MenuManager game object didn't have menu manager script");
				}
            }
        }
        else
        {
			if (LogManager.AllowsLog())
			{
				Debug.LogError("Couldn't find menu manager object with tag: MenuController");
			}
        }
	}
	
	public bool IsPlayerAuthenticated()
	{
		return true;
	}

    public bool IsInternetConnectionRequired()
    {
        //Devices that support online achievements and leaderboards does not need an active internet connection in order to save achievements
        return false;
    }
	
	public void RegisterAchievementProgressToServer(string achievementID, int progress, Action <bool> callback)
	{
		callback(true);
	}

    public void ReportLeaderboardScore(string leaderboardId, long score)
    {
		ReportLeaderboardScore(leaderboardId, score, null);
    }
    
    /// <summary>
    /// Any id other than the two known ones stores nothing and reports false. The callback is
    /// optional here, unlike in the other methods.
    /// </summary>
    public void ReportLeaderboardScore(string leaderboardId, long score, Action<bool> callback)
    {
		bool successfully = true;
		if (leaderboardId == "PolarScoreData")
		{
			PolarScoreLeaderBoardManager.SaveScore((int)score);
		}
		else if (leaderboardId == "BowlingScoreData")
		{
			BowlingScoreLeaderBoardManager.SaveScore((int)score);
		}
		else
		{
			successfully = false;
		}
		if (callback != null)
		{
			callback(successfully);
		}
    }

    public void ResetOnlineAchievements(Action<bool> callback)
    {
        //Reset online achievements is going to do nothing in android devices
        if (LogManager.AllowsLog())
        {
            Debug.Log("Device does not support online achievements");
        }
        callback(true);
    }
}
