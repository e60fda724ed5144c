using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Boosts ("tubes"): chosen on the boost screen, fired from the HUD's boost button during the shot, taken from the inventory.
public class BoostTests
{
    private static void Tap(Transform pButton)
    {
        Vector2 center = (pButton.Find("_hitArea") ?? pButton).GetComponentInChildren<BELVONIASprite>().GetUnityScreenBounds().center;
        EngineHost.Tap(center.x, center.y);
    }

    // Boots, enters Arctic 1 (pins 30 ahead of the bear) and skips the fly-over to the boost screen.
    private static GameServer EnterLevel()
    {
        GameServer server = ArcadeLevelTests.EnterArctic1();
        EngineHost.Run(1f);
        Tap(GameObject.Find("skipButton").transform);
        GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.CHOOSE_BOOST_ARCADE_SCREEN, 10f);
        EngineHost.Run(1f);
        return server;
    }

    // Picks boost button pIndex, plays, launches the bear and holds the HUD's boost button from pPress to pRelease
    // seconds after the launch; returns the boost fired.
    private static Boost Fire(int pIndex, float pPress, float pRelease)
    {
        ArcadeCharacter bear = ArcadeBowlingLevelController.GetInstance().character;
        Tap(GameObject.Find("boost" + pIndex).transform);
        EngineHost.Run(0.5f);
        Tap(GameObject.Find("playButton").transform);
        Assert.True(GameRun.RunUntil(() => bear.ReadyToPullSlingshot, 10f), string.Join("\n", GameRun.Log));
        ArcadeLevelTests.Pull();
        EngineHost.Run(pPress);
        Vector2 button = GameObject.Find("powerUpButton").GetComponent<BELVONIASprite>().GetUnityScreenBounds().center;
        EngineHost.BeginTouch(1, button.x, button.y);
        EngineHost.Run(pRelease - pPress);
        EngineHost.EndTouch(1, button.x, button.y);
        return BoostManager.Singleton.SelectedBoost;
    }

    private static int Pins(Func<ArcadePin, bool> pCondition)
    {
        return GameObject.FindGameObjectsWithTag("Pin").Count(pin => pCondition(pin.GetComponent<ArcadePin>()));
    }

    [Fact]
    public void TheJetChosenOnTheBoostScreenAndHeldOnTheHudSpeedsTheBearAndTakesOneTube()
    {
        GameServer server = EnterLevel();
        InventoryManager.Singleton.SetBoostAmount(Character.POWERUPS_TYPE.SPEED_POWERUP, 1);
        ArcadeCharacter bear = ArcadeBowlingLevelController.GetInstance().character;
        Boost jet = Fire(0, 0.3f, 1.3f);
        server.Stop();
        Assert.True(jet.WasUsed);
        // Launched at about 29 and slowing, the bear is pushed past 40 while the jet fires.
        Assert.True(bear.GetVelocity().magnitude > 40f, bear.GetVelocity().ToString());
        Assert.Equal(0, InventoryManager.Singleton.GetBoostAmount(Character.POWERUPS_TYPE.SPEED_POWERUP));
        Assert.Contains("name=\"SPEED_POWERUP\" amount=\"0\"", GameRun.Log.FindLast(l => l.Contains("Saving boost data")));
    }

    // Each boost fired from the HUD early in the shot, with what its class does before the bear reaches the pins.
    [Theory]
    [InlineData(4, "WINGS")]
    [InlineData(2, "UNICORN")]
    [InlineData(3, "MAGNET")]
    [InlineData(8, "SUPER_SUIT")]
    [InlineData(9, "TESLA")]
    [InlineData(5, "SNOWBALL_GUN")]
    [InlineData(1, "CIRCUS")]
    [InlineData(6, "HORSE_SHOE")]
    [InlineData(7, "LAB_VIALS")]
    public void EachBoostFiredFromTheHudDoesWhatItsClassSays(int pButton, string pType)
    {
        GameServer server = EnterLevel();
        Character.POWERUPS_TYPE type = (Character.POWERUPS_TYPE)Enum.Parse(typeof(Character.POWERUPS_TYPE), pType);
        InventoryManager.Singleton.SetBoostAmount(type, 1);
        ArcadeCharacter bear = ArcadeBowlingLevelController.GetInstance().character;
        Boost boost = Fire(pButton, type == Character.POWERUPS_TYPE.CIRCUS ? 0.6f : 0.2f, 0.9f);
        Func<bool> effect = null;
        switch (type)
        {
            case Character.POWERUPS_TYPE.WINGS: effect = () => bear.transform.position.y > 3f; break; // levitates
            case Character.POWERUPS_TYPE.UNICORN: effect = () => bear.GetVelocity().magnitude < 15f; break; // stops to launch the horn
            case Character.POWERUPS_TYPE.MAGNET: effect = () => Pins(p => p.transform.localScale.x < 0.9f) > 0; break; // pulls pins in, shrinking
            case Character.POWERUPS_TYPE.SUPER_SUIT: effect = () => Pins(p => p.pinHalf.activeSelf) > 0; break; // cuts pins in half
            case Character.POWERUPS_TYPE.SNOWBALL_GUN: effect = () => Pins(p => p.Shooted) > 0; break; // shoots a pin
            case Character.POWERUPS_TYPE.HORSE_SHOE: effect = () => GameObject.Find("horse_shoe_1") != null; break;
            case Character.POWERUPS_TYPE.LAB_VIALS: effect = () => GameObject.Find("LabVial1") != null; break;
            default: effect = () => Pins(p => p.AffectedByPower) > 0; break; // Tesla zaps, circus blows up pins in reach
        }
        Assert.True(GameRun.RunUntil(effect, 1.5f) && bear.transform.position.z < 8f, bear.transform.position.ToString());
        if (type == Character.POWERUPS_TYPE.UNICORN)
        {
            // The horn's blasts reach every pin a few seconds later.
            Assert.True(GameRun.RunUntil(() => Pins(p => p.AffectedByPower) == 6, 6f), string.Join("\n", GameRun.Log.FindAll(l => l.StartsWith("Exception"))));
        }
        server.Stop();
        Assert.True(boost.WasUsed);
        Assert.Equal(0, InventoryManager.Singleton.GetBoostAmount(type));
    }

    [Fact]
    public void WithNoTubeLeftTooFewCoinsOpenTheCoinsPopupAndEnoughCoinsBuyThePack()
    {
        GameServer server = EnterLevel();
        InventoryManager.Singleton.SetBoostAmount(Character.POWERUPS_TYPE.SPEED_POWERUP, 0);
        InventoryManager.Singleton.SetCoins(100);
        Tap(GameObject.Find("boost0").transform);
        EngineHost.Run(0.5f);
        Tap(GameObject.Find("playButton").transform);
        EngineHost.Run(0.5f);
        CoinsPopupScreen popup = UnityEngine.Object.FindObjectsOfType(typeof(CoinsPopupScreen)).OfType<CoinsPopupScreen>().FirstOrDefault();
        Assert.NotNull(popup);
        Assert.Equal(MenuManager.Screens.CHOOSE_BOOST_ARCADE_SCREEN, MenuManager.ScreenBeingDisplayed);
        // Closing the popup tries again: the jet's first pack (1 tube for 250 coins) is bought and the shot starts.
        InventoryManager.Singleton.SetCoins(300);
        Tap(popup.closeButton.transform);
        GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.INGAME_EDITOR_SCREEN, 5f);
        server.Stop();
        Assert.Equal(MenuManager.Screens.INGAME_EDITOR_SCREEN, MenuManager.ScreenBeingDisplayed);
        Assert.Equal(50f, InventoryManager.Singleton.GetPlayerCoins());
        Assert.Equal(1, InventoryManager.Singleton.GetBoostAmount(Character.POWERUPS_TYPE.SPEED_POWERUP));
        Assert.Equal(Character.POWERUPS_TYPE.SPEED_POWERUP, BoostManager.Singleton.SelectedBoostId);
    }

    [Fact]
    public void APinSetIsCompleteOnlyOnceEveryPinIsDown()
    {
        GameRun.Fresh();
        ArcadePinSet set = new GameObject("set").AddComponent<ArcadePinSet>();
        ArcadePin[] pins = Enumerable.Range(0, 4).Select(i => new GameObject("pin" + i).AddComponent<ArcadePin>()).ToArray();
        set.Pins.AddRange(pins);
        set.PinIsDown(pins[0]);
        set.PinIsDown(pins[1]);
        Assert.False(set.IsComplete());
        set.PinIsDown(pins[2]);
        set.PinIsDown(pins[3]);
        Assert.True(set.IsComplete());
    }
}
