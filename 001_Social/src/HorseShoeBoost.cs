/*
 * Manages a boost of up to three horseshoe throws, one per button press. ShootHelper is a
 * coroutine that spawns a shoe at the bear's source point and then starts the throw animation.
 * After a short delay it aims the shoe at the pin nearest straight ahead and launches it.
 * _canThrowHorseShoe blocks any overlapping throw until the coroutine has finished. Every frame,
 * Update moves a hint to the current best target pin. It also turns the camera effect off when the
 * character nears its ending, but only while _shouldNotifyPlayerOfEnding allows it; a throw clears
 * that flag and CameraStoppedShowingEffect sets it again.
 */
using UnityEngine;
using System.Collections;

public class HorseShoeBoost : Boost
{
	#region Constants
	public static float HORSE_SHOE_THROW_TIME_AFTER_ANIMATION = .55f;
	public static float HORSE_SHOE_ANIMATION_TIME = 1.0f;
	private const int MAXIMUM_HORSE_SHOES = 3;
	#endregion
	
	#region Variables
	public HorseShoe horseShoe;
	/// <summary>
	/// Captured once in Start; entries later become null when those pins are destroyed, and
	/// SearchForTargetPin skips them.
	/// </summary>
	private GameObject[] _setOfPins;
	private bool _canThrowHorseShoe;
	private HorseShoe _currentHorseShoe;
	private int _amountOfShoesThrown;
	private int _amountOfShoesInTheAir;
	private bool _displayingBoostScore;
	private bool _shouldNotifyPlayerOfEnding = true;
	private ArcadePin _targetPin;
	#endregion
	
	#region Properties
	public HorseShoe CurrentHorseShoe {
		get { return _currentHorseShoe; }
	}
	#endregion
	
	#region Boost_Overrides
	public override void Start ()
	{
		IsDone = false;
		hasLoading = false;
		base.Start ();
		
		_shouldNotifyFinishAutomatically = false;
		_shotsTotal = MAXIMUM_HORSE_SHOES;
		_shotsUsed = 0;
		displayOptions.ShowAfterFirstPin = true;
		
		_canThrowHorseShoe = true;
		
		GameEventObservable.Instance.AddObserver (new GameEventObservable.GameEventOcurred (GameEventOcurred));
		
		GetArcadeCharacter ().visualBear.ShowProp ();
		
		_setOfPins = GameObject.FindGameObjectsWithTag ("Pin");
	}
	
	public void OnDestroy ()
	{
		GameEventObservable.Instance.RemoveObserver (new GameEventObservable.GameEventOcurred (GameEventOcurred));
		GameEventObservable.Instance.RemoveObserver (new GameEventObservable.GameEventOcurred (OnLaunch));
		if (_targetPin != null) {
			// Clears the hint on the last target so it does not outlive the boost.
			_targetPin.StopHint (Character.POWERUPS_TYPE.SNOWBALL_GUN);
		}
	}
	
	public override void PlayIdleSFX ()
	{
		if (BoostManager.Singleton.SelectedBoostId == Character.POWERUPS_TYPE.HORSE_SHOE) {
			BELVONIASoundManager.Instance.PlaySound ("sounds/arcade/sfx/sound_arcade_horseshoe_tube_whinny");
		}
	}
	
	private void Update ()
	{
		if (!IsUsingBearAnimation) {
			_isBeingUsed = false;
			_available = true;
		}
		
		// Runs at most once until CameraStoppedShowingEffect sets the flag again; each throw also
		// clears it.
		if (GetArcadeCharacter ().ShouldBeginPreparingForEndingCamera () && _shouldNotifyPlayerOfEnding) {
			_shouldNotifyPlayerOfEnding = false;
			DeactivateCameraEffect ();
		}
		// Stops the hint on the previous target before searching again, so only one pin shows a
		// hint at a time.
		if (_targetPin != null) {
			_targetPin.StopHint (Character.POWERUPS_TYPE.SNOWBALL_GUN);
		}
		_targetPin = SearchForTargetPin ();
		if (_targetPin != null) {
			_targetPin.PlayHint (Character.POWERUPS_TYPE.SNOWBALL_GUN);
		}
	}
	#endregion
	
	#region Events
	private void Shoot ()
	{
		StartCoroutine (ShootHelper ());
	}
	
	private IEnumerator ShootHelper ()
	{
		// Together the flag and the counter stop a throw from overlapping another and cap the
		// boost at three throws; further calls end without doing anything.
		if (_canThrowHorseShoe && _amountOfShoesThrown < MAXIMUM_HORSE_SHOES) {
			_canThrowHorseShoe = false;
			
			_amountOfShoesInTheAir++;
			_amountOfShoesThrown++;
			_shotsUsed = _amountOfShoesThrown;
			_currentHorseShoe = null;
			_available = false;
			// The boost stays marked as in use until the third throw, and that third throw sets
			// IsDone.
			_isBeingUsed = _amountOfShoesThrown < MAXIMUM_HORSE_SHOES;
			IsDone = _amountOfShoesThrown >= MAXIMUM_HORSE_SHOES;
			_shouldNotifyPlayerOfEnding = false;
			
			Vector3 aInitialPos = GetArcadeCharacter ().visualBear.GetHorseShoeSourcePoint ().position;
			// The shoe is created at the start of the animation; ThrowHorseShoe launches it after
			// the delay below.
			_currentHorseShoe = (HorseShoe)Instantiate (horseShoe, aInitialPos, Quaternion.identity);
			ActivateCameraEffect (IsDone);
			
			GetArcadeCharacter ().ActivatePowerUp (Character.POWERUPS_TYPE.HORSE_SHOE);
			
			ActivateAnimationAndEnd (BEAR_ANIMATION.ACTIVATE);
			
			yield return new WaitForSeconds (HORSE_SHOE_THROW_TIME_AFTER_ANIMATION);
			
			if (GetArcadeCharacter ().visualBear != null) {
				GetArcadeCharacter ().visualBear.HideProp ();
			}
			
			// The target is chosen at release time, not at button press, so it follows the bear's
			// facing during the windup.
			ArcadePin aTarget = SearchForTargetPin ();
			ThrowHorseShoe (aTarget);
			
			// Waits 1.0 - 0.55 + 0.5 = 0.95 s, so each throw cycle lasts about 1.5 s before the
			// next one is allowed.
			yield return new WaitForSeconds (HORSE_SHOE_ANIMATION_TIME - HORSE_SHOE_THROW_TIME_AFTER_ANIMATION + 0.5f);
			
			// The prop returns only while throws remain.
			if (_amountOfShoesThrown < MAXIMUM_HORSE_SHOES && GetArcadeCharacter ().visualBear != null) {
				GetArcadeCharacter ().visualBear.ShowProp ();
			}
			
			_canThrowHorseShoe = true;
		}
	}
	
