/*
 * Narrows the inventory's purchase list to coin packs. A pack qualifies when it is active and its
 * storeId parses to one of the nine ids listed here.
 */
using System.Collections.Generic;
using System.Linq;
using ValdeFen;

public class CoinPacksReader
{
	private static PurchasesEnum[] CoinPurchasesIds = { 
	    PurchasesEnum.SmallCoinPurchaseA,
	    PurchasesEnum.SmallCoinPurchaseB, 
		PurchasesEnum.SmallCoinPurchaseC,
		PurchasesEnum.BigCoinPurchaseA, 
		PurchasesEnum.BigCoinPurchaseB,
		PurchasesEnum.BigCoinPurchaseC, 
		PurchasesEnum.BigCoinPurchaseD,
		PurchasesEnum.BigCoinPurchaseE, 
		PurchasesEnum.BigCoinPurchaseF
	};
	
	public static IEnumerable<CoinPurchaseData> GetActiveCoinPacks() {
		List<CoinPurchaseData> allPacks = InventoryManager.Singleton.GetAllPurchases();
		// Where is lazy, so the filter runs each time the result is enumerated, over the list
		// fetched here.
		return allPacks.Where(CoinPackIsActive);
	}

	private static bool CoinPackIsActive(CoinPurchaseData data) {
		if (!data.active) {
			return false;
		}
	
		var packStoreId = PBUtils.ParseEnum<PurchasesEnum>(data.storeId);
		return CoinPurchasesIds.Contains(packStoreId);
	}
}
