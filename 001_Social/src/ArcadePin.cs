/*
 * Drives one bowling pin in the arcade mode. It registers with ActionEventManager and
 * ArcadePinManager, and turns hits from snowballs, horseshoes and other pins into a pending fall
 * check. Each Update then tests whether the pin has tipped or left its idle spot, and reports the
 * drop and score once. Power-ups arrive through PlayHint, StopHint and ApplyPower, which drop,
 * cut, melt, chain-zap or pull the pin and bump per-power player statistics. Awake caches the
 * transform and registers the pin; Start records the idle position that IsPinDown measures
 * against.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements ActionEvent so ActionEventManager can read Position and ActionScore; the pin adds
/// itself in Awake and removes itself in OnDestroy, Hide and HidePin.
/// </summary>
public class ArcadePin : MonoBehaviour, ActionEvent
{
    #region PROPERTIES
    
    public Vector3 Position
    {
        get
        {
            // Unity's overloaded null check is true once the component is destroyed, so a caller
            // holding a stale reference gets the origin instead of touching the cached transform.
            if (this == null)
            {
                return Vector3.zero;
            }
            return _transform.position;
        }
    }
    
    /// <summary>
    /// Last power recorded by ApplyPower or by a horseshoe hit; PlayPinDownSound also reads it.
    /// </summary>
    public Character.POWERUPS_TYPE AffectedByPowerType
    {
    	get { return _currentPower; }	
    }
    
    /// <summary>
    /// Picks one point value by priority (power, then shot, then down, then standing) and scales it
    /// by the time since the fall. A standing pin passes Time.time minus Time.time, so 0, to
    /// GetTimeFactor; a pin that fell at 10 s and is read at 13 s passes 3.
    /// </summary>
    public float ActionScore
    {
    	get
        { 
            // A destroyed pin keeps 0, so the product is 0 whatever the time factor is.
            float result = 0;
            if (this != null)
            {
                
                if (AffectedByPower)
                {
                    result = ActionEventDefinitions.PIN_AFFECTED_BY_POWER_POINTS;
                }
                else if (_shooted)
                {  
                    result = ActionEventDefinitions.PIN_SHOOTED_POINTS;
                }
                else if (IsDown)
                {
                    result = ActionEventDefinitions.PIN_DOWN_POINTS;
                }
                else
                {
                    result = ActionEventDefinitions.PIN_REGULAR_STATE_POINTS;
                }
            }
            	
            return result * ActionEventManager.GetTimeFactor(Time.time - TimeInWhichPinGotDown);
        }
    }

    /// <summary>
    /// Falls back to the current time while the pin stands, which makes any elapsed-time difference
    /// against it zero.
    /// </summary>
    public float TimeInWhichPinGotDown
    {
        get
        {
            if (IsDown)
            {
                return _timeInWhichPinGotDown;
            }
            else
            {
                return Time.time;
            }
        }
    }
    
    public bool IsDown
    {
    	get { return _down; }
    	set { _down = value; }
    }
    
    public bool AllowedToCallPinDownEvent
    {
    	get { return _allowedToCallPinDownEvent; }
    	set { _allowedToCallPinDownEvent = value; }
    }
    
    public bool WasHit
    {
    	// Also true while a hit is still pending, before Update has confirmed the fall.
    	get { return _down || _testPinDown; }
    }

    public bool AffectedByPower
    {
        get { return _affectedByPower; }
        set { _affectedByPower = value; }
    }
    
    public bool Shooted
    {
    	get { return _shooted; }
    	set { _shooted = value; }
    }

    public bool TargetedByProjectile
    {
        get { return _targetedByProjectile; }
        set { _targetedByProjectile = value; }
    }
    
    public bool Melted
    {
    	get { return _melted; }	
    }
    
    /// <summary>
    /// Orders pin pairs in OnCollisionEnter; two pins with equal ids never report a collision with
    /// each other.
    /// </summary>
    public int PinId
    {
    	get { return _pinId; }
    	set { _pinId = value; }	
    }
    
    public int BonusScoreForDroppingPin
    {
        get { return _bonusScoreForDroppingPin; }
    }
    
    /// <summary>
    /// Reference point for IsPinDown; Start takes it from the current position, and writing it
    /// moves the spot the pin must stay near to count as standing.
    /// </summary>
    public Vector3 IdlePosition
    {
        get{ return _idlePosition; }
		set{ _idlePosition = value; }
    }

    public int ProjectileCollisionId
    {
        get { return _projectileCollisionId; }
        set { _projectileCollisionId = value; }
    }

    #endregion

    /// <summary>
    /// Seconds after the first hit after which IsReadyToRestore stops waiting for the pin to
    /// settle.
    /// </summary>
    const float MAX_FALLING_TIME = 5;
    protected const string PIN_SOUL_ANIMATION = "gfx_pinsoul_anim";
    protected const string CUT_IN_HALF_ANIMATION_NAME = "gfx_pincut_anim";
    protected const string MELTING_ANIMATION_NAME = "gfx_pin_melt_anim";
    /// <summary>
    /// Upper bound, in seconds, of the random delay SetDestroyVariables picks before a
    /// counting-down pin is hidden.
    /// </summary>
    protected const float ALLOWED_DOWN_TIME_BEFORE_DESTROY = 12f;

    public bool customWeight;
    public Renderer pinRenderer;
    public GameObject teslaRay;

    public GameObject pinHalf;
    public Rigidbody pinHalfRigidBody;
    
    public GameObject labVialsRange;
    public GameObject targetEffect;
    public Material pinCutMaterial;

    protected Transform _transform;
    protected bool _physicsStarted;
    protected bool _down;
    protected bool _allowedToCallPinDownEvent;
    /// <summary>
    /// Game time of the first notified drop, read through TimeInWhichPinGotDown.
    /// </summary>
    protected float _timeInWhichPinGotDown;
    protected bool _shooted;
    protected bool _melted;
    /// <summary>
    /// Time of the first hit this round; 0 means no hit has been recorded yet.
    /// </summary>
    protected float _timeOfShot;

    /// <summary>
    /// Pending fall check, set by a hit or by the ice-cube flag and polled by Update until
    /// IsPinDown confirms it and clears it.
    /// </summary>
    protected bool _testPinDown;
    protected bool _targetedByProjectile;
    protected int _pinId;
    protected int _bonusScoreForDroppingPin = 1;

    protected Vector3 _idlePosition;
    
    /// <summary>
    /// Ids of higher-numbered pins this pin has already reported a collision with, so each pair is
    /// counted once.
    /// </summary>
    protected HashSet<int> _setOfCollisions;
    
    protected bool _startTimer;
    /// <summary>
    /// Seconds accumulated from the hit until the fall is detected; handed to ReportTipIt.
    /// </summary>
    protected float _fallingTime;
    
	/// <summary>
	/// Absolute game time after which Update hides the pin, but only once
	/// _isCountingDownTimeBeforeDestroy is set.
	/// </summary>
	private float _downTime;
	private bool _isCountingDownTimeBeforeDestroy;
    /// <summary>
    /// Guards DropPin so the manager, score and ice-cube sound notifications happen at most once
    /// per pin.
    /// </summary>
    private bool _alreadyNotifiedManagerOfFallingDown;

    protected bool _pinIsOnTopOfIceCube;
    
    protected bool _playHint;
    protected Character.POWERUPS_TYPE _hintType;
    protected bool _affectedByPower;

    private Color _baseColor;
    /// <summary>
    /// One count for the pin itself plus one per outgoing Tesla ray; ApplyTeslaDestroyEffect hides
    /// the pin when it returns to zero.
    /// </summary>
    private int _teslaRayCounter;

    private ArcadeCharacter _mainCharacter;
    private Character.POWERUPS_TYPE _currentPower;

    [SerializeField]
    private int _projectileCollisionId;

    /// <summary>
    /// Keeps the body asleep with gravity off and the cut-off half hidden and kinematic, caches the
    /// transform used by Position and IsPinDown, and registers the pin as an action object.
    /// </summary>
    void Awake()
    {
        if (pinHalf)
        {
            pinHalf.SetActiveRecursively(false);
            pinHalfRigidBody.isKinematic = true;
        }

        if (rigidbody)
        {
            rigidbody.Sleep();
            rigidbody.useGravity = false;
        }

        _transform = transform;
        // Drops are reported by default; clearing this makes DropPin skip its notifications and
        // score.
        AllowedToCallPinDownEvent = true;
        ActionEventManager.AddActionObject(gameObject, this);
    }

    void OnDestroy()
    {
        ActionEventManager.RemoveActionObject(gameObject);
    }

    /// <summary>
    /// Turns gravity on but leaves the body kinematic, so the pin stays put until StartsPhysics is
    /// called.
    /// </summary>
    protected virtual void Start()
    {
        _timeOfShot = 0;

        if (targetEffect)
        {
            targetEffect.SetActiveRecursively(false);
        }
        
        // Note: If needed, it will find the transform of the tagged player.
        _mainCharacter = GetArcadeCharacter();
        
        if (rigidbody)
        {
            rigidbody.useGravity = true;
            rigidbody.isKinematic = true;
        }
        
        UpdateWeight();
        
        _idlePosition = _transform.position;
        _setOfCollisions = new HashSet<int>();
        
        if (labVialsRange)
        {
            labVialsRange.GetComponent<MeshRenderer>().enabled = false;
            labVialsRange.SetActiveRecursively(false);
        }
        
        // The pin joins the manager only after its idle position and collision set exist.
        ArcadePinManager.Instance.AddPin(this);
    }
    
    /// <summary>
    /// Looks up the Player-tagged object and caches its ArcadeCharacter; while no such object
    /// exists it returns null and later calls search again.
    /// </summary>
    protected ArcadeCharacter GetArcadeCharacter()
    {

        if (_mainCharacter == null && GameObject.FindGameObjectWithTag("Player") != null)
        {
            _mainCharacter = GameObject.FindGameObjectWithTag("Player").GetComponent<ArcadeCharacter>();
        }
        return _mainCharacter;
    }

    /// <summary>
    /// Keeps only the first hit time: once it is nonzero, later hits in the same round leave it
    /// unchanged.
    /// </summary>
    private void InitializeShotTime()
    {
        if (_timeOfShot == 0)
        {
            _timeOfShot = Time.time;
        }
    }

    #region PUBLIC METHODS
    /// <summary>
    /// Dispatches on the other object's tag and ignores any other tag. Every handled hit stamps the
    /// shot time and starts a pending fall check through OnCollisionWithCharacter.
    /// </summary>
    public void OnCollisionEnter( Collision pCol)
    {
        string nameTag = pCol.gameObject.tag;
        
        switch (nameTag)
        {
            case "SnowBall":
                InitializeShotTime();
                // A snowball marks the pin as shot, which ActionScore ranks above a plain fall.
                _shooted = true;
                OnCollisionWithCharacter(false);
                break;

            case "HorseShoe":
                InitializeShotTime();
                _currentPower = Character.POWERUPS_TYPE.HORSE_SHOE;
                OnCollisionWithCharacter(false);
                break;
                    
            // Both pins receive this event, so only the one with the lower PinId handles the pair;
            // with ids 3 and 7, pin 3 reports and pin 7 skips.
            case "Pin":
                InitializeShotTime();
                ArcadePin otherPin = pCol.gameObject.GetComponent<ArcadePin>();
                
                if (_setOfCollisions == null)
                {
                	_setOfCollisions = new HashSet<int>();
                }
                
                if (otherPin != null && otherPin.PinId > PinId)
                {      
                	// Add returns false for an id already present, so repeated contacts with the
                	// same neighbour report only once.
                	bool result = _setOfCollisions.Add(otherPin.PinId);
                	if (result)
                	{
                		ArcadeScoreManager.Instance.ReportPinCollision();

                        // The nonzero id flows to whichever pin still has 0, so a chain keeps one
                        // projectile id; two different nonzero ids are both left as they are.
                        if (ProjectileCollisionId == 0 && otherPin.ProjectileCollisionId != 0)
                        {
                            ProjectileCollisionId = otherPin.ProjectileCollisionId;
                        }
                        
                        if (otherPin.ProjectileCollisionId == 0 && ProjectileCollisionId != 0)
                        {
                            otherPin.ProjectileCollisionId = ProjectileCollisionId;
                        }
	                }
                }
                // Pin-to-pin hits pass true, which selects the single-hit sound.
                OnCollisionWithCharacter(true);
            break;
        }
    }
      
    /// <summary>
    /// Setting true starts a fall check without the falling timer, and makes DropPin play the
    /// single-hit sound when the pin falls; false cancels a pending check.
    /// </summary>
    public void SetPinIsOnTopOfIceCube(bool pValue)
    {
        _testPinDown = pValue;
        _pinIsOnTopOfIceCube = pValue;
    }  
    
    public void OnCollisionWithCharacter(bool characterCollition, bool pPlaySound)
    {       
        // Ignored once the pin is down or a check is already pending, so the sound and timer start
        // only on the first hit.
        if (!_down && !_testPinDown)      
        {
            _testPinDown = true;
            _startTimer = true;
            
            if (pPlaySound)
            {
                PlayPinDownSound(characterCollition);
            }
        }
    }
    
    public void OnCollisionWithCharacter(bool characterCollition)
    {
        OnCollisionWithCharacter(characterCollition, true);
    }
    
    /// <summary>
    /// True when the pin has fallen, more than MAX_FALLING_TIME seconds have passed since the first
    /// hit, or its rigidbody sleeps. It latches IsDown when the pose test says down, without the
    /// DropPin notifications.
    /// </summary>
    public bool IsReadyToRestore()
    {
        if (IsPinDown())
        {
            IsDown = true;
        }
        
        return IsDown || Time.time - _timeOfShot > MAX_FALLING_TIME || rigidbody.IsSleeping();
    }
    
    public void UpdateWeight()
    {
        // Standard pins get mass 50; pins marked customWeight keep the mass set on their
        // rigidbody.
        if (!customWeight)
        {
            rigidbody.mass = 50f;
        }
    }

    /// <summary>
    /// The fall is confirmed and reported before the timer advances, so ReportTipIt gets the time
    /// accumulated up to the previous frame.
    /// </summary>
    protected virtual  void Update()
    {
       if (_testPinDown && IsPinDown())
        {
            _startTimer = false;
            // Picks the hide time, but Update hides the pin by time only after
            // _isCountingDownTimeBeforeDestroy is set, which in this class happens in
            // ApplySuperSuitPower.
            SetDestroyVariables();
            DropPin();
            _testPinDown = false;
            ArcadeScoreManager.Instance.ReportTipIt(_fallingTime);
        }  
        
        if (_startTimer)
        {
            _fallingTime += Time.deltaTime;
        }
        
        // Hides the pin on the first frame after _downTime has passed.
        if (_isCountingDownTimeBeforeDestroy)
        {
        	if (_downTime < Time.time)
        	{
        		HidePin();	
        	}
        }
    }

    /// <summary>
    /// Marks the pin down on every call, but stamps the fall time, notifies the pin manager and
    /// adds score only the first time, and only while AllowedToCallPinDownEvent is true.
    /// </summary>
    protected void DropPin()
    {
        _down = true;
        if (!_alreadyNotifiedManagerOfFallingDown && _allowedToCallPinDownEvent)
        {            
            _timeInWhichPinGotDown = Time.time;
            
            if (_pinIsOnTopOfIceCube)
            {
                PlayPinDownSound(true);
            }
            
            // Sets the bonus to 2 right before AddScore, so each notified drop adds 2 points.
            CalculateBonuses();            
            ArcadePinManager.Instance.PinIsDown(this);   
            ArcadeScoreManager.Instance.AddScore(_bonusScoreForDroppingPin);
            
            _alreadyNotifiedManagerOfFallingDown = true;
        }
        
        // The lab-vials range sphere is hidden on every drop, notified or not.
        if (labVialsRange)
        {
            labVialsRange.GetComponent<MeshRenderer>().enabled = false;
            labVialsRange.SetActiveRecursively(false);
        }
    }
    
    protected void CalculateBonuses()
    {
        _bonusScoreForDroppingPin = 2;
    }
    
    /// <summary>
    /// The pin counts as standing only while its up axis is within about 25.8 degrees of world up
    /// (dot above 0.9) and it lies under 0.5 units from the idle position. An upright pin pushed
    /// 0.6 units counts as down.
    /// </summary>
    protected bool IsPinDown()
    {
        float dot = Vector3.Dot(Vector3.up, _transform.up);        
        float dist = Vector3.Distance(_transform.position, _idlePosition);
            
        return !(dot > 0.9 && dist < 0.5);
    }

    public void StartsPhysics()
    {
        // Hands the body to the physics engine; StopPhysics makes it kinematic again.
        rigidbody.isKinematic = false;
    }

    public void StopPhysics()
    {
        rigidbody.isKinematic = true;
    }

    /// <summary>
    /// Unlike HidePin, leaves the object active and IsDown unchanged, and only turns off rendering,
    /// collision and the action registration.
    /// </summary>
    public void Hide()
    {
        ActionEventManager.RemoveActionObject(gameObject);
        pinRenderer.enabled = false;
        collider.enabled = false;
    }
    
    #endregion

    #region POWER_MANAGEMENT
        /// <summary>
        /// Clears the snowball and lab-vials hints and the power flag; other power state such as
        /// _currentPower is kept.
        /// </summary>
        public void Initialize()
        {
           StopHint(Character.POWERUPS_TYPE.SNOWBALL_GUN);
           StopHint(Character.POWERUPS_TYPE.LAB_VIALS);
           _affectedByPower = false;
        }

        /// <summary>
        /// Only SNOWBALL_GUN and LAB_VIALS show anything; the other listed types just record the
        /// hint type. The target appears only on pins not yet shot, and the range sphere, scaled to
        /// the explosion range, only on pins not yet melted.
        /// </summary>
        public void PlayHint(Character.POWERUPS_TYPE pType)
        {
           _hintType = pType;

           switch (pType)
           {
                case Character.POWERUPS_TYPE.TESLA:
                    break;

                case Character.POWERUPS_TYPE.SUPER_SUIT:
                    break;

                case Character.POWERUPS_TYPE.NONE:
                break;

                case Character.POWERUPS_TYPE.SNOWBALL_GUN:
                    if (!_shooted && targetEffect)
                    { 
                        targetEffect.SetActiveRecursively(true);   
                    }
                break;

                case Character.POWERUPS_TYPE.LAB_VIALS:
                    if (!_melted)
                    {
                        labVialsRange.transform.localScale = new Vector3(LabVialsBoost.LAB_VIALS_EXPLOSION_RANGE, LabVialsBoost.LAB_VIALS_EXPLOSION_RANGE, LabVialsBoost.LAB_VIALS_EXPLOSION_RANGE);
                        labVialsRange.GetComponent<MeshRenderer>().enabled = true;
                        labVialsRange.SetActiveRecursively(true);
                    }
                 break;

           }
        }
        /// <summary>
        /// Does nothing when pinRenderer is unset; otherwise hides the indicator that matches the
        /// type.
        /// </summary>
        public void StopHint(Character.POWERUPS_TYPE pType)
        {
            if (pinRenderer)
            {
                switch (pType)
                {
                    case Character.POWERUPS_TYPE.TESLA:
                        break;

                    case Character.POWERUPS_TYPE.SUPER_SUIT:
                        break;
                    case Character.POWERUPS_TYPE.SNOWBALL_GUN:
                        if (targetEffect)
                        {
                            targetEffect.SetActiveRecursively(false);
                        }
                    break;

                    case Character.POWERUPS_TYPE.LAB_VIALS:
                        if (labVialsRange)
                        {
                            labVialsRange.GetComponent<MeshRenderer>().enabled = false;
                            labVialsRange.SetActiveRecursively(false);
                        }
                    break;
                }
            }
        }

        /// <summary>
        /// Marks the pin affected for every type, then runs the per-type effect and records the
        /// type in _currentPower for AffectedByPowerType and the hit sounds. A type not listed only
        /// sets the flag.
        /// </summary>
        public void ApplyPower(Character.POWERUPS_TYPE pType)
        {
        	_affectedByPower= true;
            switch (pType)
            {
                case Character.POWERUPS_TYPE.TESLA:
                    DropPin();

                    _currentPower = pType;

                    break;

                case Character.POWERUPS_TYPE.SUPER_SUIT:
                    DropPin();
                    ApplySuperSuitPower();
                    // Runs right after ApplySuperSuitPower has started the countdown, so the hide
                    // time is set before the next Update reads it.
                    SetDestroyVariables();

                    _currentPower = pType;

                    break;

                case Character.POWERUPS_TYPE.SNOWBALL_GUN:
                if (targetEffect)
                {
                    targetEffect.SetActiveRecursively(false);
                }

                _currentPower = pType;
                break;

                case Character.POWERUPS_TYPE.MAGNET:
                    DropPin();
                    ApplyMagnetPower();

                    _currentPower = pType;

                break;

                case Character.POWERUPS_TYPE.LAB_VIALS:
                    // The down state is read before the power applies, so an already fallen pin
                    // only turns green and skips the melt, smoke and statistic.
                    bool wasDown = IsDown;
                    ApplyLabVialsPower(wasDown);

                    _currentPower = pType;

                break;

                case Character.POWERUPS_TYPE.UNICORN:
                _currentPower = pType;
                break;
            }
        }

        protected void SetDestroyVariables()
        {    
	        // Random.Range with a float bound returns a value between 2 and 12, so the pin hides 2
	        // to 12 seconds after this call.
	        _downTime = Time.time + (float)Random.Range(2, ALLOWED_DOWN_TIME_BEFORE_DESTROY);		
        }

        /// <summary>
        /// Stays silent when there is no sound manager, no SFXsGroup, or any channel in that group
        /// with Highest priority. Otherwise character hits play the single-hit sound; other hits
        /// pick a sound by _currentPower, and only horseshoe and snowball gun have one.
        /// </summary>
        protected void PlayPinDownSound(bool characterCollition)
        {
            bool playSound = true;
            FPLSoundGroup group = null;
            if (BELVONIASoundManager.Instance)
            {
                group = BELVONIASoundManager.Instance.GetSoundGroupByName("SFXsGroup");
            }

            if (group != null)
            {
                foreach (BELVONIASoundChannel channel in group.Channels)
                {
                    if (channel.Priority == BELVONIASoundChannel.Priorities.Highest)
                    {
                        playSound = false;
                        break;
                    }
                }
            }
            else
            {
                playSound = false;
            }

            if (playSound)
            {
                if(characterCollition)
                    BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_pins_single_hit_1");
                else
                {
                    switch (_currentPower)
                    {
                        case Character.POWERUPS_TYPE.TESLA:
                            break;
                        case Character.POWERUPS_TYPE.HORSE_SHOE:
                            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_horseshoe_ringing_pin");
                            break;
                        case Character.POWERUPS_TYPE.SNOWBALL_GUN:
                            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_snowball_gun_snowball_hitting_pins");
                            break;
                        case Character.POWERUPS_TYPE.MAGNET:
                            break;
                        case Character.POWERUPS_TYPE.LAB_VIALS:
                            break;
                        case Character.POWERUPS_TYPE.SUPER_SUIT:
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Plays the cut clip when it exists, frees the loose half and throws it upward with a
        /// random spin, swaps in the cut material and starts the countdown Update uses to hide the
        /// pin. _downTime must also be set, as ApplyPower does; on a fresh pin it is still 0, which
        /// hides the pin on the next frame.
        /// </summary>
        public void ApplySuperSuitPower()
        {                  
            if (gameObject.animation.GetClip(CUT_IN_HALF_ANIMATION_NAME))
            {
                gameObject.animation.Play(CUT_IN_HALF_ANIMATION_NAME);
            }
            
            pinHalfRigidBody.isKinematic = false;
            pinHalf.SetActiveRecursively(true);
            pinHalfRigidBody.AddForce(Vector3.up * SuperSuitBoost.SUPER_SUIT_CUT_FORCE, ForceMode.Force);
            pinHalfRigidBody.AddTorque(UnityEngine.Random.insideUnitSphere * SuperSuitBoost.SUPER_SUIT_CUT_FORCE, ForceMode.Force);
            
            pinRenderer.material = pinCutMaterial;
            
            EffectsManager.AddSpecialEffect(EffectsManager.EffectType.SUPERSUIT_METAL_CUT, pinHalfRigidBody.gameObject.transform.position);
            _isCountingDownTimeBeforeDestroy = true;
                
            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_supersuit_cutting_through_pins");

            CheckForPinsCuttedWithLaser();        
        }
         
        /// <summary>
        /// Counts the magnet statistic and plays the grab sound; the drop itself is done by
        /// ApplyPower.
        /// </summary>
        public void ApplyMagnetPower()
        {
            CheckForPinsGrabbedWithMagnet();
            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_magnet_getting_one_pin");
        }

        /// <summary>
        /// Tints the pin green and hides the range sphere in every case; only a standing pin gets
        /// the smoke, the delayed melt and the statistic.
        /// </summary>
        public void ApplyLabVialsPower(bool pWasDown)
        {
            _melted = true;
            pinRenderer.material.color = Color.green;
            labVialsRange.GetComponent<MeshRenderer>().enabled = false;
            labVialsRange.SetActiveRecursively(false);

            if (!pWasDown)
            {
                EffectsManager.Singleton.AddEffectInmediate(EffectsManager.EffectType.LAB_VIALS_SMOKE_EFFECT, _transform.position);
                StartCoroutine(Melt());
                CheckForPinsExplodedWithNitro();
            }
        }

        /// <summary>
        /// Waits a random time between the lab-vials minimum and maximum, then melts the pin only
        /// if nothing knocked it down meanwhile. It drops it, freezes it, disables its collider and
        /// plays the melt clip, logging an error when the clip is missing.
        /// </summary>
        IEnumerator Melt()
        {
            yield return new WaitForSeconds(Random.Range(LabVialsBoost.MINIMUM_PIN_TIME_BEFORE_MELTING, LabVialsBoost.MAXIMUM_PIN_TIME_BEFORE_MELTING));
            if (!IsDown)
            {
                DropPin();
                rigidbody.isKinematic = true;
                if (gameObject.collider)
                {
                    gameObject.collider.enabled = false;
                }
                if (gameObject.animation && gameObject.animation.GetClip(MELTING_ANIMATION_NAME))
                {
                    gameObject.animation.Play(MELTING_ANIMATION_NAME);
                }
                else
                {
                    if (LogManager.AllowsLog()) Debug.LogError("Game object does not have melting animation : " + MELTING_ANIMATION_NAME);
                }
            }
        }
        
        /// <summary>
        /// Zaps a standing pin and, while pLifeRemaining is above 0, sends rays to the nearest pins
        /// in range not yet affected by a power, at most TeslaBoost.MAX_RAYS_TO_CREATE and at most
        /// pinsToAffect of them. With two rays the counter ends at 3, so three
        /// ApplyTeslaDestroyEffect calls are needed to hide the pin.
        /// </summary>
        public void ApplyTeslaPower(float pRange, int pinsToAffect, int pLifeRemaining)
        {
            // Pins already down are skipped entirely, ray counter included.
            if (!_down)
            {                
                int pinsLeftToEvaluate = pinsToAffect;
                _affectedByPower = true;      
                DropPin();                            
                _teslaRayCounter++;
                
                if (pLifeRemaining > 0)
                {
                    List<ArcadePin> pins = GetPinsInRange(_transform.position, pRange, true);
                    pins = SortByNearest(pins, _transform.position);
                    
                    int generatedRays = 0;
                    
                    if (teslaRay && pins != null)
                    {
                        foreach (ArcadePin pin in pins)
                        {
                            if (generatedRays < TeslaBoost.MAX_RAYS_TO_CREATE && !pin.AffectedByPower && pin.gameObject != gameObject)
                            {
                                GameObject ray = (GameObject)GameObject.Instantiate(teslaRay, _transform.position, Quaternion.identity);
                                TeslaRay script = ray.GetComponent<TeslaRay>();

                                script.SetTrayectory(this.gameObject, pin, pRange, pinsToAffect, pLifeRemaining);
                                // Marking the target at once keeps later iterations and other rays
                                // from choosing it again.
                                pin.AffectedByPower = true;

                                generatedRays ++;
                                _teslaRayCounter++;
                                // The zap statistic grows by one per ray created.
                                CheckForPinsZappedWithTesla();
                                
                                // Only created rays use up the pinsToAffect budget; skipped pins
                                // do not.
                                pinsLeftToEvaluate --;
                                if (pinsLeftToEvaluate <= 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }   
            }          
        }


    /// <summary>
    /// Returns a new list in ascending distance from position and leaves the input order untouched.
    /// List.Sort is not stable, so pins at equal distance can come back in either order.
    /// </summary>
    public List<ArcadePin> SortByNearest(List<ArcadePin> pins, Vector3 position)
    {
        List<ArcadePin> result = new List<ArcadePin>();

        List<TeslaBoost.PinDistancePair> distances = new List<TeslaBoost.PinDistancePair>();

        foreach (ArcadePin pin in pins)
        {
            float distance = Vector3.Distance(pin.transform.position, position);
            TeslaBoost.PinDistancePair distancePair = new TeslaBoost.PinDistancePair(pin, distance);
            distances.Add(distancePair);
        }

        distances.Sort(delegate(TeslaBoost.PinDistancePair p1, TeslaBoost.PinDistancePair p2)
        {
            return p1.distanceToTeslaTransform.CompareTo(p2.distanceToTeslaTransform);
        });

        foreach (TeslaBoost.PinDistancePair pair in distances)
        {
            result.Add(pair.pin);
        }

        return result;
    }

    public void ApplyTeslaDestroyEffect()
    {
        // Each call removes one count; the effect, hiding and sound happen only on the call that
        // brings the counter to exactly 0.
        _teslaRayCounter--;
        
        if (_teslaRayCounter == 0)
        {
            EffectsManager.AddSpecialEffect(EffectsManager.EffectType.TESLA_DESTROY_EFFECT, _transform.position);
            HidePin();
            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tesla_pins_disintegrating");
        }
    }
    
    /// <summary>
    /// Marks the pin down, removes it from the action registry and deactivates the whole object.
    /// </summary>
    private void HidePin()
    {
        _down = true;
        ActionEventManager.RemoveActionObject(gameObject);
        gameObject.SetActiveRecursively(false);
    }
    
    #endregion POWER_MANAGEMENT

       /// <summary>
       /// Returns pins in range whether or not a power has already affected them.
       /// </summary>
       public static List<ArcadePin> GetPinsInRange(Vector3 pCenterPosition, float pRange)
       {
           return GetPinsInRange(pCenterPosition, pRange, false);
       }

       /// <summary>
       /// pRange acts as a diameter: the overlap radius is pRange / 2, so a range of 10 searches 5
       /// units around the centre. Only Pins-layer colliders tagged Pin with an ArcadePin count.
       /// The result is null when nothing qualifies, and an empty list when pins were found but all
       /// were filtered out as affected.
       /// </summary>
       public static List<ArcadePin> GetPinsInRange(Vector3 pCenterPosition, float pRange, bool pJustAvialables)
       {
           Collider[] allPins = Physics.OverlapSphere(pCenterPosition, pRange / 2, 1 << LayerMask.NameToLayer("Pins"));           
           if (allPins.Length == 0)
           {
               return null;
           }

           List<ArcadePin> pins = null;

           foreach (Collider pin in allPins)
           {
               if (pin.transform.gameObject.tag == "Pin" && pin.gameObject.layer == LayerMask.NameToLayer("Pins"))
               {
                   ArcadePin pinComponent = pin.gameObject.GetComponent<ArcadePin>();
                   if (pinComponent)
                   {
                       if (pins == null)
                       {
                           pins = new List<ArcadePin>();
                       }
                       
                       if (pJustAvialables && !pinComponent.AffectedByPower)
                       {                       
                            pins.Add(pinComponent);
                       }
                       else if(!pJustAvialables)
                       {
                           pins.Add(pinComponent);
                       }
                   }
               }
           }

           return pins;
       }

    /// <summary>
    /// Each statistic update reads the stored count, adds one and writes it back, and is skipped
    /// entirely in tutorial mode.
    /// </summary>
    private void CheckForPinsZappedWithTesla()
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode)
        {
            int pinsZappedWithTesla = PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_ZAPPED_WITH_TESLA, 0);
            pinsZappedWithTesla += 1;
            PBIngamePlayerPrefs.SetInt(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_ZAPPED_WITH_TESLA, pinsZappedWithTesla);
        }
    }

    private void CheckForPinsGrabbedWithMagnet()
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode)
        {
            int pinsGrabbedWithMagnet = PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_GRABBED_WITH_MAGNET, 0);
            pinsGrabbedWithMagnet += 1;
            PBIngamePlayerPrefs.SetInt(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_GRABBED_WITH_MAGNET, pinsGrabbedWithMagnet);
        }
    }

    private void CheckForPinsCuttedWithLaser()
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode)
        {
            int pinsCuttedWithLaser = PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_CUT_WITH_LASER, 0);
            pinsCuttedWithLaser += 1;
            PBIngamePlayerPrefs.SetInt(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_CUT_WITH_LASER, pinsCuttedWithLaser);
        }
    }

    private void CheckForPinsExplodedWithNitro()
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode)
        {
            int pinsExplodedWithNitro = PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_NITRO, 0);
            pinsExplodedWithNitro += 1;
            PBIngamePlayerPrefs.SetInt(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_PINS_EXPLODED_WITH_NITRO, pinsExplodedWithNitro);
        }
    }
}
