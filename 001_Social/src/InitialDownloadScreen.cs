using System;
using UnityEngine;

/// <summary>
/// Initial download screen.
/// </summary>
public class InitialDownloadScreen : PolarBowlerMenuScreen
{
	#region Serialized Members
	
	/// <summary>
	/// The progress text.
	/// </summary>
	[SerializeField]
	private BELVONIAText _progressText;
    /// <summary>
    /// The progress bar.
	/// </summary>
	[SerializeField]
	private FPLUIProgressBar _progressBar;

	#endregion

	#region Private Members
	
	/// <summary>
	/// The goal progress.
	/// </summary>
	private float _goalProgress;
	
	#endregion
	
	#region Properties
	
	/// <summary>
	/// Gets or sets the progress text.
	/// </summary>
	/// <value>The progress text.</value>
	public string ProgressText
	{
		get { return _progressText.Text; }
		set { _progressText.Text = value; }
	}
	
	/// <summary>
	/// Gets or sets the progress bar percentage.
	/// </summary>
	/// <value>The progress bar percentage.</value>
	public float ProgressBarPercentage
	{
		// Only the target is stored; Update moves the bar toward it.
		set { _goalProgress = value; }
	}

    /// <summary>
    /// Sets if display the progress bar.
    /// </summary>
    /// <value>If should display the progress bar.</value>
    public bool ShowProgressBar
    {
        set { _progressBar.gameObject.SetActiveRecursively(value); }
    }
	
	#endregion
	
	#region Unity Methods
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start()
	{
		if(_progressText == null && LogManager.AllowsLog()) {
			Debug.LogError("Missing progress text!");
		}
		
		if(_progressBar == null && LogManager.AllowsLog()) {
			Debug.LogError("Missing progress bar!");
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// Nothing moves while the bar is hidden, so the last target shows at once when it is shown
		// again.
		if(_progressBar.gameObject.active) {
			if (_progressBar.Progress < _goalProgress) {
				// The bar rises by at most 5 per second, so going from 0 to 1 takes 0.2 s. A lower
				// target is applied at once.
				_progressBar.Progress = Mathf.MoveTowards(_progressBar.Progress, _goalProgress, 5 * Time.deltaTime);
			}
			else {
				_progressBar.Progress = _goalProgress;
			}
		}
	}
	
	#endregion
}
