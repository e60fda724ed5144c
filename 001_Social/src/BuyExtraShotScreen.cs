/*
 * Shows the offer to buy one extra shot when a game ends, with a countdown that ends the game if
 * it runs out. Start picks the "shot" or "no_shot" frame, wires the buttons, reports the offer to
 * analytics and then starts the countdown through RestartState. Buying either grants the shot or
 * opens a coins popup; the countdown pauses while that popup is open and ContinueCountdown resumes
 * it when the popup closes. Buy, close and countdown-finish all share _countdownCancelled, so a
 * countdown that finishes after a buy or close does not also end the game. The restart and home
 * buttons leave through the loading screen.
 */
using UnityEngine;
using System.Collections;

public class BuyExtraShotScreen : PolarBowlerMenuScreen 
{
	private const string SHOT = "shot";
	private const string NO_SHOT = "no_shot";
	
	/// <summary>
	/// Used by PriceForExtraShot when no price is stored in PlayerPrefs.
	/// </summary>
	private const int DEFAULT_EXTRA_SHOOT_PRICE = 750;
	
	/// <summary>
	/// Delay in seconds between the countdown finishing and the check that decides whether to end
	/// the game.
	/// </summary>
	private const float COUNTDOWN_EXTRA_WAIT_TIME = 0.2f;
	
	private const float MAX_TIME_BETWEEN_TAPS = 1f;
	
	/// <summary>
	/// Update closes the screen once this many taps are counted and the last gap between taps is at
	/// most MAX_TIME_BETWEEN_TAPS.
	/// </summary>
	private const int TAPS_TO_CLOSE = 2;
	
	/// <summary>
	/// The buy button.
	/// </summary>
	public FPLUIAnimatedButton buyButton;

    /// <summary>
    /// The restart button.
    /// </summary>
    public FPLUIAnimatedButton restartButton;


    public FPLUIAnimatedButton homeButton;

	/// <summary>
	/// The coins popup prefab.
	/// </summary>
	public GameObject coinsPopupPrefab;

	/// <summary>
	/// The extra shot text.
	/// </summary>
	public BELVONIAText extraShotText;

    public BELVONIAText extraShotText1;

    public BELVONIAText extraShotText2;

	/// <summary>
	/// The current screen.
	/// </summary>
	public BELVONIAAnimatedSprite screen;
	
	public BELVONIAAnimatedSprite mainScreen;
	
    private bool _countdownCancelled;

    /// <summary>
    /// The countdown showing then the ball starts to be dropped.
    /// </summary>
    [SerializeField]
    private VariableAnimatedCountdown _countdown;
	
	[SerializeField]
	private FPLUIAnimatedButton _closeButton;
	
	[SerializeField]
	private System.Collections.Generic.List<BELVONIASprite> _hitTestSprites;
	
	private int _tapsOutsideBox = 0;
	
	/// <summary>
	/// Keeps the tap close from firing more than once.
	/// </summary>
	private bool _exitedByTaps = false;
	
	private float _lastTapTime = 0;
	
	private float _lastTapDeltaTime = 0;
	
	/// <summary>
	/// Set in Start and used in OnBuy to work out how much countdown time was left at the moment of
	/// purchase.
	/// </summary>
	private float _startTime;
	
	/// <summary>
	/// Countdown length read in Start; RestartState starts the countdown with it, and OnBuy uses it
	/// as the base for the time left.
	/// </summary>
	private int _initialExtraShotTime = 0;
	private int _currentTime = 0;

