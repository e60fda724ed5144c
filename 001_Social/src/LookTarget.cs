using UnityEngine;

// Used to serve as a reference point only

public class LookTarget : MonoBehaviour {
	/// <summary>
	/// Editor-only marker: a solid cyan sphere of radius 0.25 at the target.
	/// </summary>
	void OnDrawGizmos () {
	Gizmos.color = Color.cyan;
	Gizmos.DrawSphere(transform.position, 0.25f);
	}
}
