using UnityEngine;
using Xunit;

// The start: the host's scene table boots the game through GameController, the base-assets step
// and the message-system loading screen to the main menu.
public class BootTests
{
    [Fact]
    public void TheGameBootsToTheMainMenu()
    {
        GameRun.Fresh();
        GameServer server = GameRun.Start(SceneTable.FIRST_SCENE);

        bool reached = GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.MAIN_MENU, 60f);
        server.Stop();
        Assert.True(reached, string.Join("\n", GameRun.Log));
        Assert.Equal("pb_main_menu_scene", Application.loadedLevelName);
    }
}
