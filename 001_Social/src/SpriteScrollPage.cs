/*
 * A scroll page that copies its title and completion text onto lists of text components. When a
 * page sprite is set, it uses that sprite for bounds, hit testing and highlighting; otherwise
 * bounds and hits fall back to the ScrollPage base. Selection is refused while the object's
 * animated sprite sits on the "locked" label.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteScrollPage : ScrollPage
{
	public BELVONIASprite _pageSprite;
	public BELVONIASprite[] imageContainers;
	public FPLUIProgressBar _downloadProgressBar;

	string _title;
	string _completionText;
	
	[SerializeField]
	private List<BELVONIAText >_titleTexts;
	[SerializeField]
	private List<BELVONIAText> _completionTexts;
	
	/// <summary>
	/// Stays gray unless Start finds a page sprite and copies its color; Highlight(false) restores
	/// this value.
	/// </summary>
	private Color _originalSpriteColor = Color.gray;
	public void SetTitle(string title)
	{
		_title = title;
		foreach(BELVONIAText text in _titleTexts)
		{
			text.Text =_title;
		}
	}
	
	public void SetCompletionText(string text)
	{
		_completionText = text;
		foreach(BELVONIAText textComponent in _completionTexts)
		{
			textComponent.Text = _completionText;
		}
	}

	public string GetTitle()
	{
		return _title;
	}
	
	public string GetCompletionText()
	{
		return _completionText;
	}

	void Start()
	{
		if(_pageSprite)
		{
			_originalSpriteColor = _pageSprite.Color;
		}
	}

	void Update()
	{
	}

	public void GoToAnimation(string animation)
	{
		// The animator is looked up on the child named "panel", not on this object.
		BELVONIAAnimatedSprite boxAnimations = transform.FindChild("panel").gameObject.GetComponent<BELVONIAAnimatedSprite>();
		if(boxAnimations != null)
		{
			boxAnimations.GotoAndPlay(animation);
		}
	}

	public void SetLocked(bool locked)
	{
	}
	
	public override Bounds GetPageBounds ()
	{
		if(_pageSprite == null)
		{
			return base.GetPageBounds ();
		}
		return _pageSprite.GetWorldBounds ();
	}
	
	public override bool HitTest (Vector3 pointerPosition)
	{
		if(_pageSprite == null)
		{
			return base.HitTest (pointerPosition);
		}
		
		return _pageSprite.HitTest(pointerPosition);
	}
	
	public override bool CanBeSelected ()
	{
		bool canBeSelected = true;
		// Unlike GoToAnimation, this reads the animated sprite on this object itself; without one,
		// the page can be selected.
		BELVONIAAnimatedSprite sprite = gameObject.GetComponent<BELVONIAAnimatedSprite>();
		if(sprite && sprite.GetCurrentLabel().Equals("locked"))
		{
			canBeSelected = false;
		}
		return canBeSelected;
	}
	
	public override void Highlight (bool enable)
	{
		if(_pageSprite)
		{
			if(enable)
			{
				// Full white with the current alpha kept, so a faded page stays faded while
				// highlighted.
				_pageSprite.Color = new Color(1, 1, 1, _pageSprite.Color.a);
			}
			else
			{
				_pageSprite.Color = _originalSpriteColor;
			}
		}
	}
}
