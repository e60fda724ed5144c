/*
 * Implements a snowball gun boost that fires a set number of snowballs at pins or igloos ahead of
 * the bear. After OnButtonPressed makes the gun available, FixedUpdate refreshes targets through
 * DefineTargets and calls Shoot at most once every _waitShootTime seconds, as long as balls remain
 * and the character is shooting. DefineTargets clears the previous choice, picks the nearest
 * eligible pin in front, falls back to the nearest igloo, and aims the fire source point through
 * PlayHintAnimation. Shoot spends a ball, spawns a snowball and smoke, and aims at the pin, the
 * igloo or a point straight ahead. Finishing is reported on the PLAYER_CONTROL_PHASE_FINISHED game
 * event.
 */
using UnityEngine;

public class SnowGunPowerUp : Boost 
{	
	public static float MAX_EXPLOSION_FORCE = 15000;
	public static float MIN_EXPLOSION_FORCE = 10000;
	public static float EXPLOSION_FORCE_RANGE = 15000;
	
	public SnowBallBullet snowBall;
	public GameObject smoke;
	public int numberOfBalls = 1;
	/// <summary>
	/// Maximum distance at which a pin or igloo can be chosen as a target.
	/// </summary>
	private float _distanceParameter = 1000f;
	/// <summary>
	/// Zero until the first shot, which lets FixedUpdate fire immediately; afterwards it holds the
	/// time of the next allowed shot.
	/// </summary>
	private float _nextTimeShoot;
	private float _waitShootTime = 0.4f;
	/// <summary>
	/// Gates the one-time DeactivateCameraEffect in FixedUpdate; Shoot clears it and
	/// CameraStoppedShowingEffect sets it again.
	/// </summary>
	private bool _shouldNotifyPlayerOfEnding = true;
	public bool loadFromBulletsFromPrefs;
	private ArcadePin selectedPin;
	private ArcadePin _currentPin;
	private DestroyableIgloo selectedIgloo;
 	private DestroyableIgloo _currentIgloo;
	private GameObject[] _setOfPins;
	private GameObject[] _setOfIgloos;
	
	/// <summary>
	/// Counts balls fired, while numberOfBalls counts down those remaining.
	/// </summary>
	private int _ballsThrowed;
	
	private bool _displayingScore;
	private int _onePinAtLeastInShot;
	private int _totalNumberOfBalls;
	private SnowBallBullet _currentSnowBall;
	private BELVONIASoundChannel _targetingIdleChannel;
	private BELVONIASoundChannel _rotatingGunChannel;
	
	public int OnePinAtLeastInShot
	{
		get {return _onePinAtLeastInShot;}
		set{_onePinAtLeastInShot =  value;}
	}
	
	public int TotalNumberOfBalls
	{
		get {return _totalNumberOfBalls;}
		set {_totalNumberOfBalls = value;}
	}
	
	public SnowBallBullet CurrentSnowBall{
		get {return _currentSnowBall;}
	}
	
	public bool CharacterIsSteering{get;set;} //the character was rotating so the gun shouldn't shoot
	
	public override void Start()
	{		
		// Taken before the prefs override below, so TotalNumberOfBalls keeps the inspector count
		// even when the debug key changes numberOfBalls.
		_totalNumberOfBalls = numberOfBalls;
		OnePinAtLeastInShot = 0;
		GameEventObservable.Instance.AddObserver(GameEventOcurred);	
		IsDone = false;	
		_setOfPins = GameObject.FindGameObjectsWithTag ("Pin");
		_setOfIgloos = GameObject.FindGameObjectsWithTag ("Igloo");
	
		// When loadFromBulletsFromPrefs is set and the debug key exists, the stored shot count
		// replaces the inspector value.
		if (loadFromBulletsFromPrefs && PlayerPrefs.HasKey(DebugPanel.PREF_KEY.SNOWGUN_SHOOTS_KEY.ToString()))
		{
			numberOfBalls = PlayerPrefs.GetInt(DebugPanel.PREF_KEY.SNOWGUN_SHOOTS_KEY.ToString()); 
		}

		base.Start();
		
		// Reflects any prefs override applied above.
		_shotsTotal = numberOfBalls;
		_shotsUsed = 0;
		
		_ballsThrowed = 0; //the actually thrown balls
		_shouldNotifyFinishAutomatically = false; //The boost will only be notified of being finished when the gun ends (and no more balls are released)
		
		displayOptions.ShowAfterFirstPin = true;
	}
	
	private void OnDestroy()
	{
		GameEventObservable.Instance.RemoveObserver(GameEventOcurred);
		GameEventObservable.Instance.RemoveObserver(OnLaunch);
	}
	
