/*
 * Switches the bear's wind effect off at start and while idle, and on once launched; the done
 * effects leave it as it is.
 */
using UnityEngine;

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
	
	protected override void PlayDoneEffects () 
	{}
}
