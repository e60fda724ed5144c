using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Menu character that swaps bear and tube bodies when the selected power changes, rotates to face
/// targets and plays animations and effects. It also exposes effect anchor points from the current
/// body's BearProperties.
/// </summary>
public class ArcadeVisualBear : MonoBehaviour
{	
	const string BEARS_PATH = "prefabs/character_and_tubes/bears/";
	const string TUBES_PATH = "prefabs/character_and_tubes/tubes/";
	const string DEFAULT_BEAR_NAME = "bear_regular_pf";
    const int COLLECT_ANIMATION_CALLBACK_ID = 1;							// arbitrary number that specifies the callback.
	
	//lists of bear and tube prefabs used for powerups
    public string[] bearNames;
    public string[] tubeNames;

    private Transform _bear;
    private Transform _tube;
    private Transform _transform;
    private Character.POWERUPS_TYPE _currentPower;
	private bool _inKinematicMode;

    private float _endKinematicModeTime;							// absolute time to end the klinematic mode
    private BearProperties _bearController;							// script that controls the properties of the bea ractivated with the current character
    private GameObject _bearControllerObject;						// prefab activated with the current character

    public GameObject crateCollectAnimation;						// The low poly crate collect animation
    public GameObject crateCollectHighDefAnimation;					// The high poly crate collect animation
    public Transform visualBearCameraTarget;						// target to look at with the arcade menu camera
    public IdCallbackWithTime callback;								// callback for controlling the collect effect time
    public float crateCollectEffectTime;							// how long will the crate collect effect take (this is necesary to control the callback)

	public GameObject shadow;										// object with the shadow projector

    public ParticleSystem costumeTransitionParticles;				// all the sparkly particles around the character when transitioning into a new power up costume
    public ParticleSystem flareTransitionParticles;					// the white flare particles when transitioning
    public ParticleSystem sparklesTransitionParticles;				// the small turning sparkle particles when transitioning
    public Animation costumeRingsParticles;							// the particles for tubes made out of rings when playing transition animation
    public Animation costumePipeParticles;							// the particles for tubes made out of pipes when playing transition animation
	
	public ParticleSystem[] particles; 								// path: ArcadeCharacterController_pf/CharacterMenu/ArcadeVisualBear/particleHolder
	
	#region cache Private
	private GameObject _bearSelected;
	private bool _firstPower = true;
	

	private int _currentRotationId;
	#endregion
	#region cache Private
	private bool _doneRotatingBack = true;
	#endregion
	#region UnityMethods
    void Awake()
    {
		//cache for performance
        _transform = transform;
    }
    void Start()
    {
        InitializeVisualBear();

        if (crateCollectAnimation) crateCollectAnimation.SetActiveRecursively(false);
        if (crateCollectHighDefAnimation) crateCollectHighDefAnimation.SetActiveRecursively(false);
		
		// This runs after InitializeVisualBear so the transition particles start silent.
		CancelTrasitionFX();
    }
	#endregion
	
	
	#region classMethods
    /// <summary>
    /// called when the visual bear is null;
    /// </summary>
    void InitializeVisualBear()
    {
        _currentPower = Character.POWERUPS_TYPE.NONE;
        _firstPower = false;
		
        // The default body is an existing child found by name. If it is missing, _bear and _tube
        // stay null and Update does nothing.
        Transform defaultBearTransform = transform.Find(DEFAULT_BEAR_NAME);
        if (defaultBearTransform)
        {
			// get bear object and set it's property values
            _bearControllerObject = defaultBearTransform.gameObject;
			// The child must carry BearProperties. Otherwise _bearController is null and the next
			// line throws.
			GetPropertiesFromBear();
            _bear = _bearController.bear.transform;
            _tube = _bearController.tube.transform;
			
			_bearControllerObject.transform.parent = transform;					// put the bear in the scene
			_bearControllerObject.transform.localRotation = Quaternion.identity;	// in case the scale gets messed up		
        }
    }
	
	/// <summary>
	///  resets the visual bear transform
	/// </summary>
	public void ResetTransform()
	{
		// This does not set the rotation flag back to true. IsDoneRotatingBack stays false until
		// another rotation completes.
		CancelRotateBack();
		CancelTrasitionFX();
		DisableParticles();
	}
	
