using UnityEngine;
using Xunit;

// Boosts ("tubes"): chosen on the boost screen, fired from the HUD during the shot, taken from the inventory.
public class BoostTests
{
    private static void Tap(Transform pButton)
    {
        Vector2 center = (pButton.Find("_hitArea") ?? pButton).GetComponentInChildren<BELVONIASprite>().GetUnityScreenBounds().center;
        EngineHost.Tap(center.x, center.y);
    }

    // Boots, enters Arctic 1 and skips the fly-over to the boost screen.
    private static GameServer EnterLevel()
    {
        GameServer server = ArcadeLevelTests.BootToLevelSelect();
        PlayerPrefs.SetString(PlayerPrefsKeys.ONE_OF_EACH_TUBE_AWARDED, "true");
        ArcadeLevelTests.TapLevel("Arctic 1");
        GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.FLY_OVER_SCREEN, 20f);
        EngineHost.Run(1f);
        Tap(GameObject.Find("skipButton").transform);
        GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.CHOOSE_BOOST_ARCADE_SCREEN, 10f);
        EngineHost.Run(1f);
        return server;
    }

    [Fact]
    public void TheJetChosenOnTheBoostScreenAndFiredInFlightTakesOneTube()
    {
        GameServer server = EnterLevel();
        InventoryManager.Singleton.SetBoostAmount(Character.POWERUPS_TYPE.SPEED_POWERUP, 1);
        ArcadeCharacter bear = ArcadeBowlingLevelController.GetInstance().character;
        Tap(GameObject.Find("boost0").transform);
        EngineHost.Run(0.5f);
        Tap(GameObject.Find("playButton").transform);
        EngineHost.Run(1f);
        Assert.True(GameRun.RunUntil(() => bear.ReadyToPullSlingshot, 10f), string.Join("\n", GameRun.Log));
        Assert.True(Character.POWERUPS_TYPE.SPEED_POWERUP == BoostManager.Singleton.SelectedBoostId, string.Join("\n", GameRun.Log.FindAll(l => !l.Contains("wasn't found"))));
        EngineHost.BeginTouch(0, 640, 310);
        for (int i = 1; i <= 8; i++)
        {
            EngineHost.Run(0.05f);
            EngineHost.MoveTouch(0, 640, 310 - 180 * i / 8);
        }
        EngineHost.EndTouch(0, 640, 130);
        EngineHost.Run(0.3f);
        // What the HUD's boost trigger calls on press (its hit test reads the 3D camera).
        Boost jet = BoostManager.Singleton.SelectedBoost;
        jet.BoostButtonWasPressedByUser();
        EngineHost.Run(0.5f);
        server.Stop();
        Assert.True(jet.WasUsed);
        Assert.Equal(0, InventoryManager.Singleton.GetBoostAmount(Character.POWERUPS_TYPE.SPEED_POWERUP));
        Assert.Contains("name=\"SPEED_POWERUP\" amount=\"0\"", GameRun.Log.FindLast(l => l.Contains("Saving boost data")));
    }
}
