using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Achievements: the levels a player finishes count toward an achievement, which is saved, shown on
// the banner and listed on the game-center screen.
public class AchievementTests
{
    // Boots to the main menu and closes the in-game message if one shows, as a player does.
    private static GameServer BootToMainMenu(out string pFolder)
    {
        pFolder = GameRun.Fresh();
        GameServer server = GameRun.Start(SceneTable.FIRST_SCENE);
        Assert.True(GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.MAIN_MENU && Object.FindObjectsOfType(typeof(MainMenuArcade)).Length > 0, 60f));
        EngineHost.Run(1f);
        if (GUI.Drawn.Count > 0)
        {
            EngineHost.Tap(640, 360);
            EngineHost.Run(0.5f);
            Tap("closeButton");
        }
        AchievementManager.Instance.LoadAllAchievements();
        AchievementManager.Instance.LoadPlayerData();
        return server;
    }

    private static void Tap(string pName)
    {
        GameRun.Tap(pName, 0.5f);
    }

    // Finishes five levels of a package of five with three stars, as a level's end does, then runs
    // the score card's check of consecutive levels. The package's level list is the test's own.
    private static void FinishLevels(string pFolder)
    {
        string resources = EngineHost.ResourcesPath, levels = "";
        for (int i = 1; i <= 5; i++)
        {
            levels += "<LevelGroup unlockStars=\"0\"><Level name=\"L" + i + "\" packageId=\"p2\" resource=\"Levels/level_" + i + "\"/></LevelGroup>";
        }
        Directory.CreateDirectory(Path.Combine(pFolder, "Xmls/Packages/p2"));
        File.WriteAllText(Path.Combine(pFolder, "Xmls/Packages/p2/PBLevels.xml"), "<Levels>" + levels + "</Levels>");
        PlayerPackageStatusManager.Instance.PlayerPackageStatusForPackageWithId("p2");
        EngineHost.ResourcesPath = pFolder;
        LevelSelectProcessUtils.SelectPackage(new PackageData("p2", "Arctic", "", 1, 0, 0, false, ""));
        EngineHost.ResourcesPath = resources;
        foreach (LevelData level in LevelSelectProcessUtils.GetCurrentPackageInformation().RegularLevelsInPackage())
        {
            LevelSelectProcessUtils.GetSelectedPackageStatus().PlayerCompletedLevelWithStatus(new PlayerLevelStatus(level.LevelId, 3, false, 0, 0));
        }
        new ConsecutiveLevelAchievementChecker().CheckForConsecutiveAchievements(LevelSelectProcessUtils.GetCurrentPackageInformation());
        GameRun.RunUntil(() => GameObject.Find("consecutive_level_achievement_checker") == null, 10f);
    }

    [Fact]
    public void FiveThreeStarLevelsUnlockConstellationsWhichIsSavedBanneredAndListedOnTheGameCenterScreen()
    {
        string folder;
        GameServer server = BootToMainMenu(out folder);
        FinishLevels(folder);

        AchievementBanner banner = GameObject.Find("bannerController").GetComponent<AchievementBanner>();
        Assert.Equal("Constellations", banner.bannerTitle.Text);
        Assert.True(GameRun.RunUntil(() => !banner.bannerAnimation.IsPlaying, 10f));
        AchievementManager.Instance.LoadPlayerData();
        Assert.Equal(100, AchievementManager.Instance.GetAchievementProgress("Constellations"));

        MenuManager menu = GameObject.FindGameObjectWithTag("MenuController").GetComponent<MenuManager>();
        menu.Goto(MenuManager.Screens.GAME_CENTER_SCREEN);
        EngineHost.Run(1f);
        Tap("achievementsTab");
        Dictionary<string, string> listed = new Dictionary<string, string>();
        foreach (SingleAchievement each in Resources.FindObjectsOfTypeAll(typeof(SingleAchievement)))
        {
            listed[each.TitleText] = each.ProgressText + (each.UnknowIcon.renderer.enabled ? " locked" : "");
        }
        Assert.Equal("100%", listed["Constellations"]);
        Assert.Equal("0% locked", listed["Clear The Decks"]);
        server.Stop();
    }
}
