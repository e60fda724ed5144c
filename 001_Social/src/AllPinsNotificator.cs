/*
 * Shows a banner with the dropped-pin count over the total, plays a strike sound, and runs a
 * caller's callback once when that sound ends. ShowAllPinsNotification reuses a banner already in
 * the scene under the "AllPinsBanner" tag, or instantiates one from Resources. It restarts the
 * banner's sprite animation, fills in the count and subscribes the callback. OnBannerHidden, the
 * sound's completion callback, then fires it. Update moves the banner hierarchy between two layers
 * depending on whether time is paused.
 */
using UnityEngine;
using System;

public class AllPinsNotificator : MonoBehaviour
{
	private const string BANNER_PREFAB_NAME = "prefabs/ui/pb_all_pins_animation";
	
	public BELVONIAText bannerTitle;
	public BELVONIAAnimatedSprite bannerAnimation;
	public ParticleSystem particles;
	public Camera camera;
	
	public Action<AllPinsNotificator> onFanfareEnd;

	/// <summary>
	/// While the animation reference is set, the hierarchy goes on TenPinBorderToScreen when
	/// Time.timeScale is zero and on TenPin otherwise; checking the root layer first avoids walking
	/// every child each frame.
	/// </summary>
	void Update ()
	{
		if(bannerAnimation != null)
		{
			if(Time.timeScale == 0f)
			{
				if(gameObject.layer != (int) LayerConstants.LayerNames.TenPinBorderToScreen)
					SetLayerRecursively(gameObject, (int) LayerConstants.LayerNames.TenPinBorderToScreen);
			}
			else
			{
				if(gameObject.layer != (int) LayerConstants.LayerNames.TenPin)
					SetLayerRecursively(gameObject, (int) LayerConstants.LayerNames.TenPin);
			}
			
		}
	}
	
	public void SetAchievementText(string text)
	{
		bannerTitle.Text = text;
	}

	/// <summary>
	/// Clearing the delegate after invoking it means each subscribed callback runs once, and a
	/// later show does not re-fire it.
	/// </summary>
	private void OnBannerHidden(BELVONIASoundChannel pSender)
	{
		if(onFanfareEnd != null)
		{
			onFanfareEnd(this);
			onFanfareEnd = null;
		}
	}

	public static void ShowAllPinsNotification(Action<AllPinsNotificator> pCallback)
	{
		GameObject bannerAnimation = GameObject.FindGameObjectWithTag("AllPinsBanner");
		GameObject banner = null;

		if(bannerAnimation == null)
		{
			bannerAnimation = Resources.Load(BANNER_PREFAB_NAME) as GameObject;

			banner = UnityEngine.Object.Instantiate(bannerAnimation) as GameObject;

			banner.name = "All_Pins_Banner";
			banner.tag = "AllPinsBanner";
		}
		else
		{
			banner = bannerAnimation;
		}

		if(banner)
		{
			banner.GetComponent<BELVONIAAnimatedSprite>().GotoAndStop("intro");
			banner.GetComponent<BELVONIAAnimatedSprite>().GotoAndPlay("init");
			
			AllPinsNotificator script = banner.GetComponent<AllPinsNotificator>();
			
			// For example, 7 dropped of 10 gives "7/10".
			script.bannerTitle.Text = ArcadePinManager.Instance.DroppedPins + "/" + ArcadePinManager.Instance.TotalPins;
			script.camera.enabled = true;
			script.camera.enabled = false;
			script.camera.enabled = true;
			
			// Uses += so a callback from an earlier call that has not fired yet stays subscribed
			// and runs together with this one.
			script.onFanfareEnd += pCallback;

			BELVONIASoundManager.Instance.PlaySFX( "sounds/tenPin/sfx/sound_PB_Strike_shorter_V2", BELVONIASoundChannel.Priorities.Normal, script.OnBannerHidden);
		}
		else
		{
			// With no banner the callback still runs, immediately and with null, so callers must
			// handle a null argument.
			pCallback(null);
		}
	}

	private static void SetLayerRecursively(GameObject go, int layerNumber)
	{
		// The true argument includes inactive children, so hidden parts of the banner change layer
		// too.
		foreach (Transform trans in go.GetComponentsInChildren<Transform>(true)) 
		{
			trans.gameObject.layer = layerNumber;
		}
	}
}
