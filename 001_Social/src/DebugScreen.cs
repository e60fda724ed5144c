/*
 * Shows a debug screen that lets tuning values be edited as text and stores them as floats in
 * Unity's PlayerPrefs. On Start, each text input is filled from its PlayerPrefs key. For most
 * keys, a missing key is first written with its default from Definitions. Leaving through the back
 * button parses every input and writes it back, with a per-field fallback to the default. The
 * reset button writes every default and then refills the inputs with the same loaders Start uses.
 * PlayerPrefs is the only state shared between these steps, so the inputs and the stored values
 * agree after load, save and reset.
 */
using UnityEngine;

public class DebugScreen : PolarBowlerMenuScreen
{
	public FPLUIButton backButton;
	public FPLUIButton resetButton;
    public FPLUITextInput cameraDistanceTextInput;
    public FPLUITextInput cameraMovementSpeedTextInput;
    public FPLUITextInput cameraPinsForMaximumEffectTextInput;
	public FPLUITextInput redFrictionTextInput;
	public FPLUITextInput greeFrictionTextInput;
	public FPLUITextInput blueFrictionTextInput;
	public FPLUITextInput alphaFrictionTextInput;
    public FPLUITextInput slingShotMultiplierTextInput;
    public FPLUITextInput slideSensibilityTextInput;
	public FPLUITextInput tapSensibilityTextInput;
    public FPLUITextInput angulaDragTextInput;
    public FPLUITextInput dragTextInput;
    public FPLUITextInput massTextInput;
    public FPLUITextInput collitionBoostTextInput;

	/// <summary>
	/// Assignable from the inspector; not read or written anywhere in this class.
	/// </summary>
	public ArcadeCharacter _arcadeCharacter;

	/// <summary>
	/// Set only by the back handler when no menu controller is present, so it stays null when the
	/// screen runs inside the menu flow.
	/// </summary>
	LevelEditor _levelEditor;

	/// <summary>
	/// Button hookups use Unity's implicit bool test, so an unassigned button gets no handler. The
	/// loaders do not check their inputs and need every text input assigned. The loaders touch
	/// separate keys, so their order here does not matter.
	/// </summary>
	public override void Start() {

        if (backButton) {
            backButton.OnClick += OnBackButtonPressedDelegate;
        }

        if (resetButton) {
            resetButton.OnClick += OnResetButtonPressedDelegate;
        }

        SetTerraiFrictions();
        SetSlingShotMultiplier();
        SetSlideSensibility();
        SetTapSensibility();
        SetIceCubes();
        SetCameraParameters();
	}
    
    /// <summary>
    /// Unlike the other loaders, this reads with a fallback default and never writes it. Opening
    /// the screen therefore does not create the three camera keys. The literal 10f must match the
    /// same literal in SaveConfiguration and the reset handler, or load, save and reset would
    /// disagree.
    /// </summary>
    private void SetCameraParameters() {
        cameraDistanceTextInput.Text = "" + PlayerPrefs.GetFloat( PlayerPrefsKeys.PINS_CAMERA_DISTANCE, Definitions.PINS_CAMERA_DISTANCE_DEFAULT_VALUE );
        cameraPinsForMaximumEffectTextInput.Text = "" + PlayerPrefs.GetFloat( PlayerPrefsKeys.PINS_CAMERA_PINS_FOR_MAXIMUM_EFFECT, 10f );
        cameraMovementSpeedTextInput.Text = "" + PlayerPrefs.GetFloat( PlayerPrefsKeys.PINS_CAMERA_MOVEMENT_SPEED, Definitions.PINS_CAMERA_MOVEMENT_SPEED_DEFAULT_VALUE );
    }

    /// <summary>
    /// Each of the four blocks follows the same pattern as the other loaders. When the key is
    /// absent, the default is stored first and then read back. Both branches therefore display the
    /// stored value, and merely opening the screen persists the defaults.
    /// </summary>
    private void SetIceCubes() {
        if (PlayerPrefs.HasKey( PlayerPrefsKeys.ICE_CUBE_ANGULAR_DRAG_KEY )) {
            angulaDragTextInput.Text = PlayerPrefs.GetFloat( PlayerPrefsKeys.ICE_CUBE_ANGULAR_DRAG_KEY ).ToString();
        } else {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_ANGULAR_DRAG_KEY , Definitions.DEFAULT_ICE_CUBE_ANGULAR_DRAG );
            angulaDragTextInput.Text = PlayerPrefs.GetFloat( PlayerPrefsKeys.ICE_CUBE_ANGULAR_DRAG_KEY ).ToString();
        }

