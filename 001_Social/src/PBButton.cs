/// <summary>
/// _cancelActivation blocks all press handling until the left mouse button is next released.
/// </summary>
public class PBButton : FPLUIAnimatedButton {

	/* Whether to deactivate after a press */
	bool _cancelActivation;


	public override void OnComponentUpdate() {
		CheckForDeactivation();

		// check if the button is pressed
		if (!this.IsDisable && !_cancelActivation) {

			// check if we're waiting for the animation from the last click to finish
			if (_isWaitForClickAnimationCompletion) {
				// if the animation we started is not playing anymore, it means its complete now
				if (! _animatedSprite.IsPlaying) {
					// no longer waiting for the animation
					_isWaitForClickAnimationCompletion = false;
					// execute the attached delegate
					NotifyEvent(true);
				}
			} else {
				if (_isPressed) {
					// check if the left mouse button is still pressed
					_isPressed = !UnityEngine.Input.GetMouseButtonUp(0);

					if (!_isPressed && _sprite != null) {
						// if the button was pressed, and it is on the button
						if (_sprite.HitTest(UnityEngine.Input.mousePosition)) {
							OnClicked();
						} else {
							// cancel press
							Deactivate();
						}
					}
				} else {
					// check if the mouse is on the button and the left button is pressed
					if (_sprite != null) {
						_isPressed = UnityEngine.Input.GetMouseButton(0) && _sprite.HitTest(UnityEngine.Input.mousePosition);

						// button pressed now... activate the button
						if (_isPressed) {
							Activate();
						}
					}
				}

				// if thowEventOnPress then throw a delegate notification everytime the button is pressed
				if (_isPressed && thowEventOnPress) {
					NotifyEvent(false);
				}


				// check if shortcut is pressed
				if (UnityEngine.Input.GetKeyUp(shortCut)) {
					// The shortcut is ignored while a click animation is still pending.
					Activate();
					// notify the a button was pressed
					NotifyEvent(true);
				}

			}
		}

		// Cleared only on mouse-up, so the cancelled press can't turn into a click when it is
		// released.
		if ( _cancelActivation && UnityEngine.Input.GetMouseButtonUp(0) ) {
			_cancelActivation = false;
		}
	}

	/// <summary>
	/// Also drops any pending click notification from the animation wait.
	/// </summary>
	public void CancelButtonPress() {
		Deactivate();
		_isWaitForClickAnimationCompletion = false;
		_cancelActivation = true;
	}
}
