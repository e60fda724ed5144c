/*
 * Draws a 100-unit black line along forward, in play and scene view, and turns toward lookAt when
 * set.
 */
using UnityEngine;

public class DrawForward : MonoBehaviour
{
	public Transform lookAt = null;
	
	// Update is called once per frame
	void Update () {
		Gizmos.color = Color.black;
      	Debug.DrawLine (transform.position, transform.position + transform.forward * 100f);
		
		if ( lookAt ) {
			transform.LookAt( lookAt );
		}
	}
	
	 void OnDrawGizmos () {
		Gizmos.color = Color.black;
      	Gizmos.DrawLine (transform.position, transform.position + transform.forward * 100f);
		
		if ( lookAt ) {
			transform.LookAt( lookAt );
		}
	}
}
