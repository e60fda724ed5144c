/*
 * Defines named menu screens as values compared only by prefab path. The Screens struct keeps a
 * display name and a path, and its equality, hash and ==/!= operators all use the path alone, so
 * two entries with different names and the same path count as equal. ScreenDefinitions holds one
 * Screens value per menu as instance fields, built each time it is constructed. HiddenScreen pairs
 * a menu screen object with a stored position.
 */
using System;

/// <summary>
/// Two Screens values are equal when their screenPath strings match; screenName is ignored.
/// BOOST_SELECT and CHOOSE_BOOST_ARCADE_SCREEN share the name "Boost Selection" but have different
/// paths, so they are not equal.
/// </summary>
public struct Screens : IEquatable<Screens>
{
    public string screenPath { get; private set; }
    public string screenName { get; private set; }

    /// <summary>
    /// The name comes first and the path second, the reverse of the property order above.
    /// </summary>
    public Screens(string pName,string pPath)
    {
        screenPath = pPath;
        screenName = pName;
    }
    #region Equatable implementation

    /// <summary>
    /// Implemented explicitly, so a direct s.Equals(other) call binds to the object overload and
    /// boxes the value; both give the same result.
    /// </summary>
    bool IEquatable<Screens>.Equals(Screens other)
    {
        return AreEqual(this, other);

    }

    public override bool Equals(object obj)
    {
        // Any object that is not a Screens value, null included, is unequal.
        if (!(obj is Screens))
        {
            return false;
        }

        var other = (Screens)obj;

        return AreEqual(this, other);
    }

    public override int GetHashCode()
    {
        // Hashes only the path, in line with AreEqual; a default Screens value has a null path and
        // hashes to 0.
        return screenPath == null ? 0 : screenPath.GetHashCode();
    }

    private static bool AreEqual(Screens c1, Screens c2)
    {
        // Uses string ==, so it compares contents, and two null paths count as equal.
        return c1.screenPath == c2.screenPath;
    }

    public static bool operator ==(Screens c1, Screens c2)
    {
        return AreEqual(c1, c2);
    }

    public static bool operator !=(Screens c1, Screens c2)
    {
        return !AreEqual(c1, c2);
    }

    #endregion
}

/// <summary>
/// The fields are public, non-static and not readonly, so each ScreenDefinitions instance has its
/// own values, which callers can overwrite.
/// </summary>
public class ScreenDefinitions
{
    //Do not use this screen in the Goto method as it is not a valid screen
    public Screens NO_SCREEN = new Screens(string.Empty,"empty");

