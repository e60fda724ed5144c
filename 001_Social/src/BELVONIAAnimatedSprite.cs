/*
 * Plays a keyframed, frame-by-frame animation built from child objects, each child driven by its
 * own timeline. A binary asset is loaded once at initialization. Each tick of Update or
 * FixedUpdate then calls GotoNextFrame. That method runs a keyframe action on the current frame if
 * one exists. Otherwise it plays that frame's sound, advances, and pushes the new frame to every
 * timeline. Labels name frames for the GotoAndPlay and GotoAndStop calls, and a tint colour from
 * Transformations is multiplied into the child sprites after each frame change.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public sealed class BELVONIAAnimatedSprite : FPLAnimatedObject
{  
    public TextAsset animatedSpriteBinary;
    public string soundGroupName = "DefaultSoundGroup";
    public BELVONIASoundChannel.Priorities soundPriority = BELVONIASoundChannel.Priorities.Normal;
   
	/// <summary>
	/// Channel values of 0.5 act as the neutral point for the tinting in ApplyColorToChildren, so
	/// the idle colour leaves child colours unchanged.
	/// </summary>
	public static readonly Color DEFAULT_PRESSED_COLOR = new Color(0.7f, 0.7f, 0.7f, 0.5f);
    public static readonly Color DEFAULT_DISABLED_COLOR = new Color(0.3f, 0.3f, 0.3f, 0.5f);
    public static readonly Color DEFAULT_IDLE_COLOR		= new Color(0.5f, 0.5f, 0.5f, 0.5f);

    public Color pressedColor = DEFAULT_PRESSED_COLOR;
    public Color disableColor = DEFAULT_DISABLED_COLOR;
    private Color _idleColor = DEFAULT_IDLE_COLOR;

    private int _currentFrame;
    private int _totalFrames;
    private bool _isPlaying;
    /// <summary>
    /// Static, so one assignment pauses every instance at once, except those with
    /// _ignoreAllAnimationsPaused set.
    /// </summary>
    private static bool _areAllAnimationsPaused;
    private bool _ignoreAllAnimationsPaused;
    private bool _isDisabled;

    private Dictionary<string, int> _labels = new Dictionary<string, int>();
    private Dictionary<int, BELVONIAKeyFrameAction> _actions = new Dictionary<int, BELVONIAKeyFrameAction>();
    private Dictionary<int, string> _sounds = new Dictionary<int, string>();
    private Dictionary<string, FPLAnimatedObjectTimeline> _timelines = new Dictionary<string, FPLAnimatedObjectTimeline>();

    /// <summary>
    /// Tint taken from Transformations and multiplied into child sprites by ApplyColorToChildren.
    /// </summary>
    private Color _color = BELVONIASprite.DEFAULT_SPRITE_COLOR; 

    [SerializeField]
    private BELVONIASprite _sprite;
    public bool preloadSounds;
	
    public bool isChildrenColorUpdateEnabled;
    private bool _resetWhenBecameVisible = true;
    public bool useUpdate;

    public static bool AreAllAnimationsPaused
    {
        get {return _areAllAnimationsPaused;}
        set {_areAllAnimationsPaused = value;}
    }

    public bool ResetWhenBecameVisible
    {
        get {return _resetWhenBecameVisible;}
        set {_resetWhenBecameVisible = value;}
    }

    public bool IgnoreAllAnimationsPaused
    {
        get {return _ignoreAllAnimationsPaused;}
        set {_ignoreAllAnimationsPaused = value;}
    }
    
    public int TotalFrames
    {
        set {_totalFrames = value;}
        get {return _totalFrames;}
    }
    
    public bool IsPlaying
    {
        set {_isPlaying = value;}
        // The setter stores the raw flag, but the getter also honours the global pause. Callers
        // can therefore read false right after setting true.
        get {return _isPlaying && (!_areAllAnimationsPaused || _ignoreAllAnimationsPaused);}
    }

    public Dictionary<string, FPLAnimatedObjectTimeline> Timelines
    {
        set {_timelines = value;}
        get {return _timelines;}
    }
    
    public Dictionary<string, int> Labels
    {
        // Assigning a whole dictionary widens _totalFrames to the largest label frame. Entries
        // added later through the getter do not change it.
        set
        {
            _labels = value;
            foreach (KeyValuePair<string, int> pair in _labels)
            {
                _totalFrames = Mathf.Max(_totalFrames, pair.Value);
            }
        }
        get {return _labels;}
    }
    
    public Dictionary<int, string> Sounds
    {
        set 
        {
            _sounds = value;
            foreach (KeyValuePair<int, string> pair in _sounds)
            {
                _totalFrames = Mathf.Max(_totalFrames, pair.Key);
            }
        }
        
        get {return _sounds;}
    }

    public Dictionary<int, BELVONIAKeyFrameAction> Actions
    {
        set {_actions = value;}  
        get {return _actions;}  
    }

    public int CurrentFrame
    {
        get {return _currentFrame;}
    }

    protected override void CustomInitialize()
    {
        base.CustomInitialize();
        if (animatedSpriteBinary != null)
        {
            BELVONIAAnimatedSpriteReader.LoadAnimatedSprite(this, animatedSpriteBinary);
        }
    }

    /// <summary>
    /// Exactly one of these two loops advances the animation: FixedUpdate when useUpdate is false,
    /// Update when it is true.
    /// </summary>
    private void FixedUpdate()
    {
        if (IsVisible && IsPlaying && !useUpdate)
        {
            GotoNextFrame();
        }
    }

    private void Update()
    {
        if (IsVisible && IsPlaying && useUpdate)
        {
            GotoNextFrame();
        }
    }

    public void AddTimeline(FPLAnimatedObjectTimeline timeline)
    {
        if (!_timelines.ContainsKey(timeline.AnimatedObject.name))
        {
            _timelines.Add(timeline.AnimatedObject.name, timeline);
            timeline.AnimatedObject.transform.parent = transform;
            _totalFrames = Mathf.Max(_totalFrames, timeline.GetLength());
        }
        else
        {
            if (LogManager.AllowsLog())
            {
                Debug.LogError("Error: Timeline with name = " + timeline.AnimatedObject.name + " already exist.");
            }
        }
    }

    /// <summary>
    /// A frame that carries an action runs only the action. Its sound is not checked and the
    /// counter is not incremented on that tick.
    /// </summary>
    public void GotoNextFrame()
    {
        if (!CheckForActions())
        {
            CheckForSounds();
            _currentFrame++;
            // Frames run from 0 to _totalFrames inclusive. With _totalFrames = 10, frame 10
            // advances to 11, which wraps to 0.
            if (_currentFrame > _totalFrames)
            {
                _currentFrame = 0;
            }
            GotoFrame(_currentFrame, false);
        }
    }
    
    private void CheckForSounds()
    {
        // The sound registered on the frame being left is played before the counter moves on.
        if (_sounds.ContainsKey(_currentFrame))
        {
            string path = _sounds[_currentFrame];
            if (BELVONIASoundManager.Instance)
            {
                // In the default group, paths containing "/sfx" are routed to PlaySFX. Every other
                // path goes to PlaySound with this sprite's group.
                if (soundGroupName == "DefaultSoundGroup" && path.Contains("/sfx"))
				{
					BELVONIASoundManager.Instance.PlaySFX(path, soundPriority);
				}
				else
				{
					BELVONIASoundManager.Instance.PlaySound(path, soundGroupName, soundPriority);
				}
            }
            else if(LogManager.AllowsLog())
            {
                Debug.Log("Error: Unable to play sound = " + path + " because there isn't sound manager instance");
            }
        }
    }
    
    private bool CheckForActions()
    {
        // A Stop action only clears _isPlaying and leaves the frame where it is. The Goto actions
        // jump to goToFrame, and the next tick checks for actions on that frame before advancing.
        if (_actions.ContainsKey(_currentFrame))
        {
            BELVONIAKeyFrameAction action = _actions[_currentFrame];
            switch(action.type)
            {
                case BELVONIAKeyFrameAction.ActionTypes.Stop:
                    _isPlaying = false;
                    break;
                case BELVONIAKeyFrameAction.ActionTypes.GotoAndPlay:
                    GotoAndPlay(action.goToFrame);
                    break;
                case BELVONIAKeyFrameAction.ActionTypes.GotoAndStop:
                    GotoAndStop(action.goToFrame);
                    break;
            }
            // Returning true tells GotoNextFrame that this tick was consumed by the action.
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the counter, forwards the frame to each timeline, and then re-applies the tint. The
    /// tinting step sends the same frame to the timelines a second time, with force.
    /// </summary>
    public void GotoFrame(int frame, bool force)
    {
        _currentFrame = frame;
        foreach(KeyValuePair<string, FPLAnimatedObjectTimeline> pair in _timelines)
        {
            pair.Value.GotoFrame(frame, force);
        }
        ApplyColorToChildren();
    }
    
    public void GotoAndPlay(int frame)
    {
        GotoAndPlay(frame, false);
    }
    
    public void GotoAndPlay(int frame, bool force)
    {
        _isPlaying = true;
        GotoFrame(frame, force);
    }
    
    public void GotoAndPlay(string label)
    {
        GotoAndPlay(label, false);
    }
    
    public void GotoAndPlay(string label, bool force)
    {
        // An unknown label logs an error and yields -1, which is then passed on as the frame.
        int frame = GetFrameByLabel(label);
        GotoAndPlay(frame, force);
    }
    
    public void GotoAndStop(int frame)
    {
        GotoAndStop(frame, false);
    }
    
    public void GotoAndStop(int frame, bool force)
    {
        _isPlaying = false;
        GotoFrame(frame, force);
    }
    
    public void GotoAndStop(string label)
    {
        GotoAndStop(label, false);
    }
    
    public void GotoAndStop(string label, bool force)
    {
        int frame = GetFrameByLabel(label);
        GotoAndStop(frame, force);
    }

    private int GetFrameByLabel(string label)
    {
        if (_labels.ContainsKey(label))
        {
            return _labels[label];
        }
        else
        {
            if (LogManager.AllowsLog())
            {
                Debug.LogError("Error: label = " + label + " wasn't found in the animation = " + name);
            }
            return -1;
        }
    }

    /// <summary>
    /// Timeline keys are checked first; they are the child names at the time AddTimeline ran. After
    /// that, the hierarchy is searched by name.
    /// </summary>
    public FPLAnimatedObject GetChildByName(string name)
    {
        if(_timelines.ContainsKey(name))
        {
            return _timelines[name].AnimatedObject;
        }
        else
        {        
            Transform child = FPLUIUtils.FindChild(name, transform);
            return child.GetComponent<FPLAnimatedObject>();
        }
    }

    public BELVONIAAnimatedSprite GetChildAnimatedSpriteByName(string name)
    {
        return GetChildByName(name) as BELVONIAAnimatedSprite;
    }

    public BELVONIASprite GetChildSpriteByName(string name)
    {
       return GetChildByName(name) as BELVONIASprite;
    }

    public string GetCurrentLabel()
    {
        // Empty string is returned when there are no labels or the frame is before every label.
        string currentLabel = string.Empty;
        // The last matching label in enumeration order wins. With intro at 0 and loop at 10
        // visited in that order, frame 12 gives loop and frame 5 gives intro.
        foreach (KeyValuePair<string, int> row in _labels)
        {
            if (_currentFrame >= row.Value)
            {
                currentLabel = row.Key;
            }
        }
        return currentLabel;
    }

    public override BELVONIATransformData Transformations
    {
        set 
        {
            // The colour is stored before tinting so that ApplyColorToChildren multiplies with the
            // new value.
            base.Transformations = value;
            _color = value.color;
            ApplyColorToChildren();
        }
    }

    protected override void OnEnable()
    {
        // Only a re-enable after OnDisable restarts playback. The first enable after creation does
        // nothing here.
        if(_isDisabled)
        {
            UpdateAnimation();
            _isDisabled = false;
        }
    }

    private void UpdateAnimation()
    {
        // Resumes at frame 0 when reset is on, otherwise at the frame reached before disabling,
        // forcing the timelines to redraw.
        int frame = _resetWhenBecameVisible ? 0 : _currentFrame;
        GotoAndPlay(frame, true);
    }

    private void OnDisable()
    {
        _isDisabled = true;
    }

    public void HighlightSprite()
    {
       // Only a sprite that has a texture is recoloured. Unhighlighting restores the fixed idle
       // colour rather than any earlier colour.
       if (_sprite.Texture != null)
       {
           _sprite.Color = pressedColor;
       }
    }

    public void UnHighlightSprite()
    {
       if (_sprite.Texture != null)
       {
          _sprite.Color = _idleColor;
       }
    }

    public void ApplyColorToChildren()
    {
        // Does nothing unless isChildrenColorUpdateEnabled is set, so by default children keep
        // their keyframe colours.
        if (isChildrenColorUpdateEnabled) 
		{
			// Each timeline is first forced onto the current frame. The multiplication below then
			// works on whatever colour that step leaves on the sprite.
			foreach (KeyValuePair<string, FPLAnimatedObjectTimeline> pair in _timelines)
			{
				pair.Value.GotoFrame(_currentFrame, true);
			}

			foreach (KeyValuePair<string, FPLAnimatedObjectTimeline> pair in _timelines) 
			{
				if( pair.Value.Sprite )
				{
					// Dividing by 0.5 turns the tint into a factor per channel. A tint of 0.5
					// gives 1 and leaves the colour as is, while a tint of 1.0 gives 2 and doubles
					// the channel, for example 0.3 red becomes 0.6.
					float alpha = _color.a / 0.5f;
					float r = _color.r / 0.5f;
					float g = _color.g / 0.5f;
					float b = _color.b / 0.5f;
					
					Color color = pair.Value.Sprite.Color;
					pair.Value.Sprite.Color = new Color(r * color.r, g * color.g, b * color.b, alpha * color.a);
				}
			}
		}
	}    

    /// <summary>
    /// pAnimation is a label name. The returned coroutine finishes once IsPlaying turns false, for
    /// example after a Stop action or a global pause.
    /// </summary>
    public Coroutine PlayAndWaitForEnd(string pAnimation)
    {
        GotoAndPlay(pAnimation);
        return StartCoroutine(WaitForAnimationHelper());
    }

    public Coroutine PlayAndWaitForEnd(string pAnimation, string label)
    {
        GotoAndPlay(pAnimation);
        return StartCoroutine(WaitForAnimationHelper(label));
    }

    private System.Collections.IEnumerator WaitForAnimationHelper()
        {
            while (IsPlaying)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Polls once per rendered frame until GetCurrentLabel reports the given label. If that
        /// label is never reached, the coroutine keeps running.
        /// </summary>
        private System.Collections.IEnumerator WaitForAnimationHelper(string label )
        {            
            while(GetCurrentLabel() != label)
            {
                yield return null;
            }
        }

}
