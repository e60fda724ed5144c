/*
 * Drives one thrown horseshoe after launch. ShootHorseShoe sets its launch speed and direction and
 * turns on physics. FixedUpdate then casts rays ahead along the current velocity to knock pins
 * down and push ice cubes before contact happens. OnCollisionEnter handles real hits and sets a
 * flag. On the next physics step, FixedUpdate uses that flag to restore a recent average velocity,
 * so hitting pins does not slow the shoe. Crate triggers are reported back to the owning
 * HorseShoeBoost, which must be assigned through HorseShoeParent before the shoe can reach one.
 */
using UnityEngine;

public class HorseShoe : MonoBehaviour
{
	#region Constants
	private const float MINIMUM_LAUNCH_VELOCITY_MAGNITUDE = 75.0f;
	private const float ADITION_TO_PLAYERS_VELOCITY = 30.0f;
	private const float PIN_COLLISION_EXPLOSION_FORCE = 50000.0f;
	private const float PIN_COLLISION_EXPLOSION_RADIUS = 1500.0f;
	/// <summary>
	/// Length of the look-ahead ray along the velocity direction, checked on each physics step.
	/// </summary>
	private const float PIN_HIT_DISTANCE = 10.0f;
	private const float CUBE_HIT_DISTANCE = 10.0f;
	private const float MINIMUM_SPEED_TO_CHECK_FOR_COLLISIONS = 5.0f;
	private const float MINIMUM_ALLOWED_SPEED = 5.0f;
	/// <summary>
	/// Number of physics steps summed into each averaging window for _averageVelocity.
	/// </summary>
	private const int FRAMES_FOR_AVERAGE_VELOCITY = 7;
	private const float SPEED_REDUCTION_FACTOR_AFTER_COLLISION = 0.8f;
	private const float ICE_CUBE_FORCE_BOOST = 200.0f;
	#endregion
	
	#region Variables
	private HorseShoeBoost _horseShoeParent;
	private float _initialVelocityMagnitude;
	private bool _wasThrown;
	private int horseShoeId;
	
	private bool _didCollideAgainstPin;
	private int _currentFrame;
	private Vector3 _averageVelocity;
	private Vector3 _sumVelocity;
	#endregion
	
	#region Properties
	public int HorseShoeId {
		get { return horseShoeId; }
		set { horseShoeId = value; }
	}
	
	public HorseShoeBoost HorseShoeParent {
		get { return _horseShoeParent; }
		set {
			_horseShoeParent = value;
			// Assigning the owner also parents this shoe's transform to the owner's transform.
			transform.parent = _horseShoeParent.transform;
		}
	}
	
	public Vector3 Velocity {
		get {
			// Reports zero until ShootHorseShoe has run, whatever the rigidbody is doing.
			if (!_wasThrown)
				return Vector3.zero;
			return rigidbody.velocity;
		}
	}
	
	public bool WasThrown {
		get { return _wasThrown; }
	}
	#endregion
	
