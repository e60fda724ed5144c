/*
 * The first time a collider on the "PinsPlayerCollider" layer enters, adds the assigned path to
 * the player's ArcadeCharacter, then clears available so it fires once.
 */
using UnityEngine;

public class PathActivator : MonoBehaviour {
	private ArcadeCharacter _mainCharacter;
	public SinglePath path;
	
	public bool available = true;
	// Use this for initialization
	void Start () {
		_mainCharacter = GameObject.FindGameObjectWithTag("Player").GetComponent<ArcadeCharacter>();
	}
	
	public void OnTriggerEnter( Collider pCol)
	{
		if(available && (pCol.gameObject.layer == LayerMask.NameToLayer("PinsPlayerCollider")))
		{
			_mainCharacter.AddPath(path);
			available = false;
		}
	}
}
