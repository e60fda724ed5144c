/*
 * Tracks standing pins near pinsCheckSphere. On each physics step, while the Player-tagged
 * ArcadeCharacter moves faster than 10, it counts pins within 12 units and averages their
 * positions into a center. Counters reset at the start of every FixedUpdate, so a slower step
 * reports zero pins.
 */
using UnityEngine;

public class PinChecker : MonoBehaviour 
{
	private const float PINS_CHECK_SPHERE_RADIUS = 12.0f;
	private const float MINIMUM_SPEED_TO_CHECK_FOR_PINS = 10.0f;
	
	public Transform pinsCheckSphere;
	
	private ArcadeCharacter _arcadeCharacter;
	
	private Vector3 _pinsCollisionCenter;
	private int _pinsCollisionCounter;
	
	private bool _foundPinsToCollideWith;
	public bool FoundPinsToCollideWith
	{
		get 
		{
			return _foundPinsToCollideWith;
		}
	}
	
	public int PinsInFront
	{
		get 
		{
			return _pinsCollisionCounter;
		}
	}
	
	public Vector3 PinsInFrontCenter
	{
		get
		{
			return _pinsCollisionCenter;
		}
	}
	
	protected void CheckForPinsInFront () 
	{
		Collider[] hitColliders = Physics.OverlapSphere (pinsCheckSphere.position, PINS_CHECK_SPHERE_RADIUS, 1 << LayerMask.NameToLayer("Pins"));
		
		foreach (Collider col in hitColliders) 
		{
			ArcadePin pin = col.gameObject.GetComponent<ArcadePin>();
			// Only pins not yet down add to the sum and count.
			if (pin && !pin.IsDown)
			{
				_pinsCollisionCenter += pin.transform.position;
				_pinsCollisionCounter++;
			}
		}
		
		_foundPinsToCollideWith = (_pinsCollisionCounter > 0);
		if(_foundPinsToCollideWith)
		{
			// The sum divided by the count gives the centroid; for example, pins at x = 0 and x =
			// 4 give x = 2. The guard avoids dividing by zero.
			_pinsCollisionCenter /= _pinsCollisionCounter;
		}
	}
	
	void Start()
	{
		GameObject playerCharacterGameObject = GameObject.FindGameObjectWithTag("Player");
		if(playerCharacterGameObject)
		{
			_arcadeCharacter = playerCharacterGameObject.GetComponent<ArcadeCharacter>();
		}
		
		// Without a Player-tagged ArcadeCharacter, FixedUpdate skips the check and every step
		// reports no pins.
		if(_arcadeCharacter == null && LogManager.AllowsLog())
		{
			Debug.LogError("Couldn't find Arcade Character in scene!");
		}
	}
	
	void FixedUpdate()
	{
		_pinsCollisionCenter = Vector3.zero;
		_pinsCollisionCounter = 0;
		
		if(_arcadeCharacter != null)
		{
			if(_arcadeCharacter.GetVelocity().magnitude > MINIMUM_SPEED_TO_CHECK_FOR_PINS)
			{
				CheckForPinsInFront();
			}
		}
	}
}
