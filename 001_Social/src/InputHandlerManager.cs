/*
 * Receives input as strings, parses them and forwards the values to every handler from
 * InputHandlerFactory. Key events pass integer key codes. Each motion value is parsed as a float,
 * zeroed inside a 0.1 dead zone and passed on, with both Y axes sign-flipped first. LateUpdate
 * lets each handler reset its per-frame state after all Update calls of the frame.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * A MonoBehavior that manages multiple InputHandlers
 */
public class InputHandlerManager : MonoBehaviour {
	private const float MINIMUM_AXIS_VALUE = 0.1f;
	private List<InputHandler> _inputHandlers;

	void Awake() {
		_inputHandlers = InputHandlerFactory.InputHandlers();
	}

	void LateUpdate() {
		if (_inputHandlers == null) {
			return;
		}

		foreach (InputHandler handler in _inputHandlers) {
			handler.OnLateUpdate();
		}
	}

	void KeyUp(string pKey) {
		 if (_inputHandlers == null) {
            return;
        }

		// int.Parse throws on text that is not a whole number, so that event reaches no handler.
		int keyInt = int.Parse(pKey);
		foreach (InputHandler handler in _inputHandlers) {
			handler.HandleKeyUp(keyInt);
		}
	}

	void KeyDown(string pKey) {
		if (_inputHandlers == null) {
            return;
        }

		int keyInt = int.Parse(pKey);
		foreach (InputHandler handler in _inputHandlers) {
			handler.HandleKeyDown(keyInt);
		}
	}

	void XMotion(string pMotion) {
		float motion = float.Parse(pMotion);
		
		// The limit is inclusive, so exactly 0.1 or -0.1 becomes 0.
		if(Mathf.Abs(motion) <= MINIMUM_AXIS_VALUE) {
			motion = 0;
		}
		
		foreach (InputHandler handler in _inputHandlers) {
			handler.HandleXMotion(motion);
		}
	}

	void YMotion(string pMotion) {
		// Negated before the dead-zone test: "0.4" gives -0.4, while "-0.05" gives 0.05, which is
		// within 0.1 and becomes 0.
		float motion = -1.0f * float.Parse(pMotion);
		
		if(Mathf.Abs(motion) <= MINIMUM_AXIS_VALUE) {
			motion = 0;
		}
		
		foreach (InputHandler handler in _inputHandlers) {
			handler.HandleYMotion(motion);
		}
	}

	void XHatMotion(string pMotion) {
		float motion = float.Parse(pMotion);
		
		if(Mathf.Abs(motion) <= MINIMUM_AXIS_VALUE) {
			motion = 0;
		}
		
		foreach (InputHandler handler in _inputHandlers) {
			handler.HandleXHatMotion(motion);
		}
	}

	void YHatMotion(string pMotion) {
		float motion = -1.0f * float.Parse(pMotion);
		
		if(Mathf.Abs(motion) <= MINIMUM_AXIS_VALUE) {
			motion = 0;
		}
		
		foreach (InputHandler handler in _inputHandlers) {
			handler.HandleYHatMotion(motion);
		}
	}

	void ZMotion(string pMotion) {
		float motion = float.Parse(pMotion);
		
		if(Mathf.Abs(motion) <= MINIMUM_AXIS_VALUE) {
			motion = 0;
		}
		
		foreach (InputHandler handler in _inputHandlers) {
			handler.HandleZMotion(motion);
		}
	}

	void RZMotion(string pMotion) {
		float motion = float.Parse(pMotion);
		
		if(Mathf.Abs(motion) <= MINIMUM_AXIS_VALUE) {
			motion = 0;
		}
		
		foreach (InputHandler handler in _inputHandlers) {
			handler.HandleRZMotion(motion);
		}
	}
}
