/*
 * Plays a named animation on a flag after a random delay of 0 to 1.13 seconds from Start, so flags
 * started together begin at different moments.
 */
using UnityEngine;
using System.Collections;

public class Flag : MonoBehaviour {

	public const float MINIMUM_WAIT_TIME_BEFORE_ANIMATION_START = 0.0f;
	public const float MAXIMUM_WAIT_TIME_BEFORE_ANIMATION_START = 1.13f;

	[SerializeField]
	private Animation _flagAnimation;
	[SerializeField]
	private string _flagAnimationName;

	void Start() {
		StartCoroutine(StartAnimation());
	}

	private IEnumerator StartAnimation() {
		yield return new WaitForSeconds(Random.Range(MINIMUM_WAIT_TIME_BEFORE_ANIMATION_START, MAXIMUM_WAIT_TIME_BEFORE_ANIMATION_START));
		_flagAnimation.Play(_flagAnimationName);
	}
}
