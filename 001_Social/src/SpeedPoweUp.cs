/*
 * Implements a jetpack speed boost that runs while its button is held. A press plays the
 * activation animation, schedules StartPower after JET_PACK_ACTIVATE_ANIMATION_TIME, and schedules
 * the looping jetpack animation 0.1 seconds after that; releasing the button cancels both
 * callbacks. ActivatePower starts the power-up, camera effect and jet sound once per use, and
 * DeactivatePower undoes them. PowerEnded also stops the idle loop and marks the boost done.
 */
using UnityEngine;

public class SpeedPoweUp : Boost 
{	
	public static float ACCELERATION = 2.0f;
	public static float SPEED_BOOST_VEL_MAGNITUDE = 50f;
	public static float SPEED_BOOST_FUEL_TIME = 4f;
	public static float MASS_MULTIPLIER = 3;	
	public static float JET_PACK_ACTIVATE_ANIMATION_TIME = 0.01f;
	
	private const float BOOST_CAMERA_DURATION = 0.4f;
    
	public CallbackWithTime callback;
	private bool _isWaitingAnimation;	
	private BELVONIASoundChannel _jetAudioChannel;	
	private BELVONIASoundChannel _jetIdleChannel;
	
	public override void Start()
	{
		//We configure the values for the power up
		if (PlayerPrefs.HasKey (DebugPanel.PREF_KEY.JETPACK_ACCEL_KEY.ToString ())) 
		{
						// A stored debug value overrides the static ACCELERATION, shared by every
						// instance, before base.Start runs.
						ACCELERATION = PlayerPrefs.GetFloat (DebugPanel.PREF_KEY.JETPACK_ACCEL_KEY.ToString ());
		}
				
		base.Start();
	}

	public override void PlayIdleSFX()
	{
		_jetIdleChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_jetboost_idle");
		_jetIdleChannel.Channel.loop = true;
	}

		
	public override void ActivatePower()
	{	
			// The guard means repeated calls, such as from StartPower and ApplyPower, start the
			// effects only once, until DeactivatePower clears _isBeingUsed.
			if (!IsDone && !_isBeingUsed)
			{
				_isBeingUsed = true;		
				ActivateCameraEffect(false);
				_mainCharacter.ActivatePowerUp (Character.POWERUPS_TYPE.SPEED_POWERUP);	
				GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.LAUNCHING);
				_jetAudioChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_jetboost_long_jet_blast"); 
			}
	}	
	
	protected override void ApplyPower ()
	{
		ActivatePower();
	}
	
	public override void DeactivatePower ()
	{
		_isBeingUsed = false;
		GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.LAUNCHED);
		if (_jetAudioChannel != null)
		{
			_jetAudioChannel.Stop();
		}
		DeactivateAnimation();
		DeactivateCameraEffect();
		_mainCharacter.DeactivatePowerUp();
	}
	
	public override void OnButtonPressed ()
	{
		if (!_isWaitingAnimation && !IsDone)
		{					
			_isWaitingAnimation = true;
			_shouldActivatePower = false;
			ActivateAnimation (BEAR_ANIMATION.ACTIVATE, false);		
			// Example: with 0.01, StartPower fires at 0.01 seconds and the loop animation at 0.11,
			// so the power starts just before the loop.
			callback.CallbackAfterSeconds (JET_PACK_ACTIVATE_ANIMATION_TIME + 0.1f, StartActivePowerAnimation);			
			callback.CallbackAfterSeconds (JET_PACK_ACTIVATE_ANIMATION_TIME, StartPower);
		}
		
		base.OnButtonPressed ();
	}
	
	public override void OnButtonReleased ()
	{
		_isWaitingAnimation = false;
		base.OnButtonReleased ();
		// Cancelling the pending callbacks means a quick release keeps StartPower from firing.
		callback.CancelCallbacks ();
	}
	
	public override void PowerEnded ()
	{
		GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.DONE);
		DeactivatePower ();
		if (_jetIdleChannel != null)
		{
			_jetIdleChannel.Stop();
			_jetIdleChannel = null;
		}
		DeactivateAnimation ();
		callback.CancelCallbacks ();
		base.PowerEnded ();
		// Set last, after base.PowerEnded, so that OnButtonPressed and StartActivePowerAnimation
		// ignore later calls.
		IsDone = true;
	}
	
	void StartActivePowerAnimation(CallbackWithTime pSender)
	{
		if (!IsDone)
		{
			ActivateAnimation(BEAR_ANIMATION.JET_PACK_LOOP, false);
		}
	}
	
	void StartPower (CallbackWithTime pSender)
	{		
		_shouldActivatePower = true;
		ActivatePower ();
	}
	
}
