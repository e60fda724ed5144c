/*
 * Runs the in-game screen where the player breaks the crates collected during a shot to reveal
 * prizes. Start builds the crate-break UI from a prefab, hides the play button, picks a prize
 * giver and initializes the UI with the crate count. EnterIdleMode then creates the first crate
 * and enables taps. When the UI reports it has finished, the play button reappears, and pressing
 * it either ends the game or hands control back through the handler given to SetFinishedHandler.
 */
using System;
using UnityEngine;

public class ArcadeIngameCrateBreakScreen : PolarBowlerMenuScreen {
	
	private const string BRAND_BOOST_GUIDE = "brandboost_guide";
	
	public GameObject crateBreakUIPrefab;
	public FPLUIButton playButton;
	public BELVONIAText titleText;
	
	
	private Action _onFinish;
	private CrateBreakUIComponent _crateBreakUI;
	private bool _usingTutorialPrizeGiver;
	
	public override void Start ()
	{
		base.Start();

		GameObject crateBreakUIGo = (GameObject)Instantiate(crateBreakUIPrefab);
		_crateBreakUI = crateBreakUIGo.GetComponent<CrateBreakUIComponent>();
		_crateBreakUI.transform.parent = this.transform;
		
		if (playButton != null) {
			playButton.OnClick += new FPLUIButton.OnButtonDelegate(PlayButtonPressed);
			playButton.gameObject.SetActiveRecursively(false);
		}

		// The tutorial giver is asked for first but kept only in tutorial mode and only when it is
		// not null; otherwise the most recent in-game crate information is read and the flag is
		// cleared.
		PrizeGiver giver = ArcadeTutorialManager.Singleton.PrizeGiverForPlayerAtTutorial();
		_usingTutorialPrizeGiver = true;
		
		if (!ArcadeTutorialManager.IsOnTutorialMode || giver == null) {
			giver = IngameCratePrizeReader.ReadMostRecentIngameCrateInformation(ArcadeTutorialManager.IsOnTutorialMode);
			_usingTutorialPrizeGiver = false;
		}
		
		ArcadeCratesIngameManager.Instance.CratesWillBeGivenToPlayer();
		_crateBreakUI.Initialize(giver, CrateBreakUIComponentFinished, null, false, ArcadeCratesIngameManager.Instance.AmountOfCratesCollectedThisShot, false);
		BELVONIASoundManager.Instance.StopAllGroups();
	}
	
	private void PlayButtonPressed(FPLUIButton sender) {
		
		if(ArcadeBowlingLevelController.GetInstance().GameEnded) {
			ArcadeBowlingLevelController.GetInstance().EndGame();
		} 
		else {
			// When we're on tutorial mode, it will go to select boost state
			if (ArcadeTutorialManager.IsOnTutorialMode) {
				if (ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_3 
		    	    && ArcadeTutorialManager.Singleton.CurrentStep != ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP) {
					ArcadeTutorialManager.Singleton.StopGestureAnimation();
					ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.SELECT_BOOST_STEP;
				}
			}
			
			BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");	
			_crateBreakUI.DeactivateUI();
			
			// SetFinishedHandler must have been called before the button can be pressed, or this
			// delegate is null and the call throws.
			_onFinish();
		}	
		// Runs in both branches, so the collected-crate count is cleared whether the game ends or
		// play resumes.
		ArcadeCratesIngameManager.Instance.ResetCratesCollected();
	}
	
	public override void EnterIdleMode ()
	{
		base.EnterIdleMode ();
		_crateBreakUI.CreateFirstCrate();
		_crateBreakUI.InitializeTap();
	}
	
	public void SetFinishedHandler(Action pOnFinish) {
		_onFinish = pOnFinish;
	}
	
	private void CrateBreakUIComponentFinished(CrateBreakUIComponent pSender) {
		playButton.gameObject.SetActiveRecursively(true);
		
		// Cleared after reporting so the tutorial prize is reported only once.
		if (_usingTutorialPrizeGiver) {
			ArcadeTutorialManager.PrizeWasGivenToPlayer();
			_usingTutorialPrizeGiver = false;
		}
		
		if (titleText != null) {
			titleText.Text = string.Empty;
		}
		
		if (BrandBoostBannerController.Instance.GetActiveBanner() != null && BrandBoostBannerController.Instance.GetActiveBanner().IsIdle()) {
			BrandBoostBannerController.Instance.HideBanner(false);
		}
	}
	
}
