/*
 * Implements a super suit laser boost that cuts pins in range once started and cannot be stopped
 * by releasing the button. The first press plays the activation animation and schedules
 * AnimationFinished. That callback arms _shouldActivatePower and calls ActivatePower, which starts
 * the camera effect and the looping laser sound. ApplyPower gives the suit's power to pins in
 * range that are not already affected. DeactivatePower ends the boost, reports achievement
 * progress and stops the laser sound.
 */
using UnityEngine;

public class SuperSuitBoost : Boost 
{	
	private const int PINS_NEEDED_FOR_LASER_ACHIEVEMENT = 500;
			
	public static float SUPER_SUIT_RANGE = 15f;
	public static float SUPER_SUIT_CUT_FORCE = 300f;
	public static float SUPER_SUIT_ACTIVATE_ANIMATION_TIME = 0.2f;
	
	public CallbackWithTime callback;
	
	private bool _buttonWasPressed;
	private bool _displayingBoostScore;
	private BELVONIASoundChannel _laserEmisionsChannel;

	public override void Start()
	{
		_boostRange = SUPER_SUIT_RANGE;
		base.Start();
		displayOptions = new BoostDisplayOptions(0);
		displayOptions.TimeBeforeDestroying = 2;		
	}
	
	public override void PlayIdleSFX()
	{		
	}
	
	protected override void ApplyPower()
	{	
			// Requires both availability and the flag armed by AnimationFinished.
			if (_available && _shouldActivatePower)
			{					
				_mainCharacter.ActivatePowerUp (Character.POWERUPS_TYPE.SUPER_SUIT);
				counter--;
				GetAffectedPins ();
				
				// The bonus score is shown once, on the first application that reaches any pin.
				if (_affectedPins != null && _affectedPins.Count > 0 && !_displayingBoostScore)
				{
					_displayingBoostScore = true;
					ArcadeScoreManager.Instance.DisplayBoostBonusScore();
				}

				foreach(ArcadePin pin in _affectedPins)
				{
					if (!pin.AffectedByPower)				
					{
					pin.ApplyPower (Character.POWERUPS_TYPE.SUPER_SUIT);
					}
				}
			}
	}
	
	public override void ActivatePower()
	{
		base.ActivatePower ();
		ActivateCameraEffect(true); //it has to be here otherwise it will be used until the INTERMEDIATE_CAMERA_CONTROL
		_laserEmisionsChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_supersuit_laser_emissions");
		_laserEmisionsChannel.Channel.loop = true;
	}
	
	public override void DeactivatePower ()
	{
		_isBeingUsed = false;
		IsDone = true;		
		_available = false;
		GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.LAUNCHED);
		GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.DONE);
		NotifyBoostFinished ();
		DeactivateCameraEffect();
		int pinsCutWithLaser = PBIngamePlayerPrefs.GetInt (PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_CUT_WITH_LASER, 0);
		// Example: 250 pins cut give 250 * 100 / 500 = 50 progress points.
		int achievementPoints = pinsCutWithLaser * 100 / PINS_NEEDED_FOR_LASER_ACHIEVEMENT;
		AchievementManager.Instance.RegisterAchievementProgress ("Doin_the_splits", achievementPoints);
		_laserEmisionsChannel.Channel.loop = false;
		_laserEmisionsChannel.Stop();
	}
	
	public override void OnButtonPressed ()
	{
		// Only the first press starts the sequence; nothing in this class clears the flag.
		if (!_buttonWasPressed)
		{
			_shouldActivatePower = false;
			_buttonWasPressed = true;
			_isBeingUsed = true;
			ActivateAnimationAndEnd (BEAR_ANIMATION.ACTIVATE);		
			callback.CallbackAfterSeconds (SUPER_SUIT_ACTIVATE_ANIMATION_TIME, AnimationFinished);			
		}
		base.OnButtonPressed ();
	}
	
	/*
	 * THE SUPER SUIT CAN'T BE TURNED OF BY RELEASING ITS BUTTON
	 */
	public override void OnButtonReleased ()
	{					

	}
	
	void AnimationFinished(CallbackWithTime pSender)
	{
		_shouldActivatePower = true;
		ActivatePower();
	}
}
