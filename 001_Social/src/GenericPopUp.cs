using UnityEngine;
using System;

/// <summary>
/// Base of the animated pop-ups. A subclass builds its prefab in SetUpGameObject and names the
/// intro, idle and outro labels; the base shows it, closes it and raises OnPopupHidden.
/// </summary>
public abstract class GenericPopUp
{
	protected string _popupText;
	protected string _additionalText;
	protected BELVONIAAnimatedSprite _popupAnimation;

	private GameObject _popupObject;
	private bool _hiding = false;

	public event Action<GenericPopUp> OnPopupHidden;

	/// <summary>
	/// SetUpGameObject runs from here: subclass field initializers have run, their constructor bodies
	/// have not.
	/// </summary>
	public GenericPopUp(string popupText, string additionalText)
	{
		_popupText = popupText;
		_additionalText = additionalText;

		_popupObject = SetUpGameObject();
		if(_popupObject)
		{
			// The controller polls the animation so FinishClosing runs after the outro ends.
			_popupObject.AddComponent<GenericPopUpController>().Popup = this;
		}
	}

	public abstract string IntroLabel();

	public abstract string OutroLabel();

	public abstract string IdleLabel();

	public abstract void IdleStateStarted(GenericPopUpController pSender);

	protected abstract GameObject SetUpGameObject();

	public BELVONIAAnimatedSprite PopupAnimation
	{
		get
		{
			return _popupAnimation;
		}
	}

	public bool Hiding
	{
		get
		{
			return _hiding;
		}
	}

	public void Show()
	{
		if(_popupAnimation)
		{
			_popupAnimation.IsVisible = true;
			_popupAnimation.GotoAndPlay(IntroLabel());
		}

		// Blocks all UI components under the pop-up until close is clicked.
		FPLUIComponent.AreAllComponentsDisabled = true;
	}

	public void OnCloseClick(FPLUIAnimatedButton sender)
	{
		if(_popupAnimation)
		{
			_popupAnimation.GotoAndPlay(OutroLabel());
			_hiding = true;
		}
		else
		{
			FinishClosing();
		}

		if(sender)
		{
			sender.IsDisable = true;
		}
		FPLUIComponent.AreAllComponentsDisabled = false;
	}

	/// <summary>
	/// Raises OnPopupHidden once, then destroys the pop-up, which nothing else keeps.
	/// </summary>
	public void FinishClosing()
	{
		_hiding = false;

		if(OnPopupHidden != null)
		{
			OnPopupHidden(this);
		}

		if(_popupObject)
		{
			UnityEngine.Object.Destroy(_popupObject);
		}
	}
}