    /// <summary>
    /// changes texture based on current power or lack of power. puts on new suit. called after changing power boost.
    /// </summary>
    public void UpdateCharacter()
    {
		Character.POWERUPS_TYPE newPower = Character.POWERUPS_TYPE.NONE;
	
		if (BoostManager.Singleton.IsBoostSelected)
		{
			newPower = BoostManager.Singleton.SelectedBoostId;
		}
				
		// _firstPower forces a reload even when the power has not changed.
		if(_currentPower != newPower || _firstPower)
		{
			if(!BoostManager.Singleton.IsBoostSelected)
			{
				_currentPower = Character.POWERUPS_TYPE.NONE;
			}
			// we need to load the costume of the previous character before updating
			if(TubeTexturesManager.Instance.NeedEffect == true)
			{
        		// The handler is subscribed before LoadTexturesOfType runs, so it is in place
        		// whenever the event is raised. Each handler removes itself on its first call.
        		TubeTexturesManager.Instance.OnTexturesLoaded += OnTexturesLoadedWithEffect;
				// NeedEffect is consumed here, so only this one change plays the sparkle
				// transition.
				TubeTexturesManager.Instance.NeedEffect = false;
			}
			else
			{
				TubeTexturesManager.Instance.OnTexturesLoaded += OnTexturesLoaded;
			}
			
			_firstPower = false;
			_currentPower = newPower;
			TubeTexturesManager.Instance.LoadTexturesOfType(_currentPower);
		}

    }
	
	/// <summary>
	///  messy way of having the visual transition effects play. This is needed because things get messed up when the WaitForSeconds are called and the textures are loaded.
	/// </summary>
	IEnumerator PlayAnimations()
	{
		// The old body stays visible for these 0.4 s, and the sparkle effect starts only after the
		// swap below.
		yield return new WaitForSeconds(0.4f);// the timing of the actual transition: locked new costume * 0.2f + effect time * 0.2f;
				
		Destroy(_bearControllerObject);
	    TubeTexturesManager.Instance.UnloadAllTexturesExcept(_currentPower);   //unload all other character textures

	    // The new body is spawned with identity rotation, then parented, then given identity local
	    // rotation. This way it faces the same way as this object whatever its current rotation.
	    _bearControllerObject = (GameObject)Instantiate(_bearSelected, transform.position, Quaternion.identity); //create a new copy of current character
	    GetPropertiesFromBear();
	    _bear = _bearController.bear.transform;
	    _tube = _bearController.tube.transform;

	    _bearControllerObject.transform.parent = transform;                     //put the character in the scene
	    _bearControllerObject.transform.localRotation = Quaternion.identity;    //in case the scale gets messed up    
		
		PlayChangeCostumeAnimation();
	}
	
	/// <summary>
	///  This checks to see when all the textures are loaded.
	/// </summary>
    /// <param name="pSender"></param>
	/// <param name="pPower"></param>
    void OnTexturesLoadedWithEffect(TubeTexturesManager pSender, Character.POWERUPS_TYPE pPower)
    {
        TubeTexturesManager.Instance.OnTexturesLoaded -= OnTexturesLoadedWithEffect;
        if (pPower == _currentPower)
        {
            if (_bearController != null)
            {
                _bearController.DestroyAllAssets();
            }

            // bearNames is indexed by the enum value, including NONE. Its order must match
            // POWERUPS_TYPE, or this throws out of range.
            PrefabsManager.UnloadAsset(bearNames[(int)_currentPower], BEARS_PATH); //to make usre that if we have the same character we reload new textures
            // Unloading first makes LoadAsset return a fresh asset, so a reload of the same
            // character picks up the newly loaded textures.
            _bearSelected = PrefabsManager.LoadAsset(bearNames[(int)_currentPower], BEARS_PATH);

			StartCoroutine(PlayAnimations());

        }
    }
	
