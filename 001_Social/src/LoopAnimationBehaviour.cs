/*
 * Holds scene references for a looping animation: an object to parent the bear to, an object for
 * the camera to follow, and a settable duration. ExecuteInEditMode makes it run in the editor as
 * well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LoopAnimationBehaviour : MonoBehaviour
{
	public GameObject parentGameObjectForBear;
	public GameObject followGameObjectForCamera;

	public float AnimationDuration{ get; set; }

	public GameObject GetParentGameObjectForBear ()
	{
		return parentGameObjectForBear;
	}

	public GameObject GetFollowGameObjectForCamera ()
	{
		return followGameObjectForCamera;
	}
}
