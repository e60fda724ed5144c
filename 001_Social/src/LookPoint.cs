/*
 * Draws a cyan wire sphere marking a look point in the editor.
 */
using UnityEngine;

public class LookPoint : MonoBehaviour {
	void OnDrawGizmos () {
	Gizmos.color = Color.cyan;
	Gizmos.DrawWireSphere(transform.position, 0.25f);
	}
}
