/*
 * Drives the arcade score card shown after a level ends. Initialize disables the three buttons,
 * fills the labels and progress bar, records unlocks and counters, and reports the score.
 * EnterIdleMode then arms _canShowStars, and Update starts the stars once the intro animation
 * reaches its end label. When the star animation finishes, a level-finished message is shown, and
 * the buttons are enabled and given click handlers only after it closes. Going to the next level,
 * restarting or going home happens only once both the stars and the pin progress bar have
 * finished. Exit reads the flags those handlers set to either advance or quit.
 */
using System;
using UnityEngine;

public class ArcadeScoreCardMenuScreen : PolarBowlerMenuScreen
{
	/// <summary>
	/// Frame label that buttonsAnimation jumps to when at least one pin is left standing.
	/// </summary>
	private const string BIG_REPLAY_LABEL = "big_replay";
	/// <summary>
	/// Frame label of scoreCardAnimation that Update waits for before starting the stars.
	/// </summary>
	private const string INTRO_ENDED_LABEL = "intro_ended";
	private const int AMOUNT_OF_TOP_SCORES = 3;
	
	/// <summary>
	/// Goal count for the current player; set by FocusButton during Initialize and again by
	/// InitializeStars, and read by SendLevelFinishedEvent to pick the message.
	/// </summary>
	protected int _amountOfStars;
	public ArcadeScoreCardStarBehaviour scoreCardStars;
	public FPLUIAnimatedButton homeButton;
	public FPLUIAnimatedButton restartButton;
	public FPLUIAnimatedButton nextButton;
	public BELVONIAAnimatedSprite goldBars;
	public BELVONIAAnimatedSprite pin;
	public BELVONIAAnimatedSprite scoreCardAnimation;
	public BELVONIAAnimatedSprite buttonsAnimation;
	public BELVONIAAnimatedSprite goldPin;
	public GameObject overlayPrefab;
	public BELVONIASprite[] barSprites;
	public BELVONIAText nextChallengeText;
	public BELVONIAText nextChallengeText2;
	public BELVONIAText levelNameText;
	public BELVONIAText droppedPinsText;
	public BELVONIAText totalScoreText;
	public ScoreCardPinProgressBar pinProgressBar;	
	/// <summary>
	/// Set by EnterIdleMode and cleared by Update on the frame it starts the stars, so
	/// InitializeStars runs once per arming.
	/// </summary>
	private bool _canShowStars;
	/// <summary>
	/// Read by Exit; true only when the next-level popup reported success with a non-null level.
	/// </summary>
	private bool _shouldLoadNextLevel;
	/// <summary>
	/// Read by Exit to quit through the level controller when no next level is loading.
	/// </summary>
	private bool _wantsToQuitGame;
	/// <summary>
	/// True while a tutorial unlock banner holds the buttons out of focus navigation; Update
	/// resubscribes them once components are enabled again.
	/// </summary>
	private bool _buttonsAreDisabled;
	private int _percentageAccomplished;
	
	/// <summary>
	/// Every stats read in this class goes through the level controller's current player, so it
	/// reflects whoever is current at the moment of the call.
	/// </summary>
	protected PlayerStats CurrentPlayerStats 
	{
		get {
			return ArcadeBowlingLevelController.GetInstance().CurrentPlayer.CurrentPlayerStats;
		}
	}
	
	void Awake()
	{
		// Stops all sound groups and unloops channels when the component wakes, so no looping
		// audio carries over onto the score card.
		BELVONIASoundManager.Instance.StopAllGroups();
		BELVONIASoundManager.Instance.unLoopAllChannels();
	}

	public override void Initialize()
	{		
		// Buttons stay disabled until InitializeButtons2 runs, which is after the star animation
		// and the level-finished message.
		if (homeButton != null)
		{
			homeButton.IsDisable = true;	
		}
		if (nextButton != null)
		{
			nextButton.IsDisable = true;
		}
		if (restartButton != null)
		{
			restartButton.IsDisable = true;
		}
		
		// The end of the star animation is what eventually enables the buttons, through
		// InitializeButtons.
		scoreCardStars.StarAnimationsFinished += InitializeButtons;
		InitializeLabels();
		
		GameObject.FindGameObjectWithTag("Main Camera").GetComponent<Camera>().enabled = true;
				
		UnlockBoosts();
		
		// The leaderboard receives TotalArcadeScore, the same value shown in totalScoreText.
		GameCenterWrapperFactory.GetInstanceForCurrentDevice().ReportLeaderboardScore("???", ArcadeScoreManager.Instance.TotalArcadeScore());
		
		// May freeze time and pull the buttons out of focus navigation; Update undoes the
		// navigation part later.
		ShowTutorialUnlockBanners();
		
		AddCompletedGame();
		
		// FocusButton also sets _amountOfStars, so the goal count is known before the stars are
		// shown.
		FocusButton();
		
		InitializeProgressBar();
	}
	