	public override void OnButtonPressed ()
	{
		base.OnButtonPressed ();
		
		// The bonus score display starts only on the first press, even when the boost is already
		// done.
		if (!_displayingBoostScore) {
			_displayingBoostScore = true;
			ArcadeScoreManager.Instance.DisplayBoostBonusScore ();
		}
		
		if (!IsDone) {
			Shoot ();
		}
	}
	#endregion
	
	#region Event_Listeners
	public void GameEventOcurred (GameEventObservable.GAME_EVENTS pEventId)
	{
		if (pEventId.Equals (GameEventObservable.GAME_EVENTS.PLAYER_CONTROL_PHASE_FINISHED)) {
			NotifyBoostFinished ();
		}
	}
	
	public void HorseShoeStoppedMoving (HorseShoe pSender)
	{
		_amountOfShoesInTheAir--;
	}
	
	public void HorseShoeDidCollectCrate (HorseShoe pSender)
	{
		GetArcadeCharacter ().visualBear.PlayCollectAnimation ();
	}
	
	public void CameraStoppedShowingEffect ()
	{
		_shouldNotifyPlayerOfEnding = true;
	}
	#endregion
	
	#region Throw_Horse_Shoe
	private void ThrowHorseShoe (ArcadePin pTarget)
	{
		Vector3 aInitialPos = GetArcadeCharacter ().visualBear.GetHorseShoeSourcePoint ().position;
		
		if (_currentHorseShoe.collider != null && GetArcadeCharacter ().collider != null) {
			// Stops the new shoe from colliding with the thrower right after launch.
			Physics.IgnoreCollision (_currentHorseShoe.collider, GetArcadeCharacter ().collider);
		}
		// Ids run 1 to 3 in throw order; pins store this id when a shoe hits them.
		_currentHorseShoe.HorseShoeId = _amountOfShoesThrown;
		_currentHorseShoe.name = "horse_shoe_" + _amountOfShoesThrown;
		_currentHorseShoe.HorseShoeParent = this;
		Vector3 aFowardForPower = GetArcadeCharacter ().visualBear.transform.forward;
		// Without a target, the shoe flies along the bear's forward direction. With one, it aims
		// from the source point straight at that pin.
		if (pTarget != null) {
			aFowardForPower = (pTarget.transform.position - GetArcadeCharacter ().visualBear.GetHorseShoeSourcePoint ().position).normalized;
		}
		_currentHorseShoe.ShootHorseShoe (aInitialPos, aFowardForPower, GetArcadeCharacter ().GetVelocity ().magnitude);
		GetArcadeCharacter ().visualBear.PlayStatusAnimations (BearProperties.EFFECT_STATUS.LAUNCHED);
		
		BELVONIASoundManager.Instance.PlaySFX ("sounds/arcade/sfx/sound_arcade_horseshoe_being_thrown");
	}
	#endregion
	
	#region Private_Methods
	private ArcadePin SearchForTargetPin ()
	{
		float aMinimumAngle = float.MaxValue;
		float aTargetAngle = 180.0f;
		float aMaximumTargetAngle = 20.0f;
		ArcadePin aTarget = null;
		foreach (GameObject aPin in _setOfPins) {
			if (aPin != null) {
				// The vector runs from the pin to the bear, so a pin dead ahead gives an angle of
				// 180°. Vector3.Angle never exceeds 180, so the accepted range is effectively
				// above 160°.
				float aAngle = Vector3.Angle (GetArcadeCharacter ().visualBear.transform.forward, GetArcadeCharacter ().visualBear.transform.position - aPin.transform.position);
				if (Mathf.Abs (aAngle) > aTargetAngle - aMaximumTargetAngle && Mathf.Abs (aAngle) < aTargetAngle + aMaximumTargetAngle) {
					ArcadePin aArcadePin = aPin.GetComponent<ArcadePin> ();
					// Pins that have already been shot or are down are never chosen.
					if (aArcadePin && !aArcadePin.Shooted && !aArcadePin.IsDown) {
						float aCurrentDifference = Mathf.Abs (aTargetAngle - aAngle);
						// Picks the pin whose angle is closest to 180°. For example, 175°
						// (difference 5) beats 172° (difference 8); on a tie, the later pin in the
						// array wins.
						if (aCurrentDifference <= aMinimumAngle) {
							aMinimumAngle = aCurrentDifference;
							aTarget = aArcadePin;
						}
					}
				}
			}
		}
		return aTarget;
	}
	#endregion
}
