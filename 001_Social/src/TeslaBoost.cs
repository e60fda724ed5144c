/*
 * Runs the tesla boost: once activated, each of the character's two coils looks for the nearest
 * standing pin and fires a lightning ray at it. ActivatePower spends the single shot and schedules
 * ActivateTeslaSearch through the callback component. From then on, while hint testing is on,
 * FixedUpdate rescans each side that has not fired on every physics step, moves the hints onto the
 * current targets and fires as soon as any target exists. FireTeslaRays spawns TeslaRay objects
 * and flags the pins as affected. OnPowerEnded, started once both sides have fired or a
 * four-second search window runs out, marks the boost done, reports achievement progress and
 * releases the camera effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeslaBoost : Boost
{
	private const float MAXIMUM_SEARCH_TIME = 4.0f;
	private const float CAMERA_EFFECT_TIME_AFTER_DESTROYING_PINS = 0.8f;
	private const int MAX_PINS_PER_SIDE = 1;
	private const int MAX_PIN_TO_PIN_RAYS = 8;
	private const int AMOUNT_OF_PINS_THAT_THE_FIRST_PIN_AFFECTS = 2;
	private const int PINS_NEEDED_TO_ZAP_WITH_TESLA_FOR_ACHIVEMENT = 500;
	/// <summary>
	/// Delay between both coils having fired and the boost being marked done.
	/// </summary>
	private static float TESLA_TIME = 0.5f;
	public static int MAX_RAYS_TO_CREATE = 30;
	public static float TESLA_RANGE = 20.0f;
	public static float TESLA_SPEED = 2.0f;
	public static float DECREASING_GRADE = 0.9f;
	public static float TESLA_ACTIVATE_ANIMATION_TIME = 0.02f;
	public GameObject teslaRay;
	public CallbackWithTime callback;

	private List<ArcadePin> _leftPins = new List<ArcadePin>();
	private List<ArcadePin> _rightPins = new List<ArcadePin>();
	/// <summary>
	/// This flag is static, so every instance shares it; Start clears it and OnPowerEnded sets it.
	/// </summary>
	public static bool IS_TESLA_TIME_FINISHED = false;
	/// <summary>
	/// Filled once in Start with objects tagged "Pin"; entries can later be destroyed, which the
	/// search loop checks for.
	/// </summary>
	private GameObject[] _setOfPins;
	/// <summary>
	/// Once a side has fired, it is no longer rescanned, hinted or fired again.
	/// </summary>
	private bool _firedLeft = false;
	private bool _firedRight = false;
	private bool _teslaSearchWasActivated = false;
	private float _teslaSearchActivatedTime = 0.0f;
	private bool _displayingScore = false;
	private BELVONIASoundChannel _idleTeslaChannel;
	private BELVONIASoundChannel _teslaRayChannel;
	private bool _needChangeIdleSound = false;
	
	/// <summary>
	/// Gets the target pin.
	/// </summary>
	/// <value>The target pin.</value>
	public ArcadePin TargetPin
	{
		get
		{
			// The left side takes precedence, and the result is null when neither side has a
			// target.
			if (_leftPins.Count > 0)
			{
				return _leftPins[0];
			}
			else if (_rightPins.Count > 0)
			{
				return _rightPins[0];
			}
			return null;
		}
	}

	public override void Start()
	{
		IS_TESLA_TIME_FINISHED = false;
		_boostRange = TESLA_RANGE;
		base.Start();
		// Allows one shot per boost; ActivatePower does nothing once _shotsUsed reaches this
		// value.
		_shotsTotal = 1;
		_shotsUsed = 0;
		this.displayOptions.TimeBeforeDestroying = 2.0f;
		this.displayOptions.ShowAfterFirstPin = true;

		// Cache all pins at the beginning. No more pins will be added to the boosts so we can do this.
		
		_setOfPins = GameObject.FindGameObjectsWithTag("Pin");
		// Lets the first firing swap the active idle loop for the inactive one, a single time.
		_needChangeIdleSound = true;
	}

	/// <summary>
	/// If the boost has an special continuous sound. Not a single shot sound
	/// Play it.
	/// </summary>
	public override void PlayIdleSFX()
	{
		_idleTeslaChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tesla_idle_while_active");
		_idleTeslaChannel.Channel.loop = true;
	}

	/// <summary>
	/// Activates the boost power.
	/// </summary>
	public override void ActivatePower()
	{
		if (_shotsUsed < _shotsTotal)
		{
			_shouldActivatePower = false;
			_isBeingUsed = true;
			_available = false;
			_shotsUsed = 1;
			this.ActivateCameraEffect(true);
			--counter;
			this.ActivateAnimationAndEnd(BEAR_ANIMATION.ACTIVATE);
			// The search starts only after the short activation delay, through the callback
			// component.
			callback.CallbackAfterSeconds(TESLA_ACTIVATE_ANIMATION_TIME, ActivateTeslaSearch);
		}
	}

	public override void OnButtonReleased()
	{

	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void FixedUpdate()
	{
		base.FixedUpdate();
		// Ends the boost when the search window has run out; for example, a search activated at
		// 10.0 s ends on the first step after 14.0 s. The flag is cleared first so that this
		// branch cannot start the coroutine again.
		if (_teslaSearchWasActivated && (_teslaSearchActivatedTime + MAXIMUM_SEARCH_TIME) < Time.time)
		{
			_teslaSearchWasActivated = false;
			this.GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.DONE);
			StartCoroutine(this.OnPowerEnded(0.01f));
		}

		if (_startTestingHint)
		{
			if (_teslaSearchWasActivated)
			{
				FindTargetPins();
				DisplayHints(_leftPins, !_firedLeft);// If we destroyed this, they won't show the hint.
				DisplayHints(_rightPins, !_firedRight);
				if (HasTargetPins())
				{
					// Fires when at least one side has not fired yet; FireTeslaRays skips any side
					// that already has.
					if (!_firedLeft || !_firedRight)
					{
						FireTeslaRays();
						_shouldActivatePower = true;
						_isBeingUsed = true;
						_available = true;
					}
				}
			}
		}
	}

	public override void OnButtonPressed()
	{
		if (!_displayingScore)
		{
			ArcadeScoreManager.Instance.DisplayBoostBonusScore();
			_displayingScore = true;
		}
		base.OnButtonPressed();
	}

	private IEnumerator OnPowerEnded(float pWaitTimeBeforeSettingIsDone)
	{
		yield return new WaitForSeconds(pWaitTimeBeforeSettingIsDone);
		IS_TESLA_TIME_FINISHED = true;
		this.IsDone = true;

		// The counter is read here but not increased. For example, 250 zapped pins give
		// 250*100/500 = 50 percent, and 600 give 120, which is capped at 100.
		int pinsZapped = PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_ZAPPED_WITH_TESLA, 0);
		int percentage = Mathf.Min(pinsZapped * 100 / PINS_NEEDED_TO_ZAP_WITH_TESLA_FOR_ACHIVEMENT, 100);
		AchievementManager.Instance.RegisterAchievementProgress("Electrifying", percentage);
		this._fuelLeft = 0.0f;
		
		yield return new WaitForSeconds(CAMERA_EFFECT_TIME_AFTER_DESTROYING_PINS);
		// If a final camera effect is still pending, the camera effect is left for it to end.
		if (!this.IsWaitingForFinalCameraEffectToFinish)
		{
			this.DeactivateCameraEffect();
		}
	}

	private void ActivateTeslaSearch(CallbackWithTime pSender)
	{
		// Activate the visuals for tesla
		GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.LAUNCHED);

		_teslaSearchActivatedTime = Time.time;
		_teslaSearchWasActivated = true;
	}

	private void FindTargetPins()
	{
		// This is something that we want to do every frame because the pins can
		// come down within a boost activation
		
		if (GetArcadeCharacter().visualBear != null)
		{
			// A side that has already fired keeps its last targets and is not rescanned.
			if (!_firedLeft)
			{
				FindTargetPinsForSide(_leftPins, GetArcadeCharacter().visualBear.GetLeftLogicTeslaCoilCenter());
			}
			if (!_firedRight)
			{
				FindTargetPinsForSide(_rightPins, GetArcadeCharacter().visualBear.GetRightLogicTeslaCoilCenter());
			}
		}
	}

	/// <summary>
	/// Finds the targets around the specified transform and adds them to the specified container.
	/// </summary>
	private void FindTargetPinsForSide(List<ArcadePin> pContainer, Transform pSourceTransform)
	{
		// Stops the hints on the previous targets before clearing them, so pins that are no longer
		// targeted lose their hint.
		DisplayHints(pContainer, false);
		pContainer.Clear();
		if (pSourceTransform)
		{
			// The search radius is three quarters of TESLA_RANGE, which is 15 units with the
			// default of 20. A missing coil transform leaves the side with no targets.
			FindPinsForSourceRay(pContainer, pSourceTransform.position, TESLA_RANGE * 0.75f);
		}
	}

	/// <summary>
	/// Editor view: the left and right search spheres are drawn in red and blue, the left targets
	/// in black and the right targets in green.
	/// </summary>
	private void OnDrawGizmos()
	{
		Transform leftCenter = GetArcadeCharacter().visualBear.GetLeftLogicTeslaCoilCenter();
		Transform rightCenter = GetArcadeCharacter().visualBear.GetRightLogicTeslaCoilCenter();
		if (leftCenter)
		{
			Gizmos.color = Color.red;	
			Gizmos.DrawWireSphere(leftCenter.position, TESLA_RANGE * 0.75f);
		}
		if (rightCenter)
		{
			Gizmos.color = Color.blue;	
			Gizmos.DrawWireSphere(rightCenter.position, TESLA_RANGE * 0.75f);
		}

		Gizmos.color = Color.green;
		foreach (ArcadePin pin in _rightPins)
		{
			if (pin)
			{
				Gizmos.DrawWireSphere(pin.transform.position, 0.75f);
			}
		}

		Gizmos.color = Color.black;
		foreach (ArcadePin pin in _leftPins)
		{
			if (pin)
			{
				Gizmos.DrawWireSphere(pin.transform.position, 0.75f);
			}
		}
	}

	/// <summary>
	/// Fires the tesla rays.
	/// </summary>
	private void FireTeslaRays()
	{
		if (_needChangeIdleSound)
		{
			// Swap the idle sound loop
			_needChangeIdleSound = false;
			_idleTeslaChannel.Channel.loop = false;
			_idleTeslaChannel.Stop();
			_idleTeslaChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tesla_idle_while_inactive", BELVONIASoundChannel.Priorities.Highest);
			_idleTeslaChannel.Channel.loop = true;
		}
				
		if (!_firedLeft && !_firedRight)
		{
			// Power-up activation on the character happens on the first firing only.
			this._mainCharacter.ActivatePowerUp(Character.POWERUPS_TYPE.TESLA);
		}

		// A side fires only if it has targets; a side with none stays unfired and can fire on a
		// later step.
		if (!_firedLeft && _leftPins.Count > 0)
		{
			FireRaysToPins(_leftPins, GetArcadeCharacter().visualBear.GetLeftTeslaCoilTransform().gameObject);
			_firedLeft = true;
		}
		if (!_firedRight && _rightPins.Count > 0)
		{
			FireRaysToPins(_rightPins, GetArcadeCharacter().visualBear.GetRightTeslaCoilTransform().gameObject);
			_firedRight = true;
		}

		// Runs on every firing, including each of two separate one-side firings.
		GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.DONE);
		this.NotifyBoostFinished();
		if (_firedLeft && _firedRight)
		{
			// The boost ends here only once both sides have fired; otherwise the timeout in
			// FixedUpdate ends it.
			StartCoroutine(OnPowerEnded(TESLA_TIME));
		}
	}

	/// <summary>
	/// Fires the rays to pins.
	/// </summary>
	private void FireRaysToPins(List<ArcadePin> pTargets, GameObject pSourceObject)
	{
		foreach (ArcadePin pin in pTargets)
		{
			// Skips destroyed pins and pins already hit. Marking the pin afterwards keeps the
			// other side from firing at it too, for example when both coils picked the same pin in
			// one step.
			if (pin != null && !pin.AffectedByPower)
			{
				// create and init. the TeslaRay
				GameObject ray = (GameObject)Instantiate(teslaRay, pSourceObject.transform.position, Quaternion.identity);
				TeslaRay rayComponent = ray.GetComponent<TeslaRay>();
				
				rayComponent.SetTrayectory(pSourceObject, pin, _boostRange, 3, 9);

				pin.AffectedByPower = true;
			}
		}
	}

	/// <summary>
	/// Finds pins within the specified radius of the specified position and registers them in the specified container.
	/// </summary>
	private void FindPinsForSourceRay(List<ArcadePin> pPinsContainer, Vector3 pPosition, float pRadius)
	{
		List<PinDistancePair> pins = new List<PinDistancePair>();
		for (int i = 0; i < _setOfPins.Length; ++i)
		{
			GameObject obj = _setOfPins[i];
			if (obj && obj.GetComponent<ArcadePin>())
			{
				ArcadePin pin = obj.GetComponent<ArcadePin>();
				// Pins that are already down or already hit are never candidates.
				if (!pin.IsDown && !pin.AffectedByPower)
				{
					float distance = Vector3.Distance(pPosition, pin.transform.position);
					if (distance <= pRadius)
					{
						pins.Add(new PinDistancePair(pin, distance));
					}
				}
			}
		}

		// Sorts by ascending distance, so the nearest pin comes first.
		pins.Sort((PinDistancePair p1, PinDistancePair p2) => p1.distanceToTeslaTransform.CompareTo(p2.distanceToTeslaTransform));
		
		for (int i = 0; i < pins.Count; i++)
		{
			ArcadePin pin = pins[i].pin;
			pPinsContainer.Add(pin);
			// The container was cleared just before, so this keeps the MAX_PINS_PER_SIDE nearest
			// pins, which is one with the current value.
			if (pPinsContainer.Count >= MAX_PINS_PER_SIDE)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Determines whether this instance has any target pins.
	/// </summary>
	private bool HasTargetPins()
	{
		return _leftPins.Count > 0 || _rightPins.Count > 0;
	}

	
	/// <summary>
	/// Displays or removes the hints on the provided pins.
	/// </summary>
	private void DisplayHints(List<ArcadePin> pPins, bool pDisplay)
	{
		foreach (ArcadePin pin in pPins)
		{
			if (pin)
			{
				if (pDisplay)
				{
					pin.PlayHint(Character.POWERUPS_TYPE.TESLA);
				}
				else
				{
					pin.StopHint(Character.POWERUPS_TYPE.TESLA);
				}
			}
		}
	}
	
	/// <summary>
	/// Pairs a candidate pin with its distance from the coil so that the candidates can be sorted.
	/// </summary>
	public class PinDistancePair
	{
		public ArcadePin pin;
		public float distanceToTeslaTransform;

		public PinDistancePair(ArcadePin pPin, float pDistance)
		{
			this.pin = pPin;
			this.distanceToTeslaTransform = pDistance;
		}
	}
}
