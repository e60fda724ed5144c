using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

///<summary>
///manages all ui buttons and elements during each level shoot count in the arcade mode
///</summary>
public class HudControlsEditorArcade : HudControlsScreen
{
    ///<summary>
    ///celect level to build the editor for
    ///</summary>
    public GameObject      selectedLevel;
    public static LevelProperties levelProperties = null;

    public  BELVONIAText              currentPinsLabel;
    public  BELVONIAText              totalPinsLabel;
    public  BELVONIAText              totalShotsLabel;
    public  BELVONIAText              arcadeScoreLabel;
    public  BELVONIAText              shootsCounterLabel;
    public  BELVONIAText              tutorialLabel;
    public  BELVONIAText              currentScoreLabel;
    public  TextScroller         scoreTextScroller;
    public  BELVONIAAnimatedSprite    scoreAnimation;
    public  FPLUIButton          restartButton;
    public  FPLUIButton          cameraTopViewButton;
    public  FPLUIButton          skipButton;

    public  FPLUIButton          wingsButton;
    public  FPLUIAnimatedButton  fastForwardButton;
    
    public  TapRotationControl   tapRotationControl;
    public  AnimatedCountdown    countdown;
    public  BELVONIAAnimatedSprite    cameraButtonAnimation;

    public  TapControl           tapControl;
    public  ArcadeBoostHud       boostHud;
    public  ArcadeBoostHudButton boostSelectionItem;

    private bool                 _updateBoostNumber;
    private bool                 _topViewCameraEnabled;
    private bool                 _wasDragging;

    /// <summary>
    /// These counters are static, so the pins and score shown carry over when the HUD is rebuilt,
    /// and InitializeTexts starts from the previous values rather than zero.
    /// </summary>
    private static int           _currentDroppedPinsByPlayer;
    private static int           _currentDroppedPinsOnHud;
    private static int           _currentArcadeScoreOfPlayer;

    private const string         NOTIFICATIONS_ANCHOR_NAME = "score_notifications_anchor";

    public event Action          fastForwardClicked;


    private ArcadeCharacter ArcadeCharacter {
        get { return mainCharater as ArcadeCharacter;  }
    }

    private void Awake() {
        // Observers are added in Awake and removed in OnDestroy, so the HUD gets character and
        // game events for its whole lifetime, even before Start.
        ArcadeCharacterObservable.Instance.AddObserver( CharacterEventOcurred );
        GameEventObservable      .Instance.AddObserver( GameEventOcurred );
    }

    public void InitializeButtons() {
        if( restartButton ) {
            restartButton.OnClick = OnButtonPressed;
        }

        if( cameraTopViewButton ) {
            cameraTopViewButton.OnClick = OnButtonPressed;
            TopViewCameraScreen.CurrentMode = TopViewCameraScreen.TopViewMode.ShootingMode;
        }	

        if( skipButton ) {
            skipButton.OnClick = OnButtonPressed;
			
            //if the game is not on tutorial mode we should disable the skip button
            if( !ArcadeTutorialManager.IsOnTutorialMode ) {
                skipButton.IsDisable = true;
                skipButton.gameObject.SetActiveRecursively(false);
                tutorialLabel.gameObject.SetActiveRecursively(false);
            }
        }

        if( fastForwardButton ) {
            EnableFastForwardButton(false);
            fastForwardButton.OnClick += delegate(FPLUIAnimatedButton sender) {
                // Raises the event with no null check, so a listener must be attached before the
                // button is clicked.
                fastForwardClicked();
            };
        }
    }

