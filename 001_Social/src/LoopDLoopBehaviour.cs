using UnityEngine;

/// <summary>
/// This class controls the logic of a DLoop
/// </summary>
public class LoopDLoopBehaviour : MonoBehaviour
{
    /// <summary>
    /// Clip name looked up on the loop prefab's Animation; it must match the imported clip or the
    /// indexer returns null.
    /// </summary>
    protected const string LOOP_ANIMATION_NAME = "Take 001";
	
	/// <summary>
	/// An animated prefab that represents the physical DLoop.
	/// </summary>
	public GameObject loopAnimationGameObject;

    /// <summary>
    /// The front entrance to the DLoop
    /// </summary>
    public GameObject frontEntrance;

    /// <summary>
    /// The entry point of animated prefab when the character enters 
    /// through the front entrance
    /// </summary>
    public Transform frontEntranceLoopAnimationReference;

    /// <summary>
    /// The back entrance to the DLoop
    /// </summary>
    public GameObject backEntrance;

    /// <summary>
    /// The entry point of animated prefab when the character enters 
    /// through the back entrance
    /// </summary>
    public Transform backEntranceLoopAnimationReference;

    /// <summary>
    /// The distance the character will travel to get to the exit
    /// </summary>
    public float loopDistance;

    protected Animation _loopAnimation;

    protected LoopAnimationBehaviour _loopAnimationBehaviour;

    /// <summary>
    /// True from a successful start until another entrance fires or a new shot resets state.
    /// </summary>
    protected bool _isDoingLoop;

    // We need to store the last sender to avoid triggering more than once
    protected GameObject _lastSender;
	
