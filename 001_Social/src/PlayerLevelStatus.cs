/*
 * Records the player's best result on one level: stars, a perfection flag, best score and most
 * pins dropped. It converts to and from a Level tag for storage. Merge folds a newer result into
 * an existing one by keeping the better value of each field.
 */
using System;
using UnityEngine;

public class PlayerLevelStatus
{
    #region public attributes
    public const string LEVEL_TAG = "Level";
    #endregion

    #region constructor
    /// <summary>
    /// Only CreateFromTag uses this, and it then either replaces the placeholder id through SetUp
    /// or returns null.
    /// </summary>
    private PlayerLevelStatus()
    {
        Id = "unknown";
    }

    public PlayerLevelStatus(string pId)
    {
        SetUp(pId, 0, false, 0, 0);
    }

    public PlayerLevelStatus(string pId, int pStars, bool pPerfection, int pMaxScore, int pMaxPins)
    {
        SetUp(pId, pStars, pPerfection, pMaxScore, pMaxPins);
    }

    public PlayerLevelStatus(PlayerLevelStatus pOther)
    {
        SetUp(pOther.Id, pOther.Stars, pOther.Perfection, pOther.MaxScoreAchieved, pOther.MaxPinsDropped);
    }
    #endregion

    #region properties
    /// <summary>
    /// Set only through SetUp, so a status cannot be renamed; callers build a new one instead.
    /// </summary>
    public string Id { get; private set; }
    public int Stars { get; set; }
    public bool Perfection { get; set; }
    public int MaxScoreAchieved { get; set; }
    public int MaxPinsDropped { get; set; }
    #endregion
    
    #region private methods
    private void SetUp(string pId, int pStars, bool pPerfection, int pMaxScore, int pMaxPins)
    {
        Id = pId;
        Stars = pStars;
        Perfection = pPerfection;
        MaxScoreAchieved = pMaxScore;
        MaxPinsDropped = pMaxPins;
    }
    #endregion

    #region public methods
    /// <summary>
    /// Stars, score and pins keep the larger value, and perfection stays true once earned. For
    /// example, a stored 2 stars and 300 points merged with 3 stars and 250 points gives 3 stars
    /// and 300 points. A different id changes nothing.
    /// </summary>
    public void Merge(PlayerLevelStatus pOther)
    {
        if (Id == pOther.Id)
        {
			Stars = Mathf.Max(Stars, pOther.Stars);
            Perfection = Perfection || pOther.Perfection;
			MaxScoreAchieved = Mathf.Max(MaxScoreAchieved,pOther.MaxScoreAchieved);
			MaxPinsDropped = Mathf.Max(MaxPinsDropped,pOther.MaxPinsDropped);
        }
        else if (LogManager.AllowsLog(LogManager.LogLevel.MEDIUM_DETAIL_LEVEL, LogManager.LogId.I_K) && LogManager.AllowsLog())
        {
            Debug.Log("Ids don't match at Merge in PlayerLevelStatus. Merge will be ignored");
        }
    }

    /// <summary>
    /// Any failed attribute read is logged and yields null, which callers skip.
    /// </summary>
    public static PlayerLevelStatus CreateFromTag(BELVONIATag pTag)
    {
        PlayerLevelStatus retVal = new PlayerLevelStatus();
        try
        {
            string lId = pTag.GetStringAttribute("id");
            int lStars = pTag.GetIntAttribute("stars");
            bool lPerfection = pTag.GetBoolAttribute("perfection");
            int lMaxScore = pTag.GetIntAttribute("maxScore");
            int lMaxPins = pTag.GetIntAttribute("maxPins");
            retVal.SetUp(lId, lStars, lPerfection, lMaxScore, lMaxPins);
        }
        catch (Exception e)
        {
            if (LogManager.AllowsLog())
            {
                UnityEngine.Debug.LogError("Error reading player status: " + e.ToString());
            }
            retVal = null;
        }
        return retVal;
    }

    /// <summary>
    /// The attribute names written here must match the ones CreateFromTag reads.
    /// </summary>
    public static BELVONIATag WriteToTag(PlayerLevelStatus pStatus)
    {
        BELVONIATag retVal = new BELVONIATag(LEVEL_TAG);
        retVal.SetStringAttribute("id", pStatus.Id);
        retVal.SetIntAttribute("stars", pStatus.Stars);
        retVal.SetBoolAttribute("perfection", pStatus.Perfection);
        retVal.SetIntAttribute("maxPins", pStatus.MaxPinsDropped);
        retVal.SetIntAttribute("maxScore", pStatus.MaxScoreAchieved);
        return retVal;
    }
    #endregion
}
