using System;
using UnityEngine;
using EmergentFramework;

namespace EmergentFramework.Social
{
	public class AmazonGameCenterWrapper : GameCenterWrapper
	{
		/// <summary>
		/// No alias is available from this service here, so callers get null.
		/// </summary>
		public string GetPlayerAlias()
		{
			return null;
		}
		
		/// <summary>
		/// Reports success at once, with no check. A null callback throws.
		/// </summary>
		public void AuthenticatePlayer(Action<GameCenterResultCode> callback)
		{
			// Apparently on Amazon there isn't any authentication needed.
			callback(GameCenterResultCode.Success);

		}
		public void ShowAchievementsUI()
		{
		}
		public bool IsPlayerAuthenticated()
		{
			// Amazon sign-in is always successful.
			return true;
		}
		
		public bool IsInternetConnectionRequired()
		{
			// All the Amazon Game Service methods rely on local data which is obtained through the service client
			// by default. This means that u don't need an Internet connection to use all the APIs.
			return false;
		}
		
		/// <summary>
		/// Handlers are held in locals so each one can unsubscribe both itself and its partner
		/// after the first result, success or failure.
		/// </summary>
		public void RegisterAchievementProgressToServer(string achievementID, int progress, Action<bool> callback)
		{
			Action<string> successHandler = null;
			Action<string, string> failHandler = null;
		
			// If two updates overlap, the first event to arrive fires and removes the handlers of
			// every pending call that receives it.
			successHandler = delegate(string s) {
				if(callback != null)
					callback(true);
				
				AGSAchievementsClient.UpdateAchievementSucceededEvent -= successHandler;
				AGSAchievementsClient.UpdateAchievementFailedEvent -= failHandler;
			};

			failHandler = delegate(string s1, string s2) {
				if(callback != null)
					callback(false);
				
				AGSAchievementsClient.UpdateAchievementSucceededEvent -= successHandler;
				AGSAchievementsClient.UpdateAchievementFailedEvent -= failHandler;
			};

			AGSAchievementsClient.UpdateAchievementSucceededEvent += successHandler;
			AGSAchievementsClient.UpdateAchievementFailedEvent += failHandler;
			
			// Progress is passed as a float; the scroll list reads 100 or more as complete.
			AGSAchievementsClient.UpdateAchievementProgress(achievementID, (float)progress);
		}
		
		/// <summary>
		/// Called to send a score to the given leaderboard id.
		/// </summary>
		public void ReportLeaderboardScore(string leaderboardId, long score)
		{
			ReportLeaderboardScore(leaderboardId, score, null);
		}
		
		/// <summary>
		/// Called to send a score to the given leaderboard id.
		/// </summary>
		public void ReportLeaderboardScore(string leaderboardId, long score, Action<bool> callback)
		{
			Action<string> successHandler = null;
			Action<string, string> failHandler = null;
		
			successHandler = delegate(string s) {
				if(callback != null)
					callback(true);
				
				AGSLeaderboardsClient.SubmitScoreSucceededEvent -= successHandler;
				AGSLeaderboardsClient.SubmitScoreFailedEvent -= failHandler;
			};

			// Both handlers come off the client events after one result, so each callback runs at
			// most once per submission.
			failHandler = delegate(string s1, string s2) {
				if(callback != null)
					callback(false);
				
				AGSLeaderboardsClient.SubmitScoreSucceededEvent -= successHandler;
				AGSLeaderboardsClient.SubmitScoreFailedEvent -= failHandler;
			};

			AGSLeaderboardsClient.SubmitScoreSucceededEvent += successHandler;
			AGSLeaderboardsClient.SubmitScoreFailedEvent += failHandler;
		
			AGSLeaderboardsClient.SubmitScore(leaderboardId, score);
		}
		
		/// <summary>
		/// Reports success without resetting anything; a null callback throws.
		/// </summary>
		public void ResetOnlineAchievements(Action<bool> callback)
		{
			// No method for it yet.
			callback(true);
		}
	}
}
