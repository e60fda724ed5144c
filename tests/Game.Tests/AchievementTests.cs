/*
 * Clearing the first arctic level with its first shot unlocks Perfect Shot, and the test checks
 * this in three places: the banner title, the saved progress and the game-center achievements
 * list. Setting the tube-award key before tapping Arctic 1 lets the level open straight to its
 * fly-over. The test then backs out of the scorecard and level select to the achievements tab.
 * There it reads every SingleAchievement on screen into a map from title to text.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Achievements: a level cleared by its first shot unlocks Perfect Shot, which is saved, shown on the
// banner and listed on the game-center screen.
public class AchievementTests
{
    [Fact]
    public void APerfectFirstShotUnlocksPerfectShotWhichIsSavedBanneredAndListedOnTheGameCenterScreen()
    {
        GameServer server = GameRun.BootToMainMenu();
        ArcadeLevelTests.GotoLevelSelect();
        PlayerPrefs.SetString(PlayerPrefsKeys.ONE_OF_EACH_TUBE_AWARDED, "true");
        ArcadeLevelTests.TapLevel("Arctic 1");
        Assert.True(GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.FLY_OVER_SCREEN, 20f));
        ArcadeLevelTests.Shoot(ArcadeBowlingLevelController.GetInstance().character);
        Assert.True(GameRun.RunUntil(() => GameObject.Find("bannerController") != null, 15f));
        Assert.Equal("Perfect Shot", GameObject.Find("bannerController").GetComponent<AchievementBanner>().bannerTitle.Text);
        // The progress is reloaded from saved player data first, so the 100 read next is the
        // stored value.
        AchievementManager.Instance.LoadPlayerData();
        Assert.Equal(100, AchievementManager.Instance.GetAchievementProgress("Perfect_Shot"));

        Assert.True(GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.ARCADE_SCORECARD_SCREEN, 15f));
        EngineHost.Run(3f);
        ArcadeLevelTests.TapButton("homeButton");
        Assert.True(GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.LEVEL_SELECT, 15f));
        EngineHost.Run(1f);
        GameRun.Tap("_backButton", 3f);
        GameRun.Tap("gameCenterButton", 2f);
        GameRun.Tap("achievementsTab", 1f);
        server.Stop();
        // Each value is the progress text, with " locked" added when the unknown icon is rendered.
        // An unlocked achievement reads "100%" and an untouched one reads "0% locked".
        Dictionary<string, string> listed = new Dictionary<string, string>();
        foreach (SingleAchievement each in Object.FindObjectsOfType(typeof(SingleAchievement)))
        {
            listed[each.TitleText] = each.ProgressText + (each.UnknowIcon.renderer.enabled ? " locked" : "");
        }
        Assert.Equal("100%", listed["Perfect Shot"]);
        Assert.Equal("0% locked", listed["Chain Reaction"]);
    }
}
