/*
 * Wraps one GenericInputHandler built for four direction keys. Raw key and axis events are
 * forwarded into it, and pressed, down and up queries are answered by enum value. One shared
 * instance is reached through Instance.
 */
using UnityEngine;

public class UnrecognizedInputHandler : InputHandler {
	private const int DPAD_UP_KEY_ID = 19;
	private const int DPAD_DOWN_KEY_ID = 20;
	private const int DPAD_LEFT_KEY_ID = 21;
	private const int DPAD_RIGHT_KEY_ID = 22;
	private const int UNKNOWN_KEY_ID = -1;

	public enum UNRECOGNIZED_KEY {
		DPAD_UP_KEY,
		DPAD_DOWN_KEY,
		DPAD_LEFT_KEY,
		DPAD_RIGHT_KEY
	}

	private GenericInputHandler _inputHandler;
	private static UnrecognizedInputHandler _instance;
	
	// Constructor
	public UnrecognizedInputHandler() {
		// The order of ids here decides which slot each enum value reads, since queries pass the
		// enum's position rather than the id.
		_inputHandler = new GenericInputHandler(GetKeys());
	}
	
	public static UnrecognizedInputHandler Instance {
		get {
			// Created on first access; later calls return the same object.
			if (_instance == null) {
				_instance = new UnrecognizedInputHandler();
			}
			return _instance;
		}
	}
	
	public bool GetKey(UNRECOGNIZED_KEY pKey) {
		// The cast gives 0 to 3, matching each key's position in GetKeys; for example,
		// DPAD_LEFT_KEY gives 2, the slot of DPAD_LEFT_KEY_ID.
		return _inputHandler.IsPressed((int)pKey);
	}
	
	public bool GetKeyDown(UNRECOGNIZED_KEY pKey) {
		return _inputHandler.IsKeyDown((int)pKey);
	}
	
	public bool GetKeyUp(UNRECOGNIZED_KEY pKey) {
		return _inputHandler.IsKeyUp((int)pKey);
	}
	
	/// <summary>
	/// Takes the raw key id, not an enum value.
	/// </summary>
	public void HandleKeyUp(int key) {
		_inputHandler.HandleKeyUp(key);
	}
	
	public void HandleKeyDown(int key) {
		_inputHandler.HandleKeyDown(key);
	}

	public void HandleXMotion(float motion) {
		_inputHandler.HandleXMotion(motion);
	}
	
	public void HandleYMotion(float motion) {
		_inputHandler.HandleYMotion(motion);
	}
	
	public void HandleXHatMotion(float motion) {
		_inputHandler.HandleXHatMotion(motion);
	}
	
	public void HandleYHatMotion(float motion) {
		_inputHandler.HandleYHatMotion(motion);
	}
	
	public void HandleZMotion(float motion) {
		_inputHandler.HandleZMotion(motion);
	}
	
	public void HandleRZMotion(float motion) {
		_inputHandler.HandleRZMotion(motion);
	}
	
	public void OnLateUpdate() {
		_inputHandler.OnLateUpdate();
	}

	/// <summary>
	/// Keep this order in step with UNRECOGNIZED_KEY.
	/// </summary>
	protected int[] GetKeys() {
		return new int[] { DPAD_UP_KEY_ID, DPAD_DOWN_KEY_ID, DPAD_LEFT_KEY_ID, DPAD_RIGHT_KEY_ID };
	}
}
