/*
 * A HUD screen type that adds no members to HudControlsScreen.
 */
using UnityEngine;

public class HudControlPinBowlingScreen : HudControlsScreen
{
}
