/*
 * Drives the GameBoost plug-in directly. One test adds a GameBoostInitializer and reads back the
 * messages it stored in PlayerPrefs under the downloaded-messages key. The other opens a session
 * on a fresh data folder and queries in-game messages by event name and by clicks on their images.
 * Each test ends its session in a finally block, so a failed assertion does not leave the shared
 * plugin instance with an open session for the next test.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using ValdeFen.GameBoost;
using Xunit;

// The GameBoost plug-in on its native stand-in (stubs/GameBoostNative) and the service data beside it.
public class GameBoostTests
{
    [Fact]
    public void StartingASessionStoresTheServiceConfigsAsTheDownloadedMessages()
    {
        GameRun.Fresh();
        new GameObject("gameboost").AddComponent<GameBoostInitializer>();
        try
        {
            // The PlayerPrefs key is the enum member's name, made by joining it to an empty
            // string; the decoded object maps each message name to the text stored for it.
            Hashtable stored = (Hashtable)FPLMiniJSON.jsonDecode(PlayerPrefs.GetString("" + DebugPanel.PREF_KEY.DOWNLOADED_MESSAGES, ""));
            Assert.Contains("sc-initial-configuration", stored.Keys.Cast<string>());
            Assert.Contains("\"prize_type\":\"coins\"", (string)stored["sc-daily-crate-info"]);
        }
        finally
        {
            GameBoostPlugin.Instance.EndSession();
        }
    }

    [Fact]
    public void AnEventWithAMessageGivesItsImagesAndAClickOnAnImageGivesItsAction()
    {
        string folder = GameRun.Fresh();
        GameBoostPlugin plugin = GameBoostPlugin.Instance;
        plugin.BeginSession(folder, "game", "", 1, "en", "US", 0);
        try
        {
            Assert.Null(plugin.InGameMessaging_GetMessageForEvent("PLAY_BUTTON"));
            GameBoostPlugin.InGameMessagingMessageImage image = Assert.Single(plugin.InGameMessaging_GetMessageForEvent("APP_START"));
            Assert.Equal(480, image.width);
            Assert.True(File.Exists(image.filename));

            // A click at x=500 lies outside the 480-wide image checked above, so it must come back
            // as BadClick, while 240,160 below falls inside it.
            Assert.Equal((int)GameBoostPlugin.ResultCode.BadClick, plugin.InGameMessaging_NotifyImageClicked(0, 500, 10).resultCode);
            GameBoostPlugin.InGameMessagingClickResult click = plugin.InGameMessaging_NotifyImageClicked(0, 240, 160);
            Assert.Equal("GIFT", click.action);
            Assert.Contains("coins", click.data);
            plugin.InGameMessaging_NotifyMessageClosed();
        }
        finally
        {
            plugin.EndSession();
        }
    }
}
