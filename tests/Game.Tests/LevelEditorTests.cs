/*
 * Runs the level editor scene end to end on a map file written into a fresh data folder.
 * StartEditor writes the map, starts the scene and opens the file through the editor's file
 * window; the tests then edit, save, reopen, play and return. Saved maps are checked as raw XML
 * text, so attribute order and number formatting in the written file matter to the asserts. A
 * third test feeds the same map through the email native message from the main menu and plays a
 * shot in the level built from it.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The level editor scene as the host starts it: maps opened and saved through its file window in
// Application.dataPath/EditorMaps, and the edited level played through the arcade loading screen.
public class LevelEditorTests
{
    /// <summary>
    /// The email test reads this map back with the item at 0,0,-20 as the bear's pose and the item
    /// at 0,0,20 as its single pin; the Shots parameter of 4 is what the editing test changes to 6.
    /// </summary>
    private const string MAP = "<?xml version=\"1.0\" encoding=\"utf-8\"?><map xml_v=\"2\"><l n=\"edited.map\" e_i=\"snow\" t=\"snow_terrain\" e_v=\"\" c_3D_p=\"0,125,0\" c_3D_z=\"15\"><e><m_e e_i=\"b\" r=\"0,0,0\" p=\"0,0,-20\" /><m_e e_i=\"r\" r=\"0,45,0\" p=\"3,0,5\" /><m_e e_i=\"p1\" r=\"0,0,0\" p=\"0,0,20\" /></e><g /><f_o_p d=\"0\" /><p><p n=\"Shots\" v=\"4\" /></p><s><s i=\"1\" n=\"MaxScore\" u_n=\"MaxScore\" a=\"True\" v=\"1000\" minPins=\"-1\" /><s i=\"2\" n=\"MaxScore\" u_n=\"PinHit_threshold\" a=\"True\" v=\"5\" minPins=\"-1\" /><s i=\"3\" n=\"MaxScore\" u_n=\"MaxShots\" a=\"True\" v=\"3\" minPins=\"-1\" idReqs=\"1,2\" /></s><g_c_p p_v=\"0.5\" u_a_p=\"False\" u_b_p=\"False\"><b n=\"Magnet\" v=\"True\" /></g_c_p><m_i_c n_d_c=\"0\" s=\"0\" d_c=\"0,0,1,0\" c_i=\"\" /></l></map>";

    private static LevelEditor StartEditor(out GameServer pServer, out string pMaps)
    {
        string folder = GameRun.Fresh();
        pMaps = Path.Combine(folder, "EditorMaps");
        Directory.CreateDirectory(pMaps);
        File.WriteAllText(Path.Combine(pMaps, "edited.map"), MAP);
        pServer = GameRun.Start("pb_level_editor_window_scene");
        // Waits for both the editor's 3D camera and its screen before tapping, then opens the file
        // and confirms with return.
        GameRun.RunUntil(() => LevelEditor._camera3d != null && MenuManager.ScreenBeingDisplayed == MenuManager.Screens.LEVEL_EDITOR_SCREEN, 20f);
        LevelEditor editor = GameObject.Find("LevelEditor").GetComponent<LevelEditor>();
        Tap("LevelEditor/file/open_button");
        Key("return");
        return editor;
    }

    private static void Tap(string pName)
    {
        GameRun.Tap(pName, 0.2f);
    }

    private static void Key(string pName)
    {
        // The key is held down for one engine step before release, then a tenth of a second of
        // frames follows.
        EngineHost.PressKey(pName);
        EngineHost.Step();
        EngineHost.ReleaseKey(pName);
        EngineHost.Run(0.1f);
    }

    [Fact]
    public void AMapEditedByTapsSavedAndOpenedAgainComesBackTheSame()
    {
        GameServer server;
        string maps;
        LevelEditor editor = StartEditor(out server, out maps);
        // Picks the rock prefab from the item category and places it with a tap at 500,400.
        Tap("LevelEditor/toolbar/item_category_button");
        Tap("pb_editor_rock_pf");
        EngineHost.Tap(500f, 400f);
        EngineHost.Run(0.2f);
        // The new rock and the map's rock, shift-selected, grouped with ctrl+g.
        Key("q");
        // Shift stays down across both taps, so the map's rock at 712,480 is added to the
        // selection of the new rock near 508,396.
        EngineHost.PressKey("left shift");
        EngineHost.Tap(508f, 396f);
        EngineHost.Run(0.2f);
        EngineHost.Tap(712f, 480f);
        EngineHost.Run(0.2f);
        EngineHost.ReleaseKey("left shift");
        // Ctrl is pressed and given frames before g, so it is already held when g arrives.
        EngineHost.PressKey("left ctrl");
        EngineHost.Run(0.1f);
        Key("g");
        EngineHost.ReleaseKey("left ctrl");
        Key("return");
        // A stroke of the paint tool, and a parameter typed into the parameters popup.
        Key("b");
        // The paint stroke is a touch held for 0.2 seconds at the screen centre without moving.
        EngineHost.BeginTouch(0, 640f, 360f);
        EngineHost.Run(0.2f);
        EngineHost.EndTouch(0, 640f, 360f);
        EngineHost.Run(0.1f);
        Tap("LevelEditor/params_button");
        Tap("LevelEditor/popups/parameters/options/p_text_item/text_field");
        // Typing 6 into the parameter field replaces the map's Shots value of 4, as the saved XML
        // check shows.
        EngineHost.Type("6");
        EngineHost.Run(0.1f);
        Tap("LevelEditor/popups/parameters/close_button");
        // The colours are captured before saving, so after ResetTerrain the reopened file must
        // restore exactly these.
        Color[] painted = editor.paintController.GetTerrainColors();
        Tap("LevelEditor/file/save_button");
        Key("return");
        // This is the first save's text; the file is saved again after reopening, and the final
        // comparison is against that second save.
        string saved = File.ReadAllText(Path.Combine(maps, "edited.map"));

        editor.paintController.ResetTerrain();
        Tap("LevelEditor/file/open_button");
        Key("return");
        // Reopening reads the saved map after the terrain was reset, so the item count and colours
        // must come from the file.
        Assert.Equal(3, editor.mapGameObjects.Count);
        Assert.Equal(painted, editor.paintController.GetTerrainColors());
        Tap("LevelEditor/file/save_button");
        Key("return");
        server.Stop();
        // Grouping keeps the map's rock at 3,0,5 with its 45 degree turn and writes the new rock
        // at -5.5,0.5,1.5.
        Assert.Contains("<g n=\"group1\" gi=\"1\"><m_e e_i=\"r\" r=\"0,0,0\" p=\"-5.5,0.5,1.5\" /><m_e e_i=\"r\" r=\"0,45,0\" p=\"3,0,5\" /></g>", saved);
        Assert.Contains("<p n=\"Shots\" v=\"6\" />", saved);
        Assert.Contains("n_d_c=\"4\" s=\"91\"", saved);
        // Read back, only a pin group keeps its id (CommandController.ExtractGroupInfo).
        Assert.Equal(saved.Replace(" gi=\"1\"", ""), File.ReadAllText(Path.Combine(maps, "edited.map")));
        // Grouping also writes group files under Application.dataPath/EditorGroups; both group1
        // and rock_pair must exist.
        Assert.True(File.Exists(Path.Combine(Application.dataPath, "EditorGroups/group1.grp")));
        Assert.True(File.Exists(Path.Combine(Application.dataPath, "EditorGroups/rock_pair.grp")));
    }

    [Fact]
    public void TheEditedLevelPlaysThroughTheArcadeLoadingScreen()
    {
        GameServer server;
        string maps;
        StartEditor(out server, out maps);
        // Moving the camera to height 80 before play lets both the level stored for play and the
        // rebuilt editor be checked for that position.
        LevelEditor._camera3d.transform.position = new Vector3(0f, 80f, 0f);

        Tap("LevelEditor/play_button");
        bool played = GameRun.RunUntil(() => Application.loadedLevelName == "pb_arcade_bowling_preview_scene", 20f);
        Assert.True(played, string.Join("\n", GameRun.Log));
        Assert.Equal(PolarBowlerArcadeLoadingScreen.LoadType.EDITOR_LOAD, PolarBowlerArcadeLoadingScreen.currentTypeOfLoading);
        // The level handed to the preview scene is stored in PlayerPrefs under
        // TEMPORAL_EDITOR_LEVEL_NAME, with the camera's position written into c_3D_p.
        Assert.Contains("c_3D_p=\"0,80,0\"", PlayerPrefs.GetString(LevelEditor.TEMPORAL_EDITOR_LEVEL_NAME));

        // Back as the editor pause screen's quit goes: the editor rebuilds the level it played.
        LevelEditor.LoadedFromPreviewScene = true;
        // The flag is set before the load, as the pause screen's quit would set it, so the scene
        // sees it at start; the wait ends once the editor holds items.
        Application.LoadLevel("pb_level_editor_window_scene");
        GameRun.RunUntil(() => GameObject.Find("LevelEditor") != null && GameObject.Find("LevelEditor").GetComponent<LevelEditor>().mapGameObjects.Count > 0, 20f);
        server.Stop();
        Assert.Equal(3, GameObject.Find("LevelEditor").GetComponent<LevelEditor>().mapGameObjects.Count);
        Assert.Equal(80f, LevelEditor._camera3d.transform.position.y);
    }

    [Fact]
    public void ALevelSentByEmailPlaysThroughTheArcadeLoadingScreen()
    {
        GameRun.Fresh();
        GameServer server = GameRun.Start(SceneTable.FIRST_SCENE);
        GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.MAIN_MENU, 60f);

        // The map's XML is passed as the argument of LoadLevelFromEmail on the object
        // pb_email_level_manager_pf, and the send must report true.
        Assert.True(EngineHost.SendNativeMessage("pb_email_level_manager_pf", "LoadLevelFromEmail", MAP));
        bool played = GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.FLY_OVER_SCREEN, 20f);
        Assert.True(played, string.Join("\n", GameRun.Log));
        Assert.Equal(PolarBowlerArcadeLoadingScreen.LoadType.MAIL_LOAD, PolarBowlerArcadeLoadingScreen.currentTypeOfLoading);
        // The level built from the map's items: the bear's pose, and its one pin among the level's objects.
        LevelPropertiesController controller = GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelPropertiesController>();
        Assert.Equal(new Vector3(0f, 0f, -20f), controller.BearPosition);
        Assert.Equal(Quaternion.identity, controller.BearRotation);
        Assert.Equal(new Vector3(0f, 0f, 20f), Assert.Single(controller.levelObjectsParent.GetComponentsInChildren<ArcadePin>()).transform.position);
        // One shot must reach the scorecard; the 3 seconds that follow let its texts fill before
        // droppedPinsText is read as 1/1, the map's single pin down.
        ArcadeLevelTests.Shoot(ArcadeBowlingLevelController.GetInstance().character);
        bool scoreCard = GameRun.RunUntil(() => MenuManager.ScreenBeingDisplayed == MenuManager.Screens.ARCADE_SCORECARD_SCREEN, 15f);
        EngineHost.Run(3f);
        server.Stop();
        // On failure, only the logged exceptions are shown.
        Assert.True(scoreCard, string.Join("\n", GameRun.Log.FindAll(l => l.StartsWith("Exception"))));
        Assert.Equal("1/1", GameObject.Find("droppedPinsText").GetComponent<BELVONIAText>().Text);
    }
}
