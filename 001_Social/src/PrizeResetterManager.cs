/*
 * Static helpers that reset tutorial boosts and, in ResetPrizes, the initial-coins flag and crate
 * count too.
 */
using UnityEngine;

public class PrizeResetterManager {

    public PrizeResetterManager()
    {

    }

    public static void ResetPrizes()
    {
        InventoryManager.Singleton.ClearBoosts();
        InitialCoinsHelper.InitialCoinsWereResetted();

        ArcadeTutorialManager.Singleton.AmountOfCratesGivenToPlayer = 0;
    }

    public static void ResetBoosts()
    {
        InventoryManager.Singleton.ClearBoosts();
    }

} // finishClass
