/*
 * In-game pause menu that pauses sounds and routes each base-menu button to resume, restart, quit,
 * the store, options or the next level. Start runs after the base Start has wired every button to
 * OnButtonPress and set the time scale to 0. It hides any active brand boost banner, fills the
 * labels from the LevelPropertiesController found by tag, and maps gamepad B to resume. Resume,
 * restart, quit, store and next level set Time.timeScale back to 1, and all of them except resume
 * also cancel the countdown animation. _shouldQuitGame, set by quit and store, makes Exit also
 * quit the game, and _buttonsAreDisabled links the next-level branch to Update.
 */
using UnityEngine;

public class PauseMenuEditorScreen : PauseMenuScreen
{
	/// <summary>
	/// Found by the "LevelController" tag in Start; supplies the map and environment names and the
	/// shot count.
	/// </summary>
	private LevelPropertiesController _levelController;
	private static Screens _returnScreen;
	/// <summary>
	/// Set by quit and store; Exit then calls QuitGame on the level controller.
	/// </summary>
	private bool _shouldQuitGame;
	/// <summary>
	/// True while the next-level popup has taken the six buttons out of navigation; Update clears
	/// it once they are restored.
	/// </summary>
	private bool _buttonsAreDisabled;
	/// <summary>
	/// The base Start has already frozen time, so the arcade-only assignment below repeats that.
	/// </summary>
	public override void Start ()
	{
		base.Start();
		// The banner is disabled here and enabled again in Resume.
		if (BrandBoostBannerController.Instance.GetActiveBanner() != null)
		{
			BrandBoostBannerController.Instance.GetActiveBanner().Enable(false);
		}
		
		if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE)
		{
			Time.timeScale = 0;
		}
		GameObject personalLevelControllerObj = GameObject.FindGameObjectWithTag("LevelController");
		if (personalLevelControllerObj)
		{
			_levelController = personalLevelControllerObj.GetComponent<LevelPropertiesController>();
		}
		// The map label shows the name from CurrentLevelNameHelper rather than MapName itself, and
		// is only set when MapName is non-empty.
		if (_levelController.MapName != string.Empty && mapNameText != null)
		{
			mapNameText.Text = CurrentLevelNameHelper.NameOfCurrentLevel();
		}
		
		// A non-empty environment name blanks the environment label.
		if (_levelController.EvironmentName != string.Empty && evironmentNameText != null)
		{
			evironmentNameText.Text = string.Empty;
		}
		if (shotsText != null)
		{
			// The localized "Txt_109" text is followed directly by the shot count, with no
			// separator added.
			shotsText.Text = BELVONIALocalizer.LocalizeText("Txt_109") + _levelController.NumberOfShots;
		}
		
