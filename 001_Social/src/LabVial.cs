/*
 * Flies a thrown vial toward a pin and, once it lands, spreads a growing acid pool that melts pins
 * around the impact point. Shoot sets a ballistic launch velocity. FixedUpdate then ray-casts
 * ahead along the velocity until it finds a pin, while OnCollisionEnter handles terrain. Both
 * paths lead to PrepareForMelting, which freezes the body, starts the melt phase and calls the
 * owner's callback. Later fixed steps grow the melt radius until it reaches
 * LabVialsBoost.LAB_VIALS_EXPLOSION_RANGE, then report achievement progress and schedule
 * destruction.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LabVial : MonoBehaviour 
{
	private const float RADIUS_GROWTH_RATE = 7.0f;
	private const float MINIMUM_ANGLE = 5.0f;
	private const float MAXIMUM_ANGLE = 45.0f;
	private const float MAXIMUM_VELOCITY_MAGNITUDE_FOR_PLAYER = 35.0f;
	private const float MINIMUM_PIN_HIT_DISTANCE_CHECK = 2.0f;
	private const float MAXIMUM_PIN_HIT_DISTANCE_CHECK = 10.0f;
	private const float MAXIMUM_VELOCITY_FOR_LAB_VIAL = 150.0f;
	private const float TIME_BETWEEN_BUBBLE_CREATION = 0.5f;
	private const float MAXIMUM_AMOUNT_OF_CONCURRENT_BUBBLE_EFFECTS = 5.0f;
	private const float PROBABILITY_OF_NEW_BUBBLE_EFFECT_TO_APPEAR = 0.75f;

	private const string ACID_GROWING_MOVEMENT_ANIMATION_NAME = "vials_acid_anim";
	private const string ACID_IDLE_MOVEMENT_ANIMATION_NAME = "vials_acid_idle_anim";

	public delegate void OnLabVialMelted(LabVial pSender);

	public bool checkForCollisions;
	public GameObject acid;
	public GameObject bubbles;
	public GameObject visualVial;
	public GameObject explosion;

	private const int PINS_NEEDED_TO_BE_MELTED_FOR_ACHIEVEMENT = 500;

	private float _currentRadius = .1f;
	private LabVial.OnLabVialMelted _onMeltedCallback;

	private GameObject _target;
	private Vector3 _impactPosition;
	private GameObject _growingAcid;

	private bool _didCrash = false;
	private bool _startMelting = false;
	private float _timeOfBubbleCreation = 0;

	/// <summary>
	/// Maps player speed to launch angle through the points (0, 45°) and (35, 5°): a standing
	/// player lobs high and a fast one throws flatter.
	/// </summary>
	private LinearFunction _velToAngle = new MinMaxLinearFunction(new Vector2(0.0f, 
	                                                                          MAXIMUM_ANGLE), new Vector2(
		MAXIMUM_VELOCITY_MAGNITUDE_FOR_PLAYER, MINIMUM_ANGLE));
	
	/// <summary>
	/// Ray length ahead of the vial, set from the points (0, 2) and (150, 10) in vial speed, so a
	/// faster vial checks further ahead on each fixed step.
	/// </summary>
	private Function _velToPinHitCheck = new MinMaxLinearFunction(new Vector2(0.0f, 
	                                                                          MINIMUM_PIN_HIT_DISTANCE_CHECK), new Vector2(
		MAXIMUM_VELOCITY_FOR_LAB_VIAL, MAXIMUM_PIN_HIT_DISTANCE_CHECK));

	/// <summary>
	/// Used only until Shoot replaces it with a value based on the vial's actual launch speed.
	/// </summary>
	private float _pinHitDistanceCheck = MINIMUM_PIN_HIT_DISTANCE_CHECK * 2;

	public bool DidCrash 
	{
		get 
		{ 
			return _didCrash; 
		}
	}

	public Vector3 GrowingAcidCenter
	{
		get
		{
			return _impactPosition;
		}
	}

	private void Start() 
	{
		GameEventObservable.Instance.AddObserver(GameEventOcurred);
	}

	private void OnDestroy() 
	{
		GameEventObservable.Instance.RemoveObserver(GameEventOcurred);
	}

	/// <summary>
	/// The vial removes itself when the player quits or the game ends, whatever phase it is in.
	/// </summary>
	private void GameEventOcurred (GameEventObservable.GAME_EVENTS pEventId)
	{
		switch(pEventId)
		{
		case GameEventObservable.GAME_EVENTS.PLAYER_QUIT_GAME:
		case GameEventObservable.GAME_EVENTS.GAME_DID_END:
			Destroy(gameObject);
			break;
		}
	}
	 
	public void OnCollisionEnter(Collision pCol)
	{
		// Hitting terrain always starts the melt at the vial's own position, with no height check.
		if (pCol.gameObject.layer == LayerMask.NameToLayer("Terrain"))
		{
			PrepareForMelting(transform.position, false);
		}
	}
	
	/// <summary>
	/// Aims 2 units above the target. The direction is raised to the given angle, and the speed
	/// comes from v = sqrt(d·g / sin 2a), where d is the horizontal distance corrected by h / tan a
	/// for the height difference. Example: a level target (h = 0) 20 units away at 45° with g =
	/// 9.81 gives v = sqrt(196.2) ≈ 14.0.
	/// </summary>
	public Vector3 BallisticVel(Vector3 target, float angle) 
	{
		Vector3 dir = (target + Vector3.up * 2) - transform.position; 
		float h = dir.y;
		dir.y = 0;
		float dist = dir.magnitude;
		float a = angle * Mathf.Deg2Rad;
		dir.y = dist * Mathf.Tan (a);
		dist += h/Mathf.Tan(a);
		float v = Mathf.Sqrt(dist * Physics.gravity.magnitude / Mathf.Sin (2*a));		
		// A negative value under the root, from a corrected distance below zero, yields NaN, and
		// the vial then gets zero velocity.
		if (float.IsNaN(v)) 
		{
			return Vector3.zero;
		}
		return v * dir.normalized;
	}
	
	/// <summary>
	/// Call right after instantiating. pTargetPin may be null, and then any pin the ray meets stops
	/// the vial. pPosition is the aim point and originPos overrides the spawn position.
	/// </summary>
	public void Shoot(LabVial.OnLabVialMelted pCallback, GameObject pTargetPin, Vector3 pPosition, Vector3 originPos, float pPlayerVelocityMagnitude)
	{
		_onMeltedCallback = pCallback;

		_target = pTargetPin;
		transform.position = originPos;

		float angle = _velToAngle.Evaluate(pPlayerVelocityMagnitude);

		rigidbody.velocity = BallisticVel(pPosition, angle);

		_pinHitDistanceCheck = _velToPinHitCheck.Evaluate(rigidbody.velocity.magnitude);
	}
	
	private void FixedUpdate()
	{
		if (checkForCollisions)
		{
			// Only Pins-layer colliders along the current flight direction and within the
			// speed-based range are considered.
			RaycastHit[] hits = Physics.RaycastAll(transform.position, rigidbody.velocity.normalized, _pinHitDistanceCheck, 1 << LayerMask.NameToLayer("Pins"));
			foreach (RaycastHit hitInfo in hits)
			{
				if (hitInfo.rigidbody)
				{
					// With a target set, every other pin in the ray is ignored by this check.
					if (_target == null || hitInfo.rigidbody.gameObject == _target.gameObject)
					{
						PrepareForMelting(hitInfo.rigidbody.transform.position, true);
						break;
					}
				}
			}
		}

		if (_startMelting)
		{
			// In the melt phase the radius starts at 0.1 and grows by 7 per second, so reaching 20
			// takes about 2.8 s of fixed steps.
			if (_currentRadius < LabVialsBoost.LAB_VIALS_EXPLOSION_RANGE)
			{
				MeltPinsNearby(_impactPosition, _currentRadius);
				
				if (_growingAcid != null)
				{
					// The acid pool widens in x and z only, at three quarters of the radius growth
					// rate.
					_growingAcid.transform.localScale = new Vector3 (_growingAcid.transform.localScale.x + RADIUS_GROWTH_RATE * .75f * Time.fixedDeltaTime, 
					                                                 _growingAcid.transform.localScale.y, 
					                                                 _growingAcid.transform.localScale.z + RADIUS_GROWTH_RATE * .75f * Time.fixedDeltaTime);
				}
				
				// The deadline moves by a fixed 0.5 s rather than from the current time, which
				// keeps bursts on a half-second grid. The first burst fires on the first melt step
				// because PrepareForMelting sets the deadline to the impact time.
				if (Time.time >= _timeOfBubbleCreation)
				{
					CreateBubbleEffects(_impactPosition, _currentRadius * .5f);
					_timeOfBubbleCreation += TIME_BETWEEN_BUBBLE_CREATION;
				}
				
				_currentRadius += RADIUS_GROWTH_RATE * Time.fixedDeltaTime;
			}
			else
			{
				// Clearing the flag makes this branch run once. PrepareForMelting has already
				// scheduled a separate destruction 16 s after impact.
				_startMelting = false;
				
				ReportAchievement();
				Destroy(gameObject, 12.0f);
				
				PlayAcidAnimation(acid, ACID_IDLE_MOVEMENT_ANIMATION_NAME);
			}
		}
	}

	private void ReportAchievement() 
	{
		// Progress is the stored count as a percentage of 500, computed with integers and capped
		// at 100: 250 pins give 50, and 620 give 124, which becomes 100.
		int currentPinsMelted = PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_NITRO, 0);
		int percentCompleted = Mathf.Min(100, currentPinsMelted * 100 / PINS_NEEDED_TO_BE_MELTED_FOR_ACHIEVEMENT);
		AchievementManager.Instance.RegisterAchievementProgress("Meltdown", percentCompleted);
	}

	private void MeltPinsNearby(Vector3 pPosition, float pRadius)
	{
		// Pins already affected by a power are skipped, so later melt steps apply the power only
		// to pins not yet affected.
		List<ArcadePin> pins = ArcadePin.GetPinsInRange(pPosition, pRadius);
		if (pins!=null)
		{
			foreach (ArcadePin pin in pins)
			{
				if(pin && !pin.AffectedByPower)
				{
					pin.ApplyPower(Character.POWERUPS_TYPE.LAB_VIALS);
				}
			}
		}
	}

	private void CreateBubbleEffects(Vector3 pPosition, float pRadius)
	{
		// There are five chances per burst, each taken with probability 0.75, so about 3.75
		// bubbles appear on average. Each bubble is destroyed after 0.5 s.
		for (int x = 0; x < MAXIMUM_AMOUNT_OF_CONCURRENT_BUBBLE_EFFECTS; x++)
		{
			if (UnityEngine.Random.Range(0.0f, 1.0f) <= PROBABILITY_OF_NEW_BUBBLE_EFFECT_TO_APPEAR) 
			{
				GameObject clone = (GameObject)Instantiate(bubbles, RandomPositionInCircle(pPosition, pRadius), Quaternion.Euler(180.0f, 0.0f, 0.0f));
				Destroy(clone, 0.5f);
			}
		}
	}
	
	private void PrepareForMelting(Vector3 pPosition, bool pShouldCheckForObjectHeight)
	{
		// Terrain hits skip the height check. Pin hits spawn the acid pool only when the pin
		// position is at most 0.1 high. The rest of the melt setup runs in either case.
		bool shouldPrepare = !pShouldCheckForObjectHeight;
		if (pShouldCheckForObjectHeight)
		{
			shouldPrepare = pPosition.y <= .1f;
		}
		if (shouldPrepare)
		{
			_growingAcid = (GameObject) Instantiate (acid);
			// The pool sits at the vial's x and z just above the ground and starts with the
			// current radius as its scale. It is parented to the vial, so it goes away with it.
			_growingAcid.transform.position = new Vector3 (transform.position.x, 0.03f, transform.position.z);
			_growingAcid.transform.rotation = Quaternion.identity;
			_growingAcid.transform.localScale = new Vector3 (_currentRadius, _growingAcid.transform.localScale.y, _currentRadius);
			_growingAcid.name = "vial_acid";
			_growingAcid.transform.parent = transform;
		}

		// Freezing physics, disabling the collider and clearing checkForCollisions stop both entry
		// paths from firing again.
		rigidbody.isKinematic = true;
		collider.enabled = false;

		Destroy (visualVial);
		Destroy (gameObject, 16.0f);
		
		checkForCollisions = false;

		_timeOfBubbleCreation = Time.time;
		_startMelting = true;
		_didCrash = true;

		// The melt centre is the pin's position for pin hits and the vial's position for terrain
		// hits.
		_impactPosition = pPosition;

		GameObject clone = (GameObject)Instantiate(explosion, _impactPosition, Quaternion.identity);
		Destroy(clone, 6.0f);
		
		PlayAcidAnimation(acid, ACID_GROWING_MOVEMENT_ANIMATION_NAME);

		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_vial_break");
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_vial_melting_down");

		// The callback fires when melting starts, not when the vial is destroyed.
		if (_onMeltedCallback != null)
		{
			_onMeltedCallback(this);
		}
	}

	/// <summary>
	/// Normalizing the random point puts each result on the circle's edge, exactly pRadius from the
	/// centre, rather than inside it.
	/// </summary>
	private static Vector3 RandomPositionInCircle(Vector3 pCenter, float pRadius)
	{
		Vector2 randomPoint = UnityEngine.Random.insideUnitCircle;
		randomPoint.Normalize();
		Vector3 randomPosition = new Vector3 (randomPoint.x * pRadius, 0.0f, randomPoint.y * pRadius) + pCenter;

		return randomPosition;
	}

	/// <summary>
	/// Does nothing when the object is null or has no Animation component.
	/// </summary>
	private void PlayAcidAnimation(GameObject pGameObject, string pName)
	{
		if (pGameObject != null) {
			Animation animationComponent = acid.GetComponent<Animation>();
			if(animationComponent)
			{
				animationComponent.Play(pName);
			}
		}
	}
}
