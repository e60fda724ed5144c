using System.Collections;
using UnityEngine;

/// <summary>
/// Wings power up:
///		Used on the ground, the bear levitates to a height that depends on its speed.
///		Used in the air, the bear flaps its wings for an upward impulse that decreases on each flap,
///		and it may steer right or left while flying.
/// </summary>
public class WingsPowerUp : Boost
{
	public AnimatedCountdown wingsCountdown;

	public	const int		MAXIMUM_AMOUNT_OF_WINGS_FLAPS			= 2;
	
	public const float 		INITIAL_WINGS_GRAVITY					= 0.1f;
	public const float 		WINGS_GRAVITY_INCREMENT_RATE			= 10.0f;
	
	public const float 		WINGS_GRAVITY_SLOW_INCREMENT_RATE		= 0.6f;
	
	public	const float 		WINGS_GRAVITY_AFTER_DOWN_BUTTON_PRESS	= 39.2f;
	
	public	const float 		WINGS_UPWARD_IMPULSE					= 7f;
	
	private const float		MINIMUM_LEVITATION_HEIGHT				= 2f;
	private const float		MAXIMUM_LEVITATION_HEIGHT				= 4f;
	
	private const float		SPEED_FOR_MINIMUM_Y_INCREMENT_BOOST		= 15f;
	private const float		MAXIMUM_SPEED							= 45f;
	
	private const float		MINIMUM_Y_INCREMENT_BOOST				= 20.0f;
	private const float		MAXIMUM_Y_INCREMENT_BOOST				= 60.0f;
	
	private const float		MINIMUM_SPEED_TO_LEVITATE				= 15.0f;
	
	// WINGS ANIMATION AND SOUND ATTRIBUTES
	new public static float 	STOP_ANIMATION_BEING_USED_TIME			= 0.6f;
	new public static float 	START_FLYING_ANIMATION_LENGTH			= 0.2f;
	new public static float 	WINGS_FLAP_ANIMATION_LENGTH 			= 0.6f;
	new public static float 	SLINGSHOT_ANIMATION_TIME				= 1.25f;
	
	private const float			IMPULSE_DECREASE_RATE					= 0.6f;
	
	// WINGS CONTROL ATTRIBUTES
	private int		_amountOfWingFlapsDone;
	
	private bool	_didEnteredIdleState;
	private bool 	_didLaunchEffect;
	
	private bool 	_didFlapWings;
	
	private bool	_hadFlownBefore;
	
	private float	_startFlyingTime;
	
	private float	_wingsFlapTime;
	
	private float	_nextImpulseToGiveToPlayer;
	
	private int 	_orientation;

	private bool	_isGoingDownBecauseOfButton;
	
	private bool	_landed;

	private bool	_countdownFinished;

	/// <summary>
	/// Levitation height rises linearly from 2 at speed 0 to 4 at speed 45. At speed 22.5 it is 3.
	/// </summary>
	private static Function _velToHeightFunction = new MinMaxLinearFunction(new Vector2(0f, MINIMUM_LEVITATION_HEIGHT), new Vector2(MAXIMUM_SPEED, MAXIMUM_LEVITATION_HEIGHT));
	
	/// <summary>
	/// A function for calculating a gravity incremenet for our gravity from our velocity function, which gets clamped to
	/// our y increment boost that is applied on flaps.
	/// </summary>
	private static Function _velToYIncrementBoost = new MinMaxLinearFunction(new Vector2(SPEED_FOR_MINIMUM_Y_INCREMENT_BOOST, MINIMUM_Y_INCREMENT_BOOST), 
																			 new Vector2(MAXIMUM_SPEED, MAXIMUM_Y_INCREMENT_BOOST));
																			 
	/**
	 * Static method to calculate the gravity incremement for our velocity.
	 */
	public static float GetYIncrementForSpeed(float pSpeed)
	{
		return _velToYIncrementBoost.Evaluate(pSpeed);
	}
	