	void InitializeProgressBar()
	{
		// The two texts depend first on whether every pin fell, and otherwise on whether any goal
		// was met; e.g. 8 of 10 pins with 0 goals uses the Txt_207 and Txt_208 pair.
		if (CurrentPlayerStats.DroppedPins == CurrentPlayerStats.TotalPins)
		{
			nextChallengeText.Text = BELVONIALocalizer.LocalizeText("Txt_129") + " " + CurrentPlayerStats.TotalPins + " " + BELVONIALocalizer.LocalizeText("Txt_130");
			nextChallengeText2.Text = BELVONIALocalizer.LocalizeText("Txt_131");
		}
		else 
		{
			int starsEarned = CurrentPlayerStats.AccomplishedGoals.Count;
			if (starsEarned < 1)
			{
				nextChallengeText.Text = BELVONIALocalizer.LocalizeText("Txt_207");
				nextChallengeText2.Text = BELVONIALocalizer.LocalizeText("Txt_208");
			}
			else 
			{
				nextChallengeText.Text = BELVONIALocalizer.LocalizeText("Txt_107") + " " + CurrentPlayerStats.TotalPins;
				nextChallengeText2.Text = BELVONIALocalizer.LocalizeText("Txt_139");
			}
		}
		
		// The bar gets dropped pins, total pins and the star threshold from StarGiverUtils; its
		// Finished flag later gates the buttons.
		pinProgressBar.SetUp(CurrentPlayerStats.DroppedPins, CurrentPlayerStats.TotalPins, StarGiverUtils.MinimumPinsRequiredForStars());
	}	
	
	public override void EnterIdleMode()
	{
		base.EnterIdleMode();

		CurrentPackageInformation currentPackageInformation = LevelSelectProcessUtils.GetCurrentPackageInformation();
		
		if (currentPackageInformation == null)
		{
			currentPackageInformation = new CurrentPackageInformation();
		}		
		
		// Only arms the stars; Update waits for the intro label before acting on it.
		ShowStarsAnimation(null);
	}
	
	public override void Exit()
	{
		base.Exit();
		
		// If both flags were set, loading the next level wins over quitting; the exit notification
		// below goes out in every case.
		if (_shouldLoadNextLevel)
		{
			if (ArcadeBowlingLevelController.GetInstance()) ArcadeBowlingLevelController.GetInstance().NextLevel(true);
		}
		else if (_wantsToQuitGame)
		{
			if (ArcadeBowlingLevelController.GetInstance()) ArcadeBowlingLevelController.GetInstance().QuitGame(true);
		}
		
		GameEventObservable.Instance.NotifyObserversThatScoreCardDidExit();
	}
	
	private void GoToNextLevel(FPLUIAnimatedButton sender)
	{
		// Clicks are ignored until both the stars and the pin bar have finished; the popup helper
		// then calls NextLevelPopUpClosed.
		if (scoreCardStars.AnimationEnded && pinProgressBar.Finished)
		{
			ArcadeAnalyticsTracking.Singleton.TrackNextLevel();
			
			BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
			NextLevelPopUpHelper helper = new NextLevelPopUpHelper(NextLevelPopUpClosed);
			helper.ShowNextLevelErrorPopUpIfNecessary();
		}
	}
	
	private void NextLevelPopUpClosed(NextLevelPopUpHelper pSender)
	{
		// A success with a null NextLevel leaves _shouldLoadNextLevel false, and LoadNextLevel
		// falls back to the home path, which sets _wantsToQuitGame instead.
		if (pSender.ResponseType == NextLevelPopUpHelper.RESPONSE_TYPE.NEXT_LEVEL_SUCCESS)
		{
			_shouldLoadNextLevel = pSender.NextLevel != null;
			LoadNextLevel(pSender.NextLevel);
		}
		else
		{
			_shouldLoadNextLevel = false;
		}
	}
	
