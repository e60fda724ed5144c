/*
 * Drives a bear's Tesla boost visuals. Two cue objects are scaled to TeslaBoost.TESLA_RANGE,
 * hidden at start, shown by the idle effects and hidden again when the effects are done. The arc
 * effect runs from launch until done. Coil transform getters use the assigned objects and fall
 * back to the base versions when those are unassigned.
 */
using UnityEngine;

public class TeslaVisualBear : BearProperties {

	public TeslaArcEffect arcEffect;
	public GameObject particles;

	public GameObject leftVisualCue;
	public GameObject rightVisualCue;

	public GameObject leftTeslaVisualSource;
	public GameObject rightTeslaVisualSource;

	void Start () {
		// The cues are changed only when both are assigned; a single assigned cue is left as it
		// is.
		if (leftVisualCue && rightVisualCue) {
			leftVisualCue.SetActiveRecursively(false);
			leftVisualCue.transform.localScale = new Vector3(TeslaBoost.TESLA_RANGE, TeslaBoost.TESLA_RANGE, TeslaBoost.TESLA_RANGE);

			rightVisualCue.SetActiveRecursively(false);
			rightVisualCue.transform.localScale = new Vector3(TeslaBoost.TESLA_RANGE, TeslaBoost.TESLA_RANGE, TeslaBoost.TESLA_RANGE);
		}
	}

	public override Transform GetLeftTeslaCoilTransform () {
		if (leftTeslaVisualSource) {
			return leftTeslaVisualSource.transform;
		} else {
			return base.GetLeftTeslaCoilTransform();
		}
	}
	public override Transform GetRightTeslaCoilTransform () {
		if (rightTeslaVisualSource) {
			return rightTeslaVisualSource.transform;
		} else {
			return base.GetRightTeslaCoilTransform();
		}
	}



	/// <summary>
	/// The logic centre is the cue's transform, so it follows wherever the cue object sits.
	/// </summary>
	public override Transform GetLeftLogicTeslaCoilCenter () {
		if (leftVisualCue) {
			return leftVisualCue.transform;
		} else {
			return base.GetLeftLogicTeslaCoilCenter();
		}
	}

	public override Transform GetRightLogicTeslaCoilCenter () {
		if (rightVisualCue) {
			return rightVisualCue.transform;
		} else {
			return base.GetRightLogicTeslaCoilCenter();
		}
	}

	protected override void PlayIdleEffects() 
	{
		if (leftVisualCue && rightVisualCue) {
			leftVisualCue.SetActiveRecursively(true);
			rightVisualCue.SetActiveRecursively(true);
		}
	}

	protected override void PlayLaunchedEffects () {
		// Unlike the cues, arcEffect is used without a check and must be assigned.
		arcEffect.StartEffect();
	}

	protected override void PlayDoneEffects () {
		base.PlayDoneEffects ();

		arcEffect.StopEffect();

		if (leftVisualCue && rightVisualCue) {
			leftVisualCue.SetActiveRecursively(false);
			rightVisualCue.SetActiveRecursively(false);
		}
	}
}
