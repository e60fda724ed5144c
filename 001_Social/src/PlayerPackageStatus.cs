/*
 * Keeps a package's level statuses in memory, keyed by level id and loaded once from
 * LevelsStatusPersistence at construction. Queries answer from that dictionary. Each completed
 * level is merged in and the full set is written back immediately.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPackageStatus
{
    #region private variables
    private Dictionary<string, PlayerLevelStatus> _levels;
    private string _idOfLastLevelPlayed;
    private LevelsStatusPersistence _levelsPersistence;
    #endregion

    #region constructor
    public PlayerPackageStatus(string pPackageId)
    {
        _levelsPersistence = new LevelsStatusPersistence(pPackageId);
        _levels = new Dictionary<string, PlayerLevelStatus>();
        List<PlayerLevelStatus> lLevelsStatus = _levelsPersistence.ReadPackageProgress();
        foreach (PlayerLevelStatus lLevelStatus in lLevelsStatus)
        {
            if (lLevelStatus != null)
            {
                // Dictionary.Add throws if two stored statuses share an id, for example when two
                // old ids map to the same new one.
                _levels.Add(lLevelStatus.Id, lLevelStatus);
            }
        }
		_idOfLastLevelPlayed = _levelsPersistence.IdOfLastLevelPlayed;
    }
    #endregion

    #region properties
	public string IdOfLastLevelPlayed
	{
		get
		{
			return _idOfLastLevelPlayed;
		}
		// Writes to PlayerPrefs right away and updates the cached copy.
		set
		{
			_levelsPersistence.IdOfLastLevelPlayed = value;
			_idOfLastLevelPlayed = value;
		}
	}
    #endregion

    #region public methods

    public PlayerLevelStatus LevelStatusForLevelWithId(string pId)
    {
        PlayerLevelStatus retVal = null;
        if (_levels.ContainsKey(pId))
        {
            // copy to avoid reference issues (user thinks he's modifying but isn't)
            retVal = new PlayerLevelStatus(_levels[pId]);
        }
        else
        {
            // An unplayed level gets a fresh zeroed status that is not stored, so
            // HasPlayedLevelWithId stays false.
            retVal = new PlayerLevelStatus(pId);
        }
        return retVal;
    }

    public void PlayerCompletedLevelWithStatus(PlayerLevelStatus pLevelStatus)
    {
        if (_levels.ContainsKey(pLevelStatus.Id))
        {
            PlayerLevelStatus lCurrentStatus = _levels[pLevelStatus.Id];
            lCurrentStatus.Merge(pLevelStatus);
        }
        else
        {
            // The passed object itself is stored, so later changes the caller makes to it also
            // change the stored status.
            _levels.Add(pLevelStatus.Id, pLevelStatus);
        }
        _levelsPersistence.WritePackageProgress(_levels.Values);
    }

    public int AmountOfEarnedStarsInPackage()
    {
        int retVal = 0;
        // Sums stars over played levels; for example, levels with 3, 2 and 0 stars give 5.
        foreach (KeyValuePair<string, PlayerLevelStatus> lPair in _levels)
        {
            retVal += lPair.Value.Stars;
        }
        return retVal;
    }

    public bool HasAtLeastOneStarInLevelWithId(string pId)
    {
        return _levels.ContainsKey(pId) && _levels[pId].Stars > 0;
    }

    public bool HasPerfectionInLevelWithId(string pId)
    {
        return _levels.ContainsKey(pId) && _levels[pId].Perfection;
    }

    public bool HasThreeStarsOnLevelWithId(string pId)
    {
        // Compares for exactly 3 stars.
        return _levels.ContainsKey(pId) && _levels[pId].Stars == 3;
    }

    public bool HasPlayedLevelWithId(string pId)
    {
        return _levels.ContainsKey(pId);
    }
    #endregion
}
