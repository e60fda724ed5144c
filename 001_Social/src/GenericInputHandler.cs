/*
 * Tracks key state for a fixed list of key codes as three bitmasks and keeps the latest value of
 * six motion axes. A key code maps to its position in the list, and that position is the bit used.
 * Held keys live in _currentKey, while the down and up masks are cleared by OnLateUpdate, so
 * IsKeyDown and IsKeyUp hold only until the next late update.
 */
using UnityEngine;


public class GenericInputHandler : InputHandler {
	private int[] _keys;
	
	protected int _currentKey;
	protected int _currentDownKey;
	protected int _currentUpKey;
	
	protected float _xMotion;
	protected float _yMotion;
	protected float _xHatMotion;
	protected float _yHatMotion; 
	protected float _zMotion; 
	protected float _zHatMotion;
	
	public GenericInputHandler(int[] keys) {
		if (keys.Length >= 32) {
			Debug.LogError("This input handler can only handle a maximum of 32 keys!");
		}
		_keys = keys;
		_currentKey = 0;
	}
	
	public float XMotion { get { return _xMotion; } }
	public float YMotion { get { return _yMotion; } }
	public float XHatMotion { get { return _xHatMotion; } }
	public float YHatMotion { get { return _yHatMotion; } }
	public float ZMotion { get { return _zMotion; } }
	public float ZHatMotion { get { return _zHatMotion; } }
	
	public void HandleKeyUp(int pKeyId) {
		int keyIndex = KeyToIndex(pKeyId);
		
		if (keyIndex != -1) {
			if (IsPressed(keyIndex) == true) {
				_currentKey &= ~(1 << (keyIndex & 0x1F));
				_currentUpKey |= 1 << (keyIndex & 0x1F);
			}
		}
	}
	
	public void HandleKeyDown(int pKeyId) {
		int keyIndex = KeyToIndex(pKeyId);
		
		if (keyIndex != -1) {
			if (IsPressed(keyIndex) == false) {
				// With keys {10, 20}, a down event for 20 finds index 1 and sets bit value 2 in
				// both masks. A repeated down while the key is held changes nothing, so IsKeyDown
				// is not raised again.
				_currentDownKey |= 1 << (keyIndex & 0x1F);
				_currentKey |= 1 << (keyIndex & 0x1F);
			}
		}
	}
	
	public void OnLateUpdate() {
		_currentDownKey = 0;
		_currentUpKey = 0;
	}

	/// <summary>
	/// Takes the position in the key list, not the key code.
	/// </summary>
	public bool IsPressed(int pKeyIndex) {
		return (_currentKey & (1 << pKeyIndex)) != 0;
	}

	public bool IsKeyDown(int pKeyIndex) {
		return (_currentDownKey & (1 << pKeyIndex)) != 0;
	}

	public bool IsKeyUp(int pKeyIndex) {
		return (_currentUpKey & (1 << pKeyIndex)) != 0;
	}

	public void HandleXMotion(float motion) {
		_xMotion = motion;
	}
	
	public void HandleYMotion(float motion) {
		_yMotion = motion;
	}
	
	public void HandleXHatMotion(float motion) {
		_xHatMotion = motion;
	}
	
	public void HandleYHatMotion(float motion) {
		_yHatMotion = motion;
	}
	
	public void HandleZMotion(float motion) {
		_zMotion = motion;
	}
	
	public void HandleRZMotion(float motion) {
		_zHatMotion = motion;
	}
	
	private int KeyToIndex(int pKey) {
		for (int i = 0; i < _keys.Length; ++i) {
			if (pKey == _keys[i]) {
				return i;
			}
		}
		// Codes not in the list give -1 and are ignored by both key handlers.
		return -1;
	}
}
