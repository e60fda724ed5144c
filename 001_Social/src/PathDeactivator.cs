/*
 * Clears available the first time a collider on the "PinsPlayerCollider" layer enters;
 * exitDirection and useDirection are not read in this class.
 */
using UnityEngine;

public class PathDeactivator : MonoBehaviour {

	public Vector3 exitDirection;
	public bool useDirection = true;
	
	public bool available = true;
	// Use this for initialization
	void Start () {
	}
	
	public void OnTriggerEnter( Collider pCol)
	{
		if(available && (pCol.gameObject.layer == LayerMask.NameToLayer("PinsPlayerCollider")))
		{
			available = false;
		}
	}
}
