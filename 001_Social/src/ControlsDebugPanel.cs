/*
 * Debug panel for choosing tilt, slide or tap steering and editing each scheme's sensitivity.
 * Checkbox taps and ApplyChanges parse the text inputs into the static steer-power fields of
 * TiltControl, Slider and TapControl and save them through PlayerPrefsKeys. The chosen scheme is
 * kept in the static HudControlsScreen.selectedControl, and SetTitleText runs every frame so the
 * checkbox group always matches it.
 */
using UnityEngine;

public class ControlsDebugPanel : DebugPanel
{
	public FPLUICheckBox        tiltButton;
	public FPLUICheckBox        slideButton;
	public FPLUICheckBox        tapButton;
	public FPLUICheckBoxGroup   checkGroup;
	public FPLUITextInput       tiltSensitivityText;
	public FPLUITextInput       slideSensitivityText;
	public FPLUITextInput       tapSensitivityText;
	
	/// <summary>
	/// Values written by SetDefaultValues. All three start at 45 and can be changed per instance in
	/// the inspector.
	/// </summary>
	public float slideDefaultValue  = 45.0f;
	public float tapDefaultValue    = 45.0f;
	public float tiltDefaultValue   = 45.0f;
	
	/// <summary>
	/// All three checkboxes share one handler, which tells them apart by reference. The inputs
	/// start from the live static powers.
	/// </summary>
	public void Start()
	{		
		if(tiltButton)
		{
			tiltButton.OnTap += OnButtonPressedDelegate;
		}
		
		if(slideButton)
		{
			slideButton.OnTap += OnButtonPressedDelegate;
		}
		
		if(tapButton)
		{
			tapButton.OnTap += OnButtonPressedDelegate;
		}
		
		if(tapSensitivityText)
		{
			tapSensitivityText.Text = TapControl.TAP_STEER_POWER.ToString();
		}
		
		if(slideSensitivityText)
		{
			slideSensitivityText.Text = Slider.SLIDE_STEER_POWER.ToString();
		}
		
		if(tiltSensitivityText)
		{
			tiltSensitivityText.Text = TiltControl.TILT_STEER_POWER.ToString();
		}
		
		SetTitleText();
	}
	
	public void OnButtonPressedDelegate( FPLUITap sender )
	{				
		if( tiltButton == sender )
		{
			HudControlsScreen.selectedControl = HudControlsScreen.ControlsScheme.TILT;
			
			// ValidateFloat guards TryParse, which writes 0 into its out field on failure, so
			// invalid text would otherwise set the live steer power to 0.
			if(PolarBowlerUtils.ValidateFloat(tiltSensitivityText.Text))
			{
				float.TryParse(tiltSensitivityText.Text, out TiltControl.TILT_STEER_POWER );
				PlayerPrefsKeys.SaveFloat( PlayerPrefsKeys.TILT_STEER_POWER_KEY, TiltControl.TILT_STEER_POWER );
			}
		}
		else if( slideButton == sender )
		{
			HudControlsScreen.selectedControl = HudControlsScreen.ControlsScheme.SLIDE;
			
			if(PolarBowlerUtils.ValidateFloat(slideSensitivityText.Text))
			{
				float.TryParse(slideSensitivityText.Text, out Slider.SLIDE_STEER_POWER );
				PlayerPrefsKeys.SaveFloat( PlayerPrefsKeys.SLIDE_STEER_POWER_KEY, Slider.SLIDE_STEER_POWER );
			}
		}
		else if( tapButton == sender )
		{
			HudControlsScreen.selectedControl = HudControlsScreen.ControlsScheme.TAP;
			
			if(PolarBowlerUtils.ValidateFloat(tapSensitivityText.Text))
			{
				float.TryParse(tapSensitivityText.Text, out TapControl.TAP_STEER_POWER );
				PlayerPrefsKeys.SaveFloat( PlayerPrefsKeys.TAP_STEER_POWER_KEY, TapControl.TAP_STEER_POWER );
			}
		}
		
		// Saved on every tap, even when the sensitivity text failed validation.
		PlayerPrefsKeys.SaveInt( PlayerPrefsKeys.SELECTED_CONTROL_KEY, (int)HudControlsScreen.selectedControl );
		
		SetTitleText();
	}
		
	/// <summary>
	/// Parses and saves all three inputs, whichever scheme is selected. An input that fails
	/// ValidateFloat leaves both its static field and its stored value unchanged.
	/// </summary>
	public override void ApplyChanges()
	{		
		if(PolarBowlerUtils.ValidateFloat(tiltSensitivityText.Text))
		{
			float.TryParse(tiltSensitivityText.Text, out TiltControl.TILT_STEER_POWER );
			PlayerPrefsKeys.SaveFloat( PlayerPrefsKeys.TILT_STEER_POWER_KEY, TiltControl.TILT_STEER_POWER );
		}
		
		if(PolarBowlerUtils.ValidateFloat(slideSensitivityText.Text))
		{
			float.TryParse(slideSensitivityText.Text, out Slider.SLIDE_STEER_POWER );
			PlayerPrefsKeys.SaveFloat( PlayerPrefsKeys.SLIDE_STEER_POWER_KEY, Slider.SLIDE_STEER_POWER );
		}
		
		if(PolarBowlerUtils.ValidateFloat(tapSensitivityText.Text))
		{
			float.TryParse(tapSensitivityText.Text, out TapControl.TAP_STEER_POWER );
			PlayerPrefsKeys.SaveFloat( PlayerPrefsKeys.TAP_STEER_POWER_KEY, TapControl.TAP_STEER_POWER );
		}
	}
	
	/// <summary>
	/// Writes the defaults only to PlayerPrefs and to the inputs. The static steer-power fields
	/// keep their values until ApplyChanges or a checkbox tap parses the new text.
	/// </summary>
	public override void SetDefaultValues()
	{
		PlayerPrefsKeys.SaveFloat( PlayerPrefsKeys.TILT_STEER_POWER_KEY, tiltDefaultValue );
		tiltSensitivityText.Text = tiltDefaultValue.ToString();
		
		PlayerPrefsKeys.SaveFloat( PlayerPrefsKeys.SLIDE_STEER_POWER_KEY, slideDefaultValue );
		slideSensitivityText.Text = slideDefaultValue.ToString();
		
		PlayerPrefsKeys.SaveFloat( PlayerPrefsKeys.TAP_STEER_POWER_KEY, tapDefaultValue );
		tapSensitivityText.Text = tapDefaultValue.ToString();
	}
	
	private void SetTitleText()
	{
		// The group is updated only while the inherited titleText is assigned.
		if( titleText )
		{
			if( HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.SLIDE )
			{
				checkGroup.SelectedCheckBox = slideButton;
			}
			else if( HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.TAP )
			{
				checkGroup.SelectedCheckBox = tapButton;
			}
			else if( HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.TILT )
			{
				checkGroup.SelectedCheckBox = tiltButton;
			}
		}
	}
	
	/// <summary>
	/// Checking every frame picks up changes to HudControlsScreen.selectedControl made outside this
	/// panel.
	/// </summary>
	private void Update()
	{
		SetTitleText();
	}
}
