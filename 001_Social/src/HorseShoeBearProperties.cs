/*
 * A BearProperties variant whose range cue starts hidden, scaled on every axis to
 * LabVialsBoost.LAB_VIALS_BEAR_RANGE, and is shown with its children by the idle effect. It
 * reports horseShoeReferencePoint as the horseshoe source point.
 */
using UnityEngine;

public class HorseShoeBearProperties : BearProperties {

    public Transform horseShoeReferencePoint;

    void Start()
    {
        if (rangeVisualCue)
        {    
            rangeVisualCue.SetActiveRecursively(false);
            rangeVisualCue.transform.localScale = new Vector3(LabVialsBoost.LAB_VIALS_BEAR_RANGE, LabVialsBoost.LAB_VIALS_BEAR_RANGE, LabVialsBoost.LAB_VIALS_BEAR_RANGE);
        }
    }

    protected override void PlayIdleEffects()
    {
        if (rangeVisualCue)
        {
            rangeVisualCue.SetActiveRecursively(true);
        }
    }

    public override Transform GetHorseShoeSourcePoint()
    {
        return horseShoeReferencePoint;
    }
}