	/// <summary>
	///  This checks to see when all the textures are loaded.
	/// </summary>
    /// <param name="pSender"></param>
	/// <param name="pPower"></param>
    void OnTexturesLoaded(TubeTexturesManager pSender, Character.POWERUPS_TYPE pPower)
    {
		TubeTexturesManager.Instance.OnTexturesLoaded -= OnTexturesLoaded;
		if (pPower == _currentPower) //changing characters, swap out bodies
		{
			if (_bearController != null)
			{
				_bearController.DestroyAllAssets();
			}
			PrefabsManager.UnloadAsset(bearNames[(int)_currentPower], BEARS_PATH); //to make usre that if we have the same character we reload new textures
	        // This path swaps the body at once with no transition effect. DestroyImmediate removes
	        // the old body before the new one is created in the same frame.
	        DestroyImmediate(_bearControllerObject, true);
			TubeTexturesManager.Instance.UnloadAllTexturesExcept(_currentPower);

	        _bearControllerObject = (GameObject)Instantiate(PrefabsManager.LoadAsset(bearNames[(int)_currentPower], BEARS_PATH), transform.position, Quaternion.identity);

			GetPropertiesFromBear();
			_bear = _bearController.bear.transform;
			_tube = _bearController.tube.transform;

	        _bearControllerObject.transform.parent = transform;
	        _bearControllerObject.transform.localRotation = Quaternion.identity;
		}
    }
	
	/// <summary>
	///  updates the bear to the position it should be in. So that the bear doesn't look like it's swaying.
	/// </summary>
	void Update()
    {
	    if (_bear != null)
	    {
			// The bear eases back to its parent each frame at a rate of 2 x deltaTime. At 60 fps
			// that closes about 3.3% of the gap per frame.
			_bear.position = Vector3.Lerp(_bear.position, _bear.transform.parent.position, Time.deltaTime * 2.0f);
	        // Kinematic mode ends on the first frame after Time.time passes the end time. It only
	        // ends while _bear is set.
	        if (_inKinematicMode && _endKinematicModeTime < Time.time)
	        {
	            _inKinematicMode = false;
	        }
	    }
    }
	
	/// <summary>
	///  shows or hides the shadow
	/// </summary>
	/// <param name="pShow"></param>
	public void ShowShadow(bool pShow)
	{
	    // shadow must be assigned.
	    shadow.SetActiveRecursively(pShow);
	}
	
	/// <summary>
	/// call to rotate the visual bear to a target rotation
	/// </summary>
	/// <param name="pRotation"></param>
	/// <param name="pDirection"></param>
	/// <param name="pFastRotation"></param>
	public void RotateTo(Transform pRotation, float pDirection,bool pFastRotation)
	{
		_doneRotatingBack = false;
		// The id marks the latest rotation. Completions from an older iTween tween or RotateBackTo
		// loop carry a stale id, so OnRotationEnded ignores them and the flag stays false.
		_currentRotationId ++;
		
		CancelRotateBack(); //cancel in case it's rotating currently from a previous rotation 
		if(pFastRotation)
		{
			StartCoroutine(RotateBackTo(pRotation,pDirection,_currentRotationId));
		}
		else
		{
			// The slow path is a 0.45 s linear iTween and does not use pDirection.
			Hashtable hash = new Hashtable();
			hash.Add("rotation", pRotation);
			hash.Add("time", 0.45f);
			hash.Add("easetype", iTween.EaseType.linear);
			hash.Add("oncomplete", "OnRotationEndedITween");
			hash.Add("oncompletetarget",this.gameObject);
			// iTween hands oncompleteparams back as passed. The id goes in as a string and
			// OnRotationEndedITween parses it back to an int.
			hash.Add("oncompleteparams",_currentRotationId.ToString());
			iTween.RotateTo(gameObject, hash);
		}
	}
	
	/// <summary>
	/// cancels all ongoing rotations
	/// </summary>
	public void CancelRotateBack()
	{
		iTween.Stop(gameObject);
		// Advancing the id makes any running RotateBackTo loop exit on its next frame, while
		// other coroutines on this component keep running.
		_currentRotationId ++;
	}
	
