using UnityEngine;
using System.Collections;

public class WingsDeactivateButton : MonoBehaviour
{
	public FPLUIButton button;
	
	private ArcadeCharacter _character;
	
	private bool _started;
	
	private void Start()
	{
		_character = GameObject.FindGameObjectWithTag("Player").GetComponent<ArcadeCharacter>();
		button.OnClick += HandleButtonPress;
		
		// Deferred by one frame so the navigator unsubscribe happens after other Start methods
		// have registered the button.
		StartCoroutine( UnsubscribeButtons() );
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_X, GamepadButtonPressed);
		_started = true;
	}
	
	private void OnEnable()
	{
		if(_started)
			GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_X, GamepadButtonPressed);
	}
	
	private IEnumerator UnsubscribeButtons()
	{
		yield return null;
		// Since we are using rects instead of buttons for navigation, this will disable the
		// selection of the deactivate button.
		SelectableComponentNavigatorManager.Instance.Unsubscribe(button);
		button.SubscribeToNavigatorAfterEnable = false;
	}
	
	private void GamepadButtonPressed(JoystickButtons pButton)
	{
		HandleButtonPress(null);
	}
	
	/// <summary>
	/// Polled every frame, the button shows only while the wings boost is in use, and it hides if
	/// no player was found.
	/// </summary>
	private void Update()
	{
		if(_character == null)
		{
			button.gameObject.SetActiveRecursively(false);
		}
		else if(_character.IsUsingBoost(Character.POWERUPS_TYPE.WINGS))
		{
			button.gameObject.SetActiveRecursively(true);
		}
		else
		{
			button.gameObject.SetActiveRecursively(false);
		}
	}
	
	private void HandleButtonPress(FPLUIButton pSender)
	{
		if(_character)
		{
			WingsPowerUp wings = _character.CurrentPowerUp as WingsPowerUp;
			if(wings)
				wings.WingsGoDownButtonWasPressed();
		}
	}
	
	/// <summary>
	/// The gamepad delegate is removed on disable and registered again on enable.
	/// </summary>
	private void OnDisable()
	{
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_X, GamepadButtonPressed);	
	}
}
