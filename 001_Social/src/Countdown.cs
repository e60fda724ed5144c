/*
 * Counts whole seconds down from a start value using Time.time, and calls a callback when it
 * reaches zero. StartCountdown records the start time. Each Update recomputes the remaining count
 * from the elapsed time, optionally shows it in countdownText, and finishes once the count is zero
 * or below.
 */
using UnityEngine;

public class Countdown : MonoBehaviour {
	
	public delegate void OnCountdownFinished(Countdown pSender);
	
	private OnCountdownFinished _countdownFinishedCallback;
	
	private bool _countdownStarted;
	private float _countdownStartTime;
	private int _initialCountDown;
	private int _currentCountDown;
	
	public BELVONIAText countdownText;
	private bool _showText;
	
	void Start() {
		if (countdownText==null && LogManager.AllowsLog()) {
			Debug.LogWarning("No countdown text assigned to countdown game object");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (_countdownStarted)
		{
			// Example: start 3 at t=10; at t=11.4 the floor of 1.4 is 1, giving 2; at t=13.0 it
			// reaches 0 and finishes. A start of 0 or less finishes on the first Update.
			_currentCountDown = _initialCountDown - (int)Mathf.Floor(Time.time - _countdownStartTime);
			if (LogManager.AllowsLog()) {
				Debug.Log("current: " + _currentCountDown);
			}
			if (_showText) {
				UpdateCountdownText();
			}
			
			if (_currentCountDown <= 0) {
				CountdownFinished();
			}
		}
	}
	
	public void StartCountdown(int pSeconds, bool pShowText, OnCountdownFinished pCallBack) 
	{
		if (pSeconds < 0 && LogManager.AllowsLog()) {
			Debug.LogError("Invalid argument sent to Count down game object: " + pSeconds);
		}
		
		if (pCallBack == null && LogManager.AllowsLog()) {
			Debug.LogWarning("Callback is null in StartCountdown");
		}
					
		_initialCountDown = pSeconds;
		_currentCountDown = pSeconds;
		
		_showText = pShowText;
		_countdownStartTime = Time.time;
		_countdownFinishedCallback = pCallBack;
		_countdownStarted = true;
	}
	
	public void CancelCountdown()
	{
		_countdownFinishedCallback = null;
		_countdownStarted = false;		
		SetCountDownText(string.Empty);
	}
	
	private void UpdateCountdownText()
	{
		if (countdownText) {
			SetCountDownText(_currentCountDown.ToString());
		}
	}
	
	private void CountdownFinished()
	{
		// Stopping before the callback lets the callback restart the countdown.
		_countdownStarted = false;		
		SetCountDownText(string.Empty);
		
		if (_countdownFinishedCallback != null) {
			_countdownFinishedCallback(this);
		}
	}
	
	private void SetCountDownText(string pText) {
		if (countdownText) {
			countdownText.Text = pText;
		}
	}
}