	protected void RestartRegularGame(FPLUIAnimatedButton sender)
	{
		GameEventObservable.Instance.NotifyObserversThatPlayerRestartedGame();
		
		var keyboardSuggestion =  SuggestionsChecker.GetSuggestionStringForCurrentLevel();
		// When a suggestion string exists for the level, the restart waits until its in-game
		// message is dismissed; otherwise it continues at once.
		if (keyboardSuggestion != null)
		{
			InGameMessageManager.Instance.NotifyEvent(keyboardSuggestion, ContinueRestart);
		}
		else {
			ContinueRestart();
		}
	}
	
	private void ContinueRestart()
	{
		// The restart is tracked ahead of the animation check below, so this call happens even
		// when the check turns the restart away.
		ArcadeAnalyticsTracking.Singleton.TrackRestartLevel();
		
		if (scoreCardStars.AnimationEnded && pinProgressBar.Finished)
		{
			BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
			// Outside the editor, DLC packages use the download loading type and others the normal
			// one; from the editor the loading type is left as it was.
			if (!MenuManager.comeFromEditor)
		    {
				if (LevelSelectProcessUtils.GetSelectedPackage().IsDLC)
				{
					PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.DOWNLOAD_LOAD;
				}
				else 
				{
					PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.NORMAL_LEVEL_LOAD;				
				}
		    }
			
			_menuController.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN, null);
			
			if (ArcadeBowlingLevelController.GetInstance()) ArcadeBowlingLevelController.GetInstance().RestartGame(true);
			
			// In tutorial mode the step returns to pull-back; phase 3 resets prizes, phases 4 and
			// 5 reset boosts, and other phases reset neither.
			if (ArcadeTutorialManager.IsOnTutorialMode)
			{
				ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP;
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
	}
	
	protected void HomeRegularButton (FPLUIAnimatedButton sender)
	{		
		if (scoreCardStars.AnimationEnded && pinProgressBar.Finished)
		{
			_wantsToQuitGame = true;
			BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
			
			// From the editor the level editor scene is loaded directly; otherwise time is
			// unfrozen, tutorial mode is switched off and saved, and the loading screen leads to
			// level select.
			if (LevelPropertiesController.ComeFromEditor)
			{
				LevelEditor.LoadedFromPreviewScene = true;
				MenuManager.saveScreen = MenuManager.Screens.LEVEL_EDITOR_SCREEN;
				if (ArcadeBowlingLevelController.GetInstance()) ArcadeBowlingLevelController.GetInstance().QuitGame(true);
				Application.LoadLevel("pb_level_editor_window_scene");
			}
			else 
			{
				// The unlock banners can set timeScale to 0, so it is restored before leaving.
				Time.timeScale = 1;
				LevelEditor.LoadedFromPreviewScene = true;
				
				if (ArcadeTutorialManager.IsOnTutorialMode)
				{
					ArcadeTutorialManager.IsOnTutorialMode = false;
					PlayerPrefs.SetString(PlayerPrefsKeys.TUTORIAL_MODE, "false");
				}
				
				PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.INGAME_TO_LEVEL_SELECT_LOAD;
				_menuController.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN, null);
			}
		}
	}
	
	private void ShowStorePopUp(FPLUIAnimatedButton pSender)
	{
		_menuController.Goto(MenuManager.Screens.TUTORIAL_TO_STORE_SCREEN, null);
	}
	
	private void InitializeButtons()
	{
		// Runs when the star animation ends; the buttons are wired only after the level-finished
		// message closes, or at once when coming from the editor.
		SendLevelFinishedEvent(() => {InitializeButtons2();});
	}
	