        if (PlayerPrefs.HasKey( PlayerPrefsKeys.ICE_CUBE_DRAG_KEY )) {
            dragTextInput.Text = PlayerPrefs.GetFloat( PlayerPrefsKeys.ICE_CUBE_DRAG_KEY ).ToString();
        } else {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_DRAG_KEY , Definitions.DEFAULT_ICE_CUBE_DRAG );
            dragTextInput.Text = PlayerPrefs.GetFloat( PlayerPrefsKeys.ICE_CUBE_DRAG_KEY ).ToString();
        }

        if (PlayerPrefs.HasKey( PlayerPrefsKeys.ICE_CUBE_MASS_KEY )) {
            massTextInput.Text = PlayerPrefs.GetFloat( PlayerPrefsKeys.ICE_CUBE_MASS_KEY ).ToString();
        } else {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_MASS_KEY , Definitions.DEFAULT_ICE_CUBE_MASS );
            massTextInput.Text = PlayerPrefs.GetFloat( PlayerPrefsKeys.ICE_CUBE_MASS_KEY ).ToString();
        }

        if (PlayerPrefs.HasKey( PlayerPrefsKeys.ICE_CUBE_COLLITION_BOOST_KEY )) {
            collitionBoostTextInput.Text = PlayerPrefs.GetFloat( PlayerPrefsKeys.ICE_CUBE_COLLITION_BOOST_KEY ).ToString();
        } else {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_COLLITION_BOOST_KEY , Definitions.DEFAULT_ICE_CUBE_COLLITION_BOOST );
            collitionBoostTextInput.Text = PlayerPrefs.GetFloat( PlayerPrefsKeys.ICE_CUBE_COLLITION_BOOST_KEY ).ToString();
        }

    }


    /// <summary>
    /// Same store-default-then-display pattern for a single key. For example, on a fresh install
    /// the key is missing, so SLINGSHOT_MULTIPLIER_DEFAULT_VALUE is written and then shown as text.
    /// </summary>
    private void SetSlingShotMultiplier() {

        if (PlayerPrefs.HasKey( PlayerPrefsKeys.SLINGSHOT_MULTIPLIER )) {
            slingShotMultiplierTextInput.Text = PlayerPrefs.GetFloat( PlayerPrefsKeys.SLINGSHOT_MULTIPLIER ).ToString();
        } else {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.SLINGSHOT_MULTIPLIER , Definitions.SLINGSHOT_MULTIPLIER_DEFAULT_VALUE );
            slingShotMultiplierTextInput.Text = PlayerPrefs.GetFloat( PlayerPrefsKeys.SLINGSHOT_MULTIPLIER ).ToString();
        }

    }

    /// <summary>
    /// Same pattern as the other loaders, for the slide sensibility key.
    /// </summary>
    private void SetSlideSensibility() {

        if (PlayerPrefs.HasKey( PlayerPrefsKeys.SLIDE_SENSIBILITY )) {
            slideSensibilityTextInput.Text = PlayerPrefs.GetFloat( PlayerPrefsKeys.SLIDE_SENSIBILITY ).ToString();
        } else {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.SLIDE_SENSIBILITY , Definitions.SLIDE_SENSIBILITY_DEFAULT_VALUE );
            slideSensibilityTextInput.Text = PlayerPrefs.GetFloat( PlayerPrefsKeys.SLIDE_SENSIBILITY ).ToString();
        }
    }

    /// <summary>
    /// Same pattern as the other loaders, for the tap sensibility key.
    /// </summary>
    private void SetTapSensibility() {

        if (PlayerPrefs.HasKey( PlayerPrefsKeys.TAP_SENSIBILITY )) {
            tapSensibilityTextInput.Text = PlayerPrefs.GetFloat( PlayerPrefsKeys.TAP_SENSIBILITY ).ToString();
        } else {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.TAP_SENSIBILITY , Definitions.TAP_SENSIBILITY_DEFAULT_VALUE );
            tapSensibilityTextInput.Text = PlayerPrefs.GetFloat( PlayerPrefsKeys.TAP_SENSIBILITY ).ToString();
        }
    }

    /// <summary>
    /// The four friction keys come from DebugPanel.GetKeyString over its PREF_KEY enum rather than
    /// from PlayerPrefsKeys. Any code reading these values must use the same key strings. Each
    /// colour is handled independently with the store-default-then-display pattern.
    /// </summary>
    private void SetTerraiFrictions() {

        if (PlayerPrefs.HasKey( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.RED_FRICTION_KEY ) )) {
            redFrictionTextInput.Text = PlayerPrefs.GetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.RED_FRICTION_KEY ) ).ToString();
        } else {
            PlayerPrefs.SetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.RED_FRICTION_KEY ) , Definitions.RED_FRICTION_DEFAULT_VALUE );
            redFrictionTextInput.Text = PlayerPrefs.GetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.RED_FRICTION_KEY ) ).ToString();

        }

        if (PlayerPrefs.HasKey( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.GREEN_FRICTION_KEY ) )) {
            greeFrictionTextInput.Text = PlayerPrefs.GetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.GREEN_FRICTION_KEY ) ).ToString();
        } else {
            PlayerPrefs.SetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.GREEN_FRICTION_KEY ) , Definitions.GREEN_FRICTION_DEFAULT_VALUE );
            greeFrictionTextInput.Text = PlayerPrefs.GetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.GREEN_FRICTION_KEY ) ).ToString();
        }

        if (PlayerPrefs.HasKey( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.BLUE_FRICTION_KEY ) )) {
            blueFrictionTextInput.Text = PlayerPrefs.GetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.BLUE_FRICTION_KEY ) ).ToString();
        } else {
            PlayerPrefs.SetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.BLUE_FRICTION_KEY ) , Definitions.BLUE_FRICTION_DEFAULT_VALUE );
            blueFrictionTextInput.Text = PlayerPrefs.GetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.BLUE_FRICTION_KEY ) ).ToString();
        }

        if (PlayerPrefs.HasKey( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.ALPHA_FRICTION_KEY ) )) {
            alphaFrictionTextInput.Text = PlayerPrefs.GetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.ALPHA_FRICTION_KEY ) ).ToString();
        } else {
            PlayerPrefs.SetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.ALPHA_FRICTION_KEY ) , Definitions.ALPHA_FRICTION_DEFAULT_VALUE );
            alphaFrictionTextInput.Text = PlayerPrefs.GetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.ALPHA_FRICTION_KEY ) ).ToString();
        }
    }

    /// <summary>
    /// Every field is parsed in its own try block, so one bad entry only resets that field to its
    /// default and the others still save. Any exception from Single.Parse, such as on empty text,
    /// lands in the catch. For example, "abc" in the mass input logs "Ivalid ice cube mass" when
    /// logging is allowed and stores DEFAULT_ICE_CUBE_MASS. Parsing uses the current culture, as
    /// does the ToString used by the loaders, so displayed values parse back under the same
    /// culture.
    /// </summary>
    private void SaveConfiguration() {
        try {
            // Camera distance is written here even though the loader never created the key, so
            // saving always creates all three camera keys.
            PlayerPrefs.SetFloat( PlayerPrefsKeys.PINS_CAMERA_DISTANCE , System.Single.Parse( cameraDistanceTextInput.Text ) );
        } catch {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning( "Ivalid value for camera distance" );
            }

            PlayerPrefs.SetFloat( PlayerPrefsKeys.PINS_CAMERA_DISTANCE , Definitions.PINS_CAMERA_DISTANCE_DEFAULT_VALUE );
        }

        try {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.PINS_CAMERA_MOVEMENT_SPEED , System.Single.Parse( cameraMovementSpeedTextInput.Text ) );
        } catch {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning( "Ivalid value for camera boost factor" );
            }

            PlayerPrefs.SetFloat( PlayerPrefsKeys.PINS_CAMERA_MOVEMENT_SPEED , Definitions.PINS_CAMERA_MOVEMENT_SPEED_DEFAULT_VALUE );
        }

        try {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.PINS_CAMERA_PINS_FOR_MAXIMUM_EFFECT , System.Single.Parse( cameraPinsForMaximumEffectTextInput.Text ) );
        } catch {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning( "Ivalid value for maximum camera effect" );
            }

            // This fallback must stay equal to the 10f used when loading and resetting.
            PlayerPrefs.SetFloat( PlayerPrefsKeys.PINS_CAMERA_PINS_FOR_MAXIMUM_EFFECT , 10f );
        }

        // Friction values are saved under the DebugPanel key strings, matching SetTerraiFrictions.
        try {
            PlayerPrefs.SetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.RED_FRICTION_KEY ) , System.Single.Parse( redFrictionTextInput.Text ) );
        } catch {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning( "Ivalid value for red friction" );
            }

            PlayerPrefs.SetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.RED_FRICTION_KEY ) , Definitions.RED_FRICTION_DEFAULT_VALUE );
        }

        try {
            PlayerPrefs.SetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.GREEN_FRICTION_KEY ) , System.Single.Parse( greeFrictionTextInput.Text ) );
        } catch {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning( "Ivalid value for green friction" );
            }

            PlayerPrefs.SetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.GREEN_FRICTION_KEY ) , Definitions.GREEN_FRICTION_DEFAULT_VALUE );
        }

        try {
            PlayerPrefs.SetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.BLUE_FRICTION_KEY ) , System.Single.Parse( blueFrictionTextInput.Text ) );
        } catch {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning( "Ivalid value for blue friction" );
            }

            PlayerPrefs.SetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.BLUE_FRICTION_KEY ) , Definitions.BLUE_FRICTION_DEFAULT_VALUE );
        }

        try {
            PlayerPrefs.SetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.ALPHA_FRICTION_KEY ) , System.Single.Parse( alphaFrictionTextInput.Text ) );
        } catch {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning( "Ivalid value for alpha friction" );
            }

            PlayerPrefs.SetFloat( DebugPanel.GetKeyString( DebugPanel.PREF_KEY.ALPHA_FRICTION_KEY ) , Definitions.ALPHA_FRICTION_DEFAULT_VALUE );
        }

        try {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.SLINGSHOT_MULTIPLIER , System.Single.Parse( slingShotMultiplierTextInput.Text ) );
        }
        catch {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning( "Ivalid slingShot multiplier" );
            }

            PlayerPrefs.SetFloat( PlayerPrefsKeys.SLINGSHOT_MULTIPLIER , Definitions.SLINGSHOT_MULTIPLIER_DEFAULT_VALUE );
        }

        try {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.SLIDE_SENSIBILITY , System.Single.Parse( slideSensibilityTextInput.Text ) );
        } catch {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning( "Ivalid slide sensibility" );
            }

            PlayerPrefs.SetFloat( PlayerPrefsKeys.SLIDE_SENSIBILITY , Definitions.SLIDE_SENSIBILITY_DEFAULT_VALUE );
        }

        try {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.TAP_SENSIBILITY , System.Single.Parse( tapSensibilityTextInput.Text ) );
        } catch {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning( "Ivalid tap sensibility" );
            }

            PlayerPrefs.SetFloat( PlayerPrefsKeys.TAP_SENSIBILITY , Definitions.TAP_SENSIBILITY_DEFAULT_VALUE );
        }

        // The four ice cube fields save under the same PlayerPrefsKeys constants that SetIceCubes
        // reads.
        try {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_ANGULAR_DRAG_KEY , System.Single.Parse( angulaDragTextInput.Text ) );
        } catch {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning( "Ivalid angula drag" );
            }

            PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_ANGULAR_DRAG_KEY , Definitions.DEFAULT_ICE_CUBE_ANGULAR_DRAG );
        }

        try {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_DRAG_KEY , System.Single.Parse( dragTextInput.Text ) );
        } catch {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning( "Ivalid ice cube drag" );
            }

            PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_DRAG_KEY , Definitions.DEFAULT_ICE_CUBE_DRAG );
        }

        try {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_MASS_KEY , System.Single.Parse( massTextInput.Text ) );
        } catch {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning( "Ivalid ice cube mass" );
            }

            PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_MASS_KEY , Definitions.DEFAULT_ICE_CUBE_MASS );
        }

        try {
            PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_COLLITION_BOOST_KEY , System.Single.Parse( collitionBoostTextInput.Text ) );
        } catch {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning( "Ivalid collition boost" );
            }

            PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_COLLITION_BOOST_KEY , Definitions.DEFAULT_ICE_CUBE_COLLITION_BOOST );
        }
    }

	/// <summary>
	/// Navigation happens before the save in both branches. Inside the menu flow it goes back
	/// through the controller. Otherwise it looks up the object tagged "LevelEditor" and asks its
	/// LevelEditor to close the debug window.
	/// </summary>
	private void OnBackButtonPressedDelegate( FPLUIButton sender ) {
		if (_menuController != null) {
			_menuController.GoBack();
		}else {
			_levelEditor = GameObject.FindGameObjectWithTag( "LevelEditor" ).GetComponent<LevelEditor>();
			if (_levelEditor != null) {
				_levelEditor.CloseDebugWindow();
			}
		}
        // Edits are persisted only on this path. Leaving the screen any other way discards text
        // typed since the last load or reset.
        SaveConfiguration();
	}

	/// <summary>
	/// Overwrites every stored value with its default, without parsing the inputs, so unsaved text
	/// is dropped. The loaders run afterwards and now find every key present, so each one takes its
	/// read branch and shows the defaults.
	/// </summary>
	private void OnResetButtonPressedDelegate( FPLUIButton sender ) {
        PlayerPrefs.SetFloat(DebugPanel.GetKeyString( DebugPanel.PREF_KEY.RED_FRICTION_KEY ), Definitions.RED_FRICTION_DEFAULT_VALUE);
        PlayerPrefs.SetFloat(DebugPanel.GetKeyString( DebugPanel.PREF_KEY.GREEN_FRICTION_KEY ), Definitions.GREEN_FRICTION_DEFAULT_VALUE);
        PlayerPrefs.SetFloat(DebugPanel.GetKeyString( DebugPanel.PREF_KEY.BLUE_FRICTION_KEY ), Definitions.BLUE_FRICTION_DEFAULT_VALUE);
        PlayerPrefs.SetFloat(DebugPanel.GetKeyString( DebugPanel.PREF_KEY.ALPHA_FRICTION_KEY ), Definitions.ALPHA_FRICTION_DEFAULT_VALUE);

        PlayerPrefs.SetFloat(PlayerPrefsKeys.SLINGSHOT_MULTIPLIER, Definitions.SLINGSHOT_MULTIPLIER_DEFAULT_VALUE);
        PlayerPrefs.SetFloat(PlayerPrefsKeys.SLIDE_SENSIBILITY, Definitions.SLIDE_SENSIBILITY_DEFAULT_VALUE);
        PlayerPrefs.SetFloat(PlayerPrefsKeys.TAP_SENSIBILITY, Definitions.TAP_SENSIBILITY_DEFAULT_VALUE);

        PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_ANGULAR_DRAG_KEY , Definitions.DEFAULT_ICE_CUBE_ANGULAR_DRAG );
        PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_DRAG_KEY , Definitions.DEFAULT_ICE_CUBE_DRAG );
        PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_MASS_KEY , Definitions.DEFAULT_ICE_CUBE_MASS );
        PlayerPrefs.SetFloat( PlayerPrefsKeys.ICE_CUBE_COLLITION_BOOST_KEY , Definitions.DEFAULT_ICE_CUBE_COLLITION_BOOST );

        // Resetting writes the camera keys as well, so they exist in PlayerPrefs even if they were
        // never saved before.
        PlayerPrefs.SetFloat( PlayerPrefsKeys.PINS_CAMERA_DISTANCE, Definitions.PINS_CAMERA_DISTANCE_DEFAULT_VALUE);
        PlayerPrefs.SetFloat( PlayerPrefsKeys.PINS_CAMERA_MOVEMENT_SPEED, Definitions.PINS_CAMERA_MOVEMENT_SPEED_DEFAULT_VALUE );
        PlayerPrefs.SetFloat( PlayerPrefsKeys.PINS_CAMERA_PINS_FOR_MAXIMUM_EFFECT, 10f );

        // Refreshing in the same order as Start keeps the inputs in step with the values just
        // written.
        SetTerraiFrictions();
        SetSlingShotMultiplier();
        SetSlideSensibility();
        SetTapSensibility();
        SetIceCubes();
        SetCameraParameters();
	}
}
