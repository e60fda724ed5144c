/*
 * Runs the arcade return sequence shown between turns while the bear is towed back, and then hands
 * control to the next menu screen. Start hides the visual bear, removes the current penguin, fills
 * the score labels, and replaces all running audio with a looping snowmobile sound. RestoreLevel
 * can be reached from the skip button or from Update once the camera controller reports the return
 * finished. The _needRestore flag makes sure only one of those paths does the restore.
 * RestoreLevel then starts a new turn, deactivates the return bear one frame later, and picks the
 * boost or editor screen.
 */
using UnityEngine;
using System.Collections;

public class ArcadeReturnScreen : PolarBowlerMenuScreen
{
    protected PlayerStats _currentPlayerStats;
    public FPLUIButton skipButton;
    public BELVONIAText levelNameText;
    public BELVONIAText scoreText;
    public BELVONIAText shotsText;
    public BELVONIAText pinsDropedText;
    public BELVONIAText CratesCollectedText;
    private GameObject _arcadeBear;
    private GameObject _penguin;
    /// <summary>
    /// Set in Start and cleared by RestoreLevel. Update restores only while this is true, so
    /// pressing skip stops the automatic restore from running a second time.
    /// </summary>
    private bool _needRestore = false;
    /// <summary>
    /// Kept so RestoreLevel can turn off looping and stop this exact channel. The later
    /// StopAllGroups call is made separately.
    /// </summary>
    private BELVONIASoundChannel _snowMobileAudioChannel;
    private ArcadeCharacter _arcadeCharacter;

    private ReturnBear _returnBear;

    public ReturnBear ReturnBear
    {
        get { return _returnBear; }
        set { _returnBear = value; }
    }