    ///<summary>
    ///adding singleton
    ///adding bonus manager notification and observers
    ///</summary>
    public override void Start() {
        base.Start();
		
        if(!ScoreNotificationFactory.Initialized) {
            GameObject notificationsAnchor = transform.Find( NOTIFICATIONS_ANCHOR_NAME ).gameObject;
            ScoreNotificationFactory.Initialize(notificationsAnchor);
        }

        HUDBonusManager.targetLocation   = transform.Find( NOTIFICATIONS_ANCHOR_NAME ).gameObject.transform.position;
        HUDBonusManager.moveUpTarget     = scoreAnimation.transform.position;
        InitializeButtons();

        mainCharater.UpdateCharacter();
        InitializeTexts();
		
        boostSelectionItem.ShowBoostWithLabel("no_boost");
        boostSelectionItem.gameObject.SetActiveRecursively(false);		
        DisableBoostActivationUi();
        if(mainCharater) {
            if( !mainCharater.IsShoting ) {
                _selectedControlScheme.DeactivateControls();
                tapRotationControl    .ActivateControls(false);
				
                Debug.LogWarning( "Deactivate controls" );				
            }

            // The camera button starts hidden while shooting or before the slingshot is ready;
            // Update then shows it again each frame once its conditions hold.
            if( mainCharater.IsShoting || !ArcadeCharacter.ReadyToPullSlingshot ) {
                ActivateTopViewCameraButton( false );
                Debug.LogWarning( "Deactivate top camera view button" );
            }
        }

        boostHud.control = _selectedControlScheme;
        HandleTutorialPhases();	  
        GetCountDownPrefab();
        GamepadController.Instance.SetDelegate( JoystickButtons.BUTTON_B, GamepadButtonPressed );
        GamepadController.Instance.SetDelegate( JoystickButtons.BUTTON_Y, GamepadButtonPressed );      
        GamepadController.Instance.SetDelegate( JoystickButtons.BUTTON_A, GamepadButtonPressed );

        // Runs after InitializeButtons and the gamepad delegates, so pause, boost and camera
        // buttons are taken out of navigator focus and do not re-subscribe when re-enabled;
        // gamepad input reaches them only through GamepadButtonPressed.
        Unsubscribe();
        wingsButton.gameObject.SetActiveRecursively(false);
    }

    private void InitializeTexts() {
        SetCurrentPinsText ( _currentDroppedPinsOnHud.ToString() );
        SetTotalPinsText   ( ArcadePinManager.Instance.TotalPins.ToString() );
        SetArcadeScoreImmediate( _currentArcadeScoreOfPlayer );
        UpdateCurrentShotsText();
        UpdateTotalShotsText();
    }

    #region Tutorial Methods

    /// <summary>
    /// Depending on the tutorial state this will initiate the
    /// correct step for the awaking tutorial system
    /// </summary>
    private void HandleTutorialPhases() {
        
        if( !ArcadeTutorialManager.IsOnTutorialMode ) {
            return;
        }

        ArcadeTutorialManager.TUTORIAL_STEPS steps = ArcadeTutorialManager.Singleton.CurrentStep;
        switch( ArcadeTutorialManager.CurrentPhase ) {
            case ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_1: 
                //checking if we are in tutorial step 1 so we can start the first tutorial
                //if we start this tutorial in the right step .. always this phase
                if( steps == ArcadeTutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP ) {
                    StartPhase1Tutorial();
                }
                break;

            case ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_2:
                //checking if this is the first time we are shooting or we are recovering from
                //boost phase in phase 2 .. you should only show the gesture animation if these are the
                //first step to show
                if( steps == ArcadeTutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP ) {
                    StartPhase2Tutorial(); 
                }
                break;

            case ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_3:
                //checking if this is the first time of the phase .. we should show the gesture animation
                //phase 3 can continue in the crate step

                //put this check here because this is the first step of the phase
                if( steps == ArcadeTutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP ) {
                    StartPhase3Tutorial();
                }
                //this is the active shooting state step, we enter here because a shoot ocurred and we continue with
                //the gesture animation for the crate step
                else if( steps == ArcadeTutorialManager.TUTORIAL_STEPS.CRATE_STEP_1 ) {
                    ContinuePhase2Tutorial();	
                }
                break;

            default:
                break;
        }
    }
    #endregion

