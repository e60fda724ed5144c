/*
 * Each test boots a fresh game against the running service and waits until InventoryManager exists
 * and reports its inventory ready, plus 1.5 more seconds, before checking what the downloaded
 * messages did. The shop tests swap the gift action in the service's messages file for their own
 * action, boot, and tap the start message at the screen centre. The file is restored and the
 * server stopped in a finally block.
 */
using UnityEngine;
using Xunit;

// The message system: the GameBoost service's configs applied at the start, a UI message from the
// server with its click targets, and an in-game message's gift and shop.
public class MessagesTests
{
    private static GameServer Boot()
    {
        GameRun.Fresh();
        GameServer server = GameRun.Start(SceneTable.FIRST_SCENE);
        Run(() => InventoryManager.Singleton != null, 60f);
        bool ready = false;
        InventoryManager.Singleton.InventoryReady.Add(() => ready = true);
        Run(() => ready, 60f);
        // A condition that never holds turns Run into a plain 1.5-second wait of frames.
        Run(() => false, 1.5f);
        return server;
    }

    // Frames with a little more real time than GameRun gives, for the server's and the images' downloads.
    private static bool Run(System.Func<bool> pCondition, float pSeconds)
    {
        return EngineHost.RunUntil(() => { System.Threading.Thread.Sleep(10); return pCondition(); }, pSeconds);
    }

    [Fact]
    public void TheServiceConfigsTurnTheExtraShotOfferOnAndSetItsPrice()
    {
        GameServer server = Boot();
        server.Stop();
        Assert.True(ExtraShotConfigurationReader.IsExtraShotActive());
        // The 1 failure and the price of 500 come from the service's configs; the price is read
        // from the PlayerPrefs key named by the enum member.
        Assert.Equal(1, ExtraShotConfigurationReader.GetFailuresRequiredForExtraShot());
        Assert.Equal(500, PlayerPrefs.GetInt("" + DebugPanel.PREF_KEY.EXTRA_SHOT_PRICE));
        // The service also sends sc-weekly-levels, which the game logs as a message it does not
        // recognise.
        Assert.Contains(GameRun.Log, line => line.Contains("couldn't recognize message with name : sc-weekly-levels"));
    }

    [Fact]
    public void TheUIMessageFromTheServerOpensTheStoreFromItsStoreArea()
    {
        GameServer server = Boot();
        // The start message is closed before going to the UI messages screen, where the tap below
        // must reach the UI message.
        GameObject.Find("InGameMessageHelper").GetComponent<ValdeFen.GameBoost.InGameMessageHelper>().CloseMessage();
        GameObject.FindWithTag("MenuController").GetComponent<MenuManager>().Goto(MenuManager.Screens.UI_MESSAGES_SCREEN);
        bool shown = Run(() => GameObject.Find("ui_message_sprite") != null, 10f);
        Assert.True(shown, string.Join("\n", GameRun.Log));
        EngineHost.Run(0.5f);
        Rect image = GameObject.Find("ui_message_sprite").GetComponent<BELVONIASprite>().GetUnityScreenBounds();
        // The tap lands a quarter across and a fifth down the image; for example, on a 400 by 300
        // image at 0,0 that is 100,60, which must fall in the message's store area.
        EngineHost.Tap(image.x + image.width * 0.25f, image.y + image.height * 0.2f);
        Run(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.POLAR_CAVE_SCREEN_TUBES, 5f);
        // The screen is read before stopping the server and asserted after it, so the server stops
        // even when the store did not open.
        Screens reached = MenuManager.ScreenBeingDisplayed;
        server.Stop();
        Assert.Equal(MenuManager.Screens.POLAR_CAVE_SCREEN_TUBES, reached);
    }

    [Fact]
    public void TheStartMessagesGiftAddsItsCoins()
    {
        GameServer server = Boot();
        int coins = (int)InventoryManager.Singleton.GetPlayerCoins();
        TapTheStartMessage();
        // Waiting for the generic popup gives the gift time to be applied; the 100 coins expected
        // match the coins gift in the service's messages.
        Run(() => GameObject.Find("InGameMessageHelper/pb_generic_popup_animation(Clone)") != null, 5f);
        server.Stop();
        Assert.Equal(coins + 100, (int)InventoryManager.Singleton.GetPlayerCoins());
    }

