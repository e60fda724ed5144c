/*
 * Plays a labelled countdown sprite animation and reports its end through a callback.
 * StartCountdown jumps to the start label, "3" by default or "5" after SetCountdown. Each frame
 * Update reads the current label and mirrors it into the text while the countdown runs. The
 * countdown finishes once the animation reaches the "end" or "idle" label.
 */
using UnityEngine;

public class AnimatedCountdown : MonoBehaviour {
	
	public delegate void OnCountdownFinished(AnimatedCountdown pSender);
	
	private OnCountdownFinished _countdownFinishedCallback;
	
	private bool _countdownStarted;
	
	public BELVONIAAnimatedSprite countdownAnimation;
	public BELVONIAText countdownText;
	private bool _showText;
	
	private const int COUNTDOWN_DURATION = 5;
	private const string COUNTDOWN_IDLE_LABEL = "idle";
	private const string COUNTDOWN_END_LABEL = "end";
	private const string COUNTDOWN_DURATION_TAG = "5";
	/// <summary>
	/// Not reset by StartCountdown or CancelCountdown, so once SetCountdown is called every later
	/// countdown starts from "5".
	/// </summary>
	private string _countdownStartTag = "3";
	
	void Start() {
		if (countdownText==null && LogManager.AllowsLog()) {
			Debug.LogWarning("No countdown text assigned to countdown game object");
		}
	}
	
	public void SetCountdown() {
		_countdownStartTag = COUNTDOWN_DURATION_TAG;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (_countdownStarted)
		{
			if (countdownAnimation.GetCurrentLabel() == COUNTDOWN_END_LABEL || countdownAnimation.GetCurrentLabel() == COUNTDOWN_IDLE_LABEL) {
				CountdownFinished();
			} else {
				if (_showText) {
					countdownText.gameObject.SetActiveRecursively(true);
					SetCountDownText(countdownAnimation.GetCurrentLabel());
				}
			}
		}
	}
	
	public void StartCountdown(bool pShowText, OnCountdownFinished pCallBack) 
	{
		if (pCallBack == null && LogManager.AllowsLog()) {
			Debug.LogWarning("Callback is null in StartCountdown");
		}
					
		countdownAnimation.GotoAndPlay(_countdownStartTag);
		_showText = pShowText;
		_countdownFinishedCallback = pCallBack;
		_countdownStarted = true;
	}
	
	public void CancelCountdown()
	{		
		countdownAnimation.GotoAndStop(COUNTDOWN_IDLE_LABEL);
		_countdownFinishedCallback = null;
		_countdownStarted = false;		
		SetCountDownText(string.Empty);
	}
	
	private void CountdownFinished()
	{
		// The flag and the animation are reset before the callback runs, so the callback may start
		// a new countdown without it being undone here.
		_countdownStarted = false;		
		countdownAnimation.GotoAndStop(COUNTDOWN_IDLE_LABEL);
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