    ///<summary>
    ///update character for the root script refernce
    ///</summary>
    private IEnumerator UpdateCharacter() {
        // Waits one frame before refreshing the character.
        yield return null;
        mainCharater.UpdateCharacter();
    }

    private IEnumerator UnsubscribeButtons() {
        yield return null;
        Unsubscribe();
    }

    private void Unsubscribe() {
        SelectableComponentNavigatorManager.Instance.Unsubscribe(pauseButton);
        SelectableComponentNavigatorManager.Instance.Unsubscribe(choosePowerUp);
        SelectableComponentNavigatorManager.Instance.Unsubscribe(cameraTopViewButton);
		
        pauseButton         .GetComponent<FPLUIButton>().UnHighlightButton();
        cameraTopViewButton .GetComponent<FPLUIButton>().UnHighlightButton();
        choosePowerUp       .GetComponent<FPLUIButton>().UnHighlightButton();

        cameraTopViewButton .GetComponent<FPLUITap>().SubscribeToNavigatorAfterEnable = false;
        pauseButton         .GetComponent<FPLUITap>().SubscribeToNavigatorAfterEnable = false;
        choosePowerUp       .GetComponent<FPLUIButton>().SubscribeToNavigatorAfterEnable = false;
    }

    private void GamepadButtonPressed( JoystickButtons pButton ) {
        if( pButton == JoystickButtons.BUTTON_B ) {
            OnPauseButtonPress( null );
        } 
        else if( pButton == JoystickButtons.BUTTON_Y && 
                 _topViewCameraEnabled ) {
            topCameraViewWork( null );
        } 
        else if( pButton == JoystickButtons.BUTTON_A ) {
            SelectBoost( null );
        }
    }

    ///<summary>
    ///make the fast froward button visible or not
    ///</summary>
    public void EnableFastForwardButton(bool enabled) {
        if (fastForwardButton)
            fastForwardButton.gameObject.SetActiveRecursively(enabled);
    }

    ///<summary>
    ///gets the AnimatedCountdown script instance from the object with the tag CounterAnimation
    ///</summary>
    private void GetCountDownPrefab() {
        countdown = null;
        // Assumes an object tagged CounterAnimation exists in the scene; without one the lookup
        // chain ends on a null reference.
        countdown = GameObject
            .FindGameObjectWithTag("CounterAnimation")
            .GetComponent<AnimatedCountdown>();
    }

    private void StartPhase1Tutorial() {
        ArcadeTutorialManager.Singleton.StartGestureAnimation();
    }

    private void StartPhase2Tutorial() {
        ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP;
        ArcadeTutorialManager.Singleton.StartGestureAnimation(); 	
    }

    private void StartPhase3Tutorial() {
        ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.CAMERA_STEP;
        ArcadeTutorialManager.Singleton.StartGestureAnimation();
    }

    //in this method we have to set the next tutorial step to start
    private void ContinuePhase2Tutorial() {
        ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.CRATE_STEP_1;
        ArcadeTutorialManager.Singleton.StartGestureAnimation(); 	
    }

    private void StartPhase4Tutorial() {
        ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_SHORT_STEP;
    }

    private void StartPhase5Tutorial() {
        ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.STOP_ACTIVATE_BOOST_SHORT_STEP;
    }

