using System;
using UnityEngine;

public class AchievementBanner : MonoBehaviour
{
	public BELVONIAText bannerTitle;
	public BELVONIAAnimatedSprite bannerAnimation;
	
	void Update()
	{
		// Fires every frame while the animation is stopped, not just once, so handlers must cope
		// with repeats.
		if (bannerAnimation != null && !bannerAnimation.IsPlaying)
		{
			if ( OnBannerHidden != null )
			{	
				OnBannerHidden(this);
			}
		}
	}
	
	public void SetAchievementIcon(string label)
	{
		// Needs a child named "bar" with a BELVONIAAnimatedSprite; the label is passed to GotoAndStop.
		GameObject icon = bannerAnimation.transform.FindChild("bar").gameObject;
		BELVONIAAnimatedSprite bar = icon.GetComponent<BELVONIAAnimatedSprite>();
		bar.GotoAndStop(label);
	}
	
	public event Action<AchievementBanner> OnBannerHidden;
}
