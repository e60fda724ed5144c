using UnityEngine;

/// <summary>
/// Shared state of the in-game bonus pop-ups: the points the HUD gives them to move to, and whether
/// one may be shown now.
/// </summary>
public class HUDBonusManager
{
    // Set by HudControlsEditorArcade on Start: the notifications anchor and the score animation.
    public static Vector3 targetLocation;
    public static Vector3 moveUpTarget;

    /// <summary>
    /// Bonus pop-ups show only over the in-game HUD screen, not over the menus shown between shots.
    /// </summary>
    public static bool CanShowHudBonusOnScreen()
    {
        return MenuManager.ScreenBeingDisplayed == MenuManager.Screens.INGAME_EDITOR_SCREEN;
    }
}