    public void Update() {
        _currentDroppedPinsByPlayer = ArcadePinManager.Instance.DroppedPins;
         
        //setting the dropped pins
        if( _currentDroppedPinsByPlayer > _currentDroppedPinsOnHud ) {
            _currentDroppedPinsOnHud++;
            SetCurrentPinsText( _currentDroppedPinsOnHud.ToString() );
        }
        else if( _currentDroppedPinsByPlayer < _currentDroppedPinsOnHud ) {
            _currentDroppedPinsOnHud = _currentDroppedPinsByPlayer;
            SetCurrentPinsText( _currentDroppedPinsOnHud.ToString() );
        }

        //setting current arcade score
        if( _currentArcadeScoreOfPlayer != ArcadeScoreManager.Instance.CurrentArcadeScore() ) {
            if( scoreAnimation ) {
                scoreAnimation.GotoAndPlay("start");
            }

            //checking if the text is decrease
            bool isDecreased = false;
            // The comparison must happen before the cached score is overwritten below, otherwise
            // the direction of the change is lost.
            if( _currentArcadeScoreOfPlayer > ArcadeScoreManager.Instance.CurrentArcadeScore() ) {
                isDecreased = true;
            }

            _currentArcadeScoreOfPlayer = ArcadeScoreManager.Instance.CurrentArcadeScore();			

            // A falling score is written at once; only a rising score goes through the scroller,
            // which animates toward the new value.
            if( isDecreased ) {
                SetArcadeScoreImmediate( _currentArcadeScoreOfPlayer );
            }
            else {
                SetArcadeScore( _currentArcadeScoreOfPlayer );
            }

            UpdateCurrentScoreText();
        }

        // Dragging only counts once it was also true on the previous frame, so a single-frame
        // touch does not hide the camera, boost and pause buttons.
        bool dragging         = (mainCharater.IsDragging && _wasDragging);
        bool cameraEnable     = !dragging && !mainCharater.IsShoting && ArcadeCharacter.ReadyToPullSlingshot;
        bool boostEnable      = !dragging &&  mainCharater.IsShoting == false;
        bool pauseEnable      =  dragging == false;

        ActivateTopViewCameraButton( cameraEnable );
        ManageTutorial4PawAnimation( cameraEnable );

        boostSelectionItem.gameObject.SetActiveRecursively( boostEnable );
        pauseButton       .gameObject.SetActive           ( pauseEnable );

        // While the boost button is available the activation trigger is off; once shooting or
        // dragging, the activation UI is turned on in its place.
        if( boostEnable ) {
            ActivateBoostButton();
        }
        else {
            EnableBoostActivationUi();
        }	
        _wasDragging = mainCharater.IsDragging;
    }

    ///<summary>
    ///shows or hides the camera gestures animation
    /// </summary>
    private void ManageTutorial4PawAnimation(bool show) {
        // The camera gesture is shown only during the phase 3 camera step and follows
        // camera-button visibility each frame.
        if( ArcadeTutorialManager.IsOnTutorialMode &&
            ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_3 &&
            ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.CAMERA_STEP ) {
            if( show ) {
                ArcadeTutorialManager.Singleton.ShowGestureAnimation();
            }
            else {
                ArcadeTutorialManager.Singleton.HideGestureAnimation();				
            }
        }
    }

    #region Hud Methods
    ///<summary>
    ///start the animation countdown for start shooting
    /// </summary>
    public void StartCountdown( AnimatedCountdown.OnCountdownFinished pCallBack ) {
        countdown.StartCountdown( true, pCallBack );
    }

    public void CancelCountdown() {
        countdown.CancelCountdown();
    }

    ///<summary>
    ///method to activate top view camera button usually
    ///when the current character finish shooting
    ///so that you don't have to elements 
    ///across the screen and it doesn't overlap
    /// </summary>
    public void ActivateTopViewCameraButton( bool pActivate ) {
        cameraTopViewButton.gameObject.SetActiveRecursively( pActivate );
        _topViewCameraEnabled = pActivate;
    }

    public override void OnLevelEnded() {
        if( _menuController ) {
            // Pin physics stop before going to the score screen so pins do not keep moving behind
            // it.
            ArcadePinManager.Instance.StopPhysicsAndHide();
            _menuController.Goto( MenuManager.Screens.SCORE, null );
        }
    }


    #endregion
    