	/// <summary>
	///  rotates back to default position with a set speed
	/// </summary>
	/// <param name="pRotation"></param>
	/// <param name="pDirection"></param>
	/// <param name="pRotationId"></param>
	IEnumerator RotateBackTo(Transform pRotation, float pDirection, int pRotationId)
	{
		float rotateSpeed = 300f;
		float currentAngle = 0f;
		float previousDif = float.MaxValue;
		
		bool useLerp = false;						// this when the rotation gets closer to the target. It will use this transition to lerp to the target.
		do
		{
			// The goal keeps the current x and z and takes only y from the target. It is rebuilt
			// every frame, so a moving target is followed.
			Quaternion goalRotation = Quaternion.Euler(_transform.eulerAngles.x,pRotation.eulerAngles.y,_transform.eulerAngles.z);
			
			//These rotations are bad, but we need to compare the object's current rotation and it's target rotation.
			//These transforms are used because ie player 1 may be near (0,160,0) and the target could be (0,-170,0), even though it's only 30 degrees off, it's using two different rotation spaces, so we would need to modulo to get it right.
			//Modulo transform from a quaternion is bad, and it screws up rotation.
			if(useLerp)
			{
				// Once easing, it turns at up to 100 deg/s straight toward the goal, so pDirection
				// no longer matters.
				_transform.rotation = Quaternion.RotateTowards(_transform.rotation,goalRotation,100f*Time.deltaTime);
			}
			else
			{
				_transform.Rotate(0,pDirection*rotateSpeed*Time.deltaTime,0);
			}
			currentAngle = Mathf.Abs(Quaternion.Angle(_transform.rotation,goalRotation));
		
			//If the rotations get within 10f degrees, set it to use lerping.
			//This is to make it rotate like: very fast to start then ease out towards the end.
			if(previousDif < Mathf.Abs(currentAngle) && previousDif <= 10f)
			{
				useLerp = true;
			}
			previousDif = Mathf.Abs(currentAngle);
		
			yield return null;
		
		}while(currentAngle >= 0.1f && _currentRotationId == pRotationId);
		
		OnRotationEnded(pRotationId);	
	}
	
	public void OnRotationEnded(int val)
	{
		if(val == _currentRotationId)
		{
			_doneRotatingBack = true;
		}
	}
	public void OnRotationEndedITween(string val)
	{
		OnRotationEnded(int.Parse(val));
	}
	
	/// <summary>
	/// returns if the rotation if finished
	/// </summary>
	/// <returns></returns>
	public bool IsDoneRotatingBack()
	{
		// True at start. It is false from each RotateTo until that same rotation finishes.
		return _doneRotatingBack;
	}
	
	/// <summary>
	///  play scale animation 
	/// </summary>
	/// <param name="inflateValue"></param>
	public void Inflate(Vector3 inflateValue)
	{
	}
	
	/// <summary>
	///  play scale animation
	/// </summary>
	/// <param name="inflateValue"></param>
	public void Deinflate(Vector3 inflateValue)
	{
	}
	
	/// <summary>
	/// Used to hide the character currently used for the visual bear.
	/// </summary>
	public void HideCurrentBear()
	{
		if(_bearControllerObject)
		{
			MenuManager.SetVisible(_bearControllerObject.gameObject, false);
		}
	}
	
	#region EffectMethods
	/// <summary>
	/// Returns the current animation length of the requested animation. bear_stand.
	/// </summary>
	/// <param name="pAnimation"></param>
	/// <returns></returns>
	public float GetAnimationLength(BEAR_ANIMATION pAnimation)
	{
		
		float ret = 0.0f;
		if(_bearController != null)
		{
			string aniamtionName = _bearController.GetBearAnimationName(pAnimation);
			if(_bear.animation != null)
			{
				AnimationState animationState = _bear.animation[aniamtionName];
				if(animationState != null)
				{
					ret = animationState.length;
				}
			}
		}
		// Returns 0 when there is no controller, no Animation or no such clip. This cannot be told
		// apart from a zero-length clip.
		return ret;
	}
	