		// Marks the sound manager as paused and pauses the playing channels; Resume reverses both.
		BELVONIASoundManager.Instance.IsPaused = true;
		BELVONIASoundManager.Instance.PauseAllPlayingChannels();
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_pause");
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, new GamepadController.ButtonDelegate(ReturnToGame));
		
	}
	
	/// <summary>
	/// Polls every frame while the buttons are out of navigation; once
	/// FPLUIComponent.AreAllComponentsDisabled is false, all six buttons are subscribed again and
	/// polling stops.
	/// </summary>
	private void Update()
	{
		if (_buttonsAreDisabled)
		{
			if (!FPLUIComponent.AreAllComponentsDisabled)
			{
				SelectableComponentNavigatorManager.Instance.Subscribe(nextButton);
				SelectableComponentNavigatorManager.Instance.Subscribe(optionsButton);
				SelectableComponentNavigatorManager.Instance.Subscribe(quitButton);
				SelectableComponentNavigatorManager.Instance.Subscribe(restartButton);
				SelectableComponentNavigatorManager.Instance.Subscribe(resumeButton);
				SelectableComponentNavigatorManager.Instance.Subscribe(gameCenterButton);
				
				_buttonsAreDisabled = false;
			}
		}
	}
	
	/// <summary>
	/// Tutorial-only cleanup: phase 3 resets prizes, phases 4 and 5 reset boosts, and any other
	/// phase, or play outside the tutorial, changes nothing.
	/// </summary>
	private void CheckTutorialResetBeforeRestarting()
	{
		if (ArcadeTutorialManager.IsOnTutorialMode)
		{
			if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_3)
			{
				PrizeResetterManager.ResetPrizes();
			}
			else if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_4 || 
					 ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_5)
			{
				PrizeResetterManager.ResetBoosts();
			}
		}
	}
	/// <summary>
	/// Restarts the level.
	/// </summary>
	public void RestartLevel ()
	{
		// In the tutorial, the step goes back to PULL_BACK_STEP before the phase-based reset runs.
		if (ArcadeTutorialManager.IsOnTutorialMode)
		{
			// reset tutorial step
			ArcadeTutorialManager.Singleton.StopGestureAnimation();
			ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP;
			
			CheckTutorialResetBeforeRestarting();
		}
		
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
		// Unfreezes time, which the pause set to 0.
		Time.timeScale = 1;
		SinglePath.updatePath = true;
		
		// A non-null suggestion defers the restart: ContinueRestart is passed as the callback, so
		// the level only restarts when the message manager calls it. A null suggestion restarts at
		// once.
		string suggestionEvent = SuggestionsChecker.GetSuggestionStringForCurrentLevel();
		// show suggestion if the conditions are met
		if(suggestionEvent != null)
		{
			Debug.Log("***Sending event: "+suggestionEvent);
			InGameMessageManager.Instance.NotifyEvent(suggestionEvent, ContinueRestart);
		}
		else
		{
			ContinueRestart();
		}  
	}
	
	/// <summary>
	/// Outside editor play, DLC packages reload with DOWNLOAD_LOAD and other packages with
	/// NORMAL_LEVEL_LOAD; from the editor the loading type is left unchanged. The level controller,
	/// when present, then restarts the game and the restart is tracked.
	/// </summary>
	private void ContinueRestart()
	{
		if(!MenuManager.comeFromEditor){
			if(LevelSelectProcessUtils.GetSelectedPackage().IsDLC){				
				PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.DOWNLOAD_LOAD;
			}else{
				PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.NORMAL_LEVEL_LOAD;
			}			
		}
		
		_menuController.SwitchToNormalMode();
		_menuController.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN, null);
		if (ArcadeBowlingLevelController.GetInstance())
		{
			ArcadeBowlingLevelController.GetInstance().RestartGame(false);
			ArcadeAnalyticsTracking.Singleton.TrackRestartLevel();
		}
		
		// Removes the selected boost's launch handler from the game event observers.
		GameEventObservable.Instance.RemoveObserver(BoostManager.Singleton.SelectedBoost.OnLaunch);
	}
	
	#region "PauseMenu Methods"
	
	/// <summary>
	/// isValidOption is set only for quit, store and next level, and leads to resetting
	/// ExtraShotGameStateChecker at the end; resume, restart and options skip that reset.
	/// </summary>
	public override void OnButtonPress (FPLUIButton sender)
	{			
		bool isValidOption = false;
		
		if (sender == resumeButton)
		{

			Resume();

		}
		else if (sender == restartButton)
		{
			// Observers are notified of the restart before the countdown is cancelled and the
			// level restarts.
			GameEventObservable.Instance.NotifyObserversThatPlayerRestartedGame();
			CancelCountdown();
			RestartLevel();
		}
		else if (sender == quitButton)
		{
			isValidOption = true;
			Time.timeScale = 1;
			
			// Makes Exit quit the game when this screen is torn down.
			_shouldQuitGame = true;
			CancelCountdown();
			BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");
			_menuController.SwitchToNormalMode();
			
			// check if quit comes from editor mode or not
			if (LevelPropertiesController.ComeFromEditor)
			{
				LevelEditor.LoadedFromPreviewScene = true;
				
				if (ArcadeBowlingLevelController.GetInstance())
					ArcadeBowlingLevelController.GetInstance().QuitGame(false);
				
				MenuManager.saveScreen = MenuManager.Screens.LEVEL_EDITOR_SCREEN;
				
				Application.LoadLevel("pb_level_editor_window_scene");
				BELVONIASoundManager.Instance.StopAllGroups();
				BELVONIASoundManager.Instance.unLoopAllChannels();
				BELVONIASoundManager.Instance.IsMusicMuted = true;
				BELVONIASoundManager.Instance.BackgroundMusicAudioClip = null;
			}
			else
			{	
				// from arcade mode
				Time.timeScale = 1;
				LevelEditor.LoadedFromPreviewScene = true;
				
				// Quitting mid-tutorial ends it: the mode flag is cleared, the tutorial prize is
				// given, "false" is saved under PlayerPrefsKeys.TUTORIAL_MODE and the step is set
				// to FISNISHED_STEP.
				if (ArcadeTutorialManager.IsOnTutorialMode)
				{
					ArcadeTutorialManager.IsOnTutorialMode = false;
					ArcadeTutorialManager.Singleton.GiveTutorialPrizeNonStatic();
					PlayerPrefs.SetString(PlayerPrefsKeys.TUTORIAL_MODE, "false");
					ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
				}
				
				PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.INGAME_TO_LEVEL_SELECT_LOAD;
				_menuController.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN, null);
			}
			GameEventObservable.Instance.RemoveObserver(BoostManager.Singleton.SelectedBoost.OnLaunch);
		}
		else if (sender == gameCenterButton)
		{
			//First check if we need to reset tutorial phase
			CheckTutorialResetBeforeRestarting();
			
			isValidOption = true;
			GotoStore(sender);
		}
		else if (sender == optionsButton)
		{
			BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
			_menuController.Goto(MenuManager.Screens.ARCADE_OPTIONS_INGAME_SCREEN , null);
		}
		else if (sender == nextButton)
		{
			isValidOption = true;
			BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
			// The helper calls NextLevelPopUpClosed when its popup closes.
			NextLevelPopUpHelper nextLevelPopUp = new NextLevelPopUpHelper(NextLevelPopUpClosed);
			bool inTutorialMode = nextLevelPopUp.ShowNextLevelErrorPopUpIfNecessary();
			ArcadeAnalyticsTracking.Singleton.TrackNextLevel();
			// When the helper reports tutorial mode, the six buttons leave navigation, and
			// _buttonsAreDisabled lets Update restore them once UI components are enabled again.
			if(inTutorialMode){
				SelectableComponentNavigatorManager.Instance.Unsubscribe(nextButton);
				SelectableComponentNavigatorManager.Instance.Unsubscribe(optionsButton);
				SelectableComponentNavigatorManager.Instance.Unsubscribe(quitButton);
				SelectableComponentNavigatorManager.Instance.Unsubscribe(restartButton);
				SelectableComponentNavigatorManager.Instance.Unsubscribe(resumeButton);
				SelectableComponentNavigatorManager.Instance.Unsubscribe(gameCenterButton);
				_buttonsAreDisabled = true;
				inTutorialMode = false;
			}
		}
		
		if(isValidOption){
			ExtraShotGameStateChecker.Instance.Reset();
		}
	}
	#endregion

	
	/// <summary>
	/// Only a NEXT_LEVEL_SUCCESS response loads the next level; any other response leaves the pause
	/// menu as it is.
	/// </summary>
	private void NextLevelPopUpClosed(NextLevelPopUpHelper pSender)
	{
		if(pSender.ResponseType == NextLevelPopUpHelper.RESPONSE_TYPE.NEXT_LEVEL_SUCCESS){
			LoadNextLevel(pSender.NextLevel);
			GameEventObservable.Instance.RemoveObserver(BoostManager.Singleton.SelectedBoost.OnLaunch);
		}
	}
	
	/// <summary>
	/// Quits the current level through its controller when one exists, then selects and loads
	/// pNextLevel.
	/// </summary>
	private void LoadNextLevel(LevelData pNextLevel)
	{
		CancelCountdown();
		Time.timeScale = 1;
					
		_menuController.SwitchToNormalMode();
		
		if (ArcadeBowlingLevelController.GetInstance())
			ArcadeBowlingLevelController.GetInstance().QuitLevel();
		
		// select new package and level
		LevelSelectProcessUtils.SelectLevel(pNextLevel);
		
		// load level
		LoadLevelHelper.LoadSelectedLevel();
	}
	
	private void GotoStore (FPLUIButton sender)
	{
		Time.timeScale = 1;
		
		_shouldQuitGame = true;
		CancelCountdown();
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_cart_button");
		_menuController.SwitchToNormalMode();
		
		// The level is captured now, so the store's GoBackCode closure reselects and reloads this
		// same level when the player leaves the store.
		LevelData currentLevel = LevelSelectProcessUtils.GetSelectedLevel();
		
		StoreScreen.GoBackCode = () => 
		{
			LevelSelectProcessUtils.SelectLevel(currentLevel);
			LoadLevelHelper.LoadSelectedLevel();
		};
		
		PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.STORE_LOAD_FROM_LEVEL_SELECT;
		_menuController.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN, null);
		
		// Unmaps B so it no longer resumes this menu.
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, new GamepadController.ButtonDelegate(ReturnToGame));
	}
	
	/// <summary>
	/// Unmaps B and lets the base destroy this GameObject, then quits the game if quit or store set
	/// _shouldQuitGame.
	/// </summary>
	public override void Exit ()
	{
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, new GamepadController.ButtonDelegate(ReturnToGame));
		base.Exit();
		
		if (_shouldQuitGame)
		{
			ArcadeBowlingLevelController.GetInstance().QuitGame(false);
		}
	}

	
	private void ReturnToGame(JoystickButtons pButton)
	{
		Resume();
	}
	
	/// <summary>
	/// Undoes Start: re-enables the banner, resumes the channels, clears the paused flag, sets the
	/// time scale to 1 and returns to the previous menu. The tutorial gesture reappears unless the
	/// top view camera is active.
	/// </summary>
	private void Resume()
	{
		if (BrandBoostBannerController.Instance.GetActiveBanner() != null)
		{
			BrandBoostBannerController.Instance.GetActiveBanner().Enable(true);
		}
		if (ArcadeTutorialManager.IsOnTutorialMode && !ArcadeTutorialManager.Singleton.IsOnTopViewCamera)
		{
			ArcadeTutorialManager.Singleton.ShowGestureAnimation();
		}
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tap_play_to_start");
		BELVONIASoundManager.Instance.ResumeAllChannels();
		BELVONIASoundManager.Instance.IsPaused = false;
		Time.timeScale = 1;
		_menuController.GoBack();
	}
	

	
	private void CancelCountdown()
	{
		// Finds the countdown by the "CounterAnimation" tag; the null check covers a tagged object
		// that has no AnimatedCountdown component.
		AnimatedCountdown animatedCountdown = GameObject.FindGameObjectWithTag("CounterAnimation").GetComponent<AnimatedCountdown>();
		
		if (animatedCountdown != null)
		{
			animatedCountdown.CancelCountdown();
		}
	}
	
	private void StopBGMusic()
	{
		AudioClip bgClip = null;
		BELVONIASoundManager.Instance.BackgroundMusicAudioClip = bgClip;
	}
}