	private void InitializeButtons2()
	{
		// The store popup replaces home and next only on the last tutorial level, and only until
		// the tutorial-to-store preference key exists; the key name is the enum value turned into
		// a string.
		bool isTutorialLevelSelected = ArcadeTutorialManager.Singleton.IsLastTutorialLevelSelected() && !PlayerPrefs.HasKey(string.Empty + DebugPanel.PREF_KEY.TUTORIAL_TO_STORE_MESSAGE_WAS_SHOWN);
		
		if (homeButton)
		{
			homeButton.IsDisable = false;
			if (isTutorialLevelSelected)
			{
				homeButton.OnClick+= ShowStorePopUp;
			}
			else 
			{
				// NotifyGameEnd is added as a separate handler, so it is not covered by the
				// animation check inside HomeRegularButton.
				homeButton.OnClick+= HomeRegularButton;
				homeButton.OnClick+= NotifyGameEnd;
			}
		}
		else
		{
			if (LogManager.AllowsLog()) Debug.LogWarning("Home button has not been assigned");
		}
		if (restartButton)
		{
			restartButton.IsDisable = false;
			restartButton.OnClick+= RestartRegularGame;
			restartButton.OnClick+= NotifyGameEnd;
		}
		else
		{
			if (LogManager.AllowsLog()) Debug.LogWarning("restart button has not been assigned");
		}
		if (nextButton)
		{
			nextButton.IsDisable = false;
			if (isTutorialLevelSelected)
			{
				nextButton.OnClick+= ShowStorePopUp;
			}
			else 
			{
				nextButton.OnClick+= GoToNextLevel;
				nextButton.OnClick+= NotifyGameEnd;
			}
		}
		else
		{
			if (LogManager.AllowsLog()) Debug.LogWarning("Next button has not been assigned!");
		}
		
	}


	private void InitializeLabels()
	{
		//apply big_replay if one or more pins are missing
		if (CurrentPlayerStats.DroppedPins != CurrentPlayerStats.TotalPins)
		{
			buttonsAnimation.GotoAndStop(BIG_REPLAY_LABEL);
		}
		
		if (droppedPinsText)
		{
			// Shows dropped over total; e.g. 8 of 10 pins gives 8/10.
			droppedPinsText.Text = CurrentPlayerStats.DroppedPins + "/" + CurrentPlayerStats.TotalPins;
		}
		else
		{
			if (LogManager.AllowsLog()) Debug.LogWarning("dropped pins text has not been assigned");
		}
		
		if (totalScoreText)
		{
			totalScoreText.Text = BELVONIALocalizer.LocalizeText("Txt_196") + ": " + ArcadeScoreManager.Instance.TotalArcadeScore();
			if (LogManager.AllowsLog()) Debug.Log("TotalScore: " + ArcadeScoreManager.Instance.TotalArcadeScore());
			if (LogManager.AllowsLog()) Debug.Log("CurrentScore: " + ArcadeScoreManager.Instance.CurrentArcadeScore());
		}
		else
		{
			if (LogManager.AllowsLog()) Debug.LogWarning("total score text has not been assigned");
		}
		
		if (levelNameText)
		{
			levelNameText.Text = CurrentLevelNameHelper.NameOfCurrentLevel();
		}
		else
		{
			if (LogManager.AllowsLog()) Debug.LogWarning("level name text has not been assigned");
		}
	}
	
	private void NotifyGameEnd(FPLUIAnimatedButton pSender)
	{
		GameEventObservable.Instance.NotifyObserversThatGameDidEnd();
	}
	
	private void LoadNextLevel(LevelData pNextLevel)
	{
        // A null level falls back to HomeRegularButton with a null sender, which returns home only
        // if the animations have finished.
        if (pNextLevel != null)
        {
            LevelSelectProcessUtils.SelectLevel(pNextLevel);
            LoadLevelHelper.LoadSelectedLevel();
        }
        else
        {
			HomeRegularButton(null);
        }
	}
	
	private void InitializeStars()
	{
		// Called from Update once the intro label is reached; passes the goal count to the stars
		// and makes ShowGoldPin run before the third star.
		_amountOfStars = CurrentPlayerStats.AccomplishedGoals.Count;
        Debug.Log("STARS: " + _amountOfStars);
		
		if (scoreCardStars)
		{
			scoreCardStars.SetAmountOfStarsForLevel(_amountOfStars);
			scoreCardStars.BeforeThirdStar += ShowGoldPin;
		}
		
		CheckForConsecutiveLevelsAchievements();
	}
	
	private void SendLevelFinishedEvent(Action afterPopupClosed) 
	{
		InGameEvents inGameEvent;
		
		// Counts above two map to the three-star event; e.g. 4 goals sends
		// PARAM1_FINISHED_THREE_STARS.
		if (_amountOfStars == 0)
		{
			inGameEvent = InGameEvents.PARAM1_FINISHED_ZERO_STARS;
		}
		else if (_amountOfStars == 1)
		{
			inGameEvent = InGameEvents.PARAM1_FINISHED_ONE_STAR;
		} 
		else if (_amountOfStars == 2)
		{
			inGameEvent = InGameEvents.PARAM1_FINISHED_TWO_STARS;
		}
		else
		{
			inGameEvent = InGameEvents.PARAM1_FINISHED_THREE_STARS;
		}
		
		// Outside the editor the message carries the selected level's display name in upper case,
		// and afterPopupClosed runs when it closes; from the editor the callback runs straight
		// away.
		if (!MenuManager.comeFromEditor)
		{
			string finishedLevelDisplayName = LevelSelectProcessUtils.GetSelectedLevel().DisplayName.ToUpper();
			InGameMessageManager.Instance.NotifyEvent(inGameEvent, afterPopupClosed, new string[] { finishedLevelDisplayName });
		}
		else
		{
			afterPopupClosed();
		}
	}
	
