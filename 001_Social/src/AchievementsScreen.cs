/*
 * Menu screen subclass that adds one animated back button field and no behaviour of its own.
 */
using UnityEngine;

public class AchievementsScreen : PolarBowlerMenuScreen {
	public FPLUIAnimatedButton backButton;
}
