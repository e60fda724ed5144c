/*
 * Abstract base for pause menus. Start wires every assigned button to the single abstract
 * OnButtonPress, focuses the resume button, logs a warning for each missing button when logging is
 * allowed, and freezes game time. base.Start runs first, so the Initialize hook has already run
 * before this wiring. Separate helpers authenticate with Game Center, asynchronously when needed,
 * and then show the achievements UI.
 */
using UnityEngine;

public abstract class PauseMenuScreen : PolarBowlerMenuScreen
{
	public FPLUIButton resumeButton;
	public FPLUIButton restartButton;
	public FPLUIButton quitButton;
	public FPLUIButton optionsButton;
	public FPLUIButton nextButton;
	public BELVONIAText mapNameText;
	public BELVONIAText evironmentNameText;
	public BELVONIAText shotsText;
	public FPLUIButton gameCenterButton;
	
	
	/// <summary>
	/// Receives presses from all six buttons; implementations branch on which field the sender
	/// equals.
	/// </summary>
	public abstract void OnButtonPress(FPLUIButton sender);
	
	public override void Start()
	{
		base.Start();

		if (resumeButton)
		{
			resumeButton.OnClick = OnButtonPress;
			SelectableComponentNavigatorManager.Instance.SetFocus(resumeButton);
		}
		else if (LogManager.AllowsLog())
			Debug.LogWarning("Resume button has not been assined");
		
		if (restartButton)
			restartButton.OnClick = OnButtonPress;
		else if (LogManager.AllowsLog())
			Debug.LogWarning("Restart button has not been assined");
		
		if (quitButton)
			quitButton.OnClick = OnButtonPress;
		else if (LogManager.AllowsLog())
			Debug.LogWarning("Quit button has not been assined");
		
		if (optionsButton)
			optionsButton.OnClick = OnButtonPress;
		else if (LogManager.AllowsLog())
			Debug.LogWarning("Quit button has not been assined");
		
		if (nextButton)
			nextButton.OnClick = OnButtonPress;
		else if (LogManager.AllowsLog())
			Debug.LogWarning("next button has not been assined");
		
		if (gameCenterButton)
		{
			gameCenterButton.OnClick = OnButtonPress;
		}
		else if (LogManager.AllowsLog())
		{
			Debug.LogWarning("gameCenter Button has not been assined");
		}
		
		// Stops time-scaled updates while paused; PauseMenuEditorScreen sets it back to 1 when
		// leaving.
		Time.timeScale = 0;
	}
	
	
	private void LoadGamecenter(FPLUIButton sender)
	{
	}
	
	/// <summary>
	/// An unauthenticated player is authenticated asynchronously, and AuthenticationComplete shows
	/// achievements on success; an authenticated player sees achievements at once.
	/// </summary>
	private void CheckGameCenterLogin()
	{
		GameCenterWrapper gameCenter = GameCenterWrapperFactory.GetInstanceForCurrentDevice();
		
	    if (!gameCenter.IsPlayerAuthenticated())
		{
			// start async authentication
			gameCenter.AuthenticatePlayer(AuthenticationComplete);
	    }
		else
		{
			gameCenter.ShowAchievementsUI();
	    }
	}
	
	/// <summary>
	/// Any result other than Success shows nothing.
	/// </summary>
	private void AuthenticationComplete(GameCenterResultCode code)
	{
		if (code == GameCenterResultCode.Success)
		{
			// done, show g-center stuff
			GameCenterWrapper gameCenter = GameCenterWrapperFactory.GetInstanceForCurrentDevice();
			gameCenter.ShowAchievementsUI();
		}
	}

	
	public override void Exit()
	{
		
		base.Exit();	
	}
		
}
