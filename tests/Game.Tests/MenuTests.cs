/*
 * Each test starts a fresh data folder and the server, boots through the first scene to the main
 * menu with Boot, and then drives MenuManager directly or taps named objects. Boot leaves
 * FPLUIComponent.AreAllComponentsDisabled false after a second on the main menu. The server is
 * stopped before the final asserts, so a failing assert does not leave it running. The
 * update-button test edits the service's app_version file and restores it in a finally block.
 */
using UnityEngine;
using Xunit;

// The menus from the main menu: MenuManager's back stack and hide mode, a tap on the main menu's
// options button and the back steps from its controls, the update button offered by a newer
// version at the service, and the control choice read back by MenuManager at the next start.
public class MenuTests
{
    // Boots through the message-loading screen to the main menu.
    private static MenuManager Boot()
    {
        SceneTable.Register();
        EngineHost.LoadFirstScene(SceneTable.FIRST_SCENE);
        Assert.True(GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.MAIN_MENU, 60f), string.Join("\n", GameRun.Log));
        EngineHost.Run(1f);
        FPLUIComponent.AreAllComponentsDisabled = false;
        return GameObject.FindWithTag("MenuController").GetComponent<MenuManager>();
    }

    private static void Tap(string pName)
    {
        GameRun.Tap(pName, 0.5f);
    }

    // The start message (a gift) is closed untaken once it shows.
    private static void CloseTheStartMessage()
    {
        ValdeFen.GameBoost.InGameMessageHelper message = GameObject.Find("InGameMessageHelper").GetComponent<ValdeFen.GameBoost.InGameMessageHelper>();
        // IsShowingMessage is passed as the condition itself; neither wait is asserted, so the
        // test goes on to its own checks either way.
        GameRun.RunUntil(message.IsShowingMessage, 5f);
        message.CloseMessage();
        GameRun.RunUntil(() => !message.IsShowingMessage(), 10f);
    }

    private static Object MainMenu()
    {
        // Takes the first MainMenuArcade found; the back-stack test compares two such calls with
        // Assert.Same to prove the main menu object was kept.
        return Object.FindObjectsOfType(typeof(MainMenuArcade))[0];
    }

    [Fact]
    public void GoingBackWalksTheScreenStackAndHideModeKeepsTheLeftScreen()
    {
        GameRun.Fresh();
        GameServer server = SceneTable.StartServer();
        MenuManager menu = Boot();
        Object mainMenu = MainMenu();
        // In hide mode the main menu that was left stays in the scene, moved to x=1000, as the
        // assert after half a second of frames shows.
        menu.SwitchToHideMode();
        menu.Goto(MenuManager.Screens.ARCADE_OPTIONS_SCREEN);
        menu.Goto(MenuManager.Screens.INFO_SCREEN);
        EngineHost.Run(0.5f);
        Assert.Equal(1000f, ((MainMenuArcade)mainMenu).transform.position.x);
        // Each GoBack pops one screen: the info screen back to options, then options back to the
        // main menu.
        menu.GoBack();
        Assert.Equal(MenuManager.Screens.ARCADE_OPTIONS_SCREEN, MenuManager.ScreenBeingDisplayed);
        menu.GoBack();
        EngineHost.Run(0.5f);
        menu.SwitchToNormalMode();
        server.Stop();
        Assert.Equal(MenuManager.Screens.MAIN_MENU, MenuManager.ScreenBeingDisplayed);
        Assert.Same(mainMenu, MainMenu());
    }

    [Fact]
    public void TheOptionsButtonOfTheMainMenuOpensTheOptionsInEnglishAndBackFromControlsStepsBackHome()
    {
        GameRun.Fresh();
        GameServer server = SceneTable.StartServer();
        Boot();
        CloseTheStartMessage();
        Assert.False(((MainMenuArcade)MainMenu()).updateButton.enabled, "the service offers the installed version");
        Tap("optionsButton");
        Assert.Equal(MenuManager.Screens.ARCADE_OPTIONS_SCREEN, MenuManager.ScreenBeingDisplayed);
        // The back button reading Back shows the options screen was loaded with English texts.
        Assert.Equal("Back", GameObject.Find("pb_arcade_options_menu_animation(Clone)/backButton/text").GetComponent<BELVONIAText>().Text);
        Tap("controlsButton");
        // Back from the control selection returns to options, not to the main menu, as the next
        // assert checks.
        Tap("ui_control_selection_screen_pf(Clone)/backButton");
        Assert.Equal(MenuManager.Screens.ARCADE_OPTIONS_SCREEN, MenuManager.ScreenBeingDisplayed);
        Tap("pb_arcade_options_menu_animation(Clone)/backButton");
        server.Stop();
        Assert.Equal(MenuManager.Screens.MAIN_MENU, MenuManager.ScreenBeingDisplayed);
    }

    [Fact]
    public void AServiceWithANewerVersionOffersTheUpdateButtonWhichOpensItsUrl()
    {
        string file = System.IO.Path.Combine(System.AppContext.BaseDirectory, "GameBoostService", "app_version.txt");
        string shipped = System.IO.File.ReadAllText(file);
        // The first line becomes 9 and everything from the first newline on is kept, so the
        // service offers a newer version; finally writes the shipped text back even if the boot
        // fails.
        System.IO.File.WriteAllText(file, "9" + shipped.Substring(shipped.IndexOf('\n')));
        GameRun.Fresh();
        GameServer server = SceneTable.StartServer();
        try
        {
            Boot();
            CloseTheStartMessage();
            Tap("updateButton");
        }
        finally
        {
            System.IO.File.WriteAllText(file, shipped);
            server.Stop();
        }
        // The opened URL is checked through the line it leaves in the log.
        Assert.Contains(GameRun.Log, line => line.EndsWith("OpenURL: http://127.0.0.1/update"));
    }

    [Fact]
    public void TheChosenControlAndItsPowerAreReadBackAtTheNextStart()
    {
        GameRun.Fresh();
        GameServer server = SceneTable.StartServer();
        MenuManager menu = Boot();
        menu.Goto(MenuManager.Screens.CONTROL_SELECTION);
        EngineHost.Run(0.5f);
        // The panel's values are set to tilt with power 30, then overwritten in memory with TAP
        // and 45, so after Relaunch only what the game reloads at start can make the asserts pass.
        GameObject.Find("controls_debug_panel_pf(Clone)").GetComponent<ControlsDebugPanel>().tiltSensitivityText.Text = "30";
        Tap("controls_debug_panel_pf(Clone)/tiltButton");
        HudControlsScreen.selectedControl = HudControlsScreen.ControlsScheme.TAP;
        TiltControl.TILT_STEER_POWER = 45f;
        // Relaunch resets the engine and static fields on the same PlayerPrefs, like a second
        // launch; the server keeps running across it.
        GameRun.Relaunch();
        SceneTable.Register();
        EngineHost.LoadFirstScene(SceneTable.FIRST_SCENE);
        GameRun.RunUntil(() => GameObject.FindWithTag("MenuController") != null, 30f);
        server.Stop();
        Assert.Equal(HudControlsScreen.ControlsScheme.TILT, HudControlsScreen.selectedControl);
        Assert.Equal(30f, TiltControl.TILT_STEER_POWER);
    }
}