	/// <summary>
	/// changes the bear animations. If pForce is true, it will play the animation over again, if it's already playing.
	/// </summary>
	/// <param name="pAnimation"></param>
	/// <param name="pForce"></param>
	public void ChangeAnimation(BEAR_ANIMATION pAnimation,bool pForce = false)
	{
		// While a kinematic animation runs, all regular animation changes are ignored rather than
		// queued.
		if(_inKinematicMode == false)
		{
			if (_tube)
			{
				if (_tube.animation && _tube.animation.GetClipCount() > 0)
				{
				    string aniamtionName = _bearController.GetTubeAnimationName(pAnimation);
					if (_tube.animation[aniamtionName])
					{
						// CrossFade is skipped if the clip is already playing. With pForce the
						// clip is stopped first, so it restarts from the beginning.
						if(!_tube.animation.IsPlaying(aniamtionName))
						{
							_tube.animation.CrossFade(aniamtionName);
						}
						else if(pForce)
						{
							_tube.animation.Stop(aniamtionName);
							_tube.animation.CrossFade(aniamtionName);
						}
					}
					else if (LogManager.AllowsLog())
					{
					    Debug.LogError(_tube.gameObject.name + " does not have the " + aniamtionName + " animation.");
					}
				}
				else if (LogManager.AllowsLog())
				{
				    Debug.LogError("Impossible to change the animation, because game object " + _tube.gameObject.name + " does not have an animation componenet");
				}
			}
			if (_bear)
			{
				if (_bear.animation && _bear.animation.GetClipCount() > 0)
				{
				    string aniamtionName = _bearController.GetBearAnimationName(pAnimation);
					if (_bear.animation[aniamtionName])
					{
						if(!_bear.animation.IsPlaying(aniamtionName))
						{
							_bear.animation.CrossFade(aniamtionName);
						}
						else if(pForce)
						{
							_bear.animation.Stop(aniamtionName);
							_bear.animation.CrossFade(aniamtionName);
						}
					}
					else if (LogManager.AllowsLog())
					{
					    Debug.LogError(_bear.gameObject.name + " does not have the " + aniamtionName + " animation.");
					}
				}
				else if (LogManager.AllowsLog())
				{
				    Debug.LogError("Impossible to change the animation, because game object " + _bear.gameObject.name + " does not have an animation componenet");
				}
			}
		}
	}


    /// <summary>
    /// grabs the animation class used for bear stuff from the bear script.
    /// </summary>
    void GetPropertiesFromBear()
    {
        // If the component is missing, _bearController keeps its previous value and only a warning
        // is logged.
        if (_bearControllerObject != null && _bearControllerObject.GetComponent<BearProperties>() != null)
        {
            _bearController = _bearControllerObject.GetComponent<BearProperties>();
        }
        else if (LogManager.AllowsLog())
        {
            Debug.LogWarning("The bear controller was not set");
        }
    }

    /// <summary>
	///  if we have the bear_fly a case,this methods will show only the propeller from that bear,and will
    ///  hide the pig figurine from the bear
    /// </summary>
	public void ShowProp()
	{
		if(_bearController != null)
		    _bearController.SetVisibleProp(true);
	}

    
    /// <summary>
	///  if we have the bear_fly a case,this methods will hide only the propeller from that bear,and will
    ///  hide all the props from the bear
    /// </summary>
	public void HideProp()
	{
	    if (_bearController != null)
	        _bearController.SetVisibleProp(false);
	}
	

	
	/// <summary>
	///  calls the function that is specific to the current bear being used.
	/// </summary>
	/// <param name="pStatus"></param>
	public virtual void PlayStatusAnimations(BearProperties.EFFECT_STATUS pStatus)
	{
	    if (_bearController)
        {
	        _bearController.PlayStatusAnimations(pStatus);
	    }
	    else if (LogManager.AllowsLog())
		{
            Debug.LogWarning("The bear controller was not set");
	    }
	}

