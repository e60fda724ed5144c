using UnityEngine;

/// <summary>
/// This class has empty Start and Update methods and no behaviour of its own.
/// </summary>
public class ArcadeTopPin : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	   
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
