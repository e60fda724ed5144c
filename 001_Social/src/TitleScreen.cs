/*
 * Title screen whose play button, wired in Initialize from the base Start, sends the menu manager
 * to the new package select screen.
 */
using UnityEngine;

public class TitleScreen : PolarBowlerMenuScreen
{
	public FPLUIButton playButton;

	#region "Unity Calls"

	public override void Start()
	{
		base.Start();
	}

	
	#endregion
	
	#region "Methods"

	public override void Initialize()
	{
		playButton.OnClick = OnPlayPress;
	}

	
	public void OnPlayPress(FPLUIButton sender)
	{	
		_menuController.Goto(MenuManager.Screens.NEW_PACKAGE_SELECT_SCREEN, null);
	}
	#endregion
}
