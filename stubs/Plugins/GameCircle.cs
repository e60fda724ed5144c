// Stand-in for the Amazon GameCircle plug-in (GameCircleManager, AGSClient, AGSAchievementsClient, AGSLeaderboardsClient; no source here):
// plain. Not signed in unless the host or a test sets AGSClient.StandInSignedIn; reports are only logged.
using System;
using UnityEngine;

public class GameCircleManager : MonoBehaviour
{
    public virtual void Awake()
    {
        Debug.Log("GameCircleManager: awake");
    }
}

public class AGSClient
{
    // Set by the host or a test: whether a player is signed in to GameCircle.
    public static bool StandInSignedIn;

    public static event Action ServiceReadyEvent;
    public static event Action<string> ServiceNotReadyEvent;

    /// <summary>
    /// The three support flags are ignored here, while the plug-in passes them on to the GameCircle
    /// service it starts; this stub raises its ready or not-ready event inside Init, before Init
    /// returns.
    /// </summary>
    public static void Init(bool pSupportsLeaderboards, bool pSupportsAchievements, bool pSupportsWhispersync)
    {
        Debug.Log("AGSClient: Init, signed in: " + StandInSignedIn);
        if (StandInSignedIn)
        {
            if (ServiceReadyEvent != null) ServiceReadyEvent();
        }
        else if (ServiceNotReadyEvent != null)
        {
            ServiceNotReadyEvent("Not signed in");
        }
    }
}

public class AGSAchievementsClient
{
    public static event Action<string> UpdateAchievementSucceededEvent;
    public static event Action<string, string> UpdateAchievementFailedEvent;

    public static void UpdateAchievementProgress(string pAchievementId, float pProgress)
    {
        Debug.Log("AGSAchievementsClient: UpdateAchievementProgress " + pAchievementId + " " + pProgress);
        if (AGSClient.StandInSignedIn)
        {
            if (UpdateAchievementSucceededEvent != null) UpdateAchievementSucceededEvent(pAchievementId);
        }
        else if (UpdateAchievementFailedEvent != null)
        {
            UpdateAchievementFailedEvent(pAchievementId, "Not signed in");
        }
    }
}

public class AGSLeaderboardsClient
{
    public static event Action<string> SubmitScoreSucceededEvent;
    public static event Action<string, string> SubmitScoreFailedEvent;

    public static void SubmitScore(string pLeaderboardId, long pScore)
    {
        Debug.Log("AGSLeaderboardsClient: SubmitScore " + pLeaderboardId + " " + pScore);
        if (AGSClient.StandInSignedIn)
        {
            if (SubmitScoreSucceededEvent != null) SubmitScoreSucceededEvent(pLeaderboardId);
        }
        else if (SubmitScoreFailedEvent != null)
        {
            SubmitScoreFailedEvent(pLeaderboardId, "Not signed in");
        }
    }
}
