/*
 * Each frame eases the object toward a point height above and distance behind the target, in the
 * target's local space, then aims it at the target.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public Transform cameraTrasnsform;
	public float distance = 3.0f;
	public float height = 3.0f;
	public float damping = 5.0f;
	public bool smoothRotation = true;
	public float rotationDamping = 10.0f;
	public float destinyXRotation = 332.9909f;
	
	
	void Update () {
		
		Vector3 wantedPosition = target.TransformPoint(0f, height, -distance);
		// Higher damping closes the gap faster; at damping 5 and 60 fps each frame covers about 8%
		// of it.
		transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);
		
		if (smoothRotation)
		{
			Quaternion wantedRotation = Quaternion.LookRotation(target.position - transform.position, target.forward);
			transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
		}
		
		transform.LookAt(target, target.forward);
	}
}
