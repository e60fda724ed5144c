/*
 * Records an object's world and local pose and restores it later, fully or per axis, optionally
 * including rotation.
 */
using UnityEngine;

public class ResetScript : MonoBehaviour {

    public Quaternion rotation;
	/// <summary>
	/// Euler angles in degrees; UpdateValues never fills this field, so it keeps its inspector
	/// value.
	/// </summary>
	public Vector3 localRotation;
    public Vector3 position;
	public Vector3 localPosition;
	
	public bool dontUpdateOnStart;
	
	// Use this for initialization
	void Start () {
		// Unless turned off, the pose at start becomes the reset target.
		if (!dontUpdateOnStart)
			UpdateValues();
	}
	
	public void ResetObject () {
       	transform.position = position;
        transform.rotation = rotation;		
	}
	
	public void ResetToLocal () {
       	transform.localPosition = localPosition;
        transform.localRotation = Quaternion.Euler(localRotation);		
	}
	
	public void UpdateValues () {
		localPosition = transform.localPosition;
        position = transform.position;
        rotation = transform.rotation;
	}
	
	public void Reset(bool pX, bool pY, bool pZ)
	{
       	Reset(pX, pY, pZ, false);
	}
	
	public void Reset(bool pX, bool pY, bool pZ, bool pRotation)
	{
       	transform.position = ResettedPosition(pX,pY,pZ);
		// Restores the world rotation saved by the last UpdateValues.
		if (pRotation)
       		transform.rotation = rotation;
	}
	
	public void ResetToLocal(bool pX, bool pY, bool pZ)
	{
       	ResetToLocal(pX, pY, pZ, false);
	}
	
	public void ResetToLocal(bool pX, bool pY, bool pZ, bool pRotation)
	{
       	transform.localPosition = ResettedLocalPosition(pX,pY,pZ);
		if (pRotation)
			transform.localRotation = Quaternion.Euler(localRotation);
	}
	
	/// <summary>
	/// Adds the component only once; its Start then records the object's current pose.
	/// </summary>
	public static void AttachResetScriptToGameObject (GameObject pGameObject)
	{
		if (pGameObject.GetComponent<ResetScript>() == null)
			pGameObject.AddComponent<ResetScript>();
	}
	
	protected Vector3 ResettedPosition(bool pX, bool pY, bool pZ)
	{
		// Unselected axes become 0 rather than kept: Reset(true,false,true) with a saved position
		// (1,2,3) moves the object to (1,0,3).
		Vector3 result;
		
		result = new Vector3();
		if(pX)
			result.x = position.x;
		if(pY)
			result.y = position.y;
		if(pZ)
			result.z = position.z;
		
		return result;
	}
	
	protected Vector3 ResettedLocalPosition(bool pX, bool pY, bool pZ)
	{
		Vector3 result;
		
		result = new Vector3();
		if(pX)
			result.x = localPosition.x;
		if(pY)
			result.y = localPosition.y;
		if(pZ)
			result.z = localPosition.z;
		
		return result;
	}
}