    /// <summary>
    /// Start this instance.
    /// </summary>
    public override void Start()
    {
		_startTime = Time.time;
		// The frame is only changed when both screen and mainScreen are assigned, although only
		// screen is animated.
		if (ArcadeBowlingLevelController.GetInstance().ShouldShowExtraShot) 
		{
			if( screen != null && mainScreen != null)
			{
		        screen.GotoAndStop( SHOT );
			}
		}else
		{
			if( screen != null && mainScreen != null)
				screen.GotoAndStop( NO_SHOT );
		}
		
		if (_closeButton) 
		{
			// Uses = rather than +=, so this replaces any handler already on the close button.
			_closeButton.OnClick = OnCloseButtonClick;
		}
		
		// Must be read before RestartState at the end of Start, which starts the countdown with
		// this value.
		_initialExtraShotTime = ExtraShotConfigurationReader.GetExtraShotTime();

		buyButton.OnClick += OnBuy;

		if (extraShotText)
        {
			// Adding string.Empty turns the integer price into text.
			extraShotText.Text = PriceForExtraShot() + string.Empty;
		}
        if(extraShotText2 && extraShotText1)
        {
            extraShotText1.Text = BELVONIALocalizer.LocalizeText("Txt_132");
            extraShotText2.Text = BELVONIALocalizer.LocalizeText("Txt_133");
        }
		
        restartButton.OnClick += RestartGame;
	    homeButton.OnClick += HomeRegularButton;
		
		
		PlayerStats playerStats = ArcadeBowlingLevelController.GetInstance().CurrentPlayer.CurrentPlayerStats;
		// Fraction of pins dropped, for example 6 of 10 gives 0.6; with TotalPins zero the float
		// division gives NaN or infinity instead of throwing.
		float percentOfPinsDown = (float)playerStats.DroppedPins/(float)playerStats.TotalPins;
		
		ArcadeAnalyticsTracking.Singleton.TrackScreenBonusShot (PriceForExtraShot(), percentOfPinsDown);
		
		// Called last, so the countdown only starts after every button handler is wired.
		RestartState();
    }
	
	private void RestartGame(FPLUIAnimatedButton pSender)
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
		
		GameEventObservable.Instance.NotifyObserversThatPlayerRestartedGame();
		string hintText = SuggestionsChecker.GetSuggestionStringForCurrentLevel();
		