    [Fact]
    public void AStartMessagesShopOpensTheTubeStoreOnItsTubeAndBackReturnsToTheMenu()
    {
        WithStartMessage("SHOP|{\"type\":\"tubes\",\"id\":\"MAGNET\"}", () =>
        {
            Run(() => GameObject.Find("polar_cave_popup_animation(Clone)") != null, 5f);
            EngineHost.Run(0.5f);
            Assert.Equal("Magnet", GameObject.Find("polar_cave_popup_animation(Clone)/boostNameLabel").GetComponent<BELVONIAText>().Text);
            GameRun.Tap("polar_cave_popup_animation(Clone)/backButton", 0.5f);
        });
        Assert.Null(GameObject.Find("polar_cave_popup_animation(Clone)"));
        // Back from the tube store must leave the main camera at x=0 and the main menu sprite
        // rendering, with no bad-data or exception lines logged.
        Assert.Equal(0f, GameObject.FindWithTag("MainCamera").transform.position.x);
        Assert.True(GameObject.Find("pb_arcade_main_menu_animation(Clone)/_sprite").GetComponent<Renderer>().enabled);
        Assert.DoesNotContain(GameRun.Log, line => line.Contains("Bad Data") || line.StartsWith("Exception"));
    }

    [Fact]
    public void AStartMessagesShopForAnUnknownTubeLeavesTheMenuAsItWas()
    {
        WithStartMessage("SHOP|{\"type\":\"tubes\",\"id\":\"HAT\"}", () =>
        {
            // HAT names no known tube, so bad data is logged; a popup is closed only if one opened
            // anyway, so the final asserts check the menu either way.
            Run(() => false, 1f);
            if (GameObject.Find("polar_cave_popup_animation(Clone)") != null)
            {
                GameRun.Tap("polar_cave_popup_animation(Clone)/backButton", 0.5f);
            }
        });
        Assert.Contains(GameRun.Log, line => line.Contains("Bad data in SHOP message"));
        Assert.Equal(0f, GameObject.FindWithTag("MainCamera").transform.position.x);
        Assert.True(GameObject.Find("pb_arcade_main_menu_animation(Clone)/_sprite").GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void AMessagesDownloadAfterTheStartsOneFinishes()
    {
        GameServer server = Boot();
        // A second download started after the boot's own must also finish within 10 seconds.
        MessageSystem.Instance.BeginMessagesDownload(false);
        bool finished = Run(() => MessageSystem.Instance.DownloadFinished, 10f);
        server.Stop();
        Assert.True(finished);
    }

    // Boots with the service's start message's gift action replaced by pAction, taps that message and runs pAfterTap;
    // the shipped messages come back after.
    private static void WithStartMessage(string pAction, System.Action pAfterTap)
    {
        string file = System.IO.Path.Combine(System.AppContext.BaseDirectory, "GameBoostService", "messages.txt");
        string shipped = System.IO.File.ReadAllText(file);
        // Only the exact coins gift text is replaced; if the file does not hold it, the boot runs
        // on the shipped messages unchanged.
        System.IO.File.WriteAllText(file, shipped.Replace("GIFT|{\"type\":\"coins\",\"amount\":\"100\"}", pAction));
        GameServer server = Boot();
        try
        {
            TapTheStartMessage();
            pAfterTap();
        }
        finally
        {
            System.IO.File.WriteAllText(file, shipped);
            server.Stop();
        }
    }

    private static void TapTheStartMessage()
    {
        // APP_START is raised directly so the start message shows again; the 1.5-second wait lets
        // its image show before the press and release at 640,360.
        InGameMessageManager.Instance.NotifyEvent(InGameEvents.APP_START, null);
        Run(() => false, 1.5f);
        EngineHost.PressMouseButton(0, 640f, 360f);
        EngineHost.ReleaseMouseButton(0, 640f, 360f);
    }
}
