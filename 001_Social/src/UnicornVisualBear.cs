/*
 * Hides the unicorn bear's horn mesh when its launched effects play, and logs a warning if no horn
 * renderer is found.
 */
using UnityEngine;

public class UnicornVisualBear : BearProperties{

	public GameObject hornGameObject;

	protected override void PlayLaunchedEffects () {
		if (hornGameObject && hornGameObject.GetComponent<MeshRenderer>() != null) {
			hornGameObject.GetComponent<MeshRenderer>().enabled = false;
		} else if (LogManager.AllowsLog()) {
			Debug.LogWarning("Couldn't find hornGameObject in Unicorn Visual Bear");
		}
	}

}