    #region Button Handler Methods
    ///<summary>
    ///manage all the possible button pressed between:
    /// restart button
    /// topview button
    /// skip button
    ///</summary>
    public override void OnButtonPressed( FPLUIButton sender ) {

        if( sender == restartButton ) {
            BELVONIASoundManager.Instance.PlaySFX( "sounds/tenPin/sfx/sound_UI_button_click" );

            //Restore the timescale we could have messed up with it on the character script
            Time.timeScale = 1;

            //setting to update the target position
            SinglePath.updatePath = true;
            _menuController.Goto( MenuManager.Screens.ARCADE_LOADING_SCREEN, null );
            
            if( ArcadeBowlingLevelController.GetInstance() ) {
                ArcadeBowlingLevelController.GetInstance().RestartGame(false);
            }
        }
        else if( sender == cameraTopViewButton ) {
            BELVONIASoundManager.Instance.PlaySFX( "sounds/tenPin/sfx/sound_UI_button_click" );
            topCameraViewWork();
        }
        else if( sender == skipButton ) {	
            BELVONIASoundManager.Instance.PlaySFX( "sounds/tenPin/sfx/sound_UI_button_click" );

            //Set timescale to 1 and end tutorial mode properly
            Time.timeScale = 1;
            // Tutorial mode is cleared in memory and in PlayerPrefs so the tutorial does not come
            // back on the next launch.
            ArcadeTutorialManager.IsOnTutorialMode = false;
            ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
            PlayerPrefs.SetString(PlayerPrefsKeys.TUTORIAL_MODE, "false");
			
            if( ArcadeBowlingLevelController.GetInstance() ) {
                ArcadeBowlingLevelController.GetInstance().QuitGame(false);
            }

            _menuController.Goto( MenuManager.Screens.LEVEL_SELECT, null );
            // The level controller quits and the menu target is set before the main menu scene
            // loads, and sounds stop after that.
            Application.LoadLevel( "pb_main_menu_scene" );
            BELVONIASoundManager.Instance.StopAllGroups();
        }
    }

    ///<summary>
    ///method to activate top camera view and adding input gesture behavior
    ///</summary>
    private void topCameraViewWork( FPLUIButton sender = null ) {
        _menuController.Goto( MenuManager.Screens.TOP_VIEW_SCREEN, null );		
        ArcadeTutorialManager.Singleton.IsOnTopViewCamera = true;
    }

    public void OnApplicationPause( bool focus ) {
        if( focus ) {
            // The pause screen opens one frame later through GotoPause rather than inside the
            // pause callback itself.
            StartCoroutine( GotoPause() );
        }
    }

    ///<summary>
    ///method to goto the pause menu
    ///</summary>
    private IEnumerator GotoPause() {
        yield return null;
        OnPauseButtonPress( null );
    }
    
    ///---------------------------- override from parent
    public override void OnPauseButtonPress( FPLUIButton sender ) {
        // Pause is ignored while time is scaled, for example during slow motion or when already
        // paused, so a second press or an app-pause event cannot stack pause screens.
        if( Time.timeScale == 1 ) {
            if( ArcadeTutorialManager.IsOnTutorialMode ) {
                ArcadeTutorialManager.Singleton.HideGestureAnimation();
            }
			
            _menuController.Goto( MenuManager.Screens.EDITOR_PAUSE_SCREEN, null );
        }
    }

