/*
 * Tracks one arcade player's running stats and boost inventory by listening to game-wide
 * observables. The constructor subscribes four handlers to singleton observables, and CleanUp
 * removes exactly those handlers, so the two calls bracket a player's life. Pin events copy
 * dropped-pin counts from the pin manager, score events copy the running total, and character and
 * game events count crates and shots and trigger star awarding. ResetPlayer clears stats and
 * boosts between runs.
 */
using System;
using UnityEngine;

public class ArcadePlayer
{
    #region member variables
    protected PlayerStats _playerStats;
    protected PlayerBoostHandler _boostHandler;
    #endregion

    #region constructor
    public ArcadePlayer()
    {
        _playerStats = new PlayerStats();
        PinObservable.Instance.AddObserver(PinIsDown);
        ArcadeCharacterObservable.Instance.AddObserver(CharacterEventOcurred);
        GameEventObservable.Instance.AddObserver(GameEventOcurred);
        ArcadeScoreObservable.Instance.AddObserver(ArcadeScoreIncrementedToValue, ArcadeScoreWillBeReset);
    }
    #endregion

    #region property definitions
    /// <summary>
    /// Hands out a new PlayerStats built from the internal one, so callers never hold the instance
    /// the event handlers keep writing to.
    /// </summary>
    public PlayerStats CurrentPlayerStats
    {
        get { return new PlayerStats(_playerStats); }
    }

    /// <summary>
    /// Created on first access. ResetPlayer goes through this property, so it has a handler to
    /// reset even before anything else has used it.
    /// </summary>
    public PlayerBoostHandler BoostHandler
    {
        get
        {
            if (_boostHandler == null)
            {
                _boostHandler = new PlayerBoostHandler();
            }
            return _boostHandler;
        }
    }
    #endregion

    #region public methods
    public void ResetPlayer()
    {
        _playerStats.Reset();
        BoostHandler.Reset();
    }

    public void AddScore(ScoreInformation pScore)
    {
        _playerStats.AddScore(pScore);
    }

    public void AccomplishedGoal(int pGoalId)
    {
        Debug.Log("Adding goal " + pGoalId);
        _playerStats.AccomplishedGoals.Add(pGoalId);
    }

    public bool DidPlayerAccomplishGoal(int pGoalId)
    {
        return _playerStats.AccomplishedGoals.Contains(pGoalId);
    }

    public void CleanUp()
    {
        PinObservable.Instance.RemoveObserver(PinIsDown);
        ArcadeCharacterObservable.Instance.RemoveObserver(CharacterEventOcurred);
        GameEventObservable.Instance.RemoveObserver(GameEventOcurred);
        ArcadeScoreObservable.Instance.RemoveObserver(ArcadeScoreIncrementedToValue, ArcadeScoreWillBeReset);
    }
    #endregion

    #region event handlers
    /// <summary>
    /// The pin argument is not used. Both counts are copied from the pin manager singleton each
    /// time a pin goes down.
    /// </summary>
    public void PinIsDown(ArcadePin pPin)
    {
        _playerStats.DroppedPins = ArcadePinManager.Instance.DroppedPins;
        _playerStats.DroppedPinsOnCurrentShot = ArcadePinManager.Instance.DroppedPinsOnCurrentShot;
    }

    /// <summary>
    /// Only the running total is kept, and the current score argument is ignored.
    /// </summary>
    public void ArcadeScoreIncrementedToValue(int pCurrentScore, int pTotalScore)
    {
        _playerStats.TotalScore = pTotalScore;
    }

    public void ArcadeScoreWillBeReset(int pCurrentScore, int pTotalScore)
    {
        // Probably no need to reset total
    }

    public void CharacterEventOcurred(string pCharacterActionIdentifier)
    {
        // Stars are computed before TotalPins is refreshed and the per-shot count is zeroed. That
        // means StarsForPlayer runs while this player still holds the values from before the shot.
        if (pCharacterActionIdentifier == "characterWillShootEvent")
        {
            StarGiverUtils.StarsForPlayer(this);
            _playerStats.TotalPins = ArcadePinManager.Instance.TotalPins;
            _playerStats.DroppedPinsOnCurrentShot = 0;
        }
        else if (pCharacterActionIdentifier == "characterCollectedCrate")
        {
            _playerStats.CratesCollected += 1;
        }
    }

    public void GameEventOcurred(GameEventObservable.GAME_EVENTS pEventId)
    {
        if (pEventId == GameEventObservable.GAME_EVENTS.GAME_STATS_WILL_BE_SHOWN)
        {
            StarGiverUtils.StarsForPlayer(this);
        }
        else if (pEventId == GameEventObservable.GAME_EVENTS.PLAYER_SHOOT_JUST_FINISHED)
        {
            _playerStats.NumberOfShotsMade++;
        }
    }
    #endregion
}
