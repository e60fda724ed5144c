/*
 * Options screen that routes its buttons and the gamepad B button to navigation through the owning
 * MenuManager. It keeps the music and effects volumes in step with two sliders. While an arcade
 * game is in progress, it removes its 3D camera in Awake and sets Time.timeScale to 0 in Start.
 * The sliders are read from the sound manager once in Start and written back every frame in
 * Update.
 */
using UnityEngine;

public class OptionsMenuScreen : PolarBowlerMenuScreen
{

    /*****************************************************************************************/
    public BELVONIAAnimatedSprite scene;
    public FPLUIButton    backButton;
    public FPLUIButton    controlsButton;
    public FPLUIButton    infoButton;
    public FPLUIButton    cheatOnButton;
    public FPLUIButton    cheatOffButton;
    public FPLUIButton    resetGameCenter;
    public FPLUIButton    debugButton;
    public FPLUIButton debug2Button;
    
    public Camera threeDimCamera;

    public FPLUISlider musicSlider;
    public FPLUISlider sfxSlider;
    public GameObject BGMusicManager;
    private FPLSoundGroup _groupSFX;
    
    private GameObject updateMessage;
    /*****************************************************************************************/
    private void Awake ()
    {
       
        // The instance check comes first because GameIsInProgress needs a controller. Awake runs
        // before Start, so the camera is gone before the screen is drawn.
        if ((ArcadeBowlingLevelController.GetInstance() != null) && (MenuManager.currentIngame == MenuManager.Ingames.ARCADE))
        {
            if ((ArcadeBowlingLevelController.GetInstance().GameIsInProgress) && (threeDimCamera))
            {
                // remove camera if a arcade game is in progress.
                Object.DestroyImmediate (threeDimCamera);
            }
        }
    }

    /*****************************************************************************************/
    public override void Start ()
    {
        base.Start ();
        
        CreateButtons ();

        if ((ArcadeBowlingLevelController.GetInstance() != null) && (MenuManager.currentIngame == MenuManager.Ingames.ARCADE)) 
        {
            if (ArcadeBowlingLevelController.GetInstance().GameIsInProgress) 
            {
                // A time scale of 0 stops scaled time under the options screen while a game runs.
                Time.timeScale = 0;
            }
        }
        
        // The sliders start at the current volumes, so the first Update writes back the same
        // values.
        musicSlider.ScrollPercentage = BELVONIASoundManager.Instance.MusicVolume;
        sfxSlider.ScrollPercentage = BELVONIASoundManager.Instance.GeneralVolume;
        
        // Registered here and removed in OnDisable, so a disabled screen no longer handles the B
        // button.
        GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, GoBack);
    }
    
    /*****************************************************************************************/
    private void CreateButtons ()
    {
        // backButton must be assigned; the other buttons are optional and skipped when unset.
        backButton.OnClick += LoadMainMenuScreen;
        
        if (infoButton)
        {
            infoButton.OnClick += ShowInfoScreen;    
        }
        
        if (controlsButton)
        {
            controlsButton.OnClick += LoadControlsScene;    
        }
        
        if (resetGameCenter)
        {
             resetGameCenter.OnClick += ResetGameCenter;
        }
        
        if (debugButton)
        {
            debugButton.OnClick += OpenDebugWindow;
        }

        if (debug2Button) {
            debug2Button.OnClick += OpenDebug2Window;
        }
    }
    
    /*****************************************************************************************/
    public void Update()
    {
        float musicVal = musicSlider.ScrollPercentage; 
        BELVONIASoundManager.Instance.MusicVolume = musicVal;
        
        float sfxVal = sfxSlider.ScrollPercentage;
        BELVONIASoundManager.Instance.GeneralVolume = sfxVal;
        
        // The SFXsGroup channels get the effects volume directly, and then every group is
        // refreshed. This runs each frame, so a slider move takes effect immediately.
        BELVONIASoundManager.Instance.GetSoundGroupByName ("SFXsGroup").AdjustVolumeForAllChannels(sfxVal);
        
        BELVONIASoundManager.Instance.UpdateAllGroupsVolume();
    }
    
    private void LoadMainMenuScreen (FPLUIButton sender)
    {
        BELVONIASoundManager.Instance.PlaySFX ("sounds/arcade/sfx/sound_arcade_tapping_back");
        // Pops the history stack, returning to whatever screen opened the options.
        _menuController.GoBack();
    }
    
    
    private void LoadControlsScene (FPLUIButton sender)
    {
        BELVONIASoundManager.Instance.PlaySFX ("sounds/tenPin/sfx/sound_UI_button_click");
        _menuController.Goto (MenuManager.Screens.CONTROL_SELECTION);
    }
    
    
    private void ShowInfoScreen (FPLUIButton sender)
    {
        var nameLevel = Application.loadedLevelName;
        // The loaded scene's name picks the info screen variant: the menu one in the main menu
        // scene, the ingame one anywhere else.
        if (nameLevel.Equals("pb_main_menu_scene"))
        {
            _menuController.Goto (MenuManager.Screens.INFO_SCREEN);
        }
        else
        {
            _menuController.Goto (MenuManager.Screens.INFO_INGAME_SCREEN);
        }
        
    }
    
    
    private void ResetGameCenter (FPLUIButton sender)
    {
        
    }
    
    
    private void OpenDebugWindow (FPLUIButton sender)
    {
        _menuController.Goto (MenuManager.Screens.DEBUG_SCREEN);
    }

    
    private void OpenDebug2Window (FPLUIButton sender)
    {
        _menuController.Goto (MenuManager.Screens.DEBUG2_SCREEN);
    }
    
    
    private void ActivateCheat (FPLUIButton sender)
    {
        PolarBowlerMenuScreen._cheatEnable = true;
    }
    
    
    private void DeactivateCheat (FPLUIButton sender)
    {
        PolarBowlerMenuScreen._cheatEnable = false;
    }

    private void GoBack(JoystickButtons pButton) {

        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");
        _menuController.GoBack();
    }

    private void OnDisable() {
        GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, GoBack);
    }
}
