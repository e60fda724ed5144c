/*
 * Runs a two-bomb boost: each activation plays the bear's throw animation, and a coroutine later
 * detonates a bomb around the main character. ActivatePower updates the shot counters and sets
 * IsDone once both bombs are spent. About half a second later, ActivatePowerHelper calls
 * ExplodeBomb, which knocks over pins, breaks the igloo and pushes ice cubes within range. It also
 * stamps _bombStartTime, which FixedUpdate uses to turn the camera effect off again. The
 * _animating flag keeps a new activation from starting until the coroutine has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CircusPowerUp : Boost
{
	#region Constants
	/// <summary>
	/// Radius of the bomb's overlap sphere, centred on the main character; it also serves as the
	/// radius for both explosion forces.
	/// </summary>
	public const float CIRCUS_BOMB_RANGE = 11.0f;
	private const int AMOUNT_OF_BOMBS = 2;
	private const float BOMB_FORCE = 10000.0f;
	private const float BOMB_FORCE_FOR_ICE_CUBES = 200000.0f;
	public static float CAMERA_EFFECT_TIME = 0.5f;
	public static float TAKE_BOMB_OUT_OF_POCKET_TIME = 0.5f;
	#endregion
	
	#region Variables
	public CallbackWithTime callback;
	
	/// <summary>
	/// Counts down from AMOUNT_OF_BOMBS; ActivatePower derives _shotsUsed and IsDone from it.
	/// </summary>
	private int _currentAmountOfBombs = AMOUNT_OF_BOMBS;
	private float _bombStartTime;
	private bool _waitingForNextBomb;
	private bool _displayingScore;
	private bool _animating;
	#endregion
	
	#region Boost_Overrides
	public override void Start ()
	{
		_shotsTotal = 2;
		_shotsUsed = 0;
		_animating = false;
		
		base.Start ();
		
		// Set after base.Start, so these display values replace whatever the base sets there.
		displayOptions.TimeBeforeDestroying = 2.0f;
		displayOptions.ShowAfterFirstPin = true;
		
		GameEventObservable.Instance.AddObserver (new GameEventObservable.GameEventOcurred (GameEventOcurred));
		
		ArcadeCharacterObservable.Instance.AddObserver (new ArcadeCharacterObservable.CharacterEventOcurred (CharacterEvent));
		
		// Shows the bomb prop in the bear's hand; the coroutine hides it when the bomb goes off.
		GetArcadeCharacter ().visualBear.ShowProp ();
	}
	
	private void OnDestroy ()
	{
		GameEventObservable.Instance.RemoveObserver (new GameEventObservable.GameEventOcurred (GameEventOcurred));
		
		ArcadeCharacterObservable.Instance.RemoveObserver (new ArcadeCharacterObservable.CharacterEventOcurred (CharacterEvent));
		GameEventObservable.Instance.RemoveObserver (new GameEventObservable.GameEventOcurred (OnLaunch));
	}
	
	private void CharacterEvent (string pEventId)
	{
		// Shows the prop again each time the character is about to shoot, because
		// ActivatePowerHelper hides it after a bomb.
		if (pEventId == "characterWillShootEvent") {
			GetArcadeCharacter ().visualBear.ShowProp ();
		}
	}
	
	public override void PlayIdleSFX ()
	{
	}
	
	public override void FixedUpdate ()
	{
		base.FixedUpdate ();
		
		// Turns the camera effect off once CAMERA_EFFECT_TIME has passed since the last explosion.
		// It waits while the final camera effect is still running, and the flag makes this happen
		// only once per bomb.
		if (_waitingForNextBomb && _bombStartTime + CAMERA_EFFECT_TIME < Time.time && !IsWaitingForFinalCameraEffectToFinish) {
			_waitingForNextBomb = false;
			DeactivateCameraEffect ();
		}
	}
	
	private void Update ()
	{
		// Marks the boost as idle and available again as soon as the bear animation ends.
		if (!IsUsingBearAnimation) {
			_isBeingUsed = false;
			_available = true;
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
	#endregion
	
	#region Events
	public override void ActivatePower ()
	{
		// All three guards must pass: a finished boost, a blocking animation or a bomb still in
		// flight each ignore the press.
		if (!IsDone && !IsUsingBlockingAnimation () && !_animating) {
			_animating = true;
			_currentAmountOfBombs--;
			// First bomb: the count drops to 1, so shots used is |1-2| = 1 and IsDone is false.
			// Second bomb: the count drops to 0, so shots used is 2 and IsDone becomes true.
			_shotsUsed = Mathf.Abs (_currentAmountOfBombs - AMOUNT_OF_BOMBS);
			IsDone = _shotsUsed >= AMOUNT_OF_BOMBS;
			_isBeingUsed = true;
			_available = false;
			
			ActivateCameraEffect (IsDone);
			
			GetArcadeCharacter ().ActivatePowerUp (Character.POWERUPS_TYPE.BALLOON_POP);
			
			ActivateAnimationAndEnd (BEAR_ANIMATION.ACTIVATE);
			StartCoroutine (ActivatePowerHelper ());
		}
	}
	
	private IEnumerator ActivatePowerHelper ()
	{
		yield return new WaitForSeconds (TAKE_BOMB_OUT_OF_POCKET_TIME);
		
		GetArcadeCharacter ().visualBear.HideProp ();
		ExplodeBomb ();
		
		float duration = GetArcadeCharacter ().visualBear.GetAnimationLength (BEAR_ANIMATION.ACTIVATE);
		// Waits out the rest of the ACTIVATE clip, so the whole coroutine lasts about one
		// animation length.
		yield return new WaitForSeconds (duration - TAKE_BOMB_OUT_OF_POCKET_TIME);
		// The prop reappears only if a bomb remains; after the second bomb the hand stays empty.
		if (_shotsUsed < _shotsTotal) {
			GetArcadeCharacter ().visualBear.ShowProp ();
		}
		_animating = false;
	}
	
	public override void OnButtonPressed ()
	{
		// The bonus score display is started only on the first press.
		if (!_displayingScore) {
			_displayingScore = true;
			ArcadeScoreManager.Instance.DisplayBoostBonusScore ();
		}
		
		base.OnButtonPressed ();
	}
	#endregion
	
	#region Power_Effect
	private void ExplodeBomb (CallbackWithTime pSender = null)
	{
		// The timestamp starts the CAMERA_EFFECT_TIME countdown that FixedUpdate checks.
		_waitingForNextBomb = true;
		_bombStartTime = Time.time;
		
		BELVONIASoundManager.Instance.PlaySound ("sounds/arcade/sfx/sound_arcade_balloon_tube", "DefaultSoundGroup", BELVONIASoundChannel.Priorities.Highest);
		
		GetArcadeCharacter ().visualBear.PlayStatusAnimations (BearProperties.EFFECT_STATUS.LAUNCHED);
		
		Collider[] aHitColliders = Physics.OverlapSphere (_mainCharacter.transform.position, CIRCUS_BOMB_RANGE);
		int aPinsExplodedWithBomb = 0;
		for (int i = 0; i < aHitColliders.Length; ++i) {
			if (aHitColliders [i].transform.gameObject.tag == "Pin") {
				ArcadePin aPin = aHitColliders [i].gameObject.GetComponent<ArcadePin> ();
				if (aPin) {
					aPin.OnCollisionWithCharacter (true);
					// Gravity is turned on for each pin that is hit before forces are applied, so
					// the pin falls instead of floating.
					aHitColliders [i].transform.rigidbody.useGravity = true;
					aHitColliders [i].transform.rigidbody.AddExplosionForce (BOMB_FORCE, aHitColliders [i].transform.position, CIRCUS_BOMB_RANGE);
					// Adds a push along the character's forward direction plus upward, at a point
					// half a unit above the pin's centre, so the pin also tips over.
					aHitColliders [i].transform.rigidbody.AddForceAtPosition ((GetArcadeCharacter ().transform.forward * 2.0f + Vector3.up) * 5000.0f, aHitColliders [i].transform.position + Vector3.up * 0.5f);
					aPin.AffectedByPower = true;
					
					aPinsExplodedWithBomb++;
				}
			}
			
			// Special treatment for the igloo
			if (aHitColliders [i].collider.gameObject.name == "igloo_pin_collider") {
				DestroyableIgloo aIgloo = aHitColliders [i].collider.gameObject.GetComponent<DestroyableIgloo> ();
				if (aIgloo != null) {
					aIgloo.DestroyIgloo (aIgloo.transform.position, Quaternion.identity);
				}
			}
			
			if (aHitColliders [i].gameObject.tag == "IceCube") {
				PushableIceCube aCube = aHitColliders [i].gameObject.GetComponent<PushableIceCube> ();
				if (aCube) {
					// Ice cubes get a much larger force than pins, and it radiates from the
					// character's position rather than from the cube's own.
					aCube.AddExplosiveForce (BOMB_FORCE_FOR_ICE_CUBES, _mainCharacter.transform.position, CIRCUS_BOMB_RANGE);
				}
			}
		}
		
		GetArcadeCharacter ().visualBear.PlayStatusAnimations (BearProperties.EFFECT_STATUS.DONE);
		
		// Only pins with an ArcadePin component were counted, so igloo and ice-cube hits do not
		// count toward the total.
		CheckForPinsExplodedWithBomb (aPinsExplodedWithBomb);
		
		if (IsDone) {
			NotifyBoostFinished ();
		}
	}
	
	private void CheckForPinsExplodedWithBomb (int pPinsExplodedWithBomb)
	{
		if (!ArcadeTutorialManager.IsOnTutorialMode && pPinsExplodedWithBomb > 0) {
			int aTotalBalloonsExplodedInCurrentSession = PBIngamePlayerPrefs.GetInt (PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_BOMB, 0) + pPinsExplodedWithBomb;
			
			PBIngamePlayerPrefs.SetInt (PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_BOMB, aTotalBalloonsExplodedInCurrentSession);
			
			// Adds the new hits to the stored total and reports progress capped at 100. For
			// example, a stored 40 plus 3 new hits saves 43 and reports 44; any total of 99 or
			// more reports 100.
			if (aTotalBalloonsExplodedInCurrentSession >= 99) {
				AchievementManager.Instance.RegisterAchievementProgress ("Balloon_Maniac", 100);
			} else {
				AchievementManager.Instance.RegisterAchievementProgress ("Balloon_Maniac", aTotalBalloonsExplodedInCurrentSession + 1);
			}
		}
	}
	#endregion
}
