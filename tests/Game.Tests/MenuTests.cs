using System.Reflection;
using UnityEngine;
using Xunit;

// The menus from the main menu: MenuManager's back stack and hide mode, a tap on the main menu's
// options button, and the control choice read back by MenuManager at the next start.
public class MenuTests : System.IDisposable
{
    // MenuManager's statics outlive EngineHost.Reset: they are set back to a first start's before
    // each boot and after each test, so that other tests waiting for the main menu wait for a new one.
    private static void ResetMenuStatics()
    {
        MenuManager.saveScreen = MenuManager.Screens.MESSAGE_SYSTEM_LOADING;
        SetStatic("_screenBeingDisplayed", MenuManager.Screens.NO_SCREEN);
        SetStatic("_screenWaitingForMessagesDownload", MenuManager.Screens.MAIN_MENU);
        SetStatic("_screenIsWaitingForMessagesDownload", true);
    }

    public void Dispose()
    {
        ResetMenuStatics();
    }

    // Boots through the message-loading screen to the main menu.
    private static MenuManager Boot()
    {
        ResetMenuStatics();
        SceneTable.Register();
        EngineHost.LoadFirstScene(SceneTable.FIRST_SCENE);
        Assert.True(GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.MAIN_MENU, 60f), string.Join("\n", GameRun.Log));
        EngineHost.Run(1f);
        FPLUIComponent.AreAllComponentsDisabled = false;
        return GameObject.FindWithTag("MenuController").GetComponent<MenuManager>();
    }

    private static void SetStatic(string pName, object pValue)
    {
        typeof(MenuManager).GetField(pName, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, pValue);
    }

    private static void Tap(string pName)
    {
        Vector2 point = ScreenView.CenterOf(pName);
        EngineHost.Tap(point.x, point.y);
        EngineHost.Run(0.5f);
    }

    private static Object MainMenu()
    {
        return Object.FindObjectsOfType(typeof(MainMenuArcade))[0];
    }

    [Fact]
    public void GoingBackWalksTheScreenStackAndHideModeKeepsTheLeftScreen()
    {
        GameRun.Fresh();
        GameServer server = SceneTable.StartServer();
        MenuManager menu = Boot();
        Object mainMenu = MainMenu();
        menu.SwitchToHideMode();
        menu.Goto(MenuManager.Screens.ARCADE_OPTIONS_SCREEN);
        menu.Goto(MenuManager.Screens.INFO_SCREEN);
        EngineHost.Run(0.5f);
        Assert.Equal(1000f, ((MainMenuArcade)mainMenu).transform.position.x);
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
    public void TheOptionsButtonOfTheMainMenuOpensTheOptionsInEnglish()
    {
        GameRun.Fresh();
        GameServer server = SceneTable.StartServer();
        Boot();
        // The start message's gift (the first start of the process only) is taken and its result closed.
        EngineHost.Tap(640, 360);
        EngineHost.Run(0.5f);
        if (GameObject.Find("InGameMessageHelper/pb_generic_popup_animation(Clone)") != null) Tap("closeButton");
        Tap("optionsButton");
        server.Stop();
        Assert.Equal(MenuManager.Screens.ARCADE_OPTIONS_SCREEN, MenuManager.ScreenBeingDisplayed);
        Assert.Equal("Back", GameObject.Find("pb_arcade_options_menu_animation(Clone)/backButton/text").GetComponent<BELVONIAText>().Text);
    }

    [Fact]
    public void TheChosenControlAndItsPowerAreReadBackAtTheNextStart()
    {
        GameRun.Fresh();
        GameServer server = SceneTable.StartServer();
        MenuManager menu = Boot();
        menu.Goto(MenuManager.Screens.CONTROL_SELECTION);
        EngineHost.Run(0.5f);
        GameObject.Find("controls_debug_panel_pf(Clone)").GetComponent<ControlsDebugPanel>().tiltSensitivityText.Text = "30";
        Tap("controls_debug_panel_pf(Clone)/tiltButton");
        HudControlsScreen.selectedControl = HudControlsScreen.ControlsScheme.TAP;
        TiltControl.TILT_STEER_POWER = 45f;
        GameRun.Relaunch();
        SceneTable.Register();
        EngineHost.LoadFirstScene(SceneTable.FIRST_SCENE);
        GameRun.RunUntil(() => GameObject.FindWithTag("MenuController") != null, 30f);
        server.Stop();
        Assert.Equal(HudControlsScreen.ControlsScheme.TILT, HudControlsScreen.selectedControl);
        Assert.Equal(30f, TiltControl.TILT_STEER_POWER);
    }
}