	public override void PlayIdleSFX()
	{
		// for this boost the idle channel gets played while targeting in the fixedUpdate of this powerup
	}
	
	
	public override void FixedUpdate ()
	{
		base.FixedUpdate ();
		// When no balls remain or the character stops shooting, the else branch turns the gun off;
		// IsDone is set only if the balls are used up.
		if (numberOfBalls > 0 && _mainCharacter.IsShoting)
		{
			DefineTargets ();		
			if (_available)
			{
				// Example: with _waitShootTime 0.4, a first shot at time 2.0 sets the next allowed
				// shot to 2.4.
				if(_nextTimeShoot == 0 || _nextTimeShoot < Time.time)
				{
					Shoot ();
					_nextTimeShoot = Time.time + _waitShootTime;
				}
			}
			else //gets out of available (ex the character is rotating)
			{
			}
		}
		else //this is the last shot if this
		{
			_isBeingUsed = false;
			_available = false;
			if (numberOfBalls <= 0)
			{			
				IsDone = true;
			}			
		}
		
		//this will deactivate the final part of the camera,, but it will keep the other part
		if (GetArcadeCharacter().ShouldBeginPreparingForEndingCamera() && _shouldNotifyPlayerOfEnding)
		{
			// Clearing the flag first makes this camera call happen once, until
			// CameraStoppedShowingEffect sets the flag again.
			_shouldNotifyPlayerOfEnding = false;
			DeactivateCameraEffect();
		}
	}
	
	public override void PlayerSetOrientation(int pOrientation)
	{
		// Any nonzero orientation counts as steering.
		CharacterIsSteering = (pOrientation != 0);
	}


	public void GameEventOcurred(GameEventObservable.GAME_EVENTS pEventId)
	{
		// Only PLAYER_CONTROL_PHASE_FINISHED is handled; it is how this boost reports finishing,
		// because Start turns off automatic notification.
		if ( pEventId.Equals(GameEventObservable.GAME_EVENTS.PLAYER_CONTROL_PHASE_FINISHED))
		{			
			NotifyBoostFinished();			
		}	
	}
	
