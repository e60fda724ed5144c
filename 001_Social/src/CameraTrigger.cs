/*
 * Passes this trigger's enter and exit events to any DisappearOnCameraEnterBehavior on the other
 * collider's object. It hands over itself so that object knows which trigger region changed.
 * Colliders without that component are ignored.
 */
using UnityEngine;

public class CameraTrigger : MonoBehaviour {
	
	private const string MOUNTAIN_COLLIDER_TAG = "MountainCollider";
	
	void OnTriggerEnter(Collider pCol)
	{
			DisappearOnCameraEnterBehavior pObjectToBeDisappeared = pCol.gameObject.GetComponent<DisappearOnCameraEnterBehavior>();
			if (pObjectToBeDisappeared != null)
			{
					pObjectToBeDisappeared.CameraDidEnterRegion(this);
			}
	}

	
	void OnTriggerExit(Collider pCol)
	{
			DisappearOnCameraEnterBehavior pObjectToBeDisappeared = pCol.gameObject.GetComponent<DisappearOnCameraEnterBehavior>();
			if (pObjectToBeDisappeared != null)
			{
					pObjectToBeDisappeared.CameraDidExitRegion(this);
			}
	}
}
