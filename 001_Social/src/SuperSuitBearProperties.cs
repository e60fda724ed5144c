/*
 * A BearProperties variant that animates spinning lasers in FixedUpdate from three flags set by
 * the effect callbacks. Idle starts the joint spinning and shows the range cue. Launching resets
 * the lasers to zero scale, shows them and their sources, and raises the spin speed to 450.
 * Launched hides the sources and starts shrinking both the laser scale and the spin speed toward
 * zero.
 */
using UnityEngine;

public class SuperSuitBearProperties : BearProperties
{
    public Transform rotatingJoint;
    public Transform lasers;
    public Transform laserSources;

    /// <summary>
    /// The laser scale the lasers grow toward while launching.
    /// </summary>
    public Vector3 rangeScale;

    private bool _playLaunchAnimation;
    private bool _playLaunchedAnimation;
    private bool _playIdleAnimation;
    
    private Vector3 _originalLaserScale;
    
    private float _scalingDownDuration = 10;
    private float _scalingUpSpeed = 5;
    private float _rotationSpeed = 200;
    private float _activeRotationSpeed = 450;

    void Start()
    {
        if (lasers)
        {
            lasers.localScale = Vector3.zero;
            _originalLaserScale = lasers.localScale;
        }

        if (laserSources)
        {
            laserSources.gameObject.SetActive(false);
        }

        if (rangeVisualCue)
        {
            rangeVisualCue.SetActive(false);
            rangeVisualCue.transform.localScale = new Vector3(SuperSuitBoost.SUPER_SUIT_RANGE, SuperSuitBoost.SUPER_SUIT_RANGE, SuperSuitBoost.SUPER_SUIT_RANGE);
        }
    }

    protected override void PlayIdleEffects()
    {
        _playIdleAnimation = true;

        if (laserSources)
        {
            laserSources.gameObject.SetActive(false);
        }

        if (rangeVisualCue)
        {
            rangeVisualCue.SetActive(true);
        }
    }

    protected override void PlayLaunchingEffects()
    {
        if (lasers)
        {
            lasers.localScale = Vector3.zero;
            lasers.gameObject.SetActive(true);
        }

        if (laserSources)
        {
            laserSources.gameObject.SetActive(true);
        }

        _playLaunchAnimation = true;
        _playLaunchedAnimation = false;
        _rotationSpeed = _activeRotationSpeed;
    }

    protected override void PlayLaunchedEffects()
    {
        _playLaunchAnimation = false;
        _playLaunchedAnimation = true;

        if (laserSources)
        {
            laserSources.gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if (_playIdleAnimation)
        {
            // Speed is in degrees per second. No method here clears the idle flag, so the spinning
            // continues through launch and launched.
            rotatingJoint.Rotate(Vector3.up, _rotationSpeed*Time.fixedDeltaTime, Space.Self);
        }

        if (_playLaunchAnimation)
        {
            if (lasers)
            {
                // Growth runs only while the scale's magnitude is at most rangeScale's. Each step
                // closes a fraction fixedDeltaTime × 5 of the gap, which is 0.1 at a 0.02 s step.
                if (lasers.localScale.magnitude <= rangeScale.magnitude)
                {
                    lasers.localScale = Vector3.Lerp(lasers.localScale, rangeScale, Time.fixedDeltaTime*_scalingUpSpeed);
                }
            }
        }

        if (_playLaunchedAnimation)
        {
            if (lasers)
            {
                // At a 0.02 s step, each call removes a fraction 0.2 of the remaining scale and
                // spin speed, so both shrink geometrically toward zero.
                lasers.localScale = Vector3.Lerp(lasers.localScale, Vector3.zero, Time.fixedDeltaTime * _scalingDownDuration);
                _rotationSpeed = Mathf.Lerp(_rotationSpeed, 0, Time.fixedDeltaTime * _scalingDownDuration);
            }
        }
    }
}