	private void FocusButton()
	{
		_amountOfStars = CurrentPlayerStats.AccomplishedGoals.Count;
		// Only exactly three goals focus the next button; any other count, including more than
		// three, focuses restart.
		if (_amountOfStars == 3)
		{
			SelectableComponentNavigatorManager.Instance.SetFocus(nextButton);
		}
		else 
		{
			SelectableComponentNavigatorManager.Instance.SetFocus(restartButton);
		}
	}
	
	public void ShowGoldPin()
	{
		// The gold pin and bars play only when every pin fell; goldBars is optional.
		if (CurrentPlayerStats.DroppedPins == CurrentPlayerStats.TotalPins)
		{
			goldPin.GotoAndPlay(1);
			if (goldBars)
			{
				goldBars.GotoAndPlay(1);
			}
		}
	}
	
	public void ShowTutorialUnlockBanners()
	{
		// Each of phases 6, 7 and 8 shows its banner once, recorded by a per-phase preference key.
		// Showing it freezes time, disables all UI components and removes the buttons from focus
		// navigation until the components are enabled again.
		if (ArcadeTutorialManager.IsOnTutorialMode)
		{
			if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_6)
		    {
				if (!PlayerPrefs.HasKey("UNLOCK_BANNER_LEVEL6_UNLOCKED"))
				{
					PlayerPrefs.SetString("UNLOCK_BANNER_LEVEL6_UNLOCKED", "true");
					ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.UNLOCKED_BOOST_LEVEL6;
					ArcadeTutorialManager.Singleton.StartGestureAnimation();
					BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_level_unlocking");
					FPLUIComponent.AreAllComponentsDisabled = true;
					Time.timeScale = 0;
					UnsubcribeButtons();
				}
		    }
		    else if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_7)
		    {
				if (!PlayerPrefs.HasKey("UNLOCK_BANNER_LEVEL7_UNLOCKED"))
				{
					PlayerPrefs.SetString("UNLOCK_BANNER_LEVEL7_UNLOCKED", "true");
					ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.UNLOCKED_BOOST_LEVEL7;
					ArcadeTutorialManager.Singleton.StartGestureAnimation();
					BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_level_unlocking");
					FPLUIComponent.AreAllComponentsDisabled = true;
					Time.timeScale = 0;
					UnsubcribeButtons();
				}
		    }
		    else if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_8)
		    {
				if (!PlayerPrefs.HasKey("UNLOCK_BANNER_LEVEL8_UNLOCKED"))
				{
					PlayerPrefs.SetString("UNLOCK_BANNER_LEVEL8_UNLOCKED", "true");
					ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.UNLOCKED_BOOST_LEVEL8;
					ArcadeTutorialManager.Singleton.StartGestureAnimation();
					BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_level_unlocking");
					FPLUIComponent.AreAllComponentsDisabled = true;
					Time.timeScale = 0;
					UnsubcribeButtons();
				}
		    }
		}
	}
	
	private void UnsubcribeButtons()
	{
		SelectableComponentNavigatorManager.Instance.Unsubscribe(homeButton);
		SelectableComponentNavigatorManager.Instance.Unsubscribe(restartButton);
		SelectableComponentNavigatorManager.Instance.Unsubscribe(nextButton);
		// Update watches this flag to resubscribe the buttons and refocus once components are
		// enabled again.
		_buttonsAreDisabled = true;
	}
	
	private void ShowStarsAnimation(GenericPopUp pSender)
	{
		_canShowStars = true;
	}
		
	private void Update()
	{
        // Both conditions are needed: the intro must be at its end label and EnterIdleMode must
        // have armed the stars; clearing the flag first keeps InitializeStars to one call.
        if (scoreCardAnimation.GetCurrentLabel() == INTRO_ENDED_LABEL && _canShowStars)
		{
			_canShowStars = false;
			InitializeStars();
		}
		
		if (_buttonsAreDisabled && !FPLUIComponent.AreAllComponentsDisabled)
		{
			SelectableComponentNavigatorManager.Instance.Subscribe(homeButton);
			SelectableComponentNavigatorManager.Instance.Subscribe(restartButton);
			SelectableComponentNavigatorManager.Instance.Subscribe(nextButton);
			_buttonsAreDisabled = false;
			FocusButton();
		}
	}
	
	void GiveFeedback(int stars)
	{
		// No sound for 0, the single-star sound for 1 or 2, the all-three sound for 3, and nothing
		// for any other value.
		if (stars == 0)
		{	
		}
		else if (stars == 1)
		{					
			BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_star_awarded");
		}
		else if (stars == 2)
		{
			BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_star_awarded");
		}
		else if (stars == 3)
		{
			BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_star_all3");
		}
	}
	
	private void UnlockBoosts()
	{
		// Only in tutorial phase 3 is each listed boost key set to true when absent; existing keys
		// keep their stored value, and other phases change nothing.
		if (ArcadeTutorialManager.IsOnTutorialMode)
		{
			switch (ArcadeTutorialManager.CurrentPhase) {
			case ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_3:
				if (!PlayerPrefs.HasKey("JET_UNLOCKED"))
				{
					PlayerPrefs.SetString("JET_UNLOCKED", "true");
				}
				if (!PlayerPrefs.HasKey("TESLA_UNLOCKED"))
				{
					PlayerPrefs.SetString("TESLA_UNLOCKED", "true");
				}
				if (!PlayerPrefs.HasKey("MAGNET_UNLOCKED"))
				{
					PlayerPrefs.SetString("MAGNET_UNLOCKED", "true");
				}
				if (!PlayerPrefs.HasKey("CIRCUS_UNLOCKED"))
				{
					PlayerPrefs.SetString("CIRCUS_UNLOCKED", "true");
				}
				if (!PlayerPrefs.HasKey("SUPERSUIT_UNLOCKED"))
				{
					PlayerPrefs.SetString("SUPERSUIT_UNLOCKED", "true");
				}
				if (!PlayerPrefs.HasKey("SNOWBALL_UNLOCKED"))
				{
					PlayerPrefs.SetString("SNOWBALL_UNLOCKED", "true");
				}
				if (!PlayerPrefs.HasKey("VIALS_UNLOCKED"))
				{
					PlayerPrefs.SetString("VIALS_UNLOCKED", "true");
				}
				if (!PlayerPrefs.HasKey("HORSESHOE_UNLOCKED"))
				{
					PlayerPrefs.SetString("HORSESHOE_UNLOCKED", "true");
				}
				if (!PlayerPrefs.HasKey("WINGS_UNLOCKED"))
				{
					PlayerPrefs.SetString("WINGS_UNLOCKED", "true");
				}
				if (!PlayerPrefs.HasKey("UNICORN_UNLOCKED"))
				{
					PlayerPrefs.SetString("UNICORN_UNLOCKED", "true");
				}
				break;
			}
		}
	}
	
	public void CheckForConsecutiveLevelsAchievements()
	{
		CurrentPackageInformation currentPackageInformation = LevelSelectProcessUtils.GetCurrentPackageInformation();
		
		// Without current package information, one is built from the selected package before the
		// checker runs.
		if (currentPackageInformation == null)
		{
			currentPackageInformation = new CurrentPackageInformation(LevelSelectProcessUtils.GetSelectedPackage());
		}
		
		ConsecutiveLevelAchievementChecker consecutiveLevelAchievementChecker = new ConsecutiveLevelAchievementChecker();
		
		consecutiveLevelAchievementChecker.CheckForConsecutiveAchievements(currentPackageInformation);
		
	}
	
	private void AddCompletedGame()
	{	
		// Outside tutorial mode the CompletedGames counter goes up by one per score card, starting
		// at 1 when the key is absent; e.g. a stored 4 becomes 5.
		if (!ArcadeTutorialManager.IsOnTutorialMode)
		{
			if (PlayerPrefs.HasKey("CompletedGames"))
			{
				PlayerPrefs.SetInt("CompletedGames", PlayerPrefs.GetInt("CompletedGames") + 1);
			}
			else 
			{
				PlayerPrefs.SetInt("CompletedGames", 1);
			}
		}
	}
}
