/*
 * Base behaviour for a power-up the player triggers during an arcade shot, and also a crate prize
 * through CratePrize. Start caches the Player-tagged character and subscribes to game events. A
 * press goes from BoostButtonWasPressedByUser through OnButtonPressed into ActivatePower,
 * sometimes after a timed loading phase. For time-based boosts, FixedUpdate burns fuel and calls
 * ApplyPower each physics step while the boost is available, then calls PowerEnded once fuel is
 * gone. After IsDone is set, it reports completion once through OnBoostFinished. Subclasses fill
 * in ApplyPower and DeactivatePower and use the shared pin search, hint, camera and bear-animation
 * helpers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contract for an item that can come out of a crate: spawn weight, amount range, the inventory
/// grant, the message shown and the texture used to display it.
/// </summary>
public interface CratePrize
{
	bool IsTutorialPrize {
		get;
		set;
	}

	void AddToArcadePlayerInventory();

	string CratePrizeMessage();

	float ProbabilityOfAppearance {
		get;
		set;
	}

	int MinAmount {
		get;
		set;
	}

	int MaxAmount {
		get;
		set;
	}

	void SetPrizeTexture(Renderer pRend);
}

public class Boost : MonoBehaviour, CratePrize
{
	/// <summary>
	/// Raised once per boost instance; NotifyBoostFinished guards it with _reportedBoostFinish.
	/// </summary>
	public event Action<Boost> OnBoostFinished;
	
	public bool WasUsed { get { return _used; } }
	public bool StartTestingHints { set { _startTestingHint = value; } get { return _startTestingHint; } }
    public bool AllowUse { get; set;}
    public const Character.POWERUPS_TYPE NO_BOOST = Character.POWERUPS_TYPE.NONE;
    public Character.POWERUPS_TYPE boostID;
    public string boostUIName;
	public string boostName;
	public string boostLabel;
	public BoostDisplayOptions displayOptions;
	public bool showTimeBar;
	/// <summary>
	/// Fuel in seconds. Start copies powerTime into _fuelLeft, and FixedUpdate subtracts
	/// fixedDeltaTime from it.
	/// </summary>
	public float countdownWaitTime = 2f;
	public int counter = 1;
	public float cameraMoment = 1f;
	public bool timeBasedPower = true;
	public float powerTime;
	public Texture prizeTexture;
	public string previousAnimation;
	public float waitTimeToActivate;
	public float completeKinematicTime;
	public bool isKinematicBoost;
	public BEAR_ANIMATION slingshotAnimation; 
    public float slingshotAnimationLength = 1.25f;
	public float probabilityOfAppearance;
	protected int _minPrizeAmount = 1;
	protected int _maxPrizeAmount = 1;  
	public float loadingTime = 0.3f;
	public bool hasLoading = false;
	private bool _isDone;
	protected bool _isBeingUsed;
	protected bool _available;
    /// <summary>
    /// Remaining power time in seconds; at or below zero, FixedUpdate keeps calling PowerEnded
    /// every step until IsDone is set.
    /// </summary>
    protected float _fuelLeft;
	/// <summary>
	/// Diameter of the pin search; FindAffectedPinsWithCenter uses half of it as the sphere radius.
	/// </summary>
	protected float _boostRange;
	protected bool _startTestingHint = false;
	protected float _startTime = 0;
	/// <summary>
	/// True between a press with hasLoading and the moment loadingTime has elapsed; FixedUpdate
	/// then sets _available.
	/// </summary>
	protected bool _waitingForLoadingToEnd;
	protected bool _reportedBoostFinish = false;
	protected int _shotsTotal;
	protected int _shotsUsed;
	
	private bool _used;
	public bool sameYRange = false;
	protected float _rangeYMaxDifference = 1.0f;
	protected List<ArcadePin> _affectedPins = new List<ArcadePin>();

    protected Character _mainCharacter;
	protected BEAR_ANIMATION _currentAnimation;
	private bool _shouldDeactivateAnimation = false;
	private float _animationDeactivationTime = 0;
    private bool _isUsingCameraEffect = false;
	protected bool _shouldActivatePower = true;
	protected bool _shouldNotifyFinishAutomatically = true;

	public bool IsBeingUsed { get { return _isBeingUsed; } }
    public bool IsDone { get { return _isDone; } set { _isDone = value; } }
    public bool IsWaitingForFinalCameraEffectToFinish { get; protected set; }
    public virtual bool IsUsingCameraEffect { get { return _isUsingCameraEffect; } } 
	public bool IsUsingBearAnimation { get; protected set; }
	public bool IsTutorialPrize { get; set; }
	public int ShotsTotal { get { return _shotsTotal; } set { _shotsTotal = value; } }
	public int ShotsUsed { get { return _shotsUsed; } protected set { _shotsUsed = value; } }

	public bool BoostPressed {
		get {
			return _available;
		}
	}
	
	public virtual void PlayIdleSFX ()
	{
	
	}
	
	public virtual void Start ()
    {
        _used = false;
        _fuelLeft =  powerTime;
		displayOptions = new BoostDisplayOptions(0.0f);
        Initialize ();
		// Paired with the RemoveObserver in OnDestroy, so the observable stops calling OnLaunch on
		// a destroyed boost.
		GameEventObservable.Instance.AddObserver(OnLaunch);
    }
    public void OnLaunch (GameEventObservable.GAME_EVENTS pEventId)
	{
		if (pEventId == GameEventObservable.GAME_EVENTS.PLAYER_WILL_LAUNCH)
		{
			if (BoostManager.Singleton.IsBoostSelected)
				PlayIdleSFX();
		}
	}
	private void OnDestroy()
	{
		GameEventObservable.Instance.RemoveObserver(OnLaunch);
	}

    public virtual void Initialize()
    {
		AllowUse = true;;
        // Requires exactly one reachable object tagged Player carrying a Character; GetComponent
        // returns null when that object has no Character.
        _mainCharacter = GameObject.FindGameObjectWithTag("Player").GetComponent<Character>();
    }

    protected ArcadeCharacter GetArcadeCharacter()
    {
        // Explicit cast, so it throws if the cached character is not an ArcadeCharacter.
        return (ArcadeCharacter)_mainCharacter;
    }
    /// <summary>
    /// Idempotent: subscribers hear about a finish at most once, however many FixedUpdate steps
    /// call this while IsDone stays true.
    /// </summary>
    protected void NotifyBoostFinished()
    {
        if (!_reportedBoostFinish)
        {
            if (OnBoostFinished != null)
            {
                OnBoostFinished(this);
            }

            _reportedBoostFinish = true;
        }
    }

	public virtual void FixedUpdate ()
	{
        if (!_isDone)
		{
			if (_waitingForLoadingToEnd)
			{
				// Example: loadingTime 0.3 and a press at time 5.0 make the boost available on the
				// first physics step after 5.3.
				if (Time.time > _startTime + loadingTime)
				{
					_available = true;	
					_waitingForLoadingToEnd = false;
				}
			}
			
            if (timeBasedPower && _mainCharacter)
            {
                // Fuel drains only while the button holds the boost available. With powerTime 2
                // and a fixed step of 0.02, fuel reaches zero on about the 100th step, so
                // ApplyPower runs on about 99 steps before PowerEnded.
                if (_available && _shouldActivatePower)
                {
                    _fuelLeft -= Time.fixedDeltaTime;
					if (_fuelLeft > 0)
	                    ApplyPower ();
				}
                if (_fuelLeft <= 0f)
                {
                    PowerEnded();
                }
            }
        }
        else
        {
            // Subclasses that clear _shouldNotifyFinishAutomatically must call NotifyBoostFinished
            // themselves.
            if (_shouldNotifyFinishAutomatically)
            {
                NotifyBoostFinished();
            }

            checkForJetBoostWhitoutBounces();
        }

		// Runs whether or not the boost is done, so a timed bear animation still ends after the
		// power has finished.
		if (_shouldDeactivateAnimation)
        {
			if (Time.time > _animationDeactivationTime)
			{
				DeactivateAnimation();
			}
		}
    }

	public void DeactivateAnimation()
	{
		IsUsingBearAnimation = false;
		_shouldDeactivateAnimation = false;
	}

    private void checkForJetBoostWhitoutBounces ()
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode && boostID == Character.POWERUPS_TYPE.SPEED_POWERUP)
        {
            if (GetArcadeCharacter().Bounces == 0)
                AchievementManager.Instance.RegisterAchievementProgress("Jet_Set_Life", 100);
        }
    }   
	
	public float GetPowerFuel ()
	{
        return _fuelLeft;
	}	

    public virtual void ActivatePower()
    {
        if (!_isDone)
        {
            if (hasLoading)
            {
                _waitingForLoadingToEnd = true;
                _startTime = Time.time;
                PlayLoading ();
            }
            else
            {
				// Without a loading phase the power applies once right away; the per-step
				// ApplyPower calls in FixedUpdate also need _available, which OnButtonPressed sets
				// after this returns.
				ApplyPower();
			}
        }
    } 

    protected void ActivateCameraEffect(bool pShowSpecial)
    {
        if (GetArcadeCharacter())
        {
            // The special ending camera is shown only when the caller asks for it and the
            // character reports it is ready. IsWaitingForFinalCameraEffectToFinish records that
            // choice until CameraEffectFinished clears it.
            bool shouldShowSpecialCamera = pShowSpecial && GetArcadeCharacter().ShouldBeginPreparingForEndingCamera();
            IsWaitingForFinalCameraEffectToFinish = shouldShowSpecialCamera;
            GetArcadeCharacter().ActivateCameraEffectForPowerUp(this, shouldShowSpecialCamera);
            _isUsingCameraEffect = true;
        }
    }

    protected void DeactivateCameraEffect()
    {
        if (GetArcadeCharacter())
        {
            GetArcadeCharacter().DeactivateCameraEffectForPowerUp(boostID);
        }
        _isUsingCameraEffect = false;
    }

    public virtual void DeactivatePower ()
	{
    }

    public virtual void OnButtonReleased ()
	{
		DeactivatePower();
        // Releasing stops fuel drain and per-step ApplyPower, but leaves _fuelLeft as it is, so a
        // later press resumes from the remaining fuel.
        _available = false;
	}

	public void BoostButtonWasPressedByUser()
	{
		// The character decides whether this boost may fire now; OnButtonPressed then checks the
		// boost's own IsDone and AllowUse.
		if(GetArcadeCharacter() != null && GetArcadeCharacter().CanBoostBeActivated(this))
		{
			OnButtonPressed();
		}
	}

    public virtual void OnButtonPressed ()
	{
        if (!_isDone && AllowUse)
		{
			// The global power-up-used notification fires only on the first press of this
			// instance; later presses skip it.
			if (!_used)
			{
				_used = true;
				GameEventObservable.Instance.NotifyObserversThatPowerupWasUsed();
			}
            GetArcadeCharacter().PowerUpWillBeActivated(boostID);
            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_boost_button_press");
			if (_shouldActivatePower) ActivatePower ();
			
			// With loading, _available stays false until FixedUpdate sees loadingTime pass.
			if (!hasLoading)
				_available = true;
        }
    }

    public virtual void PowerEnded ()
	{
		DeactivatePower ();
    }

    public virtual List<ArcadePin> GetAffectedPins()
    {
        // Clearing here is required because FindAffectedPinsWithCenter only appends. The method
        // returns null when nothing is in range, but the cleared list stays in _affectedPins.
        _affectedPins.Clear();
        FindAffectedPinsWithCenter(_mainCharacter.transform.position);
        if (_affectedPins.Count > 0)
            return _affectedPins;
        return null;
    }
    public virtual void DisplayHints()
    {
        //Stop the currently playing Hints (if any)
        if (_affectedPins != null)
        {
            // Stops hints on the pins found by the previous search before the list is rebuilt, so
            // pins that left the range lose their hint.
            foreach (ArcadePin comp in _affectedPins)
            {
                    comp.StopHint(boostID);
                
            }
        }
        //Now update the list with the new pins to show the Hint
        GetAffectedPins();
        if (_affectedPins != null)
        {
            foreach (ArcadePin comp in _affectedPins)
            {
                    comp.PlayHint(boostID);
            }
        }
    }
    protected void FindAffectedPinsWithCenter(Vector3 pPos)
    {
        // Sphere of radius _boostRange / 2 around pPos, restricted to the Pins layer. A collider
        // must also be tagged Pin and have an ArcadePin to count.
        Collider[] hitColliders = Physics.OverlapSphere(pPos, (_boostRange / 2), 1 << LayerMask.NameToLayer("Pins"));
        if (hitColliders.Length > 0)
        {
			foreach (Collider c in hitColliders)
			{
				if (c.transform.gameObject.tag == "Pin" && c.gameObject.layer == LayerMask.NameToLayer("Pins"))
				{
					ArcadePin pin = c.gameObject.GetComponent<ArcadePin>();
					if (pin)
					{
						if(sameYRange)
						{
							// With sameYRange, a pin counts only if its height is within 1.0 of
							// the character's. For example, a pin 0.8 above is added and one 1.2
							// above is skipped.
							if (Mathf.Abs(pin.transform.position.y - _mainCharacter.transform.position.y) < _rangeYMaxDifference)
								_affectedPins.Add(pin);	
						}
						else
						{
							_affectedPins.Add(pin);
						}
					}
				}
			}
		}
    }
    protected virtual void ApplyPower()
	{
	}

    protected virtual void PlayLoading ()
	{
		GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.LAUNCHING);
	}

    public virtual void FinishHimCameraEffectStarted(CameraBehaviour pSender)
    {

    }

    public virtual void CameraEffectFinished(CameraBehaviour pSender)
    {
        IsWaitingForFinalCameraEffectToFinish = false;
        _isUsingCameraEffect = false;
    }

    public virtual void PlayerJustShooted()
    {
        ActivateAnimation(slingshotAnimation, slingshotAnimationLength);
    }

    public virtual void PlayerSetOrientation(int pOrientation)
    {

    }
	
	protected bool IsUsingBlockingAnimation()
	{
		// The slingshot animation does not block, so it can be replaced freely, while any other
		// active bear animation counts as blocking.
		return IsUsingBearAnimation && _currentAnimation != slingshotAnimation;
	}
	
	protected void ActivateAnimation(BEAR_ANIMATION pAnimation, bool pForce = false)
	{
        GetArcadeCharacter().visualBear.ChangeAnimation(pAnimation, pForce);
		_currentAnimation = pAnimation;
		IsUsingBearAnimation = true;
		// Cancels any pending timed stop from an earlier animation; the timed overload below
		// re-arms it afterwards, so the call order matters.
		_shouldDeactivateAnimation = false; 
	}

	protected void DeactivateAnimationAfterTime(float pSeconds)
	{
		_animationDeactivationTime = Time.time + pSeconds;
		_shouldDeactivateAnimation = true;
	}

    protected void ActivateAnimationAndEnd(BEAR_ANIMATION pAnimation)
    {
        // Forces the animation and schedules its stop after its own length, as reported by the
        // visual bear.
        float animationLength = GetArcadeCharacter().visualBear.GetAnimationLength(pAnimation);
        ActivateAnimation(pAnimation, true);
        DeactivateAnimationAfterTime(animationLength);
    }	

	protected void ActivateAnimation(BEAR_ANIMATION pAnimation, float pSecondsForDeactivation)
	{
		ActivateAnimation(pAnimation, false);

		DeactivateAnimationAfterTime(pSecondsForDeactivation);
	}

	#region CratePrize interface implementation
	public int MinAmount             {
		get {
			return _minPrizeAmount;
		}
		set {   
			_minPrizeAmount = value;
		}
	}
	
	public int MaxAmount           {
		get {
			return _maxPrizeAmount;
		}
		set {
			_maxPrizeAmount = value;
		}
	}
	
	public float ProbabilityOfAppearance {
		get {
			return probabilityOfAppearance;
		}

		set {
			// An out-of-range value is logged as a warning but is still stored.
			if (value <= 0 || value > 1)
			{
				if (LogManager.AllowsLog()) Debug.LogWarning("Invalid ProbabilityOfAppearance assigned to " +boostName + " boost.  Probability should be a value between 0 (exclusive) and 1 (inclusive)");
			}
			probabilityOfAppearance = value;
		}
	}

	public void AddToArcadePlayerInventory()
	{
		// Always grants a single boost, whatever MinAmount and MaxAmount hold.
		InventoryManager.Singleton.GiveBoost(boostID, 1, IsTutorialPrize);
		ArcadeAnalyticsTracking.Singleton.TrackCrateOpenedWithTube(boostID, 1);
	}
	
	public string CratePrizeMessage()
	{
		string msg = string.Empty;
		
		msg = BELVONIALocalizer.LocalizeText("Txt_5") + " " + BELVONIALocalizer.LocalizeText(boostUIName) + " " + BELVONIALocalizer.LocalizeText("Txt_16");
		return msg;
	}
	
	public void SetPrizeTexture(Renderer pRend)
	{
		// Without a prizeTexture the renderer keeps its current material texture.
		if (prizeTexture)
		{
			pRend.material.mainTexture = prizeTexture;
		}
	}
	#endregion
}
