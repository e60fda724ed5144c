/*
 * On start, copies the position and rotation of an object tagged ReturnPath onto this object, and
 * leaves it unmoved when none exists.
 */
using UnityEngine;

public class ReturnBearPositioner : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject path = GameObject.FindGameObjectWithTag("ReturnPath");
		if (path != null) {
				gameObject.transform.position = path.transform.position;
				gameObject.transform.rotation = path.transform.rotation;
		}	
	}
}
