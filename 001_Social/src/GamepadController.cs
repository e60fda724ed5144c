/*
 * Polls the current controller reader every frame and dispatches to delegates registered per
 * button and per axis direction. Awake publishes the instance, keeps it across scene loads and,
 * through Initialize, fetches a reader and allocates every delegate array, so Set and Remove calls
 * only work after that Awake. Update checks each button for press and release edges, then reduces
 * each axis to one direction and fires its delegates. A coroutine replaces the reader every five
 * seconds, and while the reader is null all axes are cleared each frame.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GamepadController : MonoBehaviour {

	public delegate void ButtonDelegate(JoystickButtons pButton);
	public delegate void AxisDelegate(JoystickAxis pAxis);
	public delegate void AxisClearedDelegate();

	/// <summary>
	/// Dead zone for CheckAxis: a value must exceed 0.2 in size, so exactly 0.2 or -0.2 counts as
	/// released.
	/// </summary>
	const float MINIMUM_AXIS_VALUE = .2f;
	const float TIME_TO_CHECK_FOR_CONTROLLER_CHANGE = 5f;


	public ButtonDelegate[] buttonDelegates;
	public ButtonDelegate[] navigatorButtonDelegates;

	public ButtonDelegate[] releaseDelegates;
	public AxisDelegate[] axisDelegates;
	/// <summary>
	/// Fired once when a direction is first held, and again each time its calledDelegates flag is
	/// cleared 0.35 seconds later. axisDelegates, by contrast, fire on every frame the direction is
	/// held.
	/// </summary>
	public AxisDelegate[] axisDelegatesSlow;
	public AxisClearedDelegate clearHorizontalAxisDelegate;
	public AxisClearedDelegate clearVerticalAxisDelegate;
	
	bool[] _buttonPressed;
	float _pressedDelay;
	
	public ButtonDelegate[] backUpDelegates;
	public ButtonDelegate[] backUpReleaseDelegates;
	
	/// <summary>
	/// One flag per axis value, set once that direction's slow delegate has fired. It is cleared by
	/// the timed clear methods or when the axis returns to the dead zone.
	/// </summary>
	public bool[] calledDelegates;


//	Singleton
	public static GamepadController Instance;

	void Awake() {
		DontDestroyOnLoad (gameObject);
//		Set Singleton
		Instance = this;
//		Initial setup	
		Initialize();
	}

	ControllerReader _controllerReader;
	void Start() {
		StartCoroutine(CheckControlsChange());
	}

	void Update() {
		// With no reader, the else branch fires both clear delegates every frame, so listeners
		// drop any held direction.
		if (_controllerReader != null) {
			for (int i = 0; i < (int)JoystickButtons.BUTTONS_COUNT; ++i) {
				CheckJoystick(i);
			}
			CheckAxis();
		}
		else {
			ClearHorizontal();
			ClearVertical();
			ClearCalledDelegates();
		}
	}

	IEnumerator CheckControlsChange() {
		while(true) {
			yield return new WaitForSeconds(TIME_TO_CHECK_FOR_CONTROLLER_CHANGE);
			// Re-queries the factory every five seconds, so a change of controller is picked up
			// within that time; a null result switches Update to its clearing branch.
			_controllerReader = ControllerReaderFactory.Instance.ControllerReaderForCurrentController();
		}
	}
	

	/// <summary>
	/// Arrays are sized by BUTTONS_COUNT and by AXIS_COUNT, which must be the last axis value, so
	/// every enum cast below stays in range.
	/// </summary>
	void Initialize() {
		_controllerReader = ControllerReaderFactory.Instance.ControllerReaderForCurrentController();

		_buttonPressed = new bool[(int)JoystickButtons.BUTTONS_COUNT];
		buttonDelegates = new ButtonDelegate[(int)JoystickButtons.BUTTONS_COUNT];
		navigatorButtonDelegates = new ButtonDelegate[(int)JoystickButtons.BUTTONS_COUNT];
		releaseDelegates = new ButtonDelegate[(int)JoystickButtons.BUTTONS_COUNT];
		backUpDelegates = new ButtonDelegate[(int)JoystickButtons.BUTTONS_COUNT];
		backUpReleaseDelegates = new ButtonDelegate[(int)JoystickButtons.BUTTONS_COUNT];
		
		for(int i=0;i<(int)JoystickButtons.BUTTONS_COUNT;++i) {
			_buttonPressed[i] = false;
			releaseDelegates[i] = null;
			buttonDelegates[i] = null;
			backUpDelegates[i] = null;
			backUpReleaseDelegates[i] = null;
			navigatorButtonDelegates[i] = null;
		}
		
		int totalAxis = (int)JoystickAxis.AXIS_COUNT;
		axisDelegates = new AxisDelegate[totalAxis];
		axisDelegatesSlow = new AxisDelegate[totalAxis];
		for(int i=0;i<totalAxis;++i) {
			axisDelegates[i] = null;
			axisDelegatesSlow[i] = null;
		}
		
		calledDelegates = new bool[totalAxis];
	}

	JoystickButtons IndexToButton(int pIndex) {
		return (JoystickButtons)pIndex;
	}
	
	JoystickAxis IndexToAxis(int pIndex) {
		return (JoystickAxis)pIndex;
	}
	
	/// <summary>
	/// Press delegates fire only on the frame the reader's GetButtonDown result turns from false to
	/// true, compared with the value saved at the end of the previous call. Release delegates fire
	/// on every frame GetButtonUp reports true.
	/// </summary>
	void CheckJoystick(int pButtonIndex) {
		bool joystickButtonPressed = _controllerReader.GetButtonDown(pButtonIndex);
		if(!_buttonPressed[pButtonIndex] && joystickButtonPressed) {
			if(buttonDelegates[pButtonIndex] != null) {
				buttonDelegates[pButtonIndex](IndexToButton(pButtonIndex));
			}
			
			if(navigatorButtonDelegates[pButtonIndex] != null) {
				navigatorButtonDelegates[pButtonIndex](IndexToButton(pButtonIndex));
			}
		}

		if (_controllerReader.GetButtonUp(pButtonIndex)) {
			if(releaseDelegates[pButtonIndex] != null)
				releaseDelegates[pButtonIndex](IndexToButton(pButtonIndex));
		}
		
		// Saving the state last is what makes the next call an edge test. Done before the checks,
		// it would make the press condition always false.
		_buttonPressed[pButtonIndex] = joystickButtonPressed;
	}
	
	/// <summary>
	/// Each axis falls back to the direction buttons only when the analog value is exactly zero,
	/// trying right before left and up before down. The result is then compared with the dead zone:
	/// x = -0.5 fires the horizontal negative delegates, while x = 0.15 clears the horizontal axis.
	/// At most one direction per axis fires in a frame.
	/// </summary>
	void CheckAxis() {
		float x = _controllerReader.HorizontalAxisValue();
		if(x == 0)  {
			x = _controllerReader.GetButtonConsideringTimeScale((int)JoystickButtons.BUTTON_RIGHT, 1f);
		}
		if(x==0) {
			x = _controllerReader.GetButtonConsideringTimeScale((int)JoystickButtons.BUTTON_LEFT, -1f);
		}

		float y = _controllerReader.VerticalAxisValue();
		if(y==0) {
			y = _controllerReader.GetButtonConsideringTimeScale((int)JoystickButtons.BUTTON_UP, 1f);
		}
		if(y==0) {
			y = _controllerReader.GetButtonConsideringTimeScale((int)JoystickButtons.BUTTON_DOWN, -1f);
		}
		
		
		if (x < -MINIMUM_AXIS_VALUE) {
			CallDelegate((int)JoystickAxis.AXIS_HORIZONTAL_NEGATIVE);
		}
		else if (x > MINIMUM_AXIS_VALUE) {
			CallDelegate((int)JoystickAxis.AXIS_HORIZONTAL_POSITIVE);
		}
		else {
			ClearHorizontal();
		}
		
		if(y < -MINIMUM_AXIS_VALUE) {
            CallDelegate((int)JoystickAxis.AXIS_VERTICAL_NEGATIVE);
        }
        else if(y > MINIMUM_AXIS_VALUE) {
            CallDelegate((int)JoystickAxis.AXIS_VERTICAL_POSITIVE);
        }
        else {
            ClearVertical();
        }
	}

	/// <summary>
	/// Runs on every frame the horizontal value is inside the dead zone, not only on release. It
	/// notifies listeners, resets both horizontal throttle flags and cancels their pending timed
	/// clears, so the next press fires the slow delegate at once.
	/// </summary>
	void ClearHorizontal() {
		if (clearHorizontalAxisDelegate != null) {
			clearHorizontalAxisDelegate();
		}
		ClearDelegate((int)JoystickAxis.AXIS_HORIZONTAL_POSITIVE);
		ClearDelegate((int)JoystickAxis.AXIS_HORIZONTAL_NEGATIVE);
		// CancelInvoke and Invoke match by method name, so renaming ClearHorizontalPositive or its
		// siblings breaks these calls without a compile error.
		CancelInvoke("ClearHorizontalPositive");
		CancelInvoke("ClearHorizontalNegative");
	}
	
	void ClearVertical() {
		if (clearVerticalAxisDelegate != null) {
			clearVerticalAxisDelegate();
		}
		ClearDelegate((int)JoystickAxis.AXIS_VERTICAL_POSITIVE);
		ClearDelegate((int)JoystickAxis.AXIS_VERTICAL_NEGATIVE);
		CancelInvoke("ClearVerticalPositive");
		CancelInvoke("ClearVerticalNegative");
	}
	
	/// <summary>
	/// For a held direction, the first frame fires the slow delegate, sets the flag and schedules
	/// its clear 0.35 seconds later. Frames in between skip the slow delegate, and the first frame
	/// after the clear fires it again. The fast delegate runs on every call regardless of the flag.
	/// </summary>
	void CallDelegate(int buttonIndex) {
		if(!calledDelegates[buttonIndex]) {
			if(axisDelegatesSlow[buttonIndex] != null) {
				axisDelegatesSlow[buttonIndex](IndexToAxis(buttonIndex));
			}
			calledDelegates[buttonIndex] = true;
			CallRespectiveClearFunction(buttonIndex);
		}
		
		if(axisDelegates[buttonIndex] != null) {
			axisDelegates[buttonIndex](IndexToAxis(buttonIndex));
		}
	}
	
	void ClearDelegate(int index) {
		calledDelegates[index] = false;
	}

	void ClearCalledDelegates() {
		int totalAxis = (int)JoystickAxis.AXIS_COUNT;
		for(int i=0;i<totalAxis;++i) {
			calledDelegates[i] = false;
		}
	}


	/// <summary>
	/// Indexes other than the four directions take the default branch, so no timed clear is
	/// scheduled and such a flag stays set until ClearCalledDelegates.
	/// </summary>
	void CallRespectiveClearFunction(int index) {
		float timeToClear = 0.35f;
		switch((JoystickAxis)index) {
		case JoystickAxis.AXIS_HORIZONTAL_POSITIVE:
			Invoke("ClearHorizontalPositive", timeToClear);
			break;
		case JoystickAxis.AXIS_HORIZONTAL_NEGATIVE:
			Invoke("ClearHorizontalNegative", timeToClear);
			break;
		case JoystickAxis.AXIS_VERTICAL_POSITIVE:
			Invoke("ClearVerticalPositive", timeToClear);
			break;
		case JoystickAxis.AXIS_VERTICAL_NEGATIVE:
			Invoke("ClearVerticalNegative", timeToClear);
			break;
		default:
			break;
		}
	}
	
	void ClearHorizontalPositive() {
		ClearDelegate((int)JoystickAxis.AXIS_HORIZONTAL_POSITIVE);
	}
	
	void ClearHorizontalNegative() {
		ClearDelegate((int)JoystickAxis.AXIS_HORIZONTAL_NEGATIVE);
	}
	
	void ClearVerticalPositive() {
		ClearDelegate((int)JoystickAxis.AXIS_VERTICAL_POSITIVE);
	}
	
	void ClearVerticalNegative() {
		ClearDelegate((int)JoystickAxis.AXIS_VERTICAL_NEGATIVE);
	}

//  Public API

	public bool AreControllersConnected() {
		return _controllerReader != null && _controllerReader.IsControllerConnected();
	}
	
	public void SetDelegate(JoystickButtons pIndex, ButtonDelegate pDelegate) {
		// += on a null entry simply stores the delegate. Adding the same handler twice makes it
		// run twice per press, and each matching Remove takes off one copy.
		buttonDelegates[(int)pIndex] += pDelegate;
	}

	public void SetNavigatorDelegate(JoystickButtons pIndex, ButtonDelegate pDelegate) {
		navigatorButtonDelegates[(int)pIndex] += pDelegate;
	}
	
	public void RemoveDelegate(JoystickButtons pIndex, ButtonDelegate pDelegate) {
		buttonDelegates[(int)pIndex] -= pDelegate;
	}

	public void RemoveNavigatorDelegate(JoystickButtons pIndex, ButtonDelegate pDelegate) {
		navigatorButtonDelegates[(int)pIndex] -= pDelegate;
	}

	
	public void SetReleaseDelegate(JoystickButtons pIndex, ButtonDelegate pDelegate) {
		releaseDelegates[(int)pIndex] += pDelegate;
	}
	
	public void RemoveReleaseDelegate(JoystickButtons pIndex, ButtonDelegate pDelegate) {
		releaseDelegates[(int)pIndex] -= pDelegate;
	}
	
	public void SetAxisSlowDelegate(JoystickAxis pIndex, AxisDelegate pDelegate) {
		axisDelegatesSlow[(int)pIndex] += pDelegate;
	}
	
	public void RemoveAxisSlowDelegate(JoystickAxis pIndex, AxisDelegate pDelegate) {
		axisDelegatesSlow[(int)pIndex] -= pDelegate;
	}
	
	public void SetAxisDelegete(JoystickAxis pIndex, AxisDelegate pDelegate) {
		axisDelegates[(int)pIndex] += pDelegate;
	}
	
	public void RemoveAxisDelegate(JoystickAxis pIndex, AxisDelegate pDelegate) {
		axisDelegates[(int)pIndex] -= pDelegate;
	}
	
	public void SetClearHorizontalAxisDelegate(AxisClearedDelegate pDelegate) {
		// The handler added here fires on every frame the horizontal axis is idle, not just once
		// on release.
		clearHorizontalAxisDelegate += pDelegate;
	}

	public void SetClearVerticalAxisDelegate(AxisClearedDelegate pDelegate) {
		clearVerticalAxisDelegate += pDelegate;
	}
}
