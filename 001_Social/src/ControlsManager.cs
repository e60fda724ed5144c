/*
 * Two checkboxes choose between the tap and slide control schemes. On the first Update the stored
 * scheme is shown in the checkbox group. Each Activate method acts only when the scheme really
 * changes: it plays a click, sets the static scheme, and saves that scheme's steer power and the
 * scheme number to PlayerPrefs.
 */
using UnityEngine;

public class ControlsManager : MonoBehaviour
{
	public FPLUICheckBox sliderButton;
	
	public FPLUICheckBox tapButton;
	
	public FPLUICheckBoxGroup checkBoxController;
	
	private bool _loadState = true;
	
	private void Start()
	{
		tapButton.OnTap += ActivateTapControl;
		
		sliderButton.OnTap += ActivateSliderControl;
	}
	
	private void Update()
	{
		// Runs once, on the first frame, and is then switched off.
		if(_loadState)
		{
			LoadControlSelected();
			
			_loadState = false;
		}
	}
	
	private void LoadControlSelected()
	{
		if(HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.ANY_PLACE_SLIDE)
		{
			checkBoxController.SelectedCheckBox = sliderButton;
		}
		else
		{
			// Any scheme other than ANY_PLACE_SLIDE shows the tap checkbox as selected.
			checkBoxController.SelectedCheckBox = tapButton;
		}
	}
	
	public void ActivateTapControl(FPLUITap sender)
	{
		if(HudControlsScreen.selectedControl != HudControlsScreen.ControlsScheme.TAP)
		{
			BELVONIASoundManager.PlaySoundEffect("sounds/tenPin/sfx/sound_UI_button_click");
			
			HudControlsScreen.selectedControl = HudControlsScreen.ControlsScheme.TAP;
		
			PlayerPrefsKeys.SaveFloat(PlayerPrefsKeys.TAP_STEER_POWER_KEY, TapControl.TAP_STEER_POWER);
			
			// Saved as the enum's integer value.
			PlayerPrefsKeys.SaveInt(PlayerPrefsKeys.SELECTED_CONTROL_KEY, (int)HudControlsScreen.selectedControl);		
		}
	}
	
	public void ActivateSliderControl(FPLUITap sender)
	{
		if(HudControlsScreen.selectedControl != HudControlsScreen.ControlsScheme.ANY_PLACE_SLIDE)
		{
			BELVONIASoundManager.PlaySoundEffect("sounds/tenPin/sfx/sound_UI_button_click");
			
			HudControlsScreen.selectedControl = HudControlsScreen.ControlsScheme.ANY_PLACE_SLIDE;
		
			PlayerPrefsKeys.SaveFloat(PlayerPrefsKeys.SLIDE_STEER_POWER_KEY, Slider.SLIDE_STEER_POWER);
			
			PlayerPrefsKeys.SaveInt(PlayerPrefsKeys.SELECTED_CONTROL_KEY, (int)HudControlsScreen.selectedControl);	
		}
	}
}
