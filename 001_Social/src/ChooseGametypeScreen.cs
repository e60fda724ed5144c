/*
 * Menu for choosing a game type, where Start wires only the buttons that are assigned. Back sets
 * the current in-game mode to arcade and returns to the previous screen; the single and
 * multiplayer buttons only log an error when logging is allowed and start no game.
 */
using UnityEngine;

public class ChooseGametypeScreen : PolarBowlerMenuScreen 
{
	/// <summary>
	/// The back button.
	/// </summary>
	public FPLUIAnimatedButton backButton;

	/// <summary>
	/// The single player button.
	/// </summary>
	public FPLUIAnimatedButton singlePlayerButton;

    /// <summary>
    /// The multiplayer button.
    /// </summary>
    public FPLUIAnimatedButton multiplayerButton;


    /// <summary>
    /// Start this instance.
    /// </summary>
    public override void Start()
    {
        CreateButtons();
    }
    
	private void CreateButtons()
    {
        if (backButton != null)
        {
            backButton.OnClick += LoadEpisodesScreen;
        }

        if (singlePlayerButton != null)
        {
			singlePlayerButton.OnClick += StartSingleplayerGame;
        }

        if (multiplayerButton != null)
        {
			multiplayerButton.OnClick += StartMultiplayerGame;
        }
	}

	private void LoadEpisodesScreen(FPLUIAnimatedButton sender)
    {
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");
		MenuManager.currentIngame = MenuManager.Ingames.ARCADE;
        _menuController.GoBack();
    }

    private void StartSingleplayerGame(FPLUIAnimatedButton sender)
    {
		if(LogManager.AllowsLog())Debug.LogError("10 PIN BOWLING NOT AVAILABLE!");
    }
	
	private void StartMultiplayerGame(FPLUIAnimatedButton sender)
    {
        if(LogManager.AllowsLog())Debug.LogError("10 PIN BOWLING NOT AVAILABLE!");
    }
}