    /// <summary>
    /// calls the function that is specific to the current bear being used.
    /// </summary>
    /// <returns>Source Point</returns>
    public Transform GetFireSourcePoint()
    {
        // The anchor getters here all return null when no BearProperties has been found.
        if (_bearController) return _bearController.GetFireSourcePoint();
        if (LogManager.AllowsLog())
        {
            Debug.LogWarning("The bear controller was not set");
        }
        return null;
    }
	
	
	/// <summary>
    /// calls the function that is specific to the current bear being used.
    /// </summary>
    /// <returns>Source Point</returns>
	public Transform GetLabVialSourcePoint()
	{
	    if (_bearController) return _bearController.GetLabVialSourcePoint();
	    if (LogManager.AllowsLog())
	    {
	        Debug.LogWarning("The bear controller was not set");
	    }
	    return null;
	}
	
    /// <summary>
    /// calls the function that is specific to the current bear being used.
    /// </summary>
    /// <returns>Source Point</returns>
    public Transform GetHorseShoeSourcePoint()
    {
        if (_bearController) return _bearController.GetHorseShoeSourcePoint();
        if (LogManager.AllowsLog())
        {
            Debug.LogWarning("The bear controller was not set");
        }
        return null;
    }

    /// <summary>
    /// calls the function that is specific to the current bear being used.
    /// </summary>
	/// <returns></returns>
	public Transform GetLeftTeslaCoilTransform()
	{
	    if (_bearController) return _bearController.GetLeftTeslaCoilTransform();
	    if (LogManager.AllowsLog())
	    {
	        Debug.LogWarning("The bear controller was not set");
	    }
	    return null;
	}

    /// <summary>
    /// calls the function that is specific to the current bear being used.
    /// </summary>
	/// <returns></returns>
	public Transform GetRightTeslaCoilTransform()
	{
	    if (_bearController) return _bearController.GetRightTeslaCoilTransform();
	    if (LogManager.AllowsLog())
	    {
	        Debug.LogWarning("The bear controller was not set");
	    }
	    return null;
	}

    /// <summary>
    /// calls the function that is specific to the current bear being used.
    /// </summary>
	/// <returns></returns>
	public Transform GetLeftLogicTeslaCoilCenter()
	{
	    if (_bearController) return _bearController.GetLeftLogicTeslaCoilCenter();
	    if (LogManager.AllowsLog())
	    {
	        Debug.LogWarning("The bear controller was not set");
	    }
	    return null;
	}

    /// <summary>
    /// calls the function that is specific to the current bear being used.
    /// </summary>
	/// <returns></returns>
	public Transform GetRightLogicTeslaCoilCenter()
	{
	    if (_bearController) return _bearController.GetRightLogicTeslaCoilCenter();
	    if (LogManager.AllowsLog())
	    {
	        Debug.LogWarning("The bear controller was not set");
	    }
	    return null;
	}
	#endregion
	
	/// <summary>
	/// Starts the crate collect animation and schedules it to stop.
	/// </summary>
	public void PlayCollectAnimation()
    {
        if (GraphicsManager.currentQuality == GraphicsManager.CURRENT_QUALITY.HIGH)
        {
	        //If there is a high def collect animatio set, activate it
	        if (crateCollectHighDefAnimation)	crateCollectHighDefAnimation.SetActiveRecursively(true);//activates the collect animation
	        else if (LogManager.AllowsLog())	Debug.LogError("no collect animaion has been assigned");
        }
        else
        {
            //Low def gfx is on. Just play normal animation.
            if (crateCollectAnimation)	crateCollectAnimation.SetActiveRecursively(true);//activates the collect animation
            else if (LogManager.AllowsLog())	Debug.LogError("no collect animaion has been assigned");
        }
		
		//stop collect animation after crateCollectEffectTime;
		callback.CallbackAfterSeconds(COLLECT_ANIMATION_CALLBACK_ID,crateCollectEffectTime,StopCollectAnimation);
	}
	
	void StopCollectAnimation(IdCallbackWithTime pSender)
    {
        // Quality is read again at stop time rather than remembered from PlayCollectAnimation.
        if (GraphicsManager.currentQuality == GraphicsManager.CURRENT_QUALITY.HIGH)
        {
	        //If there is a high def animation
	        if (crateCollectHighDefAnimation)	crateCollectHighDefAnimation.SetActiveRecursively(false);//deactivates the collect animation
	        else if (LogManager.AllowsLog())	Debug.LogError("no collect animaion has been assigned");
        }
        else
        {
           //Low def enabled -> stop normal animation.
           if (crateCollectAnimation)	crateCollectAnimation.SetActiveRecursively(false);//deactivates the collect animation
           else if (LogManager.AllowsLog())	Debug.LogError("no collect animaion has been assigned");
        }
    }

