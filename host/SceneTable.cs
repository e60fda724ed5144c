/*
 * Registers, for each scene the host can load, a builder that creates the scene's root objects
 * through EngineHost.CreateObject from lines of text. StartServer separately starts the local
 * GameServer on the port of the game's own time URL. The builders are lambdas handed to
 * EngineHost.AddScene, so they create nothing until EngineHost runs them. Scenes that only need a
 * view share the MainCamera lines.
 */
using UnityEngine;

// The host's scene table: for each scene the code loads, its root objects with their script
// components (in the prefab files' form, see stubs/UnityEngine/Core/Prefabs.cs). The first scene is
// "boot".
public static class SceneTable
{
    public const string FIRST_SCENE = "boot";

    /// <summary>
    /// One description reused by several scenes. Lines starting with a dot set the object's own tag
    /// or position. An unindented name adds that component, and the indented lines below it set
    /// that component's fields.
    /// </summary>
    private static readonly string[] MainCamera = {
        ".tag = MainCamera",
        "Camera",
        "  orthographic = true",
        "  orthographicSize = 1",
        ".position = 0,0,-10"
    };

    // Starts the stand-in of the game's servers on the port that Xmls/Build_configuration names.
    public static GameServer StartServer()
    {
        // Only the port of the time URL is used. A URL with no explicit port gives the scheme's
        // default, 80 for http.
        int port = new System.Uri(MessageSystemURLHelper.TimeURLForCurrentDevice).Port;
        // The data folder is resolved against the application's base directory, not the working
        // directory, so it does not depend on where the process was started.
        return GameServer.Start(port, System.IO.Path.Combine(System.AppContext.BaseDirectory, "GameServerData"));
    }

    public static void Register()
    {
        EngineHost.AddScene(FIRST_SCENE, () => {
            EngineHost.CreateObject("Main Camera", MainCamera);
            // Manager fields are Resources paths. createOnStart is set to false here.
            EngineHost.CreateObject("GameController",
                ".tag = GameController",
                "GameController",
                "  createOnStart = false",
                "  menuManager = prefabs/managers/pb_menu_manager_pf",
                "  soundManager = prefabs/managers/pb_sound_manager_pf",
                "  inventoryManager = prefabs/managers/pb_inventory_manager_pf",
                "  emailLevelManager = prefabs/managers/pb_email_level_manager_pf",
                "  iapManager = prefabs/managers/pb_iap_manager_pf",
                "  actionEventManager = prefabs/managers/action_event_manager_pf",
                "  graphicsManager = prefabs/managers/graphics_manager_pf",
                "  brandBoostManager = prefabs/managers/brand_boost_manager_pf",
                "  googleAnalytics = prefabs/managers/google_analytics_pf",
                "  bundleUnloaderManager = prefabs/managers/bundle_unloader_pf",
                "  comeBackNotificationsManager = prefabs/managers/cb_notifications_manager_pf",
                "  tubeMaterialsManager = prefabs/managers/tube_materials_manager_pf");
            EngineHost.CreateObject("BaseAssetsDownloaderController", "BaseAssetsDownloaderController");
            EngineHost.CreateObject("GamepadController", "GamepadController");
        });
        EngineHost.AddScene("pb_main_menu_scene", () => {
            EngineHost.CreateObject("Main Camera", MainCamera);
        });
        EngineHost.AddScene("pb_level_editor_window_scene", () => {
            // Unlike the boot scene, this one sets isEditor and leaves out the email level, IAP
            // and brand boost managers. It creates no Main Camera of its own.
            EngineHost.CreateObject("GameController",
                ".tag = GameController",
                "GameController",
                "  isEditor = true",
                "  menuManager = prefabs/managers/pb_menu_manager_pf",
                "  soundManager = prefabs/managers/pb_sound_manager_pf",
                "  inventoryManager = prefabs/managers/pb_inventory_manager_pf",
                "  actionEventManager = prefabs/managers/action_event_manager_pf",
                "  graphicsManager = prefabs/managers/graphics_manager_pf",
                "  googleAnalytics = prefabs/managers/google_analytics_pf",
                "  bundleUnloaderManager = prefabs/managers/bundle_unloader_pf",
                "  comeBackNotificationsManager = prefabs/managers/cb_notifications_manager_pf",
                "  tubeMaterialsManager = prefabs/managers/tube_materials_manager_pf");
            // Creates a GamepadController only when no instance exists yet, for example when one
            // is left over from the boot scene, so there is never a second one.
            if (GamepadController.Instance == null) EngineHost.CreateObject("GamepadController", "GamepadController");
            // Renames the clone to "LevelEditor" so ScreenView.CenterOf and the printed paths can
            // find it by that fixed name.
            Object.Instantiate(Resources.Load("prefabs/editor/pb_level_editor_pf")).name = "LevelEditor";
        });
        EngineHost.AddScene("pb_arcade_bowling_preview_scene", () => {
            EngineHost.CreateObject("Main Camera", MainCamera);
            Object.Instantiate(Resources.Load("prefabs/arcade/pb_arcade_level_pf")).name = "ArcadeLevel";
            EngineHost.CreateObject("top_view_look_point", ".tag = TopViewLookPoint", ".position = 0,30,10", "TopViewCameraTarget");
            // Each "> path" line opens a child under "TouchScreen Gestures", and the component
            // name below it is added to that child. FingerGestures.PinchMinDot reads MinDOT from
            // the first PinchGestureRecognizer it finds, such as this one.
            EngineHost.CreateObject("TouchScreen Gestures",
                "> Global Components/Default Pinch",
                "PinchGestureRecognizer",
                "> Global Components/Default Tap",
                "TapGestureRecognizer");
        });
        // These four scenes get only a camera. The lambda does not use the loop variable, so every
        // scene gets the same builder.
        foreach (string scene in new string[] { "pb_arcade_loading_scene", "profile_scene", "pb_10_pin_bowling_scene", "InGame" })
        {
            EngineHost.AddScene(scene, () => EngineHost.CreateObject("Main Camera", MainCamera));
        }
    }
}
