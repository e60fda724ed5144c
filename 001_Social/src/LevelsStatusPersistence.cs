/*
 * Saves and loads one package's level progress in PlayerPrefs. Progress is written as a Levels tag
 * holding one Level tag per status, under a key built from the package id and a format version.
 * The last level played is kept as a separate plain string key. Each instance builds a
 * compatibility reader, and ReadPackageProgress passes every stored id and the last-played id
 * through it. When any id was renamed, the list is written back so later reads find the new ids
 * directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelsStatusPersistence
{
    #region private attributes
    private const string LEVELS_TAG = "Levels";
	private const string LAST_LEVEL_PLAYED_TAG = "LastLevelPlayed";
    /// <summary>
    /// Part of both keys, so changing it makes reads look under new keys and not see progress saved
    /// with the old value.
    /// </summary>
    private const int CURRENT_LEVEL_STATUS_PERSISTENCE_VERSION = 1;
    private string _packageId;
    private PlayerPackageStatusCompatibilityReader _compatibilityReader;
    #endregion

    #region constructor
    public LevelsStatusPersistence(string pPackageId)
    {
        _packageId = pPackageId;
        _compatibilityReader = new PlayerPackageStatusCompatibilityReader();
    }
    #endregion

    #region properties
	public string IdOfLastLevelPlayed
	{
		// Returns an empty string when nothing has been stored yet.
		get { return PlayerPrefs.GetString(PlayerPrefKeyForLastLevelPlayed(), string.Empty); }
		set { PlayerPrefs.SetString(PlayerPrefKeyForLastLevelPlayed(), value); }
	}
    #endregion

    #region public methods
    /// <summary>
    /// Replaces the whole saved document for this package. Null entries are skipped, and an empty
    /// sequence stores a Levels tag with no Level children.
    /// </summary>
    public void WritePackageProgress(IEnumerable<PlayerLevelStatus> pLevelsStatus)
    {
        FPLXML lXML = new FPLXML();
        BELVONIATag lLevelsTag = new BELVONIATag(LEVELS_TAG);
        List<BELVONIATag> lLevelTags = new List<BELVONIATag>();

        foreach (PlayerLevelStatus lLevelStatus in pLevelsStatus)
        {
            if (lLevelStatus != null)
            {
                lLevelTags.Add(PlayerLevelStatus.WriteToTag(lLevelStatus));
            }
        }

        lLevelsTag.ChildrenList[PlayerLevelStatus.LEVEL_TAG] = lLevelTags;
        lXML.AddChild(lLevelsTag);
        lXML.SavePreferences(PlayerPrefKeyForLevelStatus());
    }

    public List<PlayerLevelStatus> ReadPackageProgress()
    {
        bool lHadToMakeChanges = false;
        List<PlayerLevelStatus> retVal = new List<PlayerLevelStatus>();
        // With no saved key, the result is an empty list. A parse failure is logged and returns
        // whatever levels were read before it, and those are still written back if one of them was
        // renamed.
        if(PlayerPrefs.HasKey(PlayerPrefKeyForLevelStatus()))
        {
            try
            {
                FPLXML lXML = new FPLXML();
                lXML.LoadFromPreferences(PlayerPrefKeyForLevelStatus());
                var lLevelTags = lXML.Children[LEVELS_TAG].ChildrenList[PlayerLevelStatus.LEVEL_TAG];
                foreach (BELVONIATag lLevelTag in lLevelTags)
                {
                    PlayerLevelStatus lLevelStatus = PlayerLevelStatus.CreateFromTag(lLevelTag);
                    if (lLevelStatus != null)
                    {
                        string lNewId = _compatibilityReader.NewIdForOldId(lLevelStatus.Id);
                        if (lNewId != lLevelStatus.Id)
                        {
                            lHadToMakeChanges = true;
                            // Id has a private setter, so a renamed status is rebuilt with the new
                            // id and the other four values copied over.
                            lLevelStatus = new PlayerLevelStatus(
                                pId: lNewId,
                                pStars: lLevelStatus.Stars,
                                pPerfection: lLevelStatus.Perfection,
                                pMaxScore: lLevelStatus.MaxScoreAchieved,
                                pMaxPins: lLevelStatus.MaxPinsDropped);
                        }
                        retVal.Add(lLevelStatus);
                    }
                }
            }
            catch (Exception e)
            {
                if (LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.I_K) && LogManager.AllowsLog())
                {
                    Debug.Log("Unable to read Levels status from XML. Details: " + e.ToString());
                }
            }
        }

        // Runs on every read and stores the mapped value back, even when it is unchanged.
        IdOfLastLevelPlayed = _compatibilityReader.NewIdForOldId(IdOfLastLevelPlayed);

        if(lHadToMakeChanges)
        {
            WritePackageProgress(retVal);
        }
        return retVal;
    }
    #endregion

    #region private methods
    private string PlayerPrefKeyForLevelStatus()
    {
        // For example, package id "pk" gives "pk-1-levelstatus"; the last-played key differs only
        // in its suffix.
        return _packageId + "-" + CURRENT_LEVEL_STATUS_PERSISTENCE_VERSION + "-levelstatus";
    }

    private string PlayerPrefKeyForLastLevelPlayed()
    {
        return _packageId + "-" + CURRENT_LEVEL_STATUS_PERSISTENCE_VERSION + "-lastlevelplayed";
    }
    #endregion
}
