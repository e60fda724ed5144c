/*
 * A level-select button that shows a level's number, its earned stars and a box animation whose
 * frame label depends on the lock, tutorial, weekly, purchasable and star state. Each setter for
 * those flags stores the value and then calls UpdateBoxVisualState, so the box follows the latest
 * combination. NumberOfStars only takes effect while the button is unlocked. Every FixedUpdate the
 * button joins or leaves the gamepad navigator depending on whether its parent page is centered.
 * Weekly buttons can play an envelope-opening animation in a coroutine that ends by showing the
 * text and the normal weekly frame.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Button that shows the number of stars obtained
/// By default it's locked
/// </summary>
public class LevelSelectButton : PBButton
{
	// Constants
    private const string LOCKED_STATE = "locked";
    /// <summary>
    /// Frame labels passed to the box animation's GotoAndPlay or GotoAndStop. UpdateBoxVisualState
    /// and RemoveEnvelopeProcess choose among them.
    /// </summary>
    private const string TUTORIAL_NORMAL_STATE = "normal_tutorial";
    private const string NORMAL_STATE = "normal";
    private const string TUTORIAL_THREE_STAR_STATE = "completed_tutorial";
    private const string THREE_STAR_STATE = "completed";
    private const string DISABLED_STATE = "normal_locked";
    private const string WEEKLY_NORMAL_STATE = "weekly";
    private const string WEEKLY_COMPLETED_STATE = "completed_weekly";
    private const string WEEKLY_READY_TO_BUY_STATE = "locked_weekly";
    private const string WEEKLY_UNOPENED_STATE = "unopened";
    private const string WEEKLY_LOCKED_STATE = "locked_weekly_b";
	
	/// <summary>
	/// When left empty in the inspector, _buttonText, _starsAnimation and _boxAnimation are looked
	/// up among the children in Awake.
	/// </summary>
	[SerializeField]
    private BELVONIAText _buttonText;
    [SerializeField]
    private BELVONIAText _coinsText;
    [SerializeField]
    private BELVONIAAnimatedSprite _starsAnimation;
    [SerializeField]
    private BELVONIAAnimatedSprite _boxAnimation;
    [SerializeField]
    private BELVONIAAnimatedSprite _allPinsAnimation;
    [SerializeField]
    private BELVONIAAnimatedSprite _envelopeAnimation;
    
	public PageScrollController pageScrollController;
	
    private string _levelPath;
    
    /// <summary>
    /// This field is public, but writing it directly skips UpdateBoxVisualState; only the IsLocked
    /// property refreshes the box.
    /// </summary>
    public bool _locked; //when set to true, the level will be locked.
    
    //when set to true, this level is considered tutorial and it's visuals are updated accordingly
    private bool _isTutorial;
    private bool _isWeekly;
    private bool _canBeBought;
    /// <summary>
    /// Holds a value from 0 to 3; a value of 3 selects the completed frames.
    /// </summary>
    private int _numberOfStars;
	
	private bool _gamePadButtonChecked = false;
    
    public string LevelPath
    {
        get
        {
            return _levelPath;
        }
        set
        {
            _levelPath = value;
        }
    }
    
    public bool IsLocked
    {
        get
        {
            return _locked;
        }
        set
        {
            _locked = value;
            UpdateBoxVisualState();
        }
    }

    public bool CanBeBought
    {
        get
        {
            return _canBeBought;
        }
        set
        {
            _canBeBought = value;
            UpdateBoxVisualState();
        }
    }
    
    public bool IsTutorial
    {
        get
        {
            return _isTutorial;
        }
        set
        {
            _isTutorial = value;
            UpdateBoxVisualState();
        }
    }

    public bool GamePadButtonChecked
    {
        get
        {
            return _gamePadButtonChecked;
        }
        set
        {
            _gamePadButtonChecked = value;
        }
    }
    
    public bool IsWeekly
    {
        get
        {
            return _isWeekly;
        }
        set
        {
            _isWeekly = value;
            UpdateBoxVisualState();
        }
    }
    
    public int NumberOfStars
    {
        get
        {
            return _numberOfStars;
        }
        set
        {
            // Values outside 0 to 3 are dropped without notice. While the button is locked the
            // stars are neither shown nor stored, so IsLocked must be cleared before stars are
            // assigned.
            if(value >= 0 && value <= 3)
            {
                if (!_locked)
                {
                    if(this._starsAnimation)
                    {
                        UIUtils.EnableMeshRenderersRecursively(this._starsAnimation.gameObject, true);
                        // The stars sprite has one frame label per count; for example, 2 stops on
                        // label "2".
                        this._starsAnimation.GotoAndStop(value.ToString());                           
                    }
                    
                    this._numberOfStars = value;
                    
                    UpdateBoxVisualState();
                }
                else if (LogManager.AllowsLog())
                {
                    Debug.LogError("Trying to set stars on locked level!");
                }
            }            
        }
    }
    
    /// <summary>
    /// Awake override.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Each fallback fills a reference only when it is empty: the first BELVONIAText child,
        // then a child named "stars", then a child named "sprite".
        if(!this._buttonText)
        {
            this._buttonText = this.GetComponentInChildren<BELVONIAText>();
        }
        
        if(!this._starsAnimation)
        {
            var starsTransform = this.gameObject.transform.FindChild("stars");
            
            if(starsTransform)
            {
                this._starsAnimation = starsTransform.gameObject.GetComponent<BELVONIAAnimatedSprite>();
            }
        }
        
        if(!this._boxAnimation)
        {
            var starsTransform = this.gameObject.transform.FindChild("sprite");
            this._boxAnimation = starsTransform.gameObject.GetComponent<BELVONIAAnimatedSprite>();
        }
        
        // HandleGamePadControllerButton manages navigator subscription for this button on every
        // FixedUpdate.
        this._subscribeToNavigatorAfterEnable = false;
    }


	protected override void FixedUpdate()
	{
		HandleGamePadControllerButton();
		
		base.FixedUpdate();
	}

	public void HandleGamePadControllerButton()
	{
		// The parent must carry a LevelSelectPage, whose pageIndex is compared with the scroll
		// controller's centered page.
		var page = transform.parent.GetComponent<LevelSelectPage>();


		// Only buttons on the centered page are navigable, and only while UI components are not
		// all disabled. The IsSubscribed checks keep repeated calls from subscribing or
		// unsubscribing twice.
		if(page.pageIndex == PageScrollController.Instance.CenterPage)
		{
			if(!SelectableComponentNavigatorManager.Instance.IsSubscribed(this) &&
			   !FPLUIComponent.AreAllComponentsDisabled)
			{
				SelectableComponentNavigatorManager.Instance.Subscribe(this);
			}

			if(FPLUIComponent.AreAllComponentsDisabled &&
			   SelectableComponentNavigatorManager.Instance.IsSubscribed(this))
			{
				SelectableComponentNavigatorManager.Instance.Unsubscribe(this);
			}
		}
		else if(SelectableComponentNavigatorManager.Instance.IsSubscribed(this))
		{
			SelectableComponentNavigatorManager.Instance.Unsubscribe(this);
		}
	}
    
    /// <summary>
    /// OnDestroy override
    /// </summary>
    protected override void OnDestroy()
    {
        Mesh mesh = null;
        MeshFilter meshFilter = this.gameObject.GetComponent<MeshFilter>();
        
        if(meshFilter != null)
        {
			// MeshFilter.mesh returns the mesh instance owned by this object. That mesh is
			// destroyed along with the filter before the base cleanup runs.
			mesh = meshFilter.mesh;
            Destroy(mesh);
            Destroy(meshFilter);
        }
        
        base.OnDestroy();
    }
    
    public void SetTextVisible(bool visible)
    {
        this._buttonText.gameObject.SetActiveRecursively(visible);
    }
    
    /// <summary>
    /// Sets the level text.
    /// </summary>
    /// <param name='text'>
    /// Text.
    /// </param>
    public void SetLevelText(string text, bool ignoreLock=false)
    {
        if(text != null)
        {
            // A locked button keeps its current text unless ignoreLock is set.
            // UpdateBoxVisualState empties the text of a locked tutorial box.
            if(!_locked || ignoreLock)
            {
                if(this._buttonText)
                {
                    this._buttonText.Text = text;
                }
            }
        }
    }
    
    /// <summary>
    /// Sets the coins text.
    /// </summary>
    public void SetCoinsText(string text)
    {
        if(_coinsText != null)
        {
            _coinsText.Text = text;
        }
    }
    
    /// <summary>
    /// Sets the visibility of the _allPins trophy.
    /// </summary>
    public void ShowAllPinsTrophy()
    {
        // There is no Awake fallback for _allPinsAnimation, so it must be assigned in the
        // inspector.
        this._allPinsAnimation.GotoAndStop("on");
    }
    
    /// <summary>
    /// Activates the letter animation.
    /// IMPORTANT: This method modifies the state of the button accordingly to the animation
    /// </summary>
    public void RemoveEnvelope()
    {
        // Only weekly buttons run the envelope sequence; any other button just logs a warning.
        if(this._isWeekly)
        {
            StartCoroutine(RemoveEnvelopeProcess());
        }
        else if(LogManager.AllowsLog())
        {
            Debug.LogWarning("Warning: Manipulating envelope animation in a non-weekly level");
        }
    }
    
    /// <summary>
    /// Manages the letter animation entirely
    /// </summary>
    private IEnumerator RemoveEnvelopeProcess()
    {
        if(this._envelopeAnimation)
        {
            // The envelope's guide text is copied from the button text, so the opening animation
            // shows the same label.
            var envelopeAnimTextTransform = this._envelopeAnimation.transform.Find("text_guide/textObject");
            
            if(envelopeAnimTextTransform)
            {
                BELVONIAText guideText = envelopeAnimTextTransform.gameObject.GetComponent<BELVONIAText>();
                guideText.Text = this._buttonText.Text;
            }
            
            // The box shows the unopened frame while the envelope plays. The loop below yields
            // once per frame until the envelope reaches its "end" label; after that the text is
            // shown and the weekly frame is restored.
            this._boxAnimation.GotoAndStop(WEEKLY_UNOPENED_STATE);
            this._envelopeAnimation.GotoAndPlay("start");
            
            while(!this._envelopeAnimation.GetCurrentLabel().Equals("end"))
            {
                yield return null;
            }
            
            this.SetTextVisible(true);
            this._boxAnimation.GotoAndStop(WEEKLY_NORMAL_STATE);
        }
    }
    
    /// <summary>
    /// Updates the state of the button box's animation
    /// </summary>
    private void UpdateBoxVisualState()
    {
        // The lock state is checked first, then tutorial, then weekly, then the star count. For
        // example, locked and weekly with CanBeBought gives "locked_weekly", and an unlocked plain
        // level with 3 stars gives "completed".
        if(_locked)
        {
            if(_isTutorial)
            {
                _boxAnimation.GotoAndPlay(LOCKED_STATE);
                // This is the only branch that clears the number text.
                this._buttonText.Text = string.Empty;
            }
            else if(this._isWeekly)
            {
                // CanBeBought only matters for locked weekly buttons.
                if(this._canBeBought)
                {
                    _boxAnimation.GotoAndPlay(WEEKLY_READY_TO_BUY_STATE);
                }
                else
                {
                    _boxAnimation.GotoAndPlay(WEEKLY_LOCKED_STATE);
                }
            }
            else
            {
                _boxAnimation.GotoAndPlay(DISABLED_STATE);
            }
        }
        else
        {
            if(this._isTutorial)
            {
                if(this._numberOfStars == 3)
                {
                    this._boxAnimation.GotoAndPlay(TUTORIAL_THREE_STAR_STATE);
                }
                else
                {
                    this._boxAnimation.GotoAndPlay(TUTORIAL_NORMAL_STATE);
                }
            }
            else if(this._isWeekly)
            {
                if(this._numberOfStars == 3)
                {
                    this._boxAnimation.GotoAndPlay(WEEKLY_COMPLETED_STATE);
                }
                else
                {
                    this._boxAnimation.GotoAndPlay(WEEKLY_NORMAL_STATE);
                }
            }
            else if(this._numberOfStars == 3)
            {
                this._boxAnimation.GotoAndPlay(THREE_STAR_STATE);
            }
            else
            {
                this._boxAnimation.GotoAndPlay(NORMAL_STATE);
            }
        }
    }
}
