using UnityEngine;

/// <summary>
/// A BearProperties variant that hides its range cue at start and scales it on every axis to
/// LabVialsBoost.LAB_VIALS_BEAR_RANGE. It shows the prop if one is set, and shows the cue with its
/// children on idle.
/// </summary>
public class LabVialsVisualBear : BearProperties {

    public Transform labVialReferencePoint;

    void Start()
    {
        if (rangeVisualCue)
        {    
            rangeVisualCue.SetActiveRecursively(false);
            rangeVisualCue.transform.localScale = new Vector3(LabVialsBoost.LAB_VIALS_BEAR_RANGE, LabVialsBoost.LAB_VIALS_BEAR_RANGE, LabVialsBoost.LAB_VIALS_BEAR_RANGE);
        }

        if (prop)
        {
            SetVisibleProp(true);
        }
    }

    protected override void PlayIdleEffects()
    {
        if (rangeVisualCue)
        {
            rangeVisualCue.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// The override is empty, so launching adds no effect for this bear.
    /// </summary>
    protected override void PlayLaunchedEffects()
    {
    }

    public override Transform GetLabVialSourcePoint()
    {
        return labVialReferencePoint;
    }
}
