using UnityEngine;

/// <summary>
/// Keeps the level bar matched to the slider's scroll position on every frame.
/// </summary>
public class SliderManager : MonoBehaviour {
	
	public FPLUISlider slider;
	public FPLUIProgressBar levelBar;
	
	// Use this for initialization
	void Start () {
		// Copied in Start as well, so the first rendered frame is already correct.
		levelBar.Progress = slider.ScrollPercentage;
	}
	
	// Update is called once per frame
	void Update () {
		levelBar.Progress = slider.ScrollPercentage;
	}
}
