/*
 * A BearProperties variant built on two optional objects. A range cue sized to
 * MagnetBoost.MAGNET_RANGE stays hidden until the idle effect. An attract effect is active only
 * between the launching and launched effects. Its fire source point is magnetPosition.
 */
using UnityEngine;

public class MagnetBearProperties : BearProperties
{
    public Transform magnetPosition;
    public GameObject attractEffect;

    void Start()
    {
        if (rangeVisualCue)
        {    
            rangeVisualCue.SetActiveRecursively(false);
            rangeVisualCue.transform.localScale = new Vector3(MagnetBoost.MAGNET_RANGE, MagnetBoost.MAGNET_RANGE, MagnetBoost.MAGNET_RANGE);
        }

        if (attractEffect)
        {
            attractEffect.SetActiveRecursively(false);
        }
    }
    protected override void PlayIdleEffects()
    {
        if (rangeVisualCue)
        {
            rangeVisualCue.SetActiveRecursively(true);
        }
    }

    protected override void PlayLaunchingEffects()
    {
        if (attractEffect)
        {
            attractEffect.SetActiveRecursively(true);
        }
    }

    protected override void PlayLaunchedEffects()
    {
        if (attractEffect)
        {
            // Turning the attract effect off here ends it once the launch is over.
            attractEffect.SetActiveRecursively(false);
        }
    }

    public override Transform GetFireSourcePoint()
    {
        return magnetPosition;
    }
}
