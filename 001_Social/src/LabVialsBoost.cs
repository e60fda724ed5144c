/*
 * Runs a boost that lets the character throw up to two acid vials at pins. On each fixed step
 * until the last vial is committed, it picks a target pin and plays a hint on it. It prefers the
 * central pin of the best pin set ahead and otherwise falls back to a single pin. ActivatePower
 * runs a coroutine that plays a throw animation and starts the camera effect, then spawns a
 * LabVial half a second later and aims it at the chosen pin. The camera effect ends 1 s after that
 * vial starts melting, or at a 4 s limit after the throw.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LabVialsBoost : Boost 
{
	/// <summary>
	/// Upper limit, counted from the throw, on how long the boost camera stays active.
	/// </summary>
	private const float MAXIMUM_CAMERA_TIME = 4.0f;

	/// <summary>
	/// Distance limit for both pin-set and single-pin targeting.
	/// </summary>
	public static float LAB_VIALS_BEAR_RANGE = 180.0f;
	public static float LAB_VIALS_EXPLOSION_RANGE = 20.0f;
	/// <summary>
	/// Dot-product threshold between the pin direction and the character's sideways vector that
	/// selects the right-hand throw.
	/// </summary>
	public static float LAB_VIAL_FRONT_THROW_ANGLE_TOLERANCE = 0.3f;
	public static float MINIMUM_PIN_TIME_BEFORE_MELTING = 1.25f;
	public static float MAXIMUM_PIN_TIME_BEFORE_MELTING = 2.25f;
	public static float BOOST_CAMERA_TIME = 1.0f;
	public static float LAB_VIAL_WAIT_FOR_ANIMATION_TIME = .5f;
	public static float ANIMATION_USE_TIME = 1.0f;
	
	public LabVial labVial;
	public CallbackWithTime callbackForAnimation;
	
	private const int MAX_VIALS = 2;
	
	/// <summary>
	/// OnLabVialDestroyed sets _cameraStartTime and _cameraShutdownTimerStarted. ShootLabVial sets
	/// the maximum timer and its deadline. FixedUpdate reads all of them.
	/// </summary>
	private float _cameraStartTime;
	private bool _cameraShutdownTimerStarted = false;
	private bool _maximumCameraTimeTimerStarted = false;
    private float _timeInWhichCameraEffectShouldBeDeactivated = 0;
	private bool _cameraBehaviourIsActive = false;
	/// <summary>
	/// Hints stay suppressed from a throw until the camera effect ends.
	/// </summary>
	private bool _showHints = true;

	/// <summary>
	/// Captured once in Start, so destroyed pins leave null entries that the fallback search skips.
	/// </summary>
	private GameObject[] _setOfPins;
	private ArcadePinSet[] _pinSets;
	
	private LabVial _currentLabVial;
	private ArcadePin _selectedPin;
	private bool _animating = false;
	private bool _displayingBoostScore = false;

    public LabVial CurrentLabVial
    {
        get
        {
            return _currentLabVial;
        }
    }

	public override void Start()
	{
		_boostRange = LAB_VIALS_BEAR_RANGE;
		_animating = false;
		// With automatic finish notification off, GameEventOcurred reports the end of the boost
		// when the player control phase finishes.
		_shouldNotifyFinishAutomatically = false;
		_setOfPins = GameObject.FindGameObjectsWithTag("Pin");
		
		_shotsUsed = 0;
		// Matches MAX_VIALS, which ActivatePowerHelper actually enforces.
		_shotsTotal = 2;
		
		_pinSets = ArcadeBowlingLevelController.GetInstance().GetAllPinSets();

		GameEventObservable.Instance.AddObserver(GameEventOcurred);
		ArcadeCharacterObservable.Instance.AddObserver(CharacterEventOcurred);

		base.Start();
		displayOptions.TimeBeforeDestroying = 2.0f;
		displayOptions.ShowAfterFirstPin = true;
		
		GetArcadeCharacter().visualBear.ShowProp();
	}
	
	private void OnDestroy()
	{
		GameEventObservable.Instance.RemoveObserver(GameEventOcurred);
		ArcadeCharacterObservable.Instance.RemoveObserver(CharacterEventOcurred);
		GameEventObservable.Instance.RemoveObserver(OnLaunch);
	}

	public override void PlayIdleSFX()
	{
	}
	
	public override void FixedUpdate()
	{
		base.FixedUpdate();

		if (!IsWaitingForFinalCameraEffectToFinish && _cameraBehaviourIsActive)
		{
			// Either timer can end the camera effect. Example: a vial that starts melting 2.5 s
			// after the throw starts the shutdown timer at that moment, so the effect ends at 3.5
			// s, before the 4 s limit.
			bool shouldDeactivate = (_cameraShutdownTimerStarted && Time.time > _cameraStartTime + BOOST_CAMERA_TIME) 
				|| (_maximumCameraTimeTimerStarted && Time.time > _timeInWhichCameraEffectShouldBeDeactivated);

			if (shouldDeactivate)
			{
				_cameraBehaviourIsActive = false;
				_cameraShutdownTimerStarted = false;
				_maximumCameraTimeTimerStarted = false;
				DeactivateCameraEffect();
				// This is where hints resume.
				_showHints = true;
			}
		}

		// Target search and hints stop once the second vial has been committed.
		if (!IsDone)
		{
			LookForTargetPin();
			PlayHintAnimation();
		}
	}

	/// <summary>
	/// The vector (forward.z, -forward.x) is the forward direction turned 90° in the x-z plane; for
	/// forward along +z it points along +x. A pin whose dot with it is at least 0.3 (within about
	/// 72.5° of it) gets THROW_RIGHT. All other pins, including one straight ahead, get THROW_LEFT,
	/// as does the case with no target.
	/// </summary>
	private BEAR_ANIMATION ChooseAnimationBasedOnAngle()
	{
		if (_selectedPin == null)
		{
			return BEAR_ANIMATION.LAB_VIAL_THROW_LEFT;
		}

		Transform bearTransform = GetArcadeCharacter().transform;

		Transform pinTransform = _selectedPin.transform;
		
		Vector3 frontVector = bearTransform.forward;
		Vector3 pinVector = pinTransform.position - bearTransform.position;
		
		Vector2 leftSideVector2d = new Vector2(frontVector.z, -frontVector.x).normalized;
		Vector2 pinVector2d = new Vector2(pinVector.x, pinVector.z).normalized;
		
		float dot = Vector2.Dot(leftSideVector2d, pinVector2d);

		if (dot < LAB_VIAL_FRONT_THROW_ANGLE_TOLERANCE)
		{
			return BEAR_ANIMATION.LAB_VIAL_THROW_LEFT;
		} 
		else 
		{
			return BEAR_ANIMATION.LAB_VIAL_THROW_RIGHT;
		}
	}
	
	public override void ActivatePower()
	{
		StartCoroutine(ActivatePowerHelper());
	}
	
	private IEnumerator ActivatePowerHelper()
	{
		// The _animating guard blocks another throw for the whole one-second sequence, and the
		// counter caps throws at two.
		if (_shotsUsed < MAX_VIALS && !IsUsingBlockingAnimation() && !_animating)
		{
			_animating = true;
			// Cleared so that a melt callback from an earlier vial cannot match until the new vial
			// is spawned.
			_currentLabVial = null;
			_shotsUsed ++;
			
			// IsDone turns true when the second vial is committed, before it is thrown, which also
			// stops target search in FixedUpdate.
			IsDone = (_shotsUsed >= MAX_VIALS);
			
			_isBeingUsed = true;

			_mainCharacter.ActivatePowerUp(Character.POWERUPS_TYPE.LAB_VIALS);

			BEAR_ANIMATION throwAnimation = ChooseAnimationBasedOnAngle();

			ActivateAnimationAndEnd(throwAnimation);

			_cameraBehaviourIsActive = true;
			_cameraShutdownTimerStarted = false;

			ActivateCameraEffect(IsDone);

			// The power is marked used and unavailable right away; the vial itself still spawns
			// after the wait below.
			DeactivatePower();
			
			yield return new WaitForSeconds(LAB_VIAL_WAIT_FOR_ANIMATION_TIME);

			ShootLabVial();

			// Waits for the rest of the one-second sequence, here 0.5 s.
			yield return new WaitForSeconds(ANIMATION_USE_TIME - LAB_VIAL_WAIT_FOR_ANIMATION_TIME);
						
			_animating = false;
			
			// The prop is hidden after the second throw; CharacterEventOcurred can show it again.
			if (_shotsUsed >= 2)
			{
				GetArcadeCharacter().visualBear.HideProp();
			}
		}
	}
	
	public void GameEventOcurred (GameEventObservable.GAME_EVENTS pEventId)
	{
		switch(pEventId)
		{
			case GameEventObservable.GAME_EVENTS.PLAYER_CONTROL_PHASE_FINISHED:
			NotifyBoostFinished();
			break;
		}
	}
	
	public void CharacterEventOcurred(string pEventId)
	{
		switch(pEventId)
		{
			case "restoreDidEndEvent":
			GetArcadeCharacter().visualBear.ShowProp();
			break;
		}
	}
	
	public override void DeactivatePower()
	{
		_isBeingUsed = false;
		_available = false;
		
		GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.LAUNCHED);
		GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.DONE);
	}

	public override void OnButtonPressed()
	{
		if (!_displayingBoostScore)
		{
			if (!IsUsingBearAnimation || _currentAnimation == slingshotAnimation)
			{
				// The bonus score is shown once per boost, and only when no character animation is
				// running or the current one is the slingshot. The base handler runs in every
				// case.
				ArcadeScoreManager.Instance.DisplayBoostBonusScore();
				_displayingBoostScore = true;
			}
		}
		base.OnButtonPressed();
	}

	/// <summary>
	/// Editor debug drawing of the chosen pin, the character and their directions. Several of the
	/// lines start at the world origin.
	/// </summary>
	private void OnDrawGizmos()
	{
		if (_selectedPin)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(_selectedPin.transform.position, 1.0f);

			Transform bearTransform = GetArcadeCharacter().visualBear.transform;

			Gizmos.color = Color.magenta;
			Gizmos.DrawLine(Vector3.zero, bearTransform.position);
			Gizmos.DrawLine(Vector3.zero, _selectedPin.transform.position);
			Gizmos.DrawLine(bearTransform.position, _selectedPin.transform.position);

			Gizmos.color = Color.black;
			Gizmos.DrawRay(Vector3.zero, bearTransform.forward);

			Vector3 pinVector = _selectedPin.transform.position - bearTransform.position;

			Gizmos.DrawLine(Vector3.zero, pinVector);
			
			Gizmos.color = Color.blue;

			Vector3 smallFront = bearTransform.position + bearTransform.forward + new Vector3(-5.0f, 0, 0);
			Vector3 bigFront = bearTransform.position + bearTransform.forward + new Vector3(5.0f, 0, 0);
			
			Gizmos.DrawLine(bearTransform.position, smallFront);
			Gizmos.DrawLine(bearTransform.position, bigFront);
			Gizmos.DrawLine(smallFront, bigFront);
		}
	}
	
	public override void OnButtonReleased(){}

	private ArcadePinSet LookForBestPinGroup()
	{
		ArcadePinSet outBestSet = null;

		if (GetArcadeCharacter().visualBear != null)
		{
			Transform bearTransform = GetArcadeCharacter().visualBear.gameObject.transform;

			List<PinSetDistancePair> setList = new List<global::LabVialsBoost.PinSetDistancePair>();

			foreach (ArcadePinSet pinSet in _pinSets)
			{
				if (pinSet && pinSet.gameObject != null)
				{
					Vector3 centerPosition = pinSet.GetCentroid();
					Vector3 directionVector = centerPosition - bearTransform.position;

					float distance = Vector3.Distance(bearTransform.position, centerPosition);
					float angle = Vector3.Angle(directionVector, bearTransform.forward);

					// A set qualifies when its centroid is within 45° of the character's forward
					// direction and inside the range, it is not complete, and none of its pins are
					// melted or targeted.
					if (Mathf.Abs(angle) < 45.0f && distance < LAB_VIALS_BEAR_RANGE
						&& !pinSet.HasMeltedPins() && !pinSet.IsComplete() && !pinSet.HasTargetedPins())
					{
						setList.Add(new PinSetDistancePair(pinSet, distance));
					}
				}
			}

			OrderPinSetList(setList);

			if (setList.Count > 0)
			{
				outBestSet = setList[0].Set;
			}
		}

		return outBestSet;
	}

	/// <summary>
	/// The first pass orders sets by distance, farthest first. The second orders them by pin count,
	/// most first, and decides the final order. List.Sort is not stable, so sets with equal counts
	/// need not keep their distance order. Example: a 10-pin set at 30 comes before a 9-pin set at
	/// 100.
	/// </summary>
	private void OrderPinSetList(List<PinSetDistancePair> original)
	{
		original.Sort
		(
			delegate(PinSetDistancePair p1, PinSetDistancePair p2)
			{
				return -p1.Distance.CompareTo(p2.Distance);
			}
		);
		
		original.Sort
		(
			delegate(PinSetDistancePair p1, PinSetDistancePair p2)
			{
				return -p1.Set.Pins.Count.CompareTo(p2.Set.Pins.Count);
			}
		);
	}

	public class PinSetDistancePair
	{
		public float Distance;
		public ArcadePinSet Set;

		public PinSetDistancePair (ArcadePinSet pSet, float pDistance)
		{
			Set = pSet;
			Distance = pDistance;
		}
	}

	private void LookForTargetPin()
	{
		// The previous target's hint is stopped before choosing again, unless a power already
		// affects that pin.
		if (_selectedPin && !_selectedPin.AffectedByPower)
		{
			_selectedPin.StopHint(Character.POWERUPS_TYPE.LAB_VIALS);
		}

		_selectedPin = null;
		
		float minDistance = -1;
		float distanceHolder = 0;

		ArcadePinSet bestGroup = LookForBestPinGroup();

		if (bestGroup)
		{
			_selectedPin = bestGroup.GetCentralPin();
		}

		// Fallback to single pins when no set qualifies.
		if (_selectedPin == null)
		{
			foreach (GameObject pinObject in _setOfPins)
			{
				if (pinObject != null)
				{
					float distance = Vector3.Distance(GetArcadeCharacter().visualBear.gameObject.transform.position, 
					                                  pinObject.transform.position);
					
					// The angle is measured against the vector from the pin to the character, so a
					// value above 135° means the pin lies within 45° of the forward direction.
					float angle = Vector3.Angle(GetArcadeCharacter().visualBear.transform.forward, 
					                            GetArcadeCharacter().visualBear.transform.position - pinObject.transform.position);
					
					if (Mathf.Abs(angle) > 135 && distance < LAB_VIALS_BEAR_RANGE)
					{
						ArcadePin pin = pinObject.GetComponent<ArcadePin>();
						
						if (pin && !pin.Melted && !pin.IsDown)
						{
							// Picks the pin whose distance is closest to the range limit, which is
							// the farthest one in range. Pins at 40 and 150 score 140 and 30, so
							// the one at 150 wins.
							distanceHolder = Mathf.Abs(distance - LAB_VIALS_BEAR_RANGE);
							if(distanceHolder < minDistance || minDistance < 0)
							{
								minDistance = distanceHolder;
								_selectedPin = pin;
							}
						}
					}
				}
			}
		}
	}

	private void PlayHintAnimation()
	{
		if (_selectedPin)
		{
			// A hint needs hints enabled, a pin not yet affected, and the main character with
			// IsShoting set; otherwise the hint is stopped.
			if (_showHints && !_selectedPin.AffectedByPower && _mainCharacter.IsShoting)
			{
				_selectedPin.PlayHint(Character.POWERUPS_TYPE.LAB_VIALS);
			} 
			else
			{
				_selectedPin.StopHint(Character.POWERUPS_TYPE.LAB_VIALS);
			}
		}
	}
	
	private void ShootLabVial()
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_vial_toss");
		// Spawned 0.3 units above the main character, parented to the boost and named by shot
		// number.
		_currentLabVial = (LabVial) Instantiate(labVial, 
		                                         _mainCharacter.transform.position + Vector3.up * 0.3f, 
		                                         Quaternion.identity);
		_currentLabVial.transform.parent = this.transform;
		_currentLabVial.name = "LabVial" + _shotsUsed;
		if (_selectedPin != null)
		{
			// Marking the pin as targeted keeps its set out of LookForBestPinGroup on later
			// searches.
			_selectedPin.TargetedByProjectile = true;
			_currentLabVial.Shoot(OnLabVialDestroyed, _selectedPin.gameObject, 
			                      _selectedPin.transform.position, GetArcadeCharacter().visualBear.GetLabVialSourcePoint().position, 
			                      GetArcadeCharacter().GetVelocity().magnitude);
		}
		else
		{
			// With no pin, the vial is aimed 25 units along the character's forward direction with
			// no target, so the first pin its ray meets stops it.
			Vector3 fakePosition = GetArcadeCharacter().visualBear.transform.forward * 25;
			fakePosition.y = _mainCharacter.transform.position.y;

			_currentLabVial.Shoot(OnLabVialDestroyed, null, GetArcadeCharacter().visualBear.transform.position + fakePosition, 
			                      GetArcadeCharacter().visualBear.GetLabVialSourcePoint().position, 
			                      GetArcadeCharacter().GetVelocity().magnitude);
		}

		// The 4 s limit starts only when the boost is not waiting for its final camera effect.
		_maximumCameraTimeTimerStarted = !IsWaitingForFinalCameraEffectToFinish;
		_timeInWhichCameraEffectShouldBeDeactivated = Time.time + MAXIMUM_CAMERA_TIME;

		// The target is dropped and hints are disabled; FixedUpdate searches again on its next
		// step while the boost is not done.
		_selectedPin = null;
		_showHints = false;
	}

	/// <summary>
	/// Called by LabVial when it starts melting. Only the most recent vial starts the 1 s camera
	/// shutdown timer; callbacks from an earlier vial are ignored.
	/// </summary>
	public void OnLabVialDestroyed(LabVial pVial)
	{
		if (pVial == _currentLabVial)
		{
			_cameraShutdownTimerStarted = true;
			_cameraStartTime = Time.time;
		}
	}
}
