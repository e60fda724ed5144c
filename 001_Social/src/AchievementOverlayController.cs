/*
 * Shows an on-screen banner for each earned achievement, one at a time. ShowAchievementBanner
 * either displays the banner right away or, while one is already showing, adds the data to a
 * queue. To display, it reuses a banner found in the scene by tag or creates one from the
 * Resources prefab. The static showingBanner flag and the queue are the shared state. When the
 * banner raises OnBannerHidden, OnAchievementFinishedShowing clears the flag and shows the next
 * queued item, so queued achievements appear in the order they arrived.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementOverlayController 
{
	public const string BANNER_PREFAB_NAME		= "prefabs/achievements/achievement_banner";
	
	private static Queue<AchievementData> achievementMessageQueue	= new Queue<AchievementData>();
	private static bool showingBanner								= false;
	
	public static void ShowAchievementBanner(AchievementData data)
	{
		if(!showingBanner)
		{
			GameObject banner					= GameObject.FindGameObjectWithTag("AchievmentBanner");
			GameObject newBannerGameObject		= null;
			if(banner == null)
			{
				banner							= Resources.Load(BANNER_PREFAB_NAME) as GameObject;
				
				// Instantiate Banner
				newBannerGameObject					= GameObject.Instantiate(banner) as GameObject;
				newBannerGameObject.name			= "bannerController";
				newBannerGameObject.tag				= "AchievmentBanner";
				newBannerGameObject.GetComponent<BELVONIAAnimatedSprite>().GotoAndStop("start");
				newBannerGameObject.GetComponent<BELVONIAAnimatedSprite>().GotoAndPlay("init");
				BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_achievement_earned");
			}
			else
			{
				// Reuse the old banner
				newBannerGameObject					= banner;
				newBannerGameObject.GetComponent<BELVONIAAnimatedSprite>().GotoAndStop("start");
				newBannerGameObject.GetComponent<BELVONIAAnimatedSprite>().GotoAndPlay("init");
				BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_achievement_earned");
			}
			
			AchievementBanner bannerScript		= newBannerGameObject.GetComponent<AchievementBanner>();
			bannerScript.OnBannerHidden			+= OnAchievementFinishedShowing;

			bannerScript.bannerTitle.Text				= data.Name;
			bannerScript.SetAchievementIcon(data.IconId);

			showingBanner						= true;
		}
		else
		{
			// Queue a new message to be shown once the active one disappears
			achievementMessageQueue.Enqueue(data);
		}
	}
	
	private static void OnAchievementFinishedShowing(AchievementBanner banner)
	{
		banner.OnBannerHidden -= OnAchievementFinishedShowing;
		showingBanner = false;
		// Check for further achievement messages to display
		if(achievementMessageQueue.Count > 0)
		{
			AchievementData data	= achievementMessageQueue.Dequeue();
			// The flag was cleared just above, so the dequeued item is shown rather than queued
			// again.
			ShowAchievementBanner(data);
		}
	}
}
