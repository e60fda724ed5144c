/*
 * Adapts an iPhone game center service. Caller callbacks are stored in fields and later resolved
 * by private handler methods, which turn success, failure or cancellation into a result code or a
 * bool. Authentication, achievement reports and score reports each hold a single pending callback.
 * The report handlers clear their callback after invoking it, but the authentication handlers keep
 * theirs. As shown, IsPlayerAuthenticated returns false, so the alias stays null and achievement
 * reports fail at once.
 */
using UnityEngine;
using System;

public class IPhoneGameCenterWrapper : GameCenterWrapper {
	/// <summary>
	/// Only a failure message exactly equal to this text maps to Cancel; any other message maps to
	/// Error.
	/// </summary>
	private const string CANCEL_STRING = "The requested operation has been cancelled.";

    private string                  _achievementIdBeingReported;
    /// <summary>
    /// Only one authentication callback is held, and a later AuthenticatePlayer call replaces it.
    /// The handlers never clear it, so every later authentication event invokes it again.
    /// </summary>
    private Action<GameCenterResultCode> _authenticationCallback;
	private Action<bool>			_reportAchievementCallback;
	private Action<bool>            _reportScoreCallback;

	~IPhoneGameCenterWrapper()
	{
	}
	
	#region implemented abstract members of GameCenterWrapper
	
	public string GetPlayerAlias()
    {
		string retVal = null;
		
		if (IsPlayerAuthenticated())
        {
        }
		
		return retVal;
	}
	
	public void AuthenticatePlayer(Action<GameCenterResultCode> callback)
    {
        if (callback != null) {

                if (LogManager.AllowsLog())
                {
                    Debug.Log("Starting player authentication in IphoneGameCenterWrapper: all callbacks set correctly");
                }

                // A null callback is ignored, which leaves any earlier callback in place.
                _authenticationCallback = callback;
        }   		
	}

    private void AuthenticatedCallback(bool success) {
        if(success) {
            OnPlayerAuthenticated();		
		} else {
			if(_authenticationCallback != null) {
					_authenticationCallback(GameCenterResultCode.Cancel);
			}
		}
    }
    private void OnPlayerAuthenticated()
    {
        if (LogManager.AllowsLog())
        {
            Debug.LogWarning("Authentication succeeded...");
        }
        if (_authenticationCallback != null) {
            _authenticationCallback(GameCenterResultCode.Success);
        }
    }
    private void OnPlayerAuthenticationFailed(string error)
    {
        if (LogManager.AllowsLog())
        {
            Debug.LogWarning("Authentication failed: \"" + error + "\"");
        }
		
		if(_authenticationCallback != null) {
			GameCenterResultCode retVal = GameCenterResultCode.Error;
			// When a callback is set, error must not be null, because Equals is called on it.
			if(error.Equals(CANCEL_STRING)) {
				retVal = GameCenterResultCode.Cancel;
			}
						
			_authenticationCallback(retVal);
		}
    }
	
	private void OnPlayerLoggedOut()
    {
        if (LogManager.AllowsLog())
        {
            Debug.LogWarning("PLAYER LOGGED OUT EVENT");
        }
	}
    
	
	public void ShowAchievementsUI()
    {
    }
	
	public bool IsPlayerAuthenticated()
    {
        return false;
    }
	
	public bool IsInternetConnectionRequired()
    {
		return true;
	}

	public void RegisterAchievementProgressToServer(String achievementID, Int32 progress, Action<bool> callback)
    {
        // IsPlayerAuthenticated returns false here, so every call takes the else branch and
        // answers false synchronously.
        if(IsPlayerAuthenticated()) {
			_reportAchievementCallback = callback;
		} else {
			if(callback != null) {
				callback(false);
			}
		}
	}
	
	//Callbacks being called from native plugin 
	private void ReportAchievementComplete(string info)
    {
        if (LogManager.AllowsLog())
        {
            Debug.Log("Achievement reported info: " + info);
        }
		if(_reportAchievementCallback != null) {
			_reportAchievementCallback(true);
			// Clearing the callback makes a repeated completion or failure a no-op.
			_reportAchievementCallback = null;
		}			
    }
	
	private void ReportAchievementFailed(string error)
    {
        if (LogManager.AllowsLog())
        {
            Debug.LogWarning("Error reporting achievement: " + error);
        }
		if(_reportAchievementCallback != null) {
			_reportAchievementCallback(false);
			_reportAchievementCallback = null;
		}			
	}
	
	private void ReportScoreComplete(string data)
    {
		if(_reportScoreCallback != null) {
			_reportScoreCallback(true);
			_reportScoreCallback = null;
		}			
	}
	
	private void ReportScoreFailed(string error)
    {
		if(_reportScoreCallback != null) {
			_reportScoreCallback(false);
			_reportScoreCallback = null;
		}			
	}

	//Report leaderboard
	public void ReportLeaderboardScore(string leaderboardId, long score, Action<bool> callback)
    {
		if(callback != null) {
			// A null callback leaves any earlier pending callback, which the next score result
			// will then resolve.
			_reportScoreCallback = callback;
		}			
	}
	public void ReportLeaderboardScore(string leaderboardId, long score)
    {
	}
	
	public void ResetOnlineAchievements(Action<bool> callback)
    {
		if(IsPlayerAuthenticated()) {
		}
    }
	
	#endregion
}