	/// <summary>
	/// Ons the start.
	/// </summary>
	private void Start()
	{
		GameEventObservable.Instance.AddObserver(GameEventOcurred);
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	private void OnDestroy()
	{
		GameEventObservable.Instance.RemoveObserver(GameEventOcurred);
	}
	
	/// <summary>
	/// Gets the loop animation game object.
	/// </summary>
	/// <value>The loop animation game object.</value>
	protected GameObject LoopAnimationGameObject {
		get {
			// Only logs; callers still dereference the null result.
			if(loopAnimationGameObject == null) {
				if(LogManager.AllowsLog()) {
					Debug.LogError("Loop animation game object is null");
				}
			}
			return loopAnimationGameObject;
		}
	}
    
    /// <summary>
    /// Gets the loop animation.
    /// </summary>
    /// <value>The loop animation.</value>
    protected Animation LoopAnimation {
        get {
                // Cached after the first lookup, so swapping the prefab at runtime is not picked
                // up.
                if(_loopAnimation == null) {
                _loopAnimation = LoopAnimationGameObject.GetComponent<Animation>();
            }
                return _loopAnimation;
        }
    }

    protected LoopAnimationBehaviour LoopBehaviour {
        get {
            if(_loopAnimationBehaviour == null) {
                _loopAnimationBehaviour = LoopAnimationGameObject.GetComponent<LoopAnimationBehaviour>();
            }
            return _loopAnimationBehaviour;
        }
    }

    /// <summary>
    /// Raises the collider event.
    /// </summary>
    /// <param name="pObject">P object.</param>
    /// <param name="pSender">P sender.</param>
    public void GameObjectDidEnterLoop(GameObject pObject, GameObject pSender)
    {
		// Only characters can do the loop.
	    if(pObject.tag == "Player") {
	        var arcadeCharacter = pObject.gameObject.GetComponent<ArcadeCharacter>();
            if(arcadeCharacter) {
	            // If the character is already on the loop and someone else passes, then return
	            if(_isDoingLoop) {
	                // A different entrance firing mid-loop aborts the loop rather than starting a
	                // new one.
	                if(_lastSender != pSender) {
						_isDoingLoop = false;
						_lastSender = null;
						ResetLoopAnimation();
	                    
	                    // If some other character accidentally passes through the entrance
	                    // while the current character is doing D-Loop, then this needs to be called
	                    // so the character can get properly reset. Otherwise, the character would get
	                    // stuck in D-Loop
	                    arcadeCharacter.LoopDLoopAnimationFinished();
	                }
	            } else {
	                // If we've already registered this entrance, then don't do it again
	                if (_lastSender != pSender) {
	                    _lastSender = pSender;
	                    // Rewind before moving the prefab so the pose starts from the first frame
	                    // at the new anchor.
	                    ResetLoopAnimation();
	
	                    // When the characters enters through the front, we rotate 
	                    // so it can point to the opposite direction. When the 
	                    // character enters through the back, we don't
	                    Vector3 normalizedDirection = backEntrance.transform.forward.normalized * -1;
	                    if(pSender == frontEntrance) {
	                        LoopAnimation.transform.position = frontEntranceLoopAnimationReference.transform.position;
	                        LoopAnimation.transform.rotation = frontEntranceLoopAnimationReference.rotation;
	                    } else {
	                        normalizedDirection = frontEntrance.transform.forward.normalized * -1;
	                        LoopAnimation.transform.position = backEntranceLoopAnimationReference.transform.position;
	                        LoopAnimation.transform.rotation = backEntranceLoopAnimationReference.rotation;
	                    }
	
	                    // We need to know if the character is fast enough to make it through the end, if not, then reset the character.
	                    // Once we know the speed, we need to match the speed with the animation speed for matching
	                    if(arcadeCharacter.IsCharacterCapableOfPerformingLoop(this)) {
	                        LoopBehaviour.AnimationDuration = arcadeCharacter.LoopDLoopAnimationDuration(loopDistance); 
	                        // Speed scales the clip to the character's duration, e.g. a 2 s clip
	                        // over a 4 s duration plays at 0.5.
	                        LoopAnimation[LOOP_ANIMATION_NAME].speed = 
	                            LoopAnimation[LOOP_ANIMATION_NAME].length / LoopBehaviour.AnimationDuration; // expected animation length
	                        arcadeCharacter.SetUpForLoopDLoop(LoopBehaviour, normalizedDirection);
	                        _isDoingLoop = true;
	                        // Sample applies the rewound first frame before playing, so the
	                        // character snaps to the start pose.
	                        LoopAnimation.Sample();
	                        LoopAnimation.Play(LOOP_ANIMATION_NAME);

                            if (!ArcadeTutorialManager.IsOnTutorialMode)
                            {
                                // Sends progress value 100 on every completed start outside
                                // tutorial mode.
                                AchievementManager.Instance.RegisterAchievementProgress("Vomit_Comet", 100);
                            }
	                    }
	                }
	            }
            }
        }
    }
	
	/// <summary>
	/// Games the event ocurred.
	/// </summary>
	/// <param name="pEventId">P event identifier.</param>
	private void GameEventOcurred(GameEventObservable.GAME_EVENTS pEventId)
	{
		if(pEventId == GameEventObservable.GAME_EVENTS.NEW_PLAYER_SHOOT_WILL_START || 
			pEventId == GameEventObservable.GAME_EVENTS.FIRST_PLAYER_SHOOT_WILL_START) {
			// Every new shot clears loop state so a loop left unfinished by the previous shot
			// cannot block entry.
			ResetState();
		}
	}
	
	/// <summary>
	/// Resets the state.
	/// </summary>
	private void ResetState()
	{
		ResetLoopAnimation();
        
        _lastSender = null;
        _isDoingLoop = false;		
	}
	
	/// <summary>
	/// Resets the loop animation.
	/// </summary>
	private void ResetLoopAnimation()
	{
		LoopAnimation.Stop(LOOP_ANIMATION_NAME);
		LoopAnimation[LOOP_ANIMATION_NAME].normalizedTime = 0;
		LoopAnimation.Rewind();		
	}
}
