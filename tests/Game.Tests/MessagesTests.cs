using UnityEngine;
using Xunit;

// The message system: the GameBoost service's configs applied at the start, a UI message from the
// server with its click targets, and an in-game message's gift.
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
        Assert.Equal(1, ExtraShotConfigurationReader.GetFailuresRequiredForExtraShot());
        Assert.Equal(500, PlayerPrefs.GetInt("" + DebugPanel.PREF_KEY.EXTRA_SHOT_PRICE));
        Assert.Contains(GameRun.Log, line => line.Contains("couldn't recognize message with name : sc-weekly-levels"));
    }

    [Fact]
    public void TheUIMessageFromTheServerOpensTheStoreFromItsStoreArea()
    {
        GameServer server = Boot();
        GameObject.Find("InGameMessageHelper").GetComponent<ValdeFen.GameBoost.InGameMessageHelper>().CloseMessage();
        GameObject.FindWithTag("MenuController").GetComponent<MenuManager>().Goto(MenuManager.Screens.UI_MESSAGES_SCREEN);
        bool shown = Run(() => GameObject.Find("ui_message_sprite") != null, 10f);
        Assert.True(shown, string.Join("\n", GameRun.Log));
        EngineHost.Run(0.5f);
        Rect image = GameObject.Find("ui_message_sprite").GetComponent<BELVONIASprite>().GetUnityScreenBounds();
        EngineHost.Tap(image.x + image.width * 0.25f, image.y + image.height * 0.2f);
        Run(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.POLAR_CAVE_SCREEN_TUBES, 5f);
        Screens reached = MenuManager.ScreenBeingDisplayed;
        server.Stop();
        Assert.Equal(MenuManager.Screens.POLAR_CAVE_SCREEN_TUBES, reached);
    }

    [Fact]
    public void TheStartMessagesGiftAddsItsCoins()
    {
        GameServer server = Boot();
        InGameMessageManager.Instance.NotifyEvent(InGameEvents.APP_START, null);
        Run(() => false, 1.5f);
        int coins = (int)InventoryManager.Singleton.GetPlayerCoins();
        EngineHost.PressMouseButton(0, 640f, 360f);
        EngineHost.ReleaseMouseButton(0, 640f, 360f);
        Run(() => GameObject.Find("InGameMessageHelper/pb_generic_popup_animation(Clone)") != null, 5f);
        server.Stop();
        Assert.Equal(coins + 100, (int)InventoryManager.Singleton.GetPlayerCoins());
    }
}
