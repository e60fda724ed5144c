using UnityEngine;

/// <summary>
/// Slide control manager.
/// Class to make the interaction between a slider and the power gauge.
/// </summary>
public class SlideControlManager : FPLUIAnchor {

    public Slider _slider;

	// Use this for initialization
	protected override void Start () 
    {
        base.Start();

        // The reset positions are taken from where the buttons sit at start. This runs after
        // base.Start so the anchor has positioned them first.
        _slider.LogicButtonResetPosition = _slider.logicButton.transform.position;
        _slider.VisualButtonResetPosition = _slider.visualButton.transform.position;
	}
}
