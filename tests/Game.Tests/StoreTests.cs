using System;
using UnityEngine;
using Xunit;

// The store, in-app purchases, the daily crate and the rate prompt, from the main menu.
public class StoreTests
{
    private static GameServer Boot()
    {
        GameRun.Fresh();
        GameServer server = GameRun.Start(SceneTable.FIRST_SCENE);
        // Waits for the main menu object rather than the MAIN_MENU screen, then closes every
        // in-game message helper found, so no message is open when tapping starts.
        GameRun.RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(MainMenuArcade)).Length > 0, 60f);
        EngineHost.Run(1f);
        foreach (ValdeFen.GameBoost.InGameMessageHelper message in UnityEngine.Object.FindObjectsOfType(typeof(ValdeFen.GameBoost.InGameMessageHelper))) message.CloseMessage();
        EngineHost.Run(0.5f);
        return server;
    }

    private static void Goto(Screens pScreen)
    {
        GameObject.FindWithTag("MenuController").GetComponent<MenuManager>().Goto(pScreen);
        // RunUntil's result is not checked, so a screen that never shows only surfaces in later
        // asserts.
        GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == pScreen, 5f);
        EngineHost.Run(0.5f);
    }

    private static void Tap(string pName)
    {
        GameRun.Tap(pName, 0.3f);
    }

    [Fact]
    public void ATubePackIsBoughtWithCoins()
    {
        GameServer server = Boot();
        InventoryManager.Singleton.AddCoins(300);
        Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_BASIC);
        int jets = InventoryManager.Singleton.GetBoostAmount(Character.POWERUPS_TYPE.SPEED_POWERUP);
        // Opens the tubes view and backs out of it before buying.
        Tap("tubesButton");
        EngineHost.Run(1f);
        Tap("back_button");
        Tap("buyButton");
        Tap("bundleA");
        EngineHost.Run(1f);
        // Starting from the coins Boot left plus the 300 added, the first pack is expected to
        // leave 50.
        Assert.Equal(50, (int)InventoryManager.Singleton.GetPlayerCoins());
        Assert.Equal(jets + 1, InventoryManager.Singleton.GetBoostAmount(Character.POWERUPS_TYPE.SPEED_POWERUP));
        // The same pack again, with only 50 coins: the coins stay and the coins popup opens
        // instead.
        Tap("buyButton");
        Tap("bundleA");
        server.Stop();
        Assert.Equal(50, (int)InventoryManager.Singleton.GetPlayerCoins());
        Assert.NotNull(GameObject.Find("pb_coins_popup_pf(Clone)"));
        // The tap must reach a receiver and nothing may throw along the way.
        Assert.DoesNotContain(GameRun.Log, line => line.Contains("OnTubeSelected has no receiver") || line.StartsWith("Exception"));
    }

    [Fact]
    public void AnUnpaidPurchaseGivesNothing()
    {
        GameServer server = Boot();
        Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_COINS);
        int coins = (int)InventoryManager.Singleton.GetPlayerCoins();
        Tap("coinsA");
        EngineHost.Run(2f);
        Assert.Equal(coins, (int)InventoryManager.Singleton.GetPlayerCoins());
        Assert.False(PlayerPrefs.HasKey("FIRST_PURCHASE"));
        Assert.Contains(GameRun.Log, line => line.Contains("purchaseProduct coins_small_a (unpaid)"));
        // A paid purchase (the test's own call) adds its coins once.
        Tap("closeButton");
        GoogleIAB.TestSetNextPurchasePaid(true);
        Tap("coinsA");
        EngineHost.Run(3f);
        server.Stop();
        // coins_small_a adds 1000 coins, once.
        Assert.Equal(coins + 1000, (int)InventoryManager.Singleton.GetPlayerCoins());
        Assert.True(PlayerPrefs.HasKey("FIRST_PURCHASE"));
    }

    [Fact]
    public void ADueDailyCratePaysForConsecutiveDays()
    {
        GameServer server = Boot();
        DateTime today = DateTime.UtcNow.Date;
        // Concatenating the enum with an empty string gives its name, which is the PlayerPrefs
        // key. Yesterday's confirmation after 2 days in a row makes today a third consecutive day.
        PlayerPrefs.SetString("" + DebugPanel.PREF_KEY.LAST_CONFIRMED_DAILY_CRATE_TIME, today.AddDays(-1).ToString());
        PlayerPrefs.SetInt("" + DebugPanel.PREF_KEY.CONSECUTIVE_DAYS_THAT_PLAYER_USED_APP, 2);
        PlayerPrefs.SetInt("" + DebugPanel.PREF_KEY.DAILY_CRATE_HAS_BEEN_AWARDED, 1);
        // A server time of 10:00 today, UTC, falls on the day after the last confirmation, so a
        // crate is due.
        DailyCrateStateModifier.SetMostRecentServerTime(today.AddHours(10).ToString("o"), true);
        Assert.True(DailyCrateState.ShouldGiveDailyCrateToPlayer);
        int coins = (int)InventoryManager.Singleton.GetPlayerCoins();
        DailyCrateState.GoToDailyCrateScreen(GameObject.FindWithTag("MenuController").GetComponent<MenuManager>());
        GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.DAILY_CRATE_SCREEN, 5f);
        EngineHost.Run(0.5f);
        // The crate is given as its screen opens, and so are its coins: a player who leaves now keeps them.
        Assert.Equal(coins + 300, PlayerPrefs.GetInt("persistence_coin-balance"));
        // Three taps on the screen centre break the crate.
        for (int i = 0; i < 3; i++) { EngineHost.Tap(640, 360); EngineHost.Run(0.3f); }
        EngineHost.Run(1.5f);
        Tap("anyPlaceTap");
        Tap("anyPlaceTap");
        server.Stop();
        // The count of 2 set above becomes 3.
        Assert.Equal(3, PlayerPrefs.GetInt("" + DebugPanel.PREF_KEY.CONSECUTIVE_DAYS_THAT_PLAYER_USED_APP));
        Assert.True((int)InventoryManager.Singleton.GetPlayerCoins() >= coins + 300);
        // Once given, the crate is not due again on the same day.
        Assert.False(DailyCrateState.ShouldGiveDailyCrateToPlayer);
    }

    [Fact]
    public void TheRatePromptShowsAfterTwentyGames()
    {
        GameServer server = Boot();
        // One game short of the threshold: leaving the menu and coming back shows no prompt; at
        // the threshold it does.
        PlayerPrefs.SetInt("CompletedGames", MainMenuArcade.GAMES_BEFORE_RATE_POPUP - 1);
        Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_BASIC);
        Goto(MenuManager.Screens.MAIN_MENU);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(RateMessage)));
        PlayerPrefs.SetInt("CompletedGames", MainMenuArcade.GAMES_BEFORE_RATE_POPUP);
        Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_BASIC);
        Goto(MenuManager.Screens.MAIN_MENU);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType(typeof(RateMessage)));
        Tap("rateButton");
        EngineHost.Run(0.5f);
        server.Stop();
        // Rating is stored and closes the prompt.
        Assert.Equal("true", PlayerPrefs.GetString("AppRated"));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(RateMessage)));
    }

    [Fact]
    public async System.Threading.Tasks.Task ADescriptionWithAWordWiderThanTheLineIsSplitAcrossLines()
    {
        GameRun.Fresh();
        string description = "Fires a " + new string('x', 60) + " far away";
        // Runs on a worker task, so a formatter that never returns fails the test after 5 seconds
        // instead of blocking it.
        System.Threading.Tasks.Task<string> format = System.Threading.Tasks.Task.Run(() => TextFormatter.FormatDescriptionText(description));
        Assert.Same(format, await System.Threading.Tasks.Task.WhenAny(format, System.Threading.Tasks.Task.Delay(5000)));
        // Spaces and line breaks aside, the text must be unchanged: the 60-letter word is split
        // across lines, not dropped or cut.
        Assert.Equal(description.Replace(" ", ""), (await format).Replace(" ", "").Replace("\n", ""));
    }
}
