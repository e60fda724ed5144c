/*
 * Draws a magenta wire sphere marking a move point in the editor.
 */
using UnityEngine;

public class MovePoint : MonoBehaviour {

	void OnDrawGizmos () {
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere(transform.position, 0.25f);
	}	
}