    public override void ChangeBoost() {
    }
    ///<summary>
    ///method to goto the boost selection menu on the shooting game state
    ///</summary>
    ///<param name="sender"> coming from the boost button on UI</param>
    public override void SelectBoost( FPLUIButton sender ) {
        if( !mainCharater.IsShoting && !mainCharater.IsBeingEjectedFromSlingshot ) {
            _menuController.Goto( MenuManager.Screens.CHOOSE_BOOST_ARCADE_SCREEN, null );
        }
    }
    ///<summary>
    ///disable the boost button
    ///if this instance has value
    ///</summary>
    public override void  DisableBoostButton() {
        if( boostSelectionItem ) {
            boostSelectionItem.gameObject.SetActiveRecursively(false);
        }
    }
    ///<summary>
    ///enabling the boost button
    ///if the instance has value
    ///</summary>
    public override void EnableBoostButton() {
        if( boostSelectionItem ) {
            boostSelectionItem.gameObject.SetActiveRecursively(true);
        }
    }
    ///<summary>
    ///enabling the boost
    ///when the gesture has begun
    ///</summary>
    public override void EnableBoostActivationUi() {
        if( _selectedControlScheme ) {
            _selectedControlScheme.ChangeBoostTriggerUIStatus( true );
        }
    }
    ///<summary>
    ///disabling the boost
    ///</summary>
    public override void DisableBoostActivationUi() {
        if( _selectedControlScheme ) {
            _selectedControlScheme.ChangeBoostTriggerUIStatus( false );
        }
    }
    ///<summary>
    ///method to goto the score card screen
    ///deactivate all control schemes
    ///deactivate the boost and topviews buttons
    ///</summary>
    public override void ShowScoreCard( int pNumberOfPlayers ) {
        ArcadePinManager.Instance.StopPhysicsAndHide();
        _selectedControlScheme.DeactivateControls();
        _menuController.Goto( MenuManager.Screens.ARCADE_SCORECARD_SCREEN, null );
    }

    public override void ShowSelectedBoost( string pSelectedBoost ) {
    }

    ///<summary>
    ///this method check if the click target 
    ///is not containing elements like buttons
    ///which won't be a touchable area for the user
    ///</summary>
    public override bool ValidateButtonPosition( Vector3 pPosition ) {

        // A tap on any of these buttons returns false, so it is not also read as slingshot input.
        if( wingsButton.Sprite.HitTest( pPosition ) ) {
            return false;
        }
        if( boostSelectionItem.IsHittingBoostButton( pPosition ) ) {
            return false;
        }
        if( pauseButton.Sprite.HitTest( pPosition ) ) {
            return false;
        }
        if( cameraTopViewButton.Sprite.HitTest( pPosition ) ) {
            return false;
        }
        return true;
    }
    #endregion

    #region Control Scheme Methods

    public bool PlayerWantsToRotateSlingshot() {
        // Returns false when no tap rotation control is set; the two getters below have no such
        // guard.
        return tapRotationControl != null && tapRotationControl.GetOrientation() != 0;
    }

    public float GetTapRotationMultiplier() {
        return tapRotationControl.GetMultiplier();
    }

    public float GetTapRotationOrientation() {
        return tapRotationControl.GetOrientation();
    }

    #endregion

    #region Observer Methods
    ///<summary>
    ///listen for events triggered by the Arcade character
    ///</summary>
    public void CharacterEventOcurred( string pCharacterActionIdentifier ) {
        // When a shot starts, tap rotation hands input over to the selected control scheme, and
        // restoreDidEndEvent gives rotation back.
        if( pCharacterActionIdentifier == "characterWillShootEvent" ) {
            tapRotationControl.DeactivateControls();
            _selectedControlScheme.ActivateControls();
        }
        else if( pCharacterActionIdentifier == "restoreDidEndEvent" ) {
            tapRotationControl.ActivateControls( false );
        }
    }

    public void GameEventOcurred(  GameEventObservable.GAME_EVENTS pEventId ) {
        if( pEventId == GameEventObservable.GAME_EVENTS.FIRST_PLAYER_SHOOT_WILL_START ) {
            
            // The player count is refreshed before the first shot so Update compares against the
            // current pin total.
            _currentDroppedPinsByPlayer = ArcadePinManager.Instance.DroppedPins;
            
            if( _selectedControlScheme ) {
                _selectedControlScheme.DeactivateControls();
            }
            SetTotalPinsText( ArcadePinManager.Instance.TotalPins.ToString() );
            UpdateTotalShotsText();
        }
        else if( pEventId == GameEventObservable.GAME_EVENTS.NEW_PLAYER_SHOOT_WILL_START ) {
            // Each new shot bumps the shown shot number and re-enables tap rotation.
            UpdateCurrentShotsText();

            if( tapRotationControl ) {
                tapRotationControl.ActivateControls( false );
            }
        }
    }
    #endregion