	#region MonoBehaviour_Overrides
	private void FixedUpdate ()
	{
		if (_wasThrown) {
			// Look-ahead casts run only at speed 5 or more, so a shoe that is barely moving stops
			// affecting objects ahead of it.
			if (rigidbody.velocity.magnitude >= MINIMUM_SPEED_TO_CHECK_FOR_COLLISIONS) {
				RaycastHit[] aRayCastHits = Physics.RaycastAll (transform.position, rigidbody.velocity.normalized, PIN_HIT_DISTANCE, 1 << LayerMask.NameToLayer ("Pins"));
				foreach (RaycastHit aHit in aRayCastHits) {
					ArcadePin aPin = aHit.transform.gameObject.GetComponent<ArcadePin> ();
					if (aPin) {
						aHit.rigidbody.AddExplosionForce (PIN_COLLISION_EXPLOSION_FORCE, aHit.point, PIN_COLLISION_EXPLOSION_RADIUS);
						aPin.OnCollisionWithCharacter (false);
						// Tags the pin with this shoe's id, so the pin knows which projectile hit
						// it.
						aPin.ProjectileCollisionId = horseShoeId;
					} else if (aHit.transform.gameObject.GetComponent<PushableIceCube> ()) {
						PushableIceCube aIceCube = aHit.transform.gameObject.GetComponent<PushableIceCube> ();
						aIceCube.AddForce (rigidbody.mass * rigidbody.velocity, aHit.point);
					}
				}
				
				RaycastHit[] aCubeRayCastHits = Physics.RaycastAll (transform.position, rigidbody.velocity.normalized, CUBE_HIT_DISTANCE, 1 << LayerMask.NameToLayer ("Blocks"));
				foreach (RaycastHit aHit in aCubeRayCastHits) {
					PushableIceCube aIceCube = aHit.transform.gameObject.GetComponent<PushableIceCube> ();
					if (aIceCube && !aIceCube.WasDestroyed) {
						// Ice cubes on the Blocks layer are pushed with the shoe's momentum scaled
						// by 200. Cubes already marked destroyed are skipped.
						aIceCube.AddForce (rigidbody.mass * ICE_CUBE_FORCE_BOOST * rigidbody.velocity, aHit.point);
					}
				}
			}
			if (_didCollideAgainstPin) {
				_didCollideAgainstPin = false;
				// Replaces the velocity left after a pin collision with the last window's average.
				// Until the first seven steps have been summed, that average is still zero.
				rigidbody.velocity = _averageVelocity;
			}
			// Every seventh step, the sum becomes the new average and a fresh window starts; the
			// current velocity is then added as the window's first sample.
			if (_currentFrame == FRAMES_FOR_AVERAGE_VELOCITY) {
				_averageVelocity = _sumVelocity / FRAMES_FOR_AVERAGE_VELOCITY;
				_sumVelocity = Vector3.zero;
				_currentFrame = 0;
			}
			_sumVelocity += rigidbody.velocity;
			_currentFrame++;
			
			if (rigidbody.velocity.magnitude <= MINIMUM_SPEED_TO_CHECK_FOR_COLLISIONS) {
				// At speed 5 or less, the shoe loses 5% of its velocity each step (4 becomes 3.8,
				// then 3.61), so it comes to rest.
				rigidbody.velocity *= 0.95f;
			}
		}
	}
	#endregion
	
	#region External_Events
	public void ShootHorseShoe (Vector3 pInitialPosition, Vector3 pInitialForwardDirection, float pVelocityMagnitude)
	{
		// Launch speed is the player's speed plus 30, but never below 75. For example, a player
		// speed of 20 gives 75 and a speed of 60 gives 90.
		_initialVelocityMagnitude = Mathf.Max (MINIMUM_LAUNCH_VELOCITY_MAGNITUDE, (pVelocityMagnitude + ADITION_TO_PLAYERS_VELOCITY));
		transform.position = pInitialPosition;
		transform.forward = pInitialForwardDirection;
		_wasThrown = true;
		rigidbody.velocity = pInitialForwardDirection.normalized * _initialVelocityMagnitude;
		rigidbody.useGravity = true;
		GetComponent<MeshRenderer> ().enabled = true;
	}
	
	private void OnCollisionEnter (Collision pCol)
	{
		// Hit a pin
		if (pCol.gameObject.tag == "Pin" || pCol.gameObject.tag == "PinChild") {
			ArcadePin aPin = pCol.gameObject.GetComponent<ArcadePin> ();
			// Only standing pins get the hit effect, the power flag and this shoe's id.
			if (aPin && aPin.IsDown == false) {
				EffectsManager.AddSpecialEffect (EffectsManager.EffectType.HORSE_SHOE_HIT_EFFECT, pCol.transform.position);
				aPin.AffectedByPower = true;
				aPin.ProjectileCollisionId = horseShoeId;
				aPin.OnCollisionWithCharacter (false);
			}
			// Hit all other pins around
			if (rigidbody.velocity.magnitude >= MINIMUM_SPEED_TO_CHECK_FOR_COLLISIONS) {
				pCol.rigidbody.AddExplosionForce (PIN_COLLISION_EXPLOSION_FORCE, transform.position, PIN_COLLISION_EXPLOSION_RADIUS);
				_didCollideAgainstPin = true;
			}
		}
		
		if (pCol.gameObject.tag == "BigBounceWall" || pCol.gameObject.tag == "Wall") {
			// Play heavy bounce sound
			if (rigidbody.velocity.magnitude > MINIMUM_SPEED_TO_CHECK_FOR_COLLISIONS) {
				BELVONIASoundManager.Instance.PlaySFX ("sounds/arcade/sfx/sound_arcade_horseshoe_ringing_pin");
			}
		}
	}
	
	private void OnTriggerEnter (Collider pCol)
	{
		if (pCol.gameObject.tag == "Crater") {
			// The owner is told only when the crate manager accepts this collection.
			if (ArcadeCratesIngameManager.Instance.CrateWasCollected (pCol.gameObject)) {
				HorseShoeParent.HorseShoeDidCollectCrate (this);
			}
		}
	}
	#endregion
}
