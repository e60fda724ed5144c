/*
 * Per-level scene settings: shot count, scene rotation and position, level number.
 */
using UnityEngine;

public class LevelProperties : MonoBehaviour {

	public int numberShoots;
	
	public Vector3 sceneRotation;
	
	public Vector3 scenePosition;
	
	public int levelNumber;
}
