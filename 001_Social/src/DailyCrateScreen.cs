using System;
using UnityEngine;

public class DailyCrateScreen : PolarBowlerMenuScreen 
{
	private const float WAIT_TIME_AFTER_CRATE_BREAK_UI_COMPONENT_FINISHES = 1f;
	
	/// <summary>
	/// The tap to open text.
	/// </summary>
	public BELVONIAText tapToOpenText;
	
	/// <summary>
	/// The any place tap.
	/// </summary>
	public FPLUITap anyPlaceTap;
	
	/// <summary>
	/// The crate break user interface game object.
	/// </summary>
	public GameObject crateBreakUIGameObject;
	
	/// <summary>
	/// The number of coins text.
	/// </summary>
	public BELVONIAText numberOfCoinsText;
	
	/// <summary>
	/// The daily sprite.
	/// </summary>
	public BELVONIASprite dailySprite;
	
	/// <summary>
	/// The free crate sprite.
	/// </summary>
	public BELVONIASprite freeCrateSprite;
	
	/// <summary>
	/// The user interface for breaking the crates.
	/// </summary>
	private CrateBreakUIComponent _crateBreakUI;
	
	/// <summary>
	/// A value indicating whether the started coins animation.
	/// </summary>
	private bool _startedCoinsAnimation;
	
	/// <summary>
	/// A value indicating whether the crate break user interface component did finish.
	/// </summary>
	private bool _crateBreakUIComponentDidFinish;
	
	/// <summary>
	/// Used to wait some time after the crate break user interface finishes
	/// </summary>
	private float _timeToWaitAfterCrateBreakUIComponentFinished;
	
	/// <summary>
	/// Used for waiting for some time after the crate break user interface 
	/// </summary>
	private bool _waitingAfterCrateBreakUIComponentFinished;
	
    /// <summary>
    /// Start this instance.
    /// </summary>
    public override void Start()
    {
        base.Start();
		
		GameObject crateBreakGO = (GameObject) Instantiate(crateBreakUIGameObject);
		// Parents the crate UI to this screen so it is removed along with it.
		crateBreakGO.transform.parent = transform;
		
		_crateBreakUI = crateBreakGO.GetComponent<CrateBreakUIComponent>();  
		_crateBreakUI.Initialize(DailyCratePrizeReader.ReadMostRecentDailyCrateInformation(), CrateBreakUIComponentFinished, null, true, 
			1); 
		_crateBreakUI.InitializeTap();
        
		anyPlaceTap.OnTap += HandleTap;
		
		anyPlaceTap.enabled = false;
		
		// The crate is marked as given, its coins added and the claim time stored as soon as the
		// screen starts, before the crate is opened.
		DailyCrateStateModifier.DailyCrateWillBeGivenToPlayer();
		InventoryManager.Singleton.AddCoins(DailyCrateState.CoinPrizeForPlayer);
		
		PlayerPrefs.SetString("LAST_DAILY_CRATE_CLAIMED", DateTime.Now.ToString());
    }
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// After the crate UI finishes, taps are enabled one second later and the prompt text
		// switches.
		if (_waitingAfterCrateBreakUIComponentFinished && Time.time > _timeToWaitAfterCrateBreakUIComponentFinished)
		{
			tapToOpenText.Text = BELVONIALocalizer.LocalizeText("Txt_4");
			anyPlaceTap.enabled = true;
		}
	}
	
	/// <summary>
	/// Crate break user interface component did finish.
	/// </summary>
	/// <param name="pSender">Sender.</param>
	private void CrateBreakUIComponentFinished(CrateBreakUIComponent pSender)
	{
		_crateBreakUIComponentDidFinish = true;
		
		_timeToWaitAfterCrateBreakUIComponentFinished = Time.time + WAIT_TIME_AFTER_CRATE_BREAK_UI_COMPONENT_FINISHES;
		
		_waitingAfterCrateBreakUIComponentFinished = true;
	}
	
	/// <summary>
	/// Shows the earned coins.
	/// </summary>
	private void ShowEarnedCoins()
	{
		_startedCoinsAnimation = true;
		
		_animatedSprite.GotoAndPlay("coins");
		
		numberOfCoinsText.Text = BELVONIALocalizer.LocalizeText("Txt_17") + " " + DailyCrateState.CoinPrizeForPlayer + " " + 
			BELVONIALocalizer.LocalizeText("Txt_18");
		
		dailySprite.gameObject.SetActive(false);
		freeCrateSprite.gameObject.SetActive(false);
	}
    
    
	
	private void HandleTap(FPLUITap pSender)
	{
		// A second tap, after the coins are shown, leaves for the timer screen; order of these
		// checks keeps one tap from doing both.
		if (_startedCoinsAnimation)
		{
			_menuController.Goto(MenuManager.Screens.DAILY_CRATE_TIMER_SCREEN, null);
			_startedCoinsAnimation = false;
		}
		
		// The first tap after the crate finishes hides its UI and grants the coins; the flag reset
		// makes the grant happen once.
		if (_crateBreakUIComponentDidFinish)
		{
			_crateBreakUIComponentDidFinish = false;
			_crateBreakUI.DeactivateUI();
			ShowEarnedCoins();
		}
	}

}
