/*
 * Holds an animation name and a time value as inspector fields, with no behaviour.
 */
using UnityEngine;

public class AnimationKinematicColliders : MonoBehaviour {

	public float time;
	public string animationName;
}
