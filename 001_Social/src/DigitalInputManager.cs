/*
 * Turns GamepadController callbacks into state other code can poll: a set of direction flags and a
 * pressed flag per button. Awake sizes the button array, and Start runs a coroutine that registers
 * handlers on GamepadController.Instance after one frame and a further second. From then on, the
 * controller's per-frame axis and clear callbacks keep the direction current. Until registration
 * finishes, every query reports nothing pressed.
 */
using UnityEngine;
using System.Collections;

public class DigitalInputManager : MonoBehaviour {
	/// <summary>
	/// Combined direction flags. Each press handler clears the opposite flag on its axis first, so
	/// Up is never set with Down, nor Left with Right.
	/// </summary>
	DigitalInputDirection _currentBaseDirection;
	bool[] _isButtonPressed;

	public DigitalInputDirection currentDirection { get { return _currentBaseDirection; } }

	void Awake() {
		// Indexed by the JoystickButtons value, so each button value used must be below
		// BUTTONS_COUNT.
		_isButtonPressed = new bool[(int)JoystickButtons.BUTTONS_COUNT];
		for(int i=0;i<_isButtonPressed.Length;++i) {
			_isButtonPressed[i] = false;
		}
	}

	void Start(){
		StartCoroutine(SubscribeToInput());
	}

	IEnumerator SubscribeToInput() {
		yield return null;
		yield return new WaitForSeconds(1);

		GamepadController.Instance.SetAxisDelegete(JoystickAxis.AXIS_HORIZONTAL_POSITIVE, KeyRightPressed);
		GamepadController.Instance.SetAxisDelegete(JoystickAxis.AXIS_HORIZONTAL_NEGATIVE, KeyLeftPressed);
		GamepadController.Instance.SetAxisDelegete(JoystickAxis.AXIS_VERTICAL_POSITIVE, KeyUpPressed);
		GamepadController.Instance.SetAxisDelegete(JoystickAxis.AXIS_VERTICAL_NEGATIVE, KeyDownPressed);

		for (int i = 0; i < (int)JoystickButtons.BUTTONS_COUNT; i++) {
			GamepadController.Instance.SetDelegate((JoystickButtons)i, ButtonPressed);
			GamepadController.Instance.SetReleaseDelegate((JoystickButtons)i, ButtonCleared);
		}

		// The controller calls these on every frame an axis is inside its dead zone or no reader
		// exists. That is what drops the direction flags once the stick or pad is let go.
		GamepadController.Instance.SetClearHorizontalAxisDelegate(ClearHorizontalKeys);
		GamepadController.Instance.SetClearVerticalAxisDelegate(ClearVerticalKeys);
	}

	public bool IsAxisPressed(DigitalInputDirection pDirection){
		// True if any flag in pDirection is set: asking for Up|Left returns true while only Left
		// is held.
		return (pDirection & _currentBaseDirection) != 0;
	}
	
	public bool IsButtonPressed(JoystickButtons pButton) {
		return _isButtonPressed[(int)pButton];
	}

	void ButtonPressed(JoystickButtons pButton) {
		_isButtonPressed [(int)pButton] = true;
	}
	 
	void ButtonCleared(JoystickButtons pButton) {
		_isButtonPressed [(int)pButton] = false;
	}

	void KeyUpPressed(JoystickAxis pAxis) {
		_currentBaseDirection &= ~DigitalInputDirection.Down;
		_currentBaseDirection |= DigitalInputDirection.Up;
	}

	void KeyDownPressed(JoystickAxis pAxis) {
		_currentBaseDirection &= ~DigitalInputDirection.Up;
		_currentBaseDirection |= DigitalInputDirection.Down;
	}

	void KeyLeftPressed(JoystickAxis pAxis) {
		_currentBaseDirection &= ~DigitalInputDirection.Right;
		_currentBaseDirection |= DigitalInputDirection.Left;
	}

	void KeyRightPressed(JoystickAxis pAxis) {
		_currentBaseDirection &= ~DigitalInputDirection.Left;
		_currentBaseDirection |= DigitalInputDirection.Right;
	}

	void ClearHorizontalKeys() {
		_currentBaseDirection &= ~(DigitalInputDirection.Left | DigitalInputDirection.Right);
	}

	void ClearVerticalKeys() {
		_currentBaseDirection &= ~(DigitalInputDirection.Up | DigitalInputDirection.Down);
	}

}
