using System;

/// <summary>
/// Platform wrapper for player login, achievements and leaderboards.
/// </summary>
public interface GameCenterWrapper
{
    #region methods

    string GetPlayerAlias();

    /// <summary>
    /// The outcome reaches the callback as a GameCenterResultCode.
    /// </summary>
    void AuthenticatePlayer(Action<GameCenterResultCode> callback);

    void ShowAchievementsUI();

    bool IsPlayerAuthenticated();

    /// <summary>
    /// Determines whether the wrapper is useful only when internet is available.
    /// </summary>
    /// <returns> <c>true</c>, when useful only when internet is available; otherwise, <c>false</c>. </returns>
    bool IsInternetConnectionRequired();

    void RegisterAchievementProgressToServer(string achievementID, int progress, Action<bool> callback);

    /// <summary>
    /// Overload with a callback taking a bool.
    /// </summary>
    void ReportLeaderboardScore(string leaderboardId, long score, Action<bool> callback);

    /// <summary>
    /// Overload with no callback.
    /// </summary>
    void ReportLeaderboardScore(string leaderboardId, long score);

    void ResetOnlineAchievements(Action<bool> callback);

    #endregion methods
}
