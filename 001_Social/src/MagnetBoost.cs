/*
 * Implements a magnet boost that pulls nearby pins toward the bear and later flings them away. The
 * first button press schedules AnimationFinished after MAGNET_ACTIVATE_ANIMATION_TIME, and that
 * callback calls ApplyPower to mark the pins in range and collect them in _pinsArcade. FixedUpdate
 * then steers those pins on every physics step through AttractPins. This continues until
 * DeactivatePower sets deactivateMagnetForce and throws the pins with an impulse. After that, each
 * step restores pin scale and drops a pin from the list once its scale is back to one or it has
 * been destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagnetBoost : Boost 
{
		/// <summary>
		/// Pin total for full achievement progress; progress is a percentage of this total, capped
		/// at 100.
		/// </summary>
		private const int PINS_NEEDED_TO_ATTRACT_WITH_MAGNET_FOR_ACHIEVEMENT = 500;
		public static float MAGNET_RANGE = 30f;
		public static float MAGNET_MIN_ATTRACTION_SPEED = 10f; 
		public static float MAGNET_MAX_ATTRACTION_SPEED = 30f;
	
		public static float MAGNET_ACTIVATE_ANIMATION_TIME = 0.2f;

		public CallbackWithTime callback;
		/// <summary>
		/// Once true, AttractPins stops pulling and only restores scale; in this class only
		/// Initialize sets it back to false.
		/// </summary>
		private bool deactivateMagnetForce;
		private Vector3 pinScaleWhileBeingAttractedByMagnet = new Vector3(0.4f,0.4f,0.4f);
		private Vector3 pinScaleAfterBeingAttractedByMagnet = new Vector3(1f,1f,1f);
		private bool _buttonWasPressed;
		/// <summary>
		/// Pins this boost has taken control of; ApplyPower fills the list and RevertForceAndRemove
		/// empties it.
		/// </summary>
		private List<ArcadePin> _pinsArcade = new List<ArcadePin>();
		private BELVONIASoundChannel _magnetIdleChannel;
	
		public override void Start()
	{
		_boostRange = MAGNET_RANGE;
			base.Start();	
		displayOptions = new BoostDisplayOptions(0); 
		displayOptions.ShowAfterFirstPin = true;
		displayOptions.TimeBeforeDestroying = 1;
	}
	
	public override void Initialize()
	{
		base.Initialize ();
		deactivateMagnetForce = false; 
	}
	
	public override void PlayIdleSFX()
	{
		_magnetIdleChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_magnet_idle_loop");
		_magnetIdleChannel.Channel.loop = true;
	}
	
	protected override void ApplyPower()
	{	
			// _shouldActivatePower stays false until AnimationFinished sets it, so calls made
			// before the activation animation ends do nothing.
			if (_shouldActivatePower)
			{
				_isBeingUsed = true;	
				_mainCharacter.ActivatePowerUp(Character.POWERUPS_TYPE.MAGNET);
				counter--;				
				GetAffectedPins ();
				
				foreach(ArcadePin pin in _affectedPins)
				{
					// Skipping pins already affected by a power keeps them out of the magnet list.
					if (!pin.AffectedByPower)
					{
						pin.ApplyPower (Character.POWERUPS_TYPE.MAGNET);	
						_pinsArcade.Add (pin);
					}
				}				
				
				GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.LAUNCHING);
			}
	}
		
		public override void OnButtonPressed ()
		{
		// The flag is never reset here, so the activation sequence runs only on the first press;
		// later presses only reach the base handler.
		if (!_buttonWasPressed)
		{				
			ArcadeScoreManager.Instance.DisplayBoostBonusScore();
			_shouldActivatePower = false;
			_buttonWasPressed = true;
			_isBeingUsed = true;
			ActivateCameraEffect (true);
			ActivateAnimationAndEnd (BEAR_ANIMATION.ACTIVATE);
			
			callback.CallbackAfterSeconds (MAGNET_ACTIVATE_ANIMATION_TIME, AnimationFinished);
			BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_magnet_actively_pulling");
		}
			base.OnButtonPressed ();
		}
	
		public override void DeactivatePower ()
		{
			_isBeingUsed = false;
			IsDone = true;
			_available = false;						
			GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.LAUNCHED);
			GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.DONE);
		
			// Example: 250 stored pins give 250 * 100 / 500 = 50 points; 500 or more give the cap
			// of 100.
			int pinsAttractedByMagnet = PBIngamePlayerPrefs.GetInt (PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_GRABBED_WITH_MAGNET, 0);
			int achievementPoints = Mathf.Min (pinsAttractedByMagnet * 100 / PINS_NEEDED_TO_ATTRACT_WITH_MAGNET_FOR_ACHIEVEMENT, 100);
			AchievementManager.Instance.RegisterAchievementProgress ("Magnetfying", achievementPoints);
			
			deactivateMagnetForce = true; //this starts the force that throws away the pins
			// Runs after the flag is set, so the next FixedUpdate no longer pulls the thrown pins
			// back.
			ThrowPinsAway ();
			if (!IsWaitingForFinalCameraEffectToFinish)
			{
				DeactivateCameraEffect();	
			}
			// Stops the idle loop started in PlayIdleSFX, so PlayIdleSFX must have run before this
			// call.
			_magnetIdleChannel.Stop();
			_magnetIdleChannel.Channel.loop = false;
			BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_magnet_pins_falling");
		}
	
		public override void OnButtonReleased ()	//THE BOOST CAN'T BE DEACTIVATED
		{					
	
		}
	
		/// <summary>
		/// Invoked by CallbackWithTime once the activation animation time has passed; arming the
		/// flag here is what lets ApplyPower do its work.
		/// </summary>
		void AnimationFinished(CallbackWithTime pSender)
		{
			_shouldActivatePower = true;
			ApplyPower();
		}


	public override void FixedUpdate ()
	{
		base.FixedUpdate ();
		AttractPins ();
	}
	
	private void ThrowPinsAway()
	{
		foreach (ArcadePin pin in _pinsArcade)
		{
			if (pin != null)
			{
				// Undoes the kinematic, parented hold set in AttractPins and clears velocity, so
				// the impulse away from the fire source point alone sets the throw.
				pin.rigidbody.isKinematic = false;
				pin.rigidbody.velocity = Vector3.zero;
				pin.transform.parent = null;
				pin.rigidbody.AddExplosionForce (1000, GetArcadeCharacter ().visualBear.GetFireSourcePoint ().position, 0, 2, ForceMode.Impulse);
			}
		}
	}
	private void AttractPins()
	{
		if (!deactivateMagnetForce)
		{
			foreach (ArcadePin pin in _pinsArcade)
			{
				if (pin != null)
				{
					float distanceToMagnet = Vector3.Distance(GetArcadeCharacter ().visualBear.GetFireSourcePoint ().position ,pin.transform.position); 
				
					// Each step moves the scale toward 0.4 by a fraction of 5 * fixedDeltaTime of
					// the remaining gap.
					pin.transform.localScale = Vector3.Lerp (pin.transform.localScale, pinScaleWhileBeingAttractedByMagnet, 5f * Time.fixedDeltaTime);	
				
					// Beyond 1.5 units the pin is driven toward the fire source. Speed is Lerp
					// from max to min with t = distance / (MAGNET_RANGE / 2), clamped to 0..1.
					// With the default range, 3 units gives t = 0.2 and 30 - 20 * 0.2 = 26, while
					// 15 units or more gives 10, so closer pins move faster.
					if (distanceToMagnet > 1.5f) {
					
					pin.rigidbody.velocity = (GetArcadeCharacter ().visualBear.GetFireSourcePoint ().position - pin.transform.position).normalized
												* Mathf.Lerp (MAGNET_MAX_ATTRACTION_SPEED, MAGNET_MIN_ATTRACTION_SPEED, distanceToMagnet / (MAGNET_RANGE / 2));
					}
					else {
					// Within 1.5 units the pin is attached to the bear and made kinematic, so it
					// moves with the bear instead of by velocity.
					pin.transform.parent = GetArcadeCharacter ().visualBear.transform;
					pin.rigidbody.isKinematic = true;
					}
			
				}
			}
		}
		else 
		{		
			// RemoveAll runs RevertForceAndRemove on every listed pin each step and removes those
			// for which it returns true.
			_pinsArcade.RemoveAll (RevertForceAndRemove);
		}
	}
	
	/// <summary>
	/// Returns true to drop a pin: a destroyed pin at once, any other once its scale is within 0.01
	/// of one. Scale moves by fixedDeltaTime of the gap per step, so recovery takes many steps.
	/// </summary>
	private bool RevertForceAndRemove(ArcadePin pin)
	{
		if (pin == null)
		{				
			return true;
		}
		else {				
			pin.transform.localScale = Vector3.Lerp (pin.transform.localScale, pinScaleAfterBeingAttractedByMagnet, 1f * Time.fixedDeltaTime);
			if (Vector3.Distance (pin.transform.localScale, pinScaleAfterBeingAttractedByMagnet) <= 0.01f)
			{					
				return true;
			}
		}				
		return false;
	}
}
