/*
 * While a collider on the "PinsPlayerCollider" layer stays in the trigger, pushes the player's
 * Character along this object's forward axis with strength 0.01 on each physics step.
 */
using UnityEngine;

public class SpeedFloor : MonoBehaviour {
	private Character _mainCharacter;
	public SinglePath path;
	
	public bool available = true;
	// Use this for initialization
	void Start () {
		_mainCharacter = GameObject.FindGameObjectWithTag("Player").GetComponent<Character>();
	}

	public void OnTriggerStay( Collider pCol)
	{
		if(available && (pCol.gameObject.layer == LayerMask.NameToLayer("PinsPlayerCollider")))
		{
			_mainCharacter.GiveImpulse( transform.forward, 0.01f);
		}
	}
}
