using UnityEngine;
using Xunit;

// Tutorial: Play resumes the saved tutorial level; the last one's score card leads to the tube store,
// and leaving the tutorial for the first regular level grants one of each tube and the initial coins.
public class TutorialTests
{
    [Fact]
    public void TheLastTutorialLevelLeadsToTheStoreAndLeavingTheTutorialGrantsOneOfEachTubeAndTheInitialCoins()
    {
        GameServer server = GameRun.BootToMainMenu();
        PlayerPrefs.SetInt(PlayerPrefsKeys.CURRENT_TUTORIAL_LEVEL, 4);
        GameRun.Tap("playButton", 0.2f);
        // The loading screen shows the level's tutorial hint.
        Assert.Equal("The snowball gun shoots pins", GameObject.Find("hint1").GetComponent<BELVONIAText>().Text);
        Assert.True(GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.CHOOSE_BOOST_ARCADE_SCREEN, 20f));
        Assert.Equal("Tutorial 5", LevelSelectProcessUtils.GetSelectedLevel().Name);
        EngineHost.Run(1f);
        int coinsBefore = (int)InventoryManager.Singleton.GetPlayerCoins();
        GameRun.Tap("boost5", 0.5f);
        ArcadeLevelTests.Shoot(ArcadeBowlingLevelController.GetInstance().character);
        // The tutorial stops the bear and waits for the snowball gun's button.
        Assert.True(GameRun.RunUntil(() => Time.timeScale == 0f, 10f));
        GameRun.Tap("powerUpButton", 1f);
        Assert.True(GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.ARCADE_SCORECARD_SCREEN, 20f));
        // Winning the last tutorial level ends tutorial mode; the tubes wait for the first regular level.
        Assert.Equal("false", PlayerPrefs.GetString(PlayerPrefsKeys.TUTORIAL_MODE));
        Assert.False(PlayerPrefs.HasKey(PlayerPrefsKeys.ONE_OF_EACH_TUBE_AWARDED));
        Assert.False(PlayerPrefs.HasKey("CompletedGames"));
        EngineHost.Run(3f);
        ArcadeLevelTests.TapButton("nextButton");
        Assert.True(GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.TUTORIAL_TO_STORE_SCREEN, 5f));
        int coins = (int)InventoryManager.Singleton.GetPlayerCoins();
        GameRun.Tap("screenTap", 4f);
        GameRun.Tap("back_button", 1f);
        GameRun.Tap("backButton", 1f);
        Assert.True(GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.FLY_OVER_SCREEN, 20f));
        server.Stop();
        Assert.Equal("Arctic 1", LevelSelectProcessUtils.GetSelectedLevel().Name);
        Assert.Equal(coinsBefore + 2500, coins);
        foreach (Character.POWERUPS_TYPE tube in new Character.POWERUPS_TYPE[] { Character.POWERUPS_TYPE.CIRCUS, Character.POWERUPS_TYPE.HORSE_SHOE, Character.POWERUPS_TYPE.LAB_VIALS, Character.POWERUPS_TYPE.MAGNET, Character.POWERUPS_TYPE.SNOWBALL_GUN, Character.POWERUPS_TYPE.SPEED_POWERUP, Character.POWERUPS_TYPE.SUPER_SUIT, Character.POWERUPS_TYPE.TESLA, Character.POWERUPS_TYPE.WINGS })
        {
            Assert.Equal(1, InventoryManager.Singleton.GetBoostAmount(tube));
        }
        Assert.Equal(0, InventoryManager.Singleton.GetBoostAmount(Character.POWERUPS_TYPE.UNICORN));
    }
}
