/*
 * Shows a message with a "complete" or "failed" frame, disables UI components while open, and
 * destroys its own object when closed. ShowMessage returns the coroutine so a caller can yield on
 * it. The close button and gamepad B both set closed, and a positive duration also closes the
 * popup after that many seconds.
 */
using UnityEngine;
using System.Collections;

public class MessagePopup : MonoBehaviour {
	public BELVONIAText messageLabel;
	public FPLUIButton closeButton;
	public BELVONIAAnimatedSprite popup;
	
	private bool closed;
	
	// Use this for initialization
	void Start () {
		closed = false;
		closeButton.OnClick += new FPLUIButton.OnButtonDelegate(ClosePopup);
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, GoBack);
	}

	public Coroutine ShowMessage(string pMessage, bool pResult, float duration = 0) {
		ComponentsDisableUtility.Disable();
		 messageLabel.Text = pMessage;
		SetResult(pResult);
		return StartCoroutine(WaitForClose(duration));
	}
	
	private void SetResult(bool pSuccess) {
		if (pSuccess) {
			popup.GotoAndStop("complete");
		} else {
			popup.GotoAndStop("failed");
		}
	}
	
	private IEnumerator WaitForClose(float duration) {
		bool autoClose = duration > 0;
		float startTime = Time.time;
		// With a duration of 0 or less, only a close ends the wait.
		while (!closed && (!autoClose || (Time.time - startTime) < duration)) {
			yield return null;
		}
		
		ComponentsDisableUtility.Enable();
		
		Destroy(gameObject);
	}
	
	private void GoBack(JoystickButtons pButton) {
		ReturnPreviowsScreen();
	}
	
	private void ClosePopup(FPLUIButton pButton) {
		ReturnPreviowsScreen();
	}

	private void ReturnPreviowsScreen() {
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, GoBack);
		closed = true;
	}
}
