/*
 * Cycles a BELVONIAAnimatedSprite on the same GameObject through its frames as a loading spinner,
 * moving one frame every 0.4 seconds of real time.
 */
using UnityEngine;

public class LoadingAnimationIcon : MonoBehaviour
{
	#region Variables

	const float CHANGE_TIME = .4f;

	private BELVONIAAnimatedSprite _animation;
	private int _currentFrame;
	private float _lastFrameChangeTime;
	private int totalFrames; 
	#endregion

	#region Unity Methods

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start ()
	{
		_currentFrame = 0;
		_animation = GetComponent<BELVONIAAnimatedSprite>();
		_animation.GotoAndStop(_currentFrame);
		// Real time is used so the spinner keeps moving even when Time.timeScale is zero, for
		// example while a game is paused.
		_lastFrameChangeTime = Time.realtimeSinceStartup;		
		totalFrames = _animation.TotalFrames;
	}
	
	/// <summary>
	/// Updates this instance.
	/// </summary>
	private void Update ()
	{
		float currentTimeSinceStartup = Time.realtimeSinceStartup;
		if ( currentTimeSinceStartup - _lastFrameChangeTime >= CHANGE_TIME )
		{
			AdvanceFrame();
			// The timer is reset to the time of this check, not to the exact moment 0.4 s passed.
			_lastFrameChangeTime = currentTimeSinceStartup;		
		}
	}
	#endregion

	#region Code

	/// <summary>
	/// Advanes the frame.
	/// </summary>
	private void AdvanceFrame()
	{
		// Frames run from 0 up to totalFrames inclusive before wrapping. With totalFrames = 4 the
		// sequence is 0, 1, 2, 3, 4, 0, 1.
		if (_currentFrame < totalFrames)
		{
			_currentFrame++;
		}
		else
		{
			_currentFrame = 0;
		}
		_currentFrame = Mathf.Clamp(_currentFrame, 0, totalFrames);
		_animation.GotoAndStop(_currentFrame);	
	}
	#endregion
}
