/// <summary>
/// Timing settings for showing a boost notice.
/// </summary>
public class BoostDisplayOptions {
	//Time which needs to pass to show the animation
	private float delay;
	//Time to wait to destroy the object. If is zero, it doesn't destroy.
	private float timeBeforeDestroying;
	//Show the notification only when the player threw at least 1 pin
	private bool showAfterFirstPin;
	
	public BoostDisplayOptions(float pDelay) {
		this.delay = pDelay;
		// Zero means the notice is never destroyed by timer; showAfterFirstPin starts false.
		this.timeBeforeDestroying = 0f;
	}
	
	public float Delay {
		get {
			return this.delay;
		}
		set {
			delay = value;
		}
	}
	
	public float TimeBeforeDestroying {
		get {
			return this.timeBeforeDestroying;
		}
		set {
			timeBeforeDestroying = value;
		}
	}
	
	public bool ShowAfterFirstPin {
		get {
			return this.showAfterFirstPin;
		}
		set {
			showAfterFirstPin = value;
		}
	}
}
