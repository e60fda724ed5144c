/*
 * Coin reward that a crate can grant. The amount is rolled on the first read of RealAmount and
 * then reused, so the message, the inventory grant and the analytics call all show one number.
 * CreatePrize returns the component on the loaded prefab asset itself and clears any earlier roll
 * on it.
 */
using System;
using UnityEngine;
using ValdeFen;

/// <summary>
/// A class that represents a coin prize from a crate.
/// </summary>
public class CoinCratePrize : MonoBehaviour, CratePrize
{
	private const string PATH_TO_COIN_PREFAB = "prefabs/arcade/coin_prize_pf";
	
	public Texture coinTexture;
	
	private bool _realAmountHasBeenSet = false;
	private int _realAmount;
	
	/*
	 * Implementation of CratePrize
	 */
	
	public bool IsTutorialPrize 
	{
		get;
		set;
	}
	
	public int MinAmount
	{
		get;
		set;
	}
	
	public int MaxAmount
	{
		get;
		set;
	}
	
	public int RealAmount
	{
		get
		{
			if(!_realAmountHasBeenSet)
			{
				// Integer Random.Range excludes its upper bound, hence the +1: a minimum of 10 and
				// a maximum of 50 yield any of 10 to 50.
				_realAmount = UnityEngine.Random.Range(MinAmount, MaxAmount + 1);
				_realAmountHasBeenSet = true;
			}
			
			return _realAmount;
		}
	}
	
	public float ProbabilityOfAppearance
	{
		get;
		set;
	}
	
	public string CratePrizeMessage()
	{
		return BELVONIALocalizer.LocalizeText("Txt_195")  + " " + RealAmount + " " + 
			   BELVONIALocalizer.LocalizeText("Txt_18");
	}
	
	public void AddToArcadePlayerInventory()
	{
		if(LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.I_K) && LogManager.AllowsLog())
		{
			Debug.Log("Giving " + RealAmount + " coins to the player");
		}
		
		// The earlier read already fixed the roll, so the coins granted match the logged amount.
		InventoryManager.Singleton.AddCoins(RealAmount);
		
		ArcadeAnalyticsTracking.Singleton.TrackCrateOpenedWithCoins(RealAmount);
	}
	
	public void SetPrizeTexture (Renderer pRend)
	{
		if (coinTexture) {
			pRend.material.mainTexture = coinTexture;
		}
	}
	
    public static CoinCratePrize CreatePrize()
    {
        var prefab = Resources.Load(PATH_TO_COIN_PREFAB) as GameObject;
        var prize = prefab.GetComponent<CoinCratePrize>();
        // Clears the cached roll so the next read of RealAmount draws anew.
        prize.ResetState();
        return prize;
    }
    
    private void ResetState()
    {
        _realAmount = 0;
        _realAmountHasBeenSet = false;
    }
}
