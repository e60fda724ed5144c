using UnityEngine;
using Xunit;

// In-level crates: a crate the bear's shot passes through opens the crate screen after the shot, where three taps
// break it and its prize is added and saved.
public class CratesTests
{
    private static int SavedJets()
    {
        string tubes = PlayerPrefs.GetString("persistence_tube-balance");
        return tubes.Contains("name=\"SPEED_POWERUP\" amount=\"1\"") ? 1 : tubes.Contains("name=\"SPEED_POWERUP\" amount=\"0\"") ? 0 : -1;
    }

    [Fact]
    public void ACrateTheShotCollectsBreaksOnTheCrateScreenAndItsPrizeIsSaved()
    {
        GameServer server = ArcadeLevelTests.BootToLevelSelect();
        PlayerPrefs.SetString(PlayerPrefsKeys.ONE_OF_EACH_TUBE_AWARDED, "true");
        // Arctic 1 played with one star unlocks Arctic 2, whose file holds a crate ahead of the bear.
        PlayerPackageStatusManager.Instance.PlayerPackageStatusForPackageWithId("p2").PlayerCompletedLevelWithStatus(new PlayerLevelStatus("p2-level-6", 1, false, 2000, 5));
        ArcadeLevelTests.GotoLevelSelect();
        ArcadeLevelTests.TapLevel("Arctic 2");
        Assert.True(GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.FLY_OVER_SCREEN, 20f));
        Assert.Single(GameObject.FindGameObjectsWithTag("Crater"));
        InventoryManager.Singleton.SetBoostAmount(Character.POWERUPS_TYPE.SPEED_POWERUP, 0);
        int coins = (int)InventoryManager.Singleton.GetPlayerCoins();
        ArcadeCharacter bear = ArcadeBowlingLevelController.GetInstance().character;
        ArcadeLevelTests.Shoot(bear);
        Assert.True(GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.ARCADE_CRATES_SCREEN, 15f));
        EngineHost.Run(1f);
        for (int i = 0; i < 3; i++)
        {
            EngineHost.Tap(640, 360);
            EngineHost.Run(0.5f);
        }
        string prize = GameObject.Find("prizeText").GetComponent<BELVONIAText>().Text;
        // The prize moves to the end point for a second; then the play button shows.
        EngineHost.Run(1f);
        GameRun.Tap("playButton", 1f);
        bool returned = GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.ARCADE_RETURN_SCREEN, 5f);
        server.Stop();
        Assert.True(returned, prize);
        // The service's configuration (INGAME_CRATE_INFO): 50 to 150 coins, or one jet.
        int won = PlayerPrefs.GetInt("persistence_coin-balance") - coins;
        Assert.True(SavedJets() == 0 ? won >= 50 && won <= 150 && prize.Contains(won + " coins") : SavedJets() == 1 && won == 0, prize);
    }

    [Fact]
    public void TheCratePrizesComeFromTheServicesConfigurationElseFromTheDefaultFile()
    {
        GameRun.Fresh();
        // default_config/ingame_crate_config: coins, jet, balloon and tank.
        Assert.Equal(4, IngameCratePrizeReader.ReadMostRecentIngameCrateInformation(false).AmountOfPossiblePrizes);
        PlayerPrefs.SetString("INGAME_CRATE_INFO", "[{\"prize_type\":\"magnet\",\"prize_details\":{\"min\":\"1\",\"max\":\"1\"},\"probability\":\"1\"}]");
        Boost prize = (Boost)IngameCratePrizeReader.ReadMostRecentIngameCrateInformation(false).GetRandomPrize();
        Assert.Equal(Character.POWERUPS_TYPE.MAGNET, prize.boostID);
    }
}
