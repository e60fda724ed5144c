/*
 * Exposes an action's world position and its score.
 */
using UnityEngine;

public interface ActionEvent
{
	Vector3 Position {get;}
	float ActionScore {get;}
}