    /// <summary>
    /// This method plays an animation on the Bear with the given name.
    /// The name can be used in a switch on the animator to override the animation that is currently playing. 
    /// For example: crating collecting overriding the currently playing statemachine animations.
    /// </summary>
    /// <param name="pName">Name of the animation to start</param>
    /// <param name="pTime">Time in seconds this animations plays</param>
    public void PlayKinematicAnimation(string pName, float pTime)
	{
        // _bear must be set. If it lacks a clip named pName, nothing changes and kinematic mode is
        // not entered.
        if(_bear.animation[pName])
        {
            _inKinematicMode = true;
            // Uses absolute game time, compared in Update.
            _endKinematicModeTime = Time.time + pTime;
            _bear.animation.CrossFade(pName);
        }
    }
	
	/// <summary>
	///  play sstart transition animation when the character changes costumes.
	/// </summary>
	public void PlayChangeCostumeAnimation()
	{
		// Stopping everything first makes the Play calls in EnableParticles restart the effects
		// from the beginning.
		DisableParticles();
		flareTransitionParticles.enableEmission = true;
		costumeTransitionParticles.enableEmission = true;
		sparklesTransitionParticles.enableEmission = true;
		
		// This advances the costume particles by 5 s so the burst appears already spread out on
		// the first frame.
		costumeTransitionParticles.Simulate(5f);
		costumeRingsParticles.Play();
		costumePipeParticles.Play();
		EnableParticles();
		
		// Emission is turned off again 0.5 s later.
		StartCoroutine(TurnOffFX());
	}
	
	/// <summary>
	/// drop the transition particles, from 
	/// </summary>
	/// <returns></returns>
	IEnumerator TurnOffFX()
	{
		yield return new WaitForSeconds(0.5f);
		DisableParticles();
		costumeTransitionParticles.enableEmission = false;
		flareTransitionParticles.enableEmission = false;
		sparklesTransitionParticles.enableEmission = false;
	}
	
	/// <summary>
	/// cancels animations associated with chracter changes
	/// </summary>
	void CancelTrasitionFX()
	{
		costumeTransitionParticles.enableEmission = false;
		flareTransitionParticles.enableEmission = false;
		sparklesTransitionParticles.enableEmission = false;
		costumeTransitionParticles.Stop();
		flareTransitionParticles.Stop();
	}
	
	/// <summary>
	///  enables all the particle objects in the character
	/// </summary>
	void EnableParticles()
	{
		costumePipeParticles.gameObject.SetActive(true);
		// These also activate the crate collect objects. Both must be assigned, as must every
		// entry of particles.
		crateCollectAnimation.gameObject.SetActive(true);
		crateCollectHighDefAnimation.gameObject.SetActive(true);
		foreach(ParticleSystem particle in particles)
	    {
	        particle.Play();
	    }
	}
	
	/// <summary>
	///  turns off the particule objects in the character
	/// </summary>
	void DisableParticles()
	{
		foreach(ParticleSystem particle in particles)
	    {
	        particle.Stop();
	    }
		costumePipeParticles.gameObject.SetActive(false);
		
		crateCollectAnimation.gameObject.SetActive(false);
		crateCollectHighDefAnimation.gameObject.SetActive(false);
		
	}

    public void StartSnowBallThrowAnimation() { }

    public void StartBalloonPopAnimation() { }
	
    public void StartTraceAnimation() { }
	
    public void StopTraceAnimation() { }
	
    public void StopTrailAnimation() { }
	
    public void StartTrailAnimation() { }

    public void StartJetBoostAnimation() { }

    public void StoptJetBoostAnimation() { }

    public void PlayEffectIdleAnimation() { }

    public void PlayEffectLoadingAnimation() { }

    public void PlayFinishAnimation() { }

    public void StopBalloonPopAnimation() { }
}
	#endregion
