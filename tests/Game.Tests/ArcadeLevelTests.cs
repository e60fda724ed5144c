using UnityEngine;
using Xunit;

// Arcade levels: level select with its locks, a level loaded from its file, and the star rules.
public class ArcadeLevelTests
{
    internal static GameServer BootToLevelSelect()
    {
        GameRun.Fresh();
        GameServer server = GameRun.Start(SceneTable.FIRST_SCENE);
        GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.MAIN_MENU, 60f);
        GotoLevelSelect();
        return server;
    }

    // From the main menu through the loading screen to level select, as Play does once the tutorial is over.
    internal static void GotoLevelSelect()
    {
        MenuManager.comeFromEditor = false;
        PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.LEVEL_SELECT_LOAD;
        GameObject.FindGameObjectWithTag("MenuController").GetComponent<MenuManager>().Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN);
        GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.LEVEL_SELECT, 10f);
        EngineHost.Run(1f);
    }

    // Boots to level select and enters Arctic 1, up to its fly-over; the tube grant on leaving the tutorial is taken as given.
    internal static GameServer EnterArctic1()
    {
        GameServer server = BootToLevelSelect();
        PlayerPrefs.SetString(PlayerPrefsKeys.ONE_OF_EACH_TUBE_AWARDED, "true");
        TapLevel("Arctic 1");
        GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.FLY_OVER_SCREEN, 20f);
        return server;
    }

    internal static void TapLevel(string pName)
    {
        foreach (LevelSelectButton button in Object.FindObjectsOfType(typeof(LevelSelectButton)))
        {
            if (((LevelData)button.customTag).Name == pName)
            {
                Vector2 center = button.transform.Find("_hitArea").GetComponent<BELVONIASprite>().GetUnityScreenBounds().center;
                EngineHost.Tap(center.x, center.y);
            }
        }
    }

    [Fact]
    public void TheFirstLevelLoadsFromItsFileIntoThePreviewScene()
    {
        GameServer server = BootToLevelSelect();
        // The tube grant on leaving the tutorial (inventory) is not this test's subject.
        PlayerPrefs.SetString(PlayerPrefsKeys.ONE_OF_EACH_TUBE_AWARDED, "true");
        TapLevel("Arctic 1");
        bool flyOver = GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.FLY_OVER_SCREEN, 20f);
        server.Stop();
        Assert.True(flyOver, string.Join("\n", GameRun.Log));
        // Nothing on the way through level select throws.
        Assert.DoesNotContain(GameRun.Log, line => line.StartsWith("Exception"));
        Assert.Equal("pb_arcade_bowling_preview_scene", Application.loadedLevelName);
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Pin").Length);
        Assert.Equal(2, GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelPropertiesController>().NumberOfShots);
    }

    internal static void TapButton(string pName)
    {
        EngineHost.Run(1f);
        Transform button = GameObject.Find(pName).transform;
        Vector2 center = (button.Find("_hitArea") ?? button).GetComponentInChildren<BELVONIASprite>().GetUnityScreenBounds().center;
        EngineHost.Tap(center.x, center.y);
    }

    // Skips the fly-over, plays without a boost, waits for the slingshot and pulls the bear back 180 pixels.
    internal static void Shoot(ArcadeCharacter pBear, int pAimX = 640)
    {
        if (MenuManager.ScreenBeingDisplayed == MenuManager.Screens.FLY_OVER_SCREEN)
        {
            TapButton("skipButton");
            EngineHost.Run(2f);
        }
        TapButton("playButton");
        Assert.True(GameRun.RunUntil(() => pBear.ReadyToPullSlingshot, 10f));
        Pull(pAimX);
    }

    // A finger pulls the bear back 180 pixels from the slingshot, toward pAimX, and lets go.
    internal static void Pull(int pAimX = 640)
    {
        EngineHost.BeginTouch(0, 640, 310);
        for (int i = 1; i <= 8; i++)
        {
            EngineHost.Run(0.05f);
            EngineHost.MoveTouch(0, 640 + (pAimX - 640) * i / 8, 310 - 180 * i / 8);
        }
        EngineHost.EndTouch(0, pAimX, 130);
    }

    [Fact]
    public void AStraightShotKnocksAllSixPinsAndTheScoreCardSavesThreeStars()
    {
        GameServer server = EnterArctic1();
        ArcadeBowlingLevelController level = ArcadeBowlingLevelController.GetInstance();
        Shoot(level.character);
        // All pins down ends the level on the first of its two shots.
        bool scoreCard = GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.ARCADE_SCORECARD_SCREEN, 15f);
        EngineHost.Run(3f);
        Assert.True(scoreCard, string.Join("\n", GameRun.Log));
        Assert.Equal(6, level.CurrentPlayer.CurrentPlayerStats.DroppedPins);
        int score = ArcadeScoreManager.Instance.TotalArcadeScore();
        Assert.InRange(score, 9000, int.MaxValue);
        Assert.Equal("Total score: " + score, GameObject.Find("totalScoreText").GetComponent<BELVONIAText>().Text);
        Assert.Equal("6/6", GameObject.Find("droppedPinsText").GetComponent<BELVONIAText>().Text);
        PlayerLevelStatus status = LevelSelectProcessUtils.GetSelectedLevel().LevelStatus;
        Assert.Equal(3, status.Stars);
        Assert.Equal(score, status.MaxScoreAchieved);
        Assert.Contains("stars=\"3\"", PlayerPrefs.GetString("p2-1-levelstatus"));
        // A finished game counts toward the rate prompt.
        Assert.Equal(1, PlayerPrefs.GetInt("CompletedGames"));
        Assert.False(new CurrentPackageInformation(GameProgressManager.ReadPackageInfo("p2")).RegularLevelsInPackage()[1].IsLocked);
        // Restart, enabled once the stars and the pin bar have played, replays the level from its first shot.
        TapButton("restartButton");
        Assert.True(GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.CHOOSE_BOOST_ARCADE_SCREEN, 20f));
        server.Stop();
        Assert.Equal(6, System.Array.FindAll(GameObject.FindGameObjectsWithTag("Pin"), pin => !pin.GetComponent<ArcadePin>().IsDown).Length);
    }

    [Fact]
    public void AfterAFailureTooFewPinsOfferTheExtraShotThatCoinsBuy()
    {
        GameServer server = EnterArctic1();
        ArcadeBowlingLevelController level = ArcadeBowlingLevelController.GetInstance();
        // The service's configuration asks for one failed game before the offer.
        ExtraShotGameStateChecker.Instance.Failures = 1;
        InventoryManager.Singleton.SetCoins(1000);
        Shoot(level.character, 900);
        GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.CHOOSE_BOOST_ARCADE_SCREEN, 30f);
        Shoot(level.character, 900);
        bool offered = GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.BUY_SHOTS_SCREEN, 15f);
        Assert.True(offered && level.ShouldShowExtraShot);
        EngineHost.Run(0.5f);
        int price = int.Parse(GameObject.Find("extraShotText").GetComponent<BELVONIAText>().Text);
        TapButton("buyButton");
        bool oneMore = GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.ARCADE_RETURN_SCREEN, 5f);
        server.Stop();
        Assert.True(oneMore);
        Assert.Equal(1000f - price, InventoryManager.Singleton.GetPlayerCoins());
    }

    [Fact]
    public void ALevelWithoutTheStarsOfTheOneBeforeStaysLocked()
    {
        GameServer server = BootToLevelSelect();
        TapLevel("Arctic 2");
        EngineHost.Run(2f);
        server.Stop();
        // The more-stars pop-up tells how many stars the level needs.
        Assert.Equal("Level locked", GameObject.Find("pb_popup/pop_up/header_text_ref/text").GetComponent<BELVONIAText>().Text);
        Assert.Equal("You need 1 stars to unlock this level", GameObject.Find("pb_popup/pop_up/subtitle_text_ref/text").GetComponent<BELVONIAText>().Text);
        Assert.Equal(MenuManager.Screens.LEVEL_SELECT, MenuManager.ScreenBeingDisplayed);
        Assert.Equal("pb_main_menu_scene", Application.loadedLevelName);
        Assert.NotEqual("Arctic 2", LevelSelectProcessUtils.GetSelectedLevel() == null ? null : LevelSelectProcessUtils.GetSelectedLevel().Name);
    }

    [Fact]
    public void StarsNeedTheMinimumPinsAndThenTheScoresOfLevelParameters()
    {
        GameServer server = BootToLevelSelect();
        server.Stop();
        LevelData level = new CurrentPackageInformation(GameProgressManager.ReadPackageInfo("p2")).RegularLevelsInPackage()[0];
        LevelSelectProcessUtils.SelectLevel(level);
        // level_1: 5 pins for the first star, 5000 and 9000 points for the second and third.
        int[,] cases = { { 4, 9999, 0 }, { 5, 4999, 1 }, { 5, 5000, 2 }, { 6, 9000, 3 } };
        for (int i = 0; i < cases.GetLength(0); i++)
        {
            ArcadePlayer player = new ArcadePlayer();
            ArcadePinManager.Instance.ResetState();
            for (int pin = 0; pin < cases[i, 0]; pin++)
            {
                ArcadePinManager.Instance.PinIsDown(null);
            }
            player.PinIsDown(null);
            player.ArcadeScoreIncrementedToValue(0, cases[i, 1]);
            StarGiverUtils.StarsForPlayer(player);
            Assert.Equal(cases[i, 2], player.CurrentPlayerStats.AccomplishedGoals.Count);
        }
    }

    [Fact]
    public void TheGameSuspendedDuringALevelOpensThePauseScreen()
    {
        GameServer server = EnterArctic1();
        TapButton("skipButton");
        EngineHost.Run(2f);
        TapButton("playButton");
        GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.INGAME_EDITOR_SCREEN, 10f);
        EngineHost.Run(1f);
        Assert.Equal(MenuManager.Screens.INGAME_EDITOR_SCREEN, MenuManager.ScreenBeingDisplayed);
        EngineHost.SendApplicationPause(true);
        bool paused = GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.EDITOR_PAUSE_SCREEN, 5f);
        server.Stop();
        Assert.True(paused);
    }
}
