/*
 * Builds on first access a static array of crate prizes copied by index from the boost manager's
 * boost list, then serves its length and entries. Boosts with id NONE leave their slot null, so
 * indices still match the boost list.
 */
using UnityEngine;

public class CratePrizeManager
{
	private static CratePrize [] _prize;
	public static CratePrize[] AvailablePrizes {
		get {
			if( _prize == null) {
				_prize = new CratePrize[BoostManager.Singleton.GetAmountOfBoosts()];
				
				Boost tmp = null;
				
				for (int i = 0; i < BoostManager.Singleton.GetAmountOfBoosts(); i++) {
					tmp = BoostManager.Singleton.GetBoostByIndex(i);
					
					if(tmp.boostID != Character.POWERUPS_TYPE.NONE) _prize[i] = BoostManager.Singleton.GetBoostByIndex(i);
				}
			}
			
			return _prize;		
		}
	}
	
	public static int GetAmountOfPrizes()
	{
		return AvailablePrizes.Length;
	}
	
	public static CratePrize GetPrizeByIndex(int pIndex)
	{
		if ( pIndex < 0 || pIndex >= AvailablePrizes.Length ) {
			if (LogManager.AllowsLog() ) {
				Debug.LogError("Out of bounds index received at CratePrizeManager " + pIndex);
			}
		}
		return AvailablePrizes[pIndex];
	}
}
