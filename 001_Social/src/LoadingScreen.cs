/*
 * LoadingAnimation only holds references for the Inspector. LoadingScreen records its start time
 * and, once 0.5 seconds have passed, loads the bowling scene a single time.
 */
using UnityEngine;

/// <summary>
/// Loading animation.
/// </summary>
public  class LoadingAnimation : MonoBehaviour {
    public BELVONIAAnimatedSprite    icon;
    public BELVONIAText              message;
    public BELVONIAText[]            hintLabels;
}

/// <summary>
/// Loading screen.
/// </summary>
public class LoadingScreen : MonoBehaviour {
    private float			_startTime;
    private bool            _loadIngame = true;
    private float           _loadWaitTime = 0.5f;

	private void Start () {
		_startTime = Time.time;
	}

    private void Update() {
        if (_loadIngame && (_startTime + _loadWaitTime) < Time.time) {
            // Cleared before loading so later frames do not start the load again.
            _loadIngame = false;
            Application.LoadLevel("pb_10_pin_bowling_scene");
        }
    }
}
