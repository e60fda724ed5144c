/*
 * Screen for while the character is in the top view. Initialize finds the level controller and the
 * player, wires the camera, pause and pan controls, fills the shot and score labels, and starts
 * moving the character to the top view. Pan gestures go from PanControl through
 * OnPanControlActivated to NotifyEvents, which calls the matching move method on each registered
 * ITopViewControlsObserver. Leaving through the camera button clears the tutorial's top-view flag.
 * Destroying the screen clears the flag too and returns the character to the slingshot view.
 */
using System.Collections.Generic;
using UnityEngine;

public class TopViewCameraScreen : PolarBowlerMenuScreen, ITopViewControlsObservable
{
    public enum TopViewMode
    {
        BoostSelectionMode,
        ShootingMode
    }

    public static TopViewMode CurrentMode = TopViewMode.BoostSelectionMode;

    /// <summary>
    /// Lowest value the total-shots label can show.
    /// </summary>
    private const int MIN_SHOTS = 2;

    [SerializeField]
    private FPLUIAnimatedButton     _cameraButton;

    [SerializeField]
    private FPLUIButton _pauseButton;

    [SerializeField]
    private PanControl _panControl;

    [SerializeField]
    private TapRotationControl _rotationControl;

    [SerializeField]
    private BELVONIAText _currentShotLabel;

    [SerializeField]
    private BELVONIAText _totalShotsLabel;

    [SerializeField]
    private BELVONIAText _currentScore;

    private ArcadeCharacter    _character;
    private LevelPropertiesController _levelController;

    private List<ITopViewControlsObserver> _observers = new List<ITopViewControlsObserver>();

    // Use this to add a screen observer
    public void AddObserver(ITopViewControlsObserver observer)
    {
        // List.Add keeps duplicates, so an observer added twice is notified twice. RemoveObserver
        // drops one entry per call.
        _observers.Add(observer);
    }

    // Use this to remove a screen observer    
    public void RemoveObserver(ITopViewControlsObserver observer)
    {            
        _observers.Remove(observer);
    }

    // Get orientation from the orientation control
    public float GetOrientation()
    {            
        // Stays 0 when no rotation control is assigned.
        float ret = 0.0f;

        if (_rotationControl != null)
        {
            ret = _rotationControl.GetOrientation();
        }

        return ret;
    }
    
    // Notify view events
    public void NotifyEvents(PanControl.PanControlDirection direction)
    {
        foreach (var item in _observers)
        {
            // Null observers are skipped. Directions other than the four handled are ignored.
            if (item != null)
            {
                switch (direction) {
                case PanControl.PanControlDirection.Up:
                    item.MoveUp();
                    break;
                case PanControl.PanControlDirection.Down:
                    item.MoveDown();
                    break;
                case PanControl.PanControlDirection.Left:
                    item.MoveLeft();
                    break;
                case PanControl.PanControlDirection.Right:
                    item.MoveRight();
                    break;
                default:
                    break;
                }
            }
        }
    }

    // Initialize view elements
    public override void Initialize()
    {            
        // The level controller must be found before InitializeLabels, which reads its
        // NumberOfShots for the total. Without the tag, the total comes only from the shot count
        // and MIN_SHOTS.
        GameObject controllerGameObject = GameObject.FindGameObjectWithTag ("LevelController");

        if (controllerGameObject) {
            _levelController = controllerGameObject.GetComponent<LevelPropertiesController>();
        }

        InitializeControls();
        InitializeLabels();

        // The rotation control is activated only when a Character is found. The cast throws if
        // that Character is not an ArcadeCharacter.
        Character tempCharacter = GameObject.FindGameObjectWithTag("Player").GetComponent<Character>();            

        if( tempCharacter  )
        {
            _rotationControl.ActivateControls( true );
            _character = (ArcadeCharacter)tempCharacter;

            StartMovingCameraToTop();
        }
    }

    // Initialize controls
    private void InitializeControls()
    {            
        if(_cameraButton)
        {                
            // Shows the camera button in its pressed frame while this screen is open.
            _cameraButton.AnimatedSprite.GetChildAnimatedSpriteByName( "button" ).GotoAndStop( "down" );
            _cameraButton.OnClick = OnCameraButtonClick;
        }

        if (_pauseButton)
        {
            _pauseButton.OnClick = OnPauseButtonClick;
        }

        if (_panControl)
        {
            _panControl.OnPanActivated = OnPanControlActivated;
        }
    }

    private void InitializeLabels()
    {
        if (_currentShotLabel)
        {
            int shotNumber = ArcadeBowlingLevelController.GetInstance ().CurrentPlayerStats.NumberOfShotsMade + 1;
            _currentShotLabel.Text = "" + shotNumber;
        }

        if (_totalShotsLabel)
        {
            // The total is the largest of 2, shots made plus one, and the level's shot count. With
            // 0 shots made and a level of 3, the labels read 1 and 3. With 4 made, they read 5 and
            // 5.
            int totalShotsForLevel = Mathf.Max(MIN_SHOTS, ArcadeBowlingLevelController.GetInstance().CurrentPlayerStats.NumberOfShotsMade + 1);

            if (_levelController != null)
            {
                totalShotsForLevel = Mathf.Max (totalShotsForLevel, _levelController.NumberOfShots);
            }

            _totalShotsLabel.Text = "" + totalShotsForLevel;
        }

        if (_currentScore) 
        {
            int score = ArcadeScoreManager.Instance.CurrentArcadeScore ();
            _currentScore.Text = "" + score;
        }
    }

    private void OnPanControlActivated(PanControl.PanControlDirection direction)
    {
        NotifyEvents(direction);
    }

    // Triggered by pause button on-click events 
    private void OnPauseButtonClick( FPLUIButton sender )
    {
        // The menu is switched to hide mode before going to the pause screen.
        _menuController.SwitchToHideMode();
        _menuController.Goto( MenuManager.Screens.EDITOR_PAUSE_SCREEN );
    }

    // Triggered by camera button on-click events 
    private void OnCameraButtonClick(FPLUIAnimatedButton sender)
    {
        _menuController.SwitchToNormalMode();

        // In tutorial mode the gesture hint is shown again. Only at the camera step does the
        // tutorial move on to the first crate step and restart the animation.
        if (ArcadeTutorialManager.IsOnTutorialMode) {
            ArcadeTutorialManager.Singleton.ShowGestureAnimation ();
            if (ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.CAMERA_STEP) {
                ArcadeTutorialManager.Singleton.StopGestureAnimation ();
                ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.CRATE_STEP_1;
                ArcadeTutorialManager.Singleton.StartGestureAnimation ();
            }
        }

        GoBack();
    }

    private void GoBack(){
        _menuController.GoBack();
        // Reset here as well as in OnDestroy, so the flag clears as soon as the screen is left by
        // this button.
        ArcadeTutorialManager.Singleton.IsOnTopViewCamera = false;
    }
        
    private void OnDestroy()
    {
        ArcadeTutorialManager.Singleton.IsOnTopViewCamera = false;
        if( _character )
        {
            _character.ReturnToSlingshotView();
        }
    }

    private void StartMovingCameraToTop()
    {
        if(_character)
        {
            if (ArcadeTutorialManager.IsOnTutorialMode) {
                ArcadeTutorialManager.Singleton.HideGestureAnimation ();
            }
            _character.MoveToTopView();        
        }
    }
}
