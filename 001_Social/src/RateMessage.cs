/*
 * Rate-the-app popup that disables every FPLUIComponent while it is shown. Each button plays the
 * closing animation, and the rate and no buttons also record the answer. Update tears the popup
 * down once the animation reaches its end label.
 */
using UnityEngine;
public class RateMessage : MonoBehaviour
{
	
	public const string RATE_MESSAGE_PREFAB = "prefabs/message_system/pb_rate_popup_animation";	
	
	private const string START_LABEL = "start";
	private const string END_START_LABEL = "end_start";
	private const string END_LABEL = "end";
	
	
	public BELVONIAAnimatedSprite rateAnimatedSprite;
	public FPLUIButton noButton;
	public FPLUIButton rateButton;
	public FPLUIButton laterButton;
	public FPLUIButton closeButton;
	
	private void Start()
	{
		SetButtons();
		// Set before the start animation plays; Cleanup sets it back to false.
		FPLUIComponent.AreAllComponentsDisabled = true;
		rateAnimatedSprite.GotoAndPlay(START_LABEL);		
	}
	
	private void Update()
	{
		// Polled every frame, because the end is detected only by the current label reaching
		// END_LABEL.
		if(rateAnimatedSprite.GetCurrentLabel() == END_LABEL)
		{
			Cleanup();
		}
	}
	
	private void SetButtons()
	{
		noButton.OnClick 	= OnNoButtonClick;
		rateButton.OnClick 	= OnRateButtonClick;
		laterButton.OnClick = OnLaterButtonClick;
		// Close shares the later handler, so it leaves AppRated untouched.
		closeButton.OnClick = OnLaterButtonClick;
	}
	
	private void OnRateButtonClick(FPLUIButton sender)
	{		
		FPLUIComponent.AreAllComponentsDisabled = false;	
		PlayerPrefs.SetString("AppRated", "true");
		Application.OpenURL("https://itunes.apple.com/us/app/polar-bowler/idYOUR_APP_ID?ls=1&mt=8");
		rateAnimatedSprite.GotoAndPlay(END_START_LABEL);
	}
	
	private void OnNoButtonClick(FPLUIButton sender)
	{
		// Unlike the other handlers, this one leaves components disabled until Cleanup runs at
		// END_LABEL.
		PlayerPrefs.SetString("AppRated", "false");		
		rateAnimatedSprite.GotoAndPlay(END_START_LABEL);
	}
	
	private void OnLaterButtonClick(FPLUIButton sender)
	{
		FPLUIComponent.AreAllComponentsDisabled = false;
		rateAnimatedSprite.GotoAndPlay(END_START_LABEL);
	}
	
	private void Cleanup ()
	{		
		FPLUIComponent.AreAllComponentsDisabled = false;		
		if(rateAnimatedSprite != null)
		{
			Destroy(rateAnimatedSprite.gameObject);
		}
	}
}
