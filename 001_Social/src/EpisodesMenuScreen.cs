/*
 * Offers a choice between regular and arcade bowling and routes each button to a screen through
 * the menu controller. A back button returns to the main menu.
 */
using UnityEngine;

public class EpisodesMenuScreen : PolarBowlerMenuScreen {

	public BELVONIAAnimatedSprite 	scene;
	public FPLUIButton	backButton;
	public FPLUIButton	regularBowlingButton;
	public FPLUIButton	arcadeBowlingButton;
		
	public override void Start () {
		CreateButtons();

	}

	/// <summary>
	/// Subscribes without null checks, so all three buttons must be assigned before Start runs.
	/// </summary>
	private void CreateButtons() {
		backButton.OnClick += LoadMainMenuScreen;
		regularBowlingButton.OnClick += OnButtonPressed;
		arcadeBowlingButton.OnClick += OnButtonPressed;
	}
	
	// LOAD SCREEN METHODS
	#region FPLUIButton.OnButtonDelegate
	
	private void LoadMainMenuScreen(FPLUIButton sender) {
		_menuController.Goto( MenuManager.Screens.MAIN_MENU,null );
	}
    /// <summary>
    /// One handler serves both mode buttons and tells them apart by reference. A sender that
    /// matches neither does nothing.
    /// </summary>
    private void OnButtonPressed( FPLUIButton sender ) {
        if (sender == regularBowlingButton) {
            _menuController.Goto( MenuManager.Screens.CHOOSE_GAMETYPE_SCREEN , null );
		} else if (sender == arcadeBowlingButton) {
            _menuController.Goto( MenuManager.Screens.NEW_PACKAGE_SELECT_SCREEN , null );
        }
    }

	#endregion
}