    #region Texts
    protected void SetArcadeScore( float scoreValue ) {
        if( scoreTextScroller != null ) {
            scoreTextScroller.SetValue( scoreValue );	
        }
    }

    protected void SetArcadeScoreImmediate( int scoreValue ) {
        if( currentScoreLabel != null ) {
            currentScoreLabel.Text = scoreValue.ToString();				
        }

        if( scoreTextScroller != null ) {
            scoreTextScroller.SetValueImmediately( scoreValue );			
        }
    }

    protected void SetCurrentPinsText( string pText ) {
        if( currentPinsLabel != null ) {
            currentPinsLabel.Text = pText;
        }
    }

    protected void SetTotalPinsText( string pText ) {
        if( totalPinsLabel != null ) {
            totalPinsLabel.Text = pText;
        }
    }

    protected void UpdateCurrentShotsText() {
        // NumberOfShotsMade counts finished shots, so one is added to show the shot in progress;
        // with 2 made the label reads 3.
        shootsCounterLabel.Text = "" + ( ArcadeBowlingLevelController.GetInstance().CurrentPlayerStats.NumberOfShotsMade + 1 );
    }

    protected void UpdateTotalShotsText() {
        // Total shots is never less than the shot currently being taken, so the HUD never reads
        // something like 4 of 3 once the player passes numberShoots.
        int numberOfShotsToShow = Mathf.Max( numberShoots, ArcadeBowlingLevelController.GetInstance().CurrentPlayerStats.NumberOfShotsMade + 1 );
			
        if( totalShotsLabel ) {
            totalShotsLabel.Text = "" + numberOfShotsToShow;
        }
    }

    protected void UpdateCurrentScoreText() {
        currentScoreLabel.Text = _currentArcadeScoreOfPlayer.ToString();
    }
    #endregion

    #region Boost Selection Item

    protected void ActivateBoostButton() {
        // With a boost chosen its name is shown with no count; otherwise the total boosts owned is
        // shown beside the no_boost label.
        if( BoostManager.Singleton.SelectedBoost != null ) {
            boostSelectionItem.BoostAmountText = "";
            boostSelectionItem.ShowBoostWithLabel( BoostManager.Singleton.SelectedBoost.boostName );
        }
        else {
            boostSelectionItem.BoostAmountText = ""  + ArcadeBowlingLevelController.GetInstance().CurrentPlayer.BoostHandler.GetTotalAmountOfBoosts();
            boostSelectionItem.ShowBoostWithLabel( "no_boost" );
        }
        DisableBoostActivationUi();
    }

    protected bool ShouldActivateBoostButton() {
        return !mainCharater.IsShoting && !mainCharater.IsDragging;
    }

    protected void OnBoostSelected( ArcadeBoostHudButton pSender ) {
        SelectBoost( pSender.boostButton );
    }
    #endregion

    private void OnDestroy() {
        //Remove Observers
        ArcadeCharacterObservable.Instance.RemoveObserver( CharacterEventOcurred );
        GameEventObservable      .Instance.RemoveObserver( GameEventOcurred );
    }

    public override void Exit() {
        // The same three gamepad delegates set in Start are removed here before the base class
        // exits the screen.
        GamepadController.Instance.RemoveDelegate( JoystickButtons.BUTTON_B, GamepadButtonPressed );    
        GamepadController.Instance.RemoveDelegate( JoystickButtons.BUTTON_Y, GamepadButtonPressed );      
        GamepadController.Instance.RemoveDelegate( JoystickButtons.BUTTON_A, GamepadButtonPressed );
        base.Exit();
    }
}