		if (hintText != null) 
		{
			// ContinueRestart is handed to the message manager as a callback, so when a hint
			// exists the restart goes on through that manager.
			InGameMessageManager.Instance.NotifyEvent(hintText, ContinueRestart);
		}
		else 
		{
			ContinueRestart();
		}
	}
	
	private void ContinueRestart()
	{
		// The loading type is only chosen when not coming from the editor; DLC packages use the
		// download load.
		if (!MenuManager.comeFromEditor) {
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
		if(ArcadeBowlingLevelController.GetInstance())ArcadeBowlingLevelController.GetInstance().RestartGame(false);
		// In tutorial mode the step goes back to pulling back; phase 3 also resets prizes, and
		// phases 4 and 5 reset boosts.
		if(ArcadeTutorialManager.IsOnTutorialMode) 
		{
			ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP;
			
			if(ArcadeTutorialManager.CurrentPhase== ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_3)
			{
				PrizeResetterManager.ResetPrizes();
			}
			else if(ArcadeTutorialManager.CurrentPhase== ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_4 ||
				ArcadeTutorialManager.CurrentPhase== ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_5)
			{
				PrizeResetterManager.ResetBoosts();
			}
		}
	}
	
	protected void HomeRegularButton(FPLUIAnimatedButton sender)
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
		// From the editor this loads the editor scene; otherwise it restores the time scale to 1,
		// turns tutorial mode off in memory and in PlayerPrefs, and goes to level select through
		// the loading screen.
		if(LevelPropertiesController.ComeFromEditor)
		{
			LevelEditor.LoadedFromPreviewScene = true;
			MenuManager.saveScreen = MenuManager.Screens.LEVEL_EDITOR_SCREEN;
			if(ArcadeBowlingLevelController.GetInstance())ArcadeBowlingLevelController.GetInstance().QuitGame(false);
			Application.LoadLevel("pb_level_editor_window_scene");
		}
		else
		{
			Time.timeScale = 1.0f;
			LevelEditor.LoadedFromPreviewScene = true;
			if(ArcadeTutorialManager.IsOnTutorialMode) 
			{
				ArcadeTutorialManager.IsOnTutorialMode = false;
				PlayerPrefs.SetString(PlayerPrefsKeys.TUTORIAL_MODE, "false");
			}
			PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.INGAME_TO_LEVEL_SELECT_LOAD;
			_menuController.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN, null);
		}
	}
	
	void OnDisable()
	{
	}
	
	void Update()
	{
		if(_tapsOutsideBox>=TAPS_TO_CLOSE && !_exitedByTaps)
		{
			// A second tap that comes too late clears the count instead of closing.
			if(_lastTapDeltaTime<=MAX_TIME_BETWEEN_TAPS)
			{
				OnCloseButtonClick(null);
				_exitedByTaps = true;
			}
			else
			{
				_tapsOutsideBox = 0;
			}
		}
	}
	
    
	
	/// <summary>
	/// Returns true as soon as any listed sprite contains the mouse position; an empty list gives
	/// false.
	/// </summary>
	private bool HitTest()
	{
		bool result = false;
		
		foreach(BELVONIASprite sprite in _hitTestSprites)
		{
			result = sprite.HitTest(Input.mousePosition);
			
			if(result)
				break;
		}
		
		return result;
	}
    /// <summary>
    /// Goes the buy.
    /// </summary>
    /// <param name="pButton">Button.</param>
	private void GoBuy(JoystickButtons pButton)
	{
		OnBuy(null);
	}
	
    private void OnBuy(FPLUIAnimatedButton pSender)
    {
        if (InventoryManager.Singleton.BuyExtraShot(PriceForExtraShot()))
        {
			// track if player has bought an extra shot
			float timeToTap = _initialExtraShotTime - (Time.time - _startTime);
			
			// The time passed is the time left on the countdown, for example 10 configured seconds
			// bought 3.5 seconds after Start gives 6.5.
			ArcadeAnalyticsTracking.Singleton.TrackExtraShotPurchase(PriceForExtraShot(), timeToTap);
			
			ArcadeBowlingLevelController.GetInstance().OneMoreShot();
			
            // Marked cancelled so a finish callback already under way does not end the game after
            // the shot was bought.
            _countdownCancelled = true;
        }
        else
        {
            _countdownCancelled = true;
            
            // Not enough coins: the coins popup is added as a child, moved 2 units toward negative
            // z, and the buy button stays disabled until the popup's closed event calls
            // ContinueCountdown.
            CoinsPopupScreen coinsPopup = ((GameObject)Instantiate(coinsPopupPrefab)).GetComponent<CoinsPopupScreen>();
            UIUtils.AddChildAtOrigin(transform, coinsPopup.transform);
            coinsPopup.transform.position += Vector3.forward * -2;
            
            coinsPopup.closed += delegate()
            {
                ContinueCountdown();
            };
            
            buyButton.enabled = false;
            buyButton.IsDisable = true;
			
        }
		
        // Runs on both paths, so after a successful buy the countdown stays stopped.
        if (_countdown)
        {
            _countdown.CancelCountdown();
        }
    }

    private void ContinueCountdown()
    {
        buyButton.enabled = true;
        buyButton.IsDisable = false;

        if (_countdown)
        {
            _countdown.ContinueCountdown();
            // The flag is only cleared when a countdown is assigned.
            _countdownCancelled = false;
        }
    }
    
    private void RestartState()
    {
        buyButton.enabled = true;
        buyButton.IsDisable = false;

        if (_countdown)
        {
            _countdown.StartCountdown(_initialExtraShotTime, OnCountdownFinished);
            _countdownCancelled = false;
        }
    }
	/// <summary>
	/// Cancels the countdown before reporting the game end, so the finish coroutine cannot report
	/// it a second time.
	/// </summary>
	private void OnCloseButtonClick(FPLUIAnimatedButton sender)
	{
        _countdownCancelled = true;
		
		if (_countdown)
        {
            _countdown.CancelCountdown();
        }
        
        ArcadeBowlingLevelController.GetInstance().GameDidEnd();
	}
	
    private void OnCountdownFinished(VariableAnimatedCountdown sender)
    {
        // The buy button is disabled at once, but ending the game waits for the coroutine.
        buyButton.IsDisable = true;
        StartCoroutine(ReportGameEndUnlessCountdownIsCancelled(sender));
    }
	
	private IEnumerator ReportGameEndUnlessCountdownIsCancelled(VariableAnimatedCountdown pSender)
	{
		// We have to wait because there may be a notification for player losing some coins becuase he has bought an extra shot
		
		yield return new WaitForSeconds(COUNTDOWN_EXTRA_WAIT_TIME);
	
		// Ends the game only if nothing cancelled the countdown during the wait and the finished
		// countdown is still this screen's countdown.
		if (!_countdownCancelled && _countdown == pSender)
		{
			ArcadeBowlingLevelController.GetInstance().GameDidEnd();
		}
	}
    
	private int PriceForExtraShot()
	{
		// The PlayerPrefs key is the enum value's name; a stored integer overrides the default of
		// 750.
		return PlayerPrefs.GetInt(string.Empty + DebugPanel.PREF_KEY.EXTRA_SHOT_PRICE, DEFAULT_EXTRA_SHOOT_PRICE);
	}
}
