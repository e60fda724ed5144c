/* Empty Arcade Analytics tracking. It doesn't do anything.
*/

using UnityEngine;

/// <summary>
/// Every method is a virtual no-op, so a subclass such as the one ArcadeAnalyticsTracking can
/// create overrides only the events it reports, and the rest stay silent.
/// </summary>
public class EmptyArcadeAnalyticsTracking
{
    public EmptyArcadeAnalyticsTracking()
    {
    }

    #region Initialization
    public virtual void Start() {}
    /// <summary>
    /// Reached from ArcadeAnalyticsTracking's component whenever Unity pauses or resumes the app;
    /// pPause is true on pause and false on resume.
    /// </summary>
    public virtual void OnApplicationPause(bool pPause) {}
    /// <summary>
    /// Returns string.Empty rather than null, so callers can concatenate or compare the result
    /// without a null check.
    /// </summary>
    public virtual string GetUDID() { return string.Empty; }
    #endregion

    #region Session Related
    public virtual void TrackSessionEnded()
    {
    }
    #endregion

    #region Game Play Logic

    #region Level Management

    public virtual void TrackLevelStart(LevelData pLevelData)
    {
    }

    /// <summary>
    /// levelStats defaults to null, so callers may report a level end without stats, and overrides
    /// must accept that null.
    /// </summary>
    public virtual void TrackLevelEnd(bool passed, PlayerStats levelStats = null)
    {
    }

    #endregion

    #region Store & IAP

    public virtual void TrackExtraShotPurchase(int price,float secondsLeft)
	{
	}

	public virtual void TrackTubePurchaseCompleted(Character.POWERUPS_TYPE pTubeId,bool pSpecialDeal,int priceInCoins,int amount)
	{
	}

	/// <summary>
	/// Has the same parameters as TrackTubePurchaseCompleted, so overrides can report automatic and
	/// manual tube purchases separately with the same data.
	/// </summary>
	public virtual void TrackTubeAutoPurchaseCompleted(Character.POWERUPS_TYPE pTubeId,bool pSpecialDeal,int priceInCoins,int amount)
	{
	}

    public virtual void TrackCoinPurchaseCompleted(string pStoreId, float usd, int amount,bool specialDeal)
    {
    }	

    /// <summary>
    /// Mirrors TrackCoinPurchaseCompleted parameter for parameter, so the two coin purchase paths
    /// can be told apart only by which method is called.
    /// </summary>
    public virtual void TrackQuickCoinPurchaseCompleted(string pStoreId, float usd, int amount,bool specialDeal)
    {
    }

	public virtual void TrackCratePurchaseCompleted(string pStoreId, float usd,bool pSpecialDeal,int amount)
    {
    }
	#endregion

    public virtual void TrackAchievementComplete(string pAchievementName,string pAchievementId)
    {
    }

    public virtual void TrackTubeUsed(Character.POWERUPS_TYPE pTube)
    {
    }

    public virtual void TrackScreenBonusShot(int cost,float percPinsDropped)
    {

    }

    #endregion

    #region Navigation Tracking
    public virtual void TrackEnteredStoreScreen()
	{
	}

	public virtual void TrackEnteredCoinPopupScreen()
	{
	}

	public virtual void TractEnteredAchievementsScreen()
	{
	}

	public virtual void TrackEnteredBrandBoostScreen()
	{
	}

    public virtual void TrackRestartLevel()
    {
    }

    public virtual void TrackNextLevel()
    {
    }

    public virtual void TrackLevelSelected()
    {
    }

    public virtual void TrackCrateCollected()
    {
    }

    public virtual void TrackCrateOpenedWithTube(Character.POWERUPS_TYPE type,int amount)
    {
    }

    public virtual void TrackCrateOpenedWithCoins(int amount)
    {
    }

    #endregion
    #region Economy Tracking

    /// <summary>
    /// The reason string is passed through as given; no value is checked here, in this method or
    /// the two award methods below.
    /// </summary>
    public virtual void TrackAwardTube(Character.POWERUPS_TYPE type,int amount,string reason)
    {
    }

    public virtual void TrackAwardCoins(int amount,string reason)
    {
    }

    public virtual void TrackAwardCrate(int amount,string reason)
    {
    }

    #endregion
}
