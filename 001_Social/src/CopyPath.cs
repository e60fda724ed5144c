using UnityEngine;

public class CopyPath : MonoBehaviour
{
	public SinglePath path;
	
	// Use this for initialization
	void Start ()
	{
		AddPath(path);
	}
	
	/// <summary>
	/// Copy path to game object githout delegate info
	/// </summary>
	/// <param name="pPath">
	/// A <see cref="SinglePath"/>
	/// </param>
	public void AddPath(SinglePath pPath)
	{
		// Adds a second SinglePath and starts it toward the end. Event subscribers, wait times and
		// loop type are not copied.
		SinglePath newPath = gameObject.AddComponent<SinglePath>();
		newPath.CopyComponent(pPath);		
		
		newPath.moveToEnd();
	}
}
