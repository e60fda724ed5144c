/*
 * Plays a show or hide animation on a sprite and tracks a four-state machine. Show and Hide start
 * the "show" or "hide" labels, or jump to "shown" or "hidden" when immediate. Update polls the
 * sprite so that, once the animation stops playing, a Showing popup settles into Shown and a
 * Hiding one into Hidden. The shown and hidden callbacks fire once and are then cleared, so
 * callers must set them again before each show. While the popup is up, sound channels are paused
 * and the shared FPLUIComponent.AreAllComponentsDisabled flag is set; hiding, disabling or
 * destroying the popup resumes both.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUIPopup : MonoBehaviour
{
	public enum PopupState
	{
		Hidden,
		Shown,
		Hiding,
		Showing
	}

	public delegate void OnPopupDelegate(FPLUIPopup sender);

	protected const string SHOW_LABEL = "show";

	protected const string SHOWN_LABEL = "shown";

	protected const string HIDE_LABEL = "hide";

	protected const string HIDDEN_LABEL = "hidden";

	[SerializeField]
	protected BELVONIAAnimatedSprite _popupAnimatedSprite;

	private FPLUIPopup.OnPopupDelegate _onPopupShown;

	private FPLUIPopup.OnPopupDelegate _onPopupHidden;

	private FPLUIPopup.PopupState _state;

	public FPLUIPopup.OnPopupDelegate OnPopupShown
	{
		get
		{
			return this._onPopupShown;
		}
		set
		{
			this._onPopupShown = value;
		}
	}

	public FPLUIPopup.OnPopupDelegate OnPopupHidden
	{
		get
		{
			return this._onPopupHidden;
		}
		set
		{
			this._onPopupHidden = value;
		}
	}

	public FPLUIPopup.PopupState State
	{
		get
		{
			return this._state;
		}
	}

	/// <summary>
	/// The default _state is Hidden, so at start the sprite is parked on the "hidden" label, or
	/// plays "hide" when that label is missing.
	/// </summary>
	protected virtual void Start()
	{
		if (!this._popupAnimatedSprite)
		{
			this._popupAnimatedSprite = base.GetComponent<BELVONIAAnimatedSprite>();
		}
		if (this._popupAnimatedSprite && this._state == FPLUIPopup.PopupState.Hidden)
		{
			if (this._popupAnimatedSprite.Labels.ContainsKey("hidden"))
			{
				this._popupAnimatedSprite.GotoAndPlay("hidden");
			}
			else
			{
				this._popupAnimatedSprite.GotoAndPlay("hide");
			}
		}
	}

	protected virtual void Update()
	{
		this.CheckForAnimationState();
	}

	/// <summary>
	/// Only the two transitional states are checked; Shown and Hidden stay as they are until Show
	/// or Hide is called.
	/// </summary>
	protected virtual void CheckForAnimationState()
	{
		switch (this._state)
		{
		case FPLUIPopup.PopupState.Hiding:
			if (!this._popupAnimatedSprite.IsPlaying)
			{
				this._state = FPLUIPopup.PopupState.Hidden;
				this.NotifyHidden();
			}
			break;
		case FPLUIPopup.PopupState.Showing:
			if (!this._popupAnimatedSprite.IsPlaying)
			{
				this._state = FPLUIPopup.PopupState.Shown;
				this.NotifyShown();
			}
			break;
		}
	}

	protected void NotifyShown()
	{
		if (this._onPopupShown != null)
		{
			this._onPopupShown(this);
			this._onPopupShown = null;
		}
	}

	/// <summary>
	/// Also clears the shown callback, but only when a hidden callback was set and has just been
	/// called.
	/// </summary>
	protected void NotifyHidden()
	{
		if (this._onPopupHidden != null)
		{
			this._onPopupHidden(this);
			this._onPopupHidden = null;
			this._onPopupShown = null;
		}
	}

	public virtual void Show()
	{
		this.Show(false);
	}

	/// <summary>
	/// Pause runs for an animated show as well, so other components are already disabled during the
	/// opening animation.
	/// </summary>
	public virtual void Show(bool immediate)
	{
		this._popupAnimatedSprite.GotoAndPlay((!immediate) ? "show" : "shown", true);
		this.Pause();
		this._state = ((!immediate) ? FPLUIPopup.PopupState.Showing : FPLUIPopup.PopupState.Shown);
		if (immediate)
		{
			this.NotifyShown();
		}
	}

	/// <summary>
	/// Does nothing when the popup is already Hidden or Hiding. A popup still animating in is cut
	/// straight to hidden, while a fully shown one plays its hide animation.
	/// </summary>
	public virtual void Hide()
	{
		if (this._state == FPLUIPopup.PopupState.Showing)
		{
			this.Hide(true);
			this.NotifyHidden();
		}
		else if (this._state == FPLUIPopup.PopupState.Shown)
		{
			this.Hide(false);
		}
	}

	public virtual void Hide(bool immediate)
	{
		this._popupAnimatedSprite.GotoAndPlay((!immediate) ? "hide" : "hidden");
		this.Resume();
		this._state = ((!immediate) ? FPLUIPopup.PopupState.Hiding : FPLUIPopup.PopupState.Hidden);
		if (immediate)
		{
			this.NotifyHidden();
		}
	}

	protected virtual void Pause()
	{
		if (BELVONIASoundManager.Instance)
		{
			BELVONIASoundManager.Instance.PauseAllPlayingChannels();
		}
		FPLUIComponent.AreAllComponentsDisabled = true;
	}

	protected virtual void Resume()
	{
		if (BELVONIASoundManager.Instance)
		{
			BELVONIASoundManager.Instance.ResumeAllChannels();
		}
		FPLUIComponent.AreAllComponentsDisabled = false;
	}

	protected virtual void OnDisable()
	{
		this.Resume();
	}

	protected virtual void OnDestroy()
	{
		this.Resume();
	}
}