	public void PlayHintAnimation()
	{
		// Aim priority is the pin, then the igloo, then a point ahead, with each target point
		// raised by 2 units.
		if(selectedPin)
		{
			selectedPin.PlayHint(Character.POWERUPS_TYPE.SNOWBALL_GUN);			
			GetArcadeCharacter().visualBear.GetFireSourcePoint().LookAt(selectedPin.transform.position + Vector3.up * 2);
		}
		else if(selectedIgloo)
		{
			GetArcadeCharacter().visualBear.GetFireSourcePoint().LookAt(selectedIgloo.transform.position + Vector3.up * 2);
		}
		else 
		{
			GetArcadeCharacter().visualBear.GetFireSourcePoint().LookAt( GetNoTargetFirePosition() + Vector3.up * 2);
		}
	}
	
	
	public void Shoot()
	{		
		// Counting down first means the shot that uses the last ball sets IsDone; for example,
		// with 1 ball left this shot leaves 0, so ActivatePowerUp is skipped and IsDone becomes
		// true.
		numberOfBalls--;
		_ballsThrowed++;
		_shotsUsed = _ballsThrowed;
		if (numberOfBalls > 0)
		{
			GetArcadeCharacter().ActivatePowerUp(Character.POWERUPS_TYPE.SNOWBALL_GUN);
		}
		_currentSnowBall = (SnowBallBullet)Object.Instantiate(snowBall); 
		_currentSnowBall.transform.position = _mainCharacter.gunPosition.position;	
	
		IsDone = (numberOfBalls <= 0);
		// Targets are refreshed after the ball is spent, so the shot goes at the current nearest
		// target.
		DefineTargets();
		
		if(IsDone) //this will show the camera perspective
		{			
			// The final shot passes true to the camera effect; earlier shots start it with false,
			// and only if no effect is running.
			ActivateCameraEffect(true);
		}
		else if(!IsUsingCameraEffect)
		{			
			ActivateCameraEffect(false);
		}
		
		_shouldNotifyPlayerOfEnding = false; //Becuase he has to show another kind of effect
		if(selectedPin)
		{
			// Marking the pin Shooted makes LookForTargetPin skip it, so the next shot picks
			// another pin.
			selectedPin.Shooted = true;			
			selectedPin.ApplyPower (Character.POWERUPS_TYPE.SNOWBALL_GUN);
			_currentSnowBall.Shoot (selectedPin, _mainCharacter.gunPosition.position);
		
		}
		else if(selectedIgloo)
		{
			_currentSnowBall.Shoot (selectedIgloo.transform.position, _mainCharacter.gunPosition.position);
		}
		else 
		{
			_currentSnowBall.Shoot (GetNoTargetFirePosition (), _mainCharacter.gunPosition.position);
		}
		
		// Smoke spawns at the snowball smoke source with the gun's rotation and is destroyed after
		// half a second.
		GameObject smokeThing = (GameObject) Object.Instantiate(smoke,_mainCharacter.smokeSourceForSnowball.position, _mainCharacter.gunPosition.rotation);
		Object.Destroy(smokeThing, 0.5f);	
		ActivateAnimationAndEnd (BEAR_ANIMATION.ACTIVATE);	
		GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.LAUNCHING);
		
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_snowball_gun_shooting");
	}	
	
	private void LookForTargetPin()
	{
		// Zero is a sentinel for no candidate yet, so the first eligible pin is always accepted.
		float closestPinDist = 0.0f;
		selectedPin = null; //If the character stopped looking for it
		foreach (GameObject pinObject in _setOfPins)
		{
			if (pinObject != null)
			{					
				float dist = Vector3.Distance (GetArcadeCharacter().visualBear.transform.position, pinObject.transform.position);
				// Vector3.Angle returns 0 to 180, so only the 145 bound matters here. The vector
				// runs from pin to bear, so an angle above 145 means the pin lies within 35
				// degrees of the bear's forward direction.
				float angle = Vector3.Angle (GetArcadeCharacter().visualBear.transform.forward, GetArcadeCharacter().visualBear.transform.position - pinObject.transform.position);
				
				if ( Mathf.Abs (angle) > 145 && Mathf.Abs (angle) < 225 && dist < _distanceParameter)
				{					
					ArcadePin pinCrr = pinObject.GetComponent<ArcadePin>();
					// Skips objects without an ArcadePin component and pins already shot or
					// already down.
					if ((pinCrr) && !pinCrr.Shooted && !pinCrr.IsDown)
					{							
						if (dist < closestPinDist || closestPinDist == 0.0f)
						{							
							closestPinDist = dist;
							selectedPin = pinCrr;
					
						}
					}
				}
			}
		}		
		
		// The targeting sound restarts only when the chosen pin changes, not on every step.
		if (selectedPin != null && selectedPin != _currentPin)
		{
			_currentPin = selectedPin;			
			if (_targetingIdleChannel != null)
			{
				_targetingIdleChannel.Stop();
			}
			_targetingIdleChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_snowball_gun_idle_targetting");
		}						
	}
	
	/// <summary>
	/// Uses the same front-cone and nearest-first rules as LookForTargetPin, for igloos not yet
	/// destroyed; the targeting sound restarts only when a new igloo is chosen.
	/// </summary>
	private void LookForTargetIgloo()
	{
		selectedIgloo = null;
		float closestIglooDist =  0.0f;
		foreach (GameObject iglooObject in _setOfIgloos)
		{
			if (iglooObject != null)
			{					
				float dist = Vector3.Distance (GetArcadeCharacter().visualBear.transform.position, iglooObject.transform.position);
				float angle = Vector3.Angle (GetArcadeCharacter().visualBear.transform.forward, GetArcadeCharacter().visualBear.transform.position - iglooObject.transform.position);
				
				if (Mathf.Abs (angle) > 145 && Mathf.Abs (angle) < 225 && dist < _distanceParameter)
				{					
					DestroyableIgloo iglooCrr = iglooObject.GetComponent<DestroyableIgloo>();
					if ((iglooCrr) && !iglooCrr.WasDestroyed)
					{							
						if (dist < closestIglooDist || closestIglooDist == 0.0f)
						{							
							closestIglooDist = dist;
							selectedIgloo = iglooCrr;														
						}
					}
				}
			}
		}		
		
		if (selectedIgloo != null && selectedIgloo != _currentIgloo)
		{
			_currentIgloo = selectedIgloo;			
			if (_targetingIdleChannel != null)
			{
				_targetingIdleChannel.Stop();
			}
			_targetingIdleChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_snowball_gun_idle_targetting");
		}						
	}
	
	public void DoneShooting()
	{
		if (_available)
		{
			ActivatePower();
		}
	}	
	
	public override void OnButtonPressed ()
	{
		// The bonus score is displayed once, on the first press.
		if (!_displayingScore)
		{
			_displayingScore = true;
			ArcadeScoreManager.Instance.DisplayBoostBonusScore();
		}
		// Without hasLoading, a press makes the gun available immediately.
		if (!hasLoading)
		{	
			_available = true;
		}
		base.OnButtonPressed ();
	}
	
	public void CameraStoppedShowingEffect() //This function is called when the camera ended the first part of this effect
	{
		_shouldNotifyPlayerOfEnding = true;
	}
	
	private Vector3 GetNoTargetFirePosition()
	{
		// The fallback target is 10 units along the bear's forward from the character, lowered by
		// 0.5, used when no target is found.
		return GetArcadeCharacter().transform.position + GetArcadeCharacter().visualBear.transform.forward * 10 - Vector3.up * 0.5f;
	}
	
	private void DefineTargets()
	{
		// The old pin's hint is stopped before the pin is cleared, so only the current target
		// shows a hint.
		if (selectedPin) {
			selectedPin.StopHint (Character.POWERUPS_TYPE.SNOWBALL_GUN);
			selectedPin = null;
		}
		selectedIgloo = null;
		
		LookForTargetPin ();
		
		// Igloos are considered only when no pin qualifies.
		if (selectedPin == null) {
			LookForTargetIgloo ();
		}
		PlayHintAnimation ();
	}
}
