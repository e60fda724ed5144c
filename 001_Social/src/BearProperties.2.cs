using UnityEngine;

public class TeslaVisualBear : BearProperties {

	public TeslaArcEffect arcEffect;
	public GameObject particles;

	public GameObject leftVisualCue;
	public GameObject rightVisualCue;

	public GameObject leftTeslaVisualSource;
	public GameObject rightTeslaVisualSource;

	/// <summary>
	/// Cues start hidden and are scaled uniformly to TeslaBoost.TESLA_RANGE; both must be assigned,
	/// or neither is touched.
	/// </summary>
	void Start () {
		if (leftVisualCue && rightVisualCue) {
			leftVisualCue.SetActiveRecursively(false);
			leftVisualCue.transform.localScale = new Vector3(TeslaBoost.TESLA_RANGE, TeslaBoost.TESLA_RANGE, TeslaBoost.TESLA_RANGE);

			rightVisualCue.SetActiveRecursively(false);
			rightVisualCue.transform.localScale = new Vector3(TeslaBoost.TESLA_RANGE, TeslaBoost.TESLA_RANGE, TeslaBoost.TESLA_RANGE);
		}
	}

	/// <summary>
	/// Falls back to the base coil when no visual source is assigned.
	/// </summary>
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
	/// The visual cue also serves as the logic coil centre, so moving or scaling the cue moves that
	/// centre too.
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
		arcEffect.StartEffect();
	}

	protected override void PlayDoneEffects () {
		base.PlayDoneEffects ();

		// arcEffect must be assigned; it is used without a check here and on launch.
		arcEffect.StopEffect();

		if (leftVisualCue && rightVisualCue) {
			leftVisualCue.SetActiveRecursively(false);
			rightVisualCue.SetActiveRecursively(false);
		}
	}
}
public class UnicornVisualBear : BearProperties{

	public GameObject hornGameObject;

	protected override void PlayLaunchedEffects () {
		// Hides the horn on launch; a missing horn or renderer only logs, and only when LogManager
		// allows it.
		if (hornGameObject && hornGameObject.GetComponent<MeshRenderer>() != null) {
			hornGameObject.GetComponent<MeshRenderer>().enabled = false;
		} else if (LogManager.AllowsLog()) {
			Debug.LogWarning("Couldn't find hornGameObject in Unicorn Visual Bear");
		}
	}

}

public class WingsVisualBear : BearProperties{
	public GameObject windEffect;
	
	void Start()
	{
		if (windEffect)
			windEffect.SetActiveRecursively(false);
	}
	
	protected override void PlayIdleEffects () 
	{
		if (windEffect)
			windEffect.SetActiveRecursively(false);
	}
	
	protected override void PlayLaunchedEffects () 
	{
		if (windEffect)
			windEffect.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Base done effects are not run, so the wind effect turned on at launch stays active.
	/// </summary>
	protected override void PlayDoneEffects () 
	{}
}
