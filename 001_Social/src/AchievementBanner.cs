using System;
using UnityEngine;

public class AchievementBanner : MonoBehaviour
{
	public FPLText bannerTitle;
	public FPLAnimatedSprite bannerAnimation;
	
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
		// Needs a child named "bar" with an FPLAnimatedSprite; the label is passed to GotoAndStop.
		GameObject icon = bannerAnimation.transform.FindChild("bar").gameObject;
		FPLAnimatedSprite bar = icon.GetComponent<FPLAnimatedSprite>();
		bar.GotoAndStop(label);
	}
	
	public event Action<AchievementBanner> OnBannerHidden;
}