	public override void Start ()
	{
		_shotsTotal = 1;
		_shotsUsed = 0;
		
		_nextImpulseToGiveToPlayer = WINGS_UPWARD_IMPULSE;
		
		// Fuel starts full at powerTime seconds and only drains once DropFuel is started.
		_fuelLeft = powerTime;
		
		base.Start();
	}
	
	public override void PlayIdleSFX()
	{
		//play wings sfx
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_wing_boost_deploy");
	}
	
	public override void FixedUpdate()
	{
		base.FixedUpdate();
		
		// check if we're going to flap
		if(!GetArcadeCharacter().IsGrounded && GetArcadeCharacter().IsShoting)
		{
			// While airborne in a shot, the launch animation plays once per takeoff;
			// _didLaunchEffect resets on leaving this state.
			_hadFlownBefore = true;
			
			// play the launched sound the first time we go up
			if(!_didLaunchEffect)
			{
				_startFlyingTime = Time.time;
				_didLaunchEffect = true;
				_didEnteredIdleState = false;
				GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.LAUNCHED);
			
				// start flying animation
				ActivateAnimation(BEAR_ANIMATION.WINGS_START, false);
			}
		}
		else if(!_didEnteredIdleState && _hadFlownBefore)
		{
			GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.IDLE);
			
			_didEnteredIdleState = true;
			_didLaunchEffect = false;
			
