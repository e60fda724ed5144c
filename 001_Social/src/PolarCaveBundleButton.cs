/*
 * Drives one bundle purchase button, made of an icon, amount and price texts and up to four
 * optional sprite layers switched by frame name. The default state shows the orange panel with the
 * sale layers hidden. Sale mode shows the sale layers and a green panel and can set a sale price.
 * Best deal uses the "green_bd" panel frame.
 */
using UnityEngine;

public class PolarCaveBundleButton : MonoBehaviour 
{
	public BELVONIAAnimatedSprite icon;
	public BELVONIAText amount;
	public BELVONIAText price;

	public BoostBundlesEnum bundleId;

	public FPLUIAnimatedButton button;
	
	[SerializeField]
	private BELVONIAAnimatedSprite _saleTextAnimation;
	
	[SerializeField]
	private BELVONIAAnimatedSprite _saleAnimation;
	
	[SerializeField]
	private BELVONIAAnimatedSprite _crossedTextAnimation;
	
	[SerializeField]
	private BELVONIAAnimatedSprite _panelAnimation;
	
	[SerializeField]
	private BELVONIAText _salePrice;
	
	/// <summary>
	/// Every button starts in the default look before any sale or best-deal call.
	/// </summary>
	private void Awake() 
	{
		GoToDefaultState();
	}
	
	public void UpdateIcon(string pBoostName) 
	{
		icon.GotoAndStop(pBoostName);
	}
	
	public void GoToDefaultState()
	{
		// The null checks make each sprite layer optional per prefab.
		if (_panelAnimation != null)
		{
			_panelAnimation.GotoAndStop("orange");
		}
		
		SetSaleAnimationVisible(false);
		SetSaleTextAnimationVisible(false);
		SetCrossedAnimationVisible(false);
	}
	
	public void ShowBestDeal()
	{
		if (_panelAnimation != null)
		{
			_panelAnimation.GotoAndStop("green_bd");
			_saleAnimation.GotoAndStop("hidden");
		}
	}
	
	private void SetSaleAnimationVisible(bool visible)
	{
		string visibleText = visible ? "visible" : "hidden";
		if (_saleAnimation != null)
		{
			_saleAnimation.GotoAndStop(visibleText);
		}
	}
	
	private void SetSaleTextAnimationVisible(bool visible)
	{
		string visibleText = visible ? "visible" : "hidden";
		if (_saleTextAnimation != null)
		{
			_saleTextAnimation.GotoAndStop(visibleText);
		}
	}
	
	private void SetCrossedAnimationVisible(bool visible)
	{
		string visibleText = visible ? "visible" : "hidden";
		if (_crossedTextAnimation != null)
		{
			_crossedTextAnimation.GotoAndStop(visibleText);
		}
	}
	
	public void ShowSaleAnimation(bool show)
	{
		SetSaleAnimationVisible(show);
		SetCrossedAnimationVisible(show);
		SetSaleTextAnimationVisible(show);
		
		if (_panelAnimation != null)
		{
			// Passing false gives the same look as GoToDefaultState.
			string visibleText = show ? "green" : "orange";
			_panelAnimation.GotoAndStop(visibleText);
		}
	}
	
	public void ShowSaleAnimation(string priceText)
	{
		SetSaleAnimationVisible(true);
		SetSaleTextAnimationVisible(true);
		SetCrossedAnimationVisible(true);
		
		if (_panelAnimation != null)
		{
			_panelAnimation.GotoAndStop("green");
		}
		
		// Unlike the sprite layers, _salePrice has no null check, so it must be assigned before
		// this overload is used.
		_salePrice.Text = priceText;
	}
}
