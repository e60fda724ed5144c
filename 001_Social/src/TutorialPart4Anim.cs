/*
 * Closes the last tutorial step from the close button or the gamepad B button. Both routes stop
 * the gesture animation, mark the tutorial finished, reset time scale to 1, re-enable UI
 * components and remove the B handler.
 */
using UnityEngine;

public class TutorialPart4Anim : MonoBehaviour {

	public FPLUIButton closeButton;
	// Use this for initialization
	void Start () {

		// Without a close button, the B handler is never registered either.
		if(closeButton != null)
		{
			closeButton.OnClick = OnCloseButtonClick;
			GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, GoBack);
		}
	}
	
	void GoBack(JoystickButtons pButton)
	{
		OnCloseButtonClick(null);
	}
	
	void OnCloseButtonClick( FPLUIButton sender )
	{

		ArcadeTutorialManager.Singleton.StopGestureAnimation();
		ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
		Time.timeScale = 1.0f;
		FPLUIComponent.AreAllComponentsDisabled = false;
		
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, GoBack);
	}
	
	void Update () {
	
	}
}