			// play the stop animation
			ActivateAnimation(BEAR_ANIMATION.WINGS_STOP, STOP_ANIMATION_BEING_USED_TIME);
		}
		
		// play the animations according to the bear state
		if (_didLaunchEffect && _startFlyingTime + START_FLYING_ANIMATION_LENGTH < Time.time)
		{
			if(_didFlapWings && _wingsFlapTime + WINGS_FLAP_ANIMATION_LENGTH > Time.time)
			{
				// bear is flying, flapping wings
				ActivateAnimation(BEAR_ANIMATION.WINGS_FLAP, false);
			}
			else
			{
				_didFlapWings = false;
				
				if(_orientation == 0 || !IsBeingUsed || IsDone)
				{
					// bear is flying, playing flying loop
					ActivateAnimation(BEAR_ANIMATION.WINGS_LOOP, false);
				}
				else if(_orientation > 0)
				{	
					// bear is flying, steering to the right
					ActivateAnimation(BEAR_ANIMATION.WINGS_STEER_RIGHT_FLYING, false);
				}
				else
				{
					// bear is flying, steering to the left
					ActivateAnimation(BEAR_ANIMATION.WINGS_STEER_LEFT_FLYING, false);
				}
			}
		}
		
		// check if we landed and we forget about the flights
		if(GetArcadeCharacter().IsGrounded && _hadFlownBefore)
		{
			// After landing, the flight flag stays set only once the single shot is spent, which
			// lets the landing check below end the boost.
			_hadFlownBefore = _shotsUsed >= _shotsTotal;
		}	
			
		// check if we're going slow for finishing the boost
		if(GetArcadeCharacter().IsShoting)
		{
			// Dropping under 15 speed during the shot ends the boost right away, grounded or not.
			if(GetArcadeCharacter().GetVelocity().magnitude < MINIMUM_SPEED_TO_LEVITATE)
			{
				FinishPower();
			}
			else if(_shotsUsed >= _shotsTotal && GetArcadeCharacter().IsGrounded && _hadFlownBefore)
			{
				wingsCountdown.CancelCountdown();
				_didFlapWings = false;
				FinishPower();
			}
		}
	}
	
    public void WingsGoDownButtonWasPressed()
    {
        if (!GetArcadeCharacter().IsGrounded && IsBeingUsed)
        {
            _isGoingDownBecauseOfButton = true;
            wingsCountdown.CancelCountdown();
            // Skips the rest of the countdown, and the flag tells the character the descent was
            // requested by the player.
            CountdownFinished(null);
        }
    }
    
	// coroutine for the fuel reduction. It was separated from ApplyPower so that
	//  we can start it wherever we want.
	private IEnumerator DropFuel()
	{		
		// This drains one second per second of time since the last frame; the value is clamped
		// because it can go below zero.
		while(_fuelLeft > 0)
		{
			_fuelLeft -= Time.deltaTime;
			yield return null;
		}
		
		_fuelLeft = 0;
	}
	
	// In the air, the first use starts the fuel reduction and does a flap; later uses flap again
	//  while the bear is not steering.
	// On the ground, the first use makes the bear levitate to a height depending on its speed.
	protected override void ApplyPower ()
	{			
		if(!GetArcadeCharacter().IsGrounded)
		{
			// The first airborne use spends the only shot; after that, the boost can only flap
			// again while the bear is not steering.
			if(!_isBeingUsed && _shotsUsed < 1)
			{
				// deal with the fuel
				StartCoroutine(DropFuel());
				
				// mark the boost as being used
				_isBeingUsed = true;
				
				// deal with the shots
				_shotsUsed++;
				
				// the bear does its jump, we only do this once.
				FlapWings();
			}
			// if the bear is not steering, then we can treat it as a flap again.
			else if(_orientation == 0)
			{
				FlapWings();
			}
		}
		else
		{
            if(_shotsUsed < 1)
            {
		        _isBeingUsed = true;
		        StartCoroutine(DropFuel());
		        _shotsUsed++;
		        float levitationHeight = _velToHeightFunction.Evaluate(GetArcadeCharacter().GetVelocity().magnitude);
		        GetArcadeCharacter().PlayerShouldLevitate(levitationHeight);
            }
		}
	}
	
	// activate only if we can hover
	public override void ActivatePower ()
	{
		// The boost only turns on at a speed strictly above 15; at exactly 15 nothing happens.
		if(GetArcadeCharacter().GetVelocity().magnitude > MINIMUM_SPEED_TO_LEVITATE)
		{
			base.ActivatePower ();	
			
			ActivateCameraEffect(false);
			
			// play the sounds
			BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_wing_boost_gliding");
			BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_wing_boost_flapping");
			
			_landed = false;
		}
	}
	  
	public void StartCountdown()
	{
		wingsCountdown.StartCountdown(true, CountdownFinished);
		_isBeingUsed = true;
	}
	
	public override void PlayerSetOrientation(int pOrientation)
	{	
		_orientation = pOrientation;
	}
	
	private void FinishPower()
	{
		DeactivateCameraEffect();
		IsDone = true;
		
		AllowUse = false;
		
		// play the landing sound if we didnt manage to before
		if(!_landed)
		{
			BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_wing_boost_landing");
			_landed = true;
		}
		
		_fuelLeft = 0f;
	}
	
	private void CountdownFinished(AnimatedCountdown pSender)
	{
		_countdownFinished = true;
		GetArcadeCharacter().WingsCountdownFinished(_isGoingDownBecauseOfButton);
	}
	
	private void FlapWings()
	{
		// At most 6 flaps are counted (0..5). The first two always count; after that a flap needs
		// the previous 0.6 s animation to have ended.
		if(_amountOfWingFlapsDone <= 5)
		{
			_didFlapWings = true;
			
			if(_amountOfWingFlapsDone <= 1 || _wingsFlapTime + WINGS_FLAP_ANIMATION_LENGTH < Time.time)
			{
				_amountOfWingFlapsDone++;
				_wingsFlapTime = Time.time;
				// The impulse is reduced before it is sent, so the flaps give 4.2, 2.52, 1.512 and
				// so on, starting from 7.
				_nextImpulseToGiveToPlayer *= IMPULSE_DECREASE_RATE;
				
				// After the countdown ends, a flap still animates but gives no lift.
				if(!_countdownFinished)
				{
					GetArcadeCharacter().PlayerFlappedWings(_nextImpulseToGiveToPlayer);
				}
			}
		}
	}
}
