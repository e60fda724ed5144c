/*
 * Builds a popup from the pb_popup prefab, fills its labels and wires its close button. Show plays
 * the intro and turns off all UI components globally. Closing plays the outro and turns the UI
 * back on at once. PBPopupController, added to the popup object, polls every frame and calls
 * FinishClosing, which raises OnPopupHidden once the outro stops. Cleanup destroys the popup
 * object.
 */
using UnityEngine;
using System;

public class PBPopup
{
	private const string DEFAULT_POPUP_ANIMATION_PATH = "prefabs/ui/pb_popup";
	
	private string _popupText;
	private string _additionalText;
	private BELVONIAAnimatedSprite _popupAnimation;
	
	private PBPopupController _controller;
	
	private bool _hiding = false;

	public event Action<PBPopup> OnPopupHidden;

	public PBPopup(string popupText, string additionalText = null)
	{
		// A null or empty text falls back to "Message".
		if(!string.IsNullOrEmpty(popupText))
		{
			_popupText = popupText;
		}
		else
		{
			_popupText = "Message";
		}
		
		_additionalText = additionalText;
		
		GameObject popupPrefab = Resources.Load(DEFAULT_POPUP_ANIMATION_PATH) as GameObject;
		GameObject popupAnimationObject = UnityEngine.Object.Instantiate(popupPrefab) as GameObject;
		
		if(popupAnimationObject)
		{
			popupAnimationObject.name = "pb_popup";
			_popupAnimation = popupAnimationObject.GetComponent<BELVONIAAnimatedSprite>();
			// Hidden until Show is called.
			_popupAnimation.IsVisible = false;
			
			GameObject panel = popupAnimationObject.transform.FindChild("panel").gameObject;
			
			GameObject closeButton = panel.transform.FindChild("close").gameObject;
			GameObject textObject = panel.transform.FindChild("text_rate").FindChild("textObject").gameObject;
			GameObject additionalTextObject = panel.transform.FindChild("text_rate").FindChild("additional_text").gameObject;
			
			if(closeButton)
			{
				FPLUIAnimatedButton closeAnimButton = closeButton.GetComponent<FPLUIAnimatedButton>();
				if(closeAnimButton)
				{
					closeAnimButton.OnClick = OnCloseClick;
				}
			}
			
			if(textObject)
			{
				BELVONIAText text = textObject.GetComponent<BELVONIAText>();
				text.Text = _popupText;
			}
			
			// With no additional text, the label keeps the prefab's own text.
			if(additionalTextObject && !string.IsNullOrEmpty(_additionalText))
			{
				BELVONIAText additionalLabel = additionalTextObject.GetComponent<BELVONIAText>();
				additionalLabel.Text = _additionalText;
			}
			
			// The controller gets a back reference so it can poll Hiding and call FinishClosing.
			_controller = popupAnimationObject.AddComponent<PBPopupController>();
			_controller.Popup = this;
		}
	}
	
	public string AdditionalText
	{
		get
		{
			return _additionalText;
		}
		set
		{
			_additionalText = value;
		}
	}
	
	public string PopupText
	{
		get
		{
			return _popupText;
		}
		set
		{
			_popupText = value;
		}
	}
	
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
			
			_popupAnimation.GotoAndPlay("intro");
		}
		
		// Global disable, undone by ClosePopup when the close button is clicked.
		FPLUIComponent.AreAllComponentsDisabled = true;
	}
	
	public void OnCloseClick(FPLUIAnimatedButton sender)
	{
		if(_popupAnimation)
		{
			_popupAnimation.GotoAndPlay("outro");
			// Hiding is set only when an animation exists, so without one OnPopupHidden never
			// fires.
			_hiding = true;
		}
		
		// The button is disabled so the close path runs once per popup.
		sender.IsDisable = true;
		ClosePopup();
	}
	
	public void FinishClosing()
	{
		_hiding = false;

		if(OnPopupHidden != null)
		{
			OnPopupHidden(this);
		}
	}
	
	private void ClosePopup()
	{
		FPLUIComponent.AreAllComponentsDisabled = false;
	}

	public void Cleanup()
	{
		if(_popupAnimation)
		{
			UnityEngine.Object.Destroy(_popupAnimation.gameObject);
		}
	}
}

public class PBPopupController : MonoBehaviour
{
	private PBPopup _popup;
	
	public PBPopup Popup
	{
		get
		{
			return _popup;
		}
		set
		{
			_popup = value;
		}
	}
	
	private void Update()
	{
		// Waits until the outro started by OnCloseClick has stopped playing, then finishes
		// closing.
		if(_popup.Hiding && !_popup.PopupAnimation.IsPlaying)
		{
			_popup.FinishClosing();
		}
	}
}
