/*
 * Base for menu screens, whose MenuManager reference is exposed and set through MenuController.
 * Start calls the virtual Initialize hook, which subclasses override to wire their buttons. Enter
 * and PlayOutroScene jump to the sprite's "intro" or "outro" label when it exists. IntroSceneEnded
 * and OutroSceneEnded report completion by comparing the current label with the matching "_ended"
 * label. Exit destroys the screen's GameObject immediately.
 */
using UnityEngine;

public class PolarBowlerMenuScreen : MonoBehaviour
{
	protected const float DEFAULT_MUSIC_VOL = .25f;
	protected const float DEFAULT_SFX_VOL = .5f;
	
	private const string _introSceneLabel = "intro";
	private const string _introSceneEndedLabel = "intro_ended";
	private const string _outroSceneLabel = "outro";
	private const string _outroSceneEndedLabel = "outro_ended";
	
	private const string _idleLabel = "idle"; 
	
	protected MenuManager _menuController;
	
	protected Screens _previousScreen;
	
	public BELVONIAAnimatedSprite _animatedSprite;
	
	protected static bool _cheatEnable = true;
	
	#region "Properties"
	public Screens PreviousScreen
	{
		get;
		set;
	}
    
	
	public BELVONIAAnimatedSprite AnimatedSprite
	{
		get
		{
			return _animatedSprite;
		}
		set
		{
			_animatedSprite = value;
		}
	}
	
	public MenuManager MenuController 
	{ 
		get 
		{ 
			return _menuController; 
		} 
		set 
		{ 
			_menuController = value; 
		} 
	}  
	
	#endregion	
	
	#region "Unity Calls"
	
	public virtual void Start()
	{
		Initialize();
	}		
	
	#endregion
	
	#region "Methods"
	public virtual void Initialize()
	{
		
	}
	
	protected virtual void OnButtonPressed(FPLUIAnimatedButton pSender)
	{
		
	}
	
	public virtual void Enter()
	{
		if(_animatedSprite && _animatedSprite.Labels.ContainsKey(_introSceneLabel))
			_animatedSprite.GotoAndPlay(_introSceneLabel);
	}
	
	/// <summary>
	/// Returns true when there is no sprite or no "intro_ended" label, so a screen without that
	/// label counts as finished at once.
	/// </summary>
	public virtual bool IntroSceneEnded()
	{
		bool isIntroSceneEnded = true;  
		
		if(_animatedSprite && _animatedSprite.Labels.ContainsKey(_introSceneEndedLabel))
		{
			isIntroSceneEnded = (AnimatedSprite.GetCurrentLabel() == _introSceneEndedLabel);
		}
		
		return isIntroSceneEnded;
	}
	
	public virtual void EnterIdleMode()
	{
		
	}
	
	/// <summary>
	/// DestroyImmediate removes the object within this call rather than at the end of the frame.
	/// </summary>
	public virtual void Exit()
	{
		DestroyImmediate(gameObject);
	}
	
	public virtual void PlayOutroScene ()
	{
		if(_animatedSprite && _animatedSprite.Labels.ContainsKey(_outroSceneLabel))
			_animatedSprite.GotoAndPlay(_outroSceneLabel);
	}
	
	/// <summary>
	/// Same rule as IntroSceneEnded, applied to the "outro_ended" label.
	/// </summary>
	public virtual bool OutroSceneEnded ()
	{
		bool isOutroSceneEnded = true;  
		
		if(_animatedSprite && _animatedSprite.Labels.ContainsKey(_outroSceneEndedLabel))
		{
			isOutroSceneEnded = (_animatedSprite.GetCurrentLabel () == _outroSceneEndedLabel);
		}
		
		return isOutroSceneEnded;
	}
	#endregion
}
