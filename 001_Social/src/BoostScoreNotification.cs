/*
 * A score notification whose frame child stays hidden until timeBeforeAppearing seconds after its
 * start time, and which can schedule its own removal. OnEnable runs the base reset, then clears
 * the destroy flag and hides the frame when a delay is set. Update shows the frame once the delay
 * passes, runs the base update, and sets DestroyNotification after a DestroyAfterDelay timer
 * expires.
 */
using UnityEngine;

public class BoostScoreNotification : ScoreNotification {
	private const string BOOST_TEXT_ID = "bg/textObject";
	private const string BOOST_BG_ANIMATION_ID = "bg";
	public float timeBeforeAppearing = 0f;
	protected GameObject _frameObject;
	protected bool _willBeDestroyed = false;
	protected float _destroyStartTime;
	protected float _timeToDestroy;

	protected override void Awake() {
		_frameObject = transform.Find(ANIMATION_ID).gameObject;
		base.Awake();
	}
	
	public override void OnEnable() {
		base.OnEnable();
		// Undoes the base default, so a finished fade leaves the object active until the delay
		// timer expires.
		_destroyNotification = false;
		if (_timeToLive < timeBeforeAppearing) if (LogManager.AllowsLog()) { Debug.LogWarning("Warning: the object will never appear because of the time settings"); }
		if (timeBeforeAppearing > 0) {
			_frameObject.gameObject.SetActiveRecursively(false);
		}
	}
	
	protected override void Update() {
		float timeSinceStart = Time.time - _startTime;
		if (timeSinceStart > timeBeforeAppearing && !_frameObject.active) {
			_frameObject.SetActiveRecursively(true);
		}
		
		base.Update();
		
		if (_willBeDestroyed) {
			float currentTime = Time.time - _destroyStartTime;
			if (currentTime >= _timeToDestroy) {
				DestroyNotification = true;
			}
		}
	}
	
	public void DestroyAfterDelay(float delay) {
		_willBeDestroyed = true;
		_destroyStartTime = Time.time;
		_timeToDestroy = delay;
	}
	
	public override void SetNotificationText(string text) {
		// Restarts the appearance delay from when the text is set.
		_startTime = Time.time;
		
		if (!_textObject) {
			Transform textObject = transform.Find(BOOST_TEXT_ID);
			GetTextObject(textObject); 
		}
		
		_textObject.Text = text;
	}
}