    public override void Start()
    {
        // The object tagged "Player" must have an ArcadeCharacter. Update and RestoreLevel use
        // this reference without a null check.
        _arcadeCharacter   = GameObject.FindGameObjectWithTag("Player").GetComponent<ArcadeCharacter>();
       
        skipButton.OnClick += RestoreLevel;
        _arcadeCharacter.IngameCameraController.ActivateBearReturnProcess();

        _arcadeBear              = GameObject.FindGameObjectWithTag("VisualBear");
        _arcadeBear.SetActive(false);
        _needRestore = true;
        destroyCurrentPenguin();
        SetScoreInfo();
        BELVONIASoundManager.Instance.StopAllGroups();
        BELVONIASoundManager.Instance.unLoopAllChannels();
        PlaySnowMobileSFX();
        // A ReturnBear already assigned through the property is kept. The tag lookup runs only
        // when none was set.
        if (_returnBear == null && GameObject.FindGameObjectWithTag("BearReturn"))
        {
            _returnBear = GameObject.FindGameObjectWithTag("BearReturn").GetComponent<ReturnBear>();
        }
    }
    private void PlaySnowMobileSFX()
    {
        _snowMobileAudioChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_snowmobile_tow_tube_loop", BELVONIASoundChannel.Priorities.Normal);
        // Looping is turned on after the play call, which is why RestoreLevel must set loop back
        // to false before stopping.
        _snowMobileAudioChannel.Channel.loop = true;
    }
    private void destroyCurrentPenguin()
    {
        _penguin = GameObject.FindGameObjectWithTag("Penguin");
        if (_penguin != null)
        {
            Destroy(_penguin);
        }
    }
    public void Update()
    {
        if (_arcadeCharacter.IngameCameraController.ReturnBear.ReturnFinished 
            && _needRestore)
        {
            RestoreLevel(skipButton);
            _needRestore = false;
        }
    }
    protected PlayerStats CurrentPlayerStats
    {
        get
        {
            // Looked up lazily on first access and cached, so SetScoreInfo's three stat reads make
            // a single call to the level controller.
            if (_currentPlayerStats == null)
            {
                _currentPlayerStats = ArcadeBowlingLevelController.GetInstance().CurrentPlayer.CurrentPlayerStats;
            }
            return _currentPlayerStats;
        }
    }
    public void SetScoreInfo()
    {
        // Each label is optional. A missing one is skipped, and a warning is written only when
        // LogManager allows logging.
        if (scoreText)
        {
            scoreText.Text = "" + ArcadeScoreManager.Instance.TotalArcadeScore();
        }
        else if (LogManager.AllowsLog()) Debug.LogWarning("score label is not assigned");

        if (levelNameText)
        {
            levelNameText.Text = CurrentLevelNameHelper.NameOfCurrentLevel();
        }
        else if(LogManager.AllowsLog()) Debug.LogWarning("level name label is not assigned");

        if (shotsText)
        {
            shotsText.Text = CurrentPlayerStats.NumberOfShotsMade + "";
        }
        else if (LogManager.AllowsLog()) Debug.LogWarning("shots label is not assigned");

        if (pinsDropedText)
        {
            pinsDropedText.Text = CurrentPlayerStats.DroppedPins + "";
        }
        else if (LogManager.AllowsLog()) Debug.LogWarning("pins droped label is not assigned");

        if (CratesCollectedText)
        {
            CratesCollectedText.Text = CurrentPlayerStats.CratesCollected + "";
        }
        else if (LogManager.AllowsLog()) Debug.LogWarning("crates collected label is not assigned");
    }
    private void RestoreLevel(FPLUIButton sender)
    {
        // Cleared first, so an Update that runs after a skip press no longer sees a pending
        // restore.
        _needRestore = false;
        if (_snowMobileAudioChannel != null)
        {
            _snowMobileAudioChannel.Channel.loop = false;
            _snowMobileAudioChannel.Stop();
        }
        BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
        BELVONIASoundManager.Instance.StopAllGroups();
        BELVONIASoundManager.Instance.StopAllCoroutines();
        if (_arcadeBear != null)
        {
            _arcadeBear.SetActive(true);
        }
        if (_returnBear != null)
        {
            _returnBear.ReturnAnimationEnded();
        }
        _arcadeCharacter.IngameCameraController.ReturnBearFinished();
        
        ArcadeBowlingLevelController.GetInstance().StartNewTurn();
        _arcadeCharacter.visualBear.UpdateCharacter();

        // The coroutine runs one frame after this call, so DeactivateReturnBear happens after
        // ReturnAnimationEnded and after the screen switch below.
        StartCoroutine(AfterScreenChange());

        ChooseNextScreen();
    }
    private void ChooseNextScreen()
    {
        // The tutorial's boost step forces the boost screen before any boost state is checked.
        if ( ArcadeTutorialManager.IsOnTutorialMode &&
            ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.SELECT_BOOST_STEP)
        {
            _menuController.Goto(MenuManager.Screens.CHOOSE_BOOST_ARCADE_SCREEN);
            return;
        }
        if (BoostManager.Singleton.IsBoostSelected)
        {
            // For example, if the selected boost was used and the inventory holds 0 of it, the
            // player goes back to the boost screen. With 2 left, the player goes on to the editor
            // screen.
            bool UsedAllBoost = InventoryManager.Singleton.GetBoostAmount(BoostManager.Singleton.SelectedBoostId) == 0;
            if (BoostManager.Singleton.SelectedBoost.WasUsed && UsedAllBoost)
            {
                _menuController.Goto(MenuManager.Screens.CHOOSE_BOOST_ARCADE_SCREEN);
                return;
            }
        }
        if (!BoostManager.Singleton.IsBoostSelected)
        {
            _menuController.Goto(MenuManager.Screens.CHOOSE_BOOST_ARCADE_SCREEN);
            return;
        }
        // Reached only when a boost is selected and is either unused or still in stock.
        _menuController.Goto(MenuManager.Screens.INGAME_EDITOR_SCREEN);
    }
	private IEnumerator AfterScreenChange()
	{
		yield return null;
		if (_returnBear != null)
		{
			_returnBear.DeactivateReturnBear();
		}
	}
}
