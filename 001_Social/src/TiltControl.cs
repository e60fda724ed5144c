/*
 * Steers from device tilt, or from the arrow keys in the editor, and handles the power-up button
 * by touch, using fields inherited from ControlScheme. Update sets _orientation to the sign and
 * _multiplier to the size of the input. GetMultiplier and GetCameraRotation scale these values.
 */
using UnityEngine;

public class TiltControl : ControlScheme {
	
	public static float TILT_STEER_POWER = 45;
	
	
	
	public override float GetMultiplier() {
		return _multiplier * TiltControl.TILT_STEER_POWER;	
	}
	
	public override float GetCameraRotation() {
		return _multiplier * _maxCameraRotation * _orientation;
	}
	
	void Update() {
		if (_controlsActivated) {
			if (Application.isEditor) {
				_multiplier = Input.GetAxis("Horizontal");
				if (Input.GetKey(KeyCode.LeftArrow)) {
					_orientation = -1;
				} else if (Input.GetKey(KeyCode.RightArrow)) {
					_orientation = 1;
				} else {
					_orientation = 0;
				}
				// In the editor the arrow keys give full strength or nothing, so the multiplier is
				// 0 or 1.
				_multiplier = _orientation;
				_multiplier = Mathf.Abs(_multiplier);	
			} else {
				
				// Rounding to one decimal makes a dead zone: x = 0.04 rounds to 0 and doesn't
				// steer, while 0.26 becomes 0.3. The magnitude is then capped at 1.
				_multiplier = Normalized(Accelerometer.UpdateAccelerometer().x);
				if (_multiplier < 0) {
					_orientation = -1;
				} else if (_multiplier > 0) {
					_orientation = 1;
				} else {
					_orientation = 0;
				}
				_multiplier = Mathf.Min(1,Mathf.Abs(_multiplier));
			}
		}
	}
	
	
	public virtual void FingerGesturesOnFingerDown( int fingerIndex, Vector2 fingerPos ) {
		if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE || ControlScheme.tapTriggerMechanic) {
			// The finger that pressed the button is stored, so only that finger lifting releases
			// the power.
			if (powerUpButton.HitTest(fingerPos) && !_powerButtonPressed) {
				_powerButtonPressed = true;
				_powerButtonFingerIndex = fingerIndex;
				if (selectedBoost) {
					selectedBoost.ActivatePower();
				}
			}
		}
	}
	
	
	public virtual void FingerGesturesOnFingerUp( int fingerIndex, Vector2 fingerPos, float timeHeldDown ) {
		if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE || ControlScheme.tapTriggerMechanic) {
			if (_powerButtonPressed && fingerIndex == _powerButtonFingerIndex) {
				_powerButtonFingerIndex = -1;
				_powerButtonPressed = false;
				if (selectedBoost) {
					selectedBoost.DeactivatePower();
				}
			}
		}
	}
	
	private float Normalized(float pNumber) {
		return Mathf.Round(pNumber*10)/10;
	}
	
	public override void ActivateControls() {
		// Activate and deactivate calls must be paired, because each activation adds the handlers
		// once more.
		FingerGestures.OnFingerDown += FingerGesturesOnFingerDown;
		FingerGestures.OnFingerUp += FingerGesturesOnFingerUp;
		_controlsActivated = true;
	}
	
	public override void DeactivateControls() {
		FingerGestures.OnFingerDown -= FingerGesturesOnFingerDown;
		FingerGestures.OnFingerUp -= FingerGesturesOnFingerUp;
		_controlsActivated = false;
	}
}