    public Screens TITLE = new Screens("Title","ui_title_screen_pf"); 
    public Screens ENV_SELECT = new Screens("Environment Selection","ui_package_menu_pf");
    public Screens LEVEL_SELECT = new Screens("Level Selection","ui_level_selection_screen");
    public Screens BOOST_SELECT = new Screens("Boost Selection","pb_menu_choose_boosts_regular_animation_pf");
    /// <summary>
    /// INGAME has an empty path, while NO_SCREEN uses "empty", so the two do not compare equal.
    /// </summary>
    public Screens INGAME = new Screens("InGame",string.Empty);
    public Screens SCORE = new Screens("Score","ui_menu_score_animation_pf");
    public Screens CONTROL_SELECTION = new Screens("Control Selection","ui_control_selection_screen_pf");
    public Screens MAIN_MENU = new Screens("Main Menu","pb_arcade_main_menu_animation");
    public Screens POLAR_CAVE = new Screens("Polar Cave","ui_polar_cave_menu_animation_pf");
    public Screens EPISODES = new Screens("Episodes","ui_episodes_menu_animation_pf");
    public Screens OPTIONS = new Screens("Options","pb_arcade_options_animation_pf");
    public Screens ACHIEVEMENTS = new Screens("Achievements","ui_achievement_animation_pf");
    public Screens RETURN_SCREEN = new Screens("Return Screen","pb_return_screen_animation");
    public Screens LEVEL_EDITOR_SCREEN = new Screens("Level Editor","ui_level_editor_screen_pf");
    public Screens INGAME_EDITOR_SCREEN = new Screens("InGame Editor","pb_menu_ingame_arcade_animation_pf");
    public Screens TOP_VIEW_SCREEN = new Screens("Top View","top_view_screen_animation");
    public Screens EDITOR_PAUSE_SCREEN = new Screens("Editor Pause","ui_pause_ingame_editor_pf");
    public Screens ARCADE_SCORECARD_SCREEN = new Screens("Scorecard","pb_menu_arcade_score_card_pf");
    public Screens OPTIONS_INGAME = new Screens("InGame Options","pb_options_ingame_menu");
    public Screens INFO_SCREEN = new Screens("Info","pb_info_animation_pf");
    public Screens INFO_INGAME_SCREEN = new Screens("InGame Info","pb_info_ingame_animation_pf");
    public Screens CHOOSE_GAMETYPE_SCREEN = new Screens("Choose Game Type","pb_choose_game_type_screen_animation_pf");
    public Screens FLY_OVER_SCREEN = new Screens("Fly Over","pb_flyover_menu_animation_pf");
    public Screens ARCADE_LOADING_SCREEN = new Screens("Loading","pb_menu_arcade_loading_animation_pf");
    public Screens GAME_CENTER_SCREEN = new Screens("Game Center","pb_game_center_animation");
    public Screens CHOOSE_BOOST_ARCADE_SCREEN = new Screens("Boost Selection","pb_ingame_boost_selection_screen");
    public Screens ARCADE_CRATES_SCREEN = new Screens("Crates","pb_arcade_ingame_crate_break_screen_pf");
    public Screens PROFILER_HUD_SCREEN = new Screens("Profiler", "pb_profiler_control_animation_pf");
    public Screens ARCADE_RETURN_SCREEN = new Screens("Return Cutscene","arcade_return_screen_animation_pf");
    public Screens DEBUG_SCREEN = new Screens("Debug", "pb_debug_ingame_menu_animation");
    public Screens STORE_SCREEN = new Screens("Coins Store", "pb_buy_coins_menu_animation_pf");
    public Screens ARCADE_OPTIONS_SCREEN = new Screens("Options", "pb_arcade_options_menu_animation");
    public Screens ARCADE_OPTIONS_INGAME_SCREEN = new Screens("InGame Options", "pb_arcade_ingame_options_menu_animation");
    public Screens DEBUG2_SCREEN = new Screens("Debug", "ui_controls_configurations_screen");
    public Screens POLAR_CAVE_SCREEN_BASIC = new Screens("Polar Cave", "pb_polar_cave_basic_screen_pf");
    public Screens POLAR_CAVE_SCREEN_TUBES = new Screens("Tube Store", "pb_polar_cave_tubes_screen_pf");
    public Screens POLAR_CAVE_SCREEN_COINS = new Screens("Coins Store", "pb_polar_cave_coins_screen_pf");
    public Screens POLAR_CAVE_SCREEN_SPECIAL = new Screens("Crates Store", "pb_buy_crates_screen_animation_pf");
    public Screens MESSAGE_SYSTEM_LOADING = new Screens("Loading", "pb_menu_messages_loading_animation");
    public Screens DAILY_CRATE_SCREEN = new Screens("Daily Crate", "pb_daily_crate_screen_animation_pf");
    public Screens DAILY_CRATE_TIMER_SCREEN = new Screens("Daily Crate Timer", "pb_daily_crate_timer_animation_pf");
    public Screens UI_MESSAGES_SCREEN = new Screens("Messages", "ui_messages_screen");
    public Screens NEW_PACKAGE_SELECT_SCREEN = new Screens("Package Selection", "pb_menus_gameselect_screen_animation");
    public Screens DAILY_CRATE_EXPLAIN_SCREEN = new Screens("Daily Crate Explanation", "pb_daily_crate_first_time_animation");
    public Screens WEEKLY_LEVELS_SCREEN = new Screens("Weekly Levels", "ui_weekly_levels_screen_pf");
    public Screens BUY_SHOTS_SCREEN = new Screens("Extra Shot Popup", "pb_scorecard_extrashot_screen_animation_pf");
    public Screens TUTORIAL_TO_STORE_SCREEN = new Screens("Tutorial to Store", "tutorial_message_screen_animation_pf");
}

/// <summary>
/// Pairs a menu screen object with a position value; both properties can be set.
/// </summary>
public struct HiddenScreen
{
    public PolarBowlerMenuScreen ScreenObject { get; set; }
    public UnityEngine.Vector3 OriginalPosition { get; set; }
}
