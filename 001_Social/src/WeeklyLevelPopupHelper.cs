/*
 * Creates the buy-weekly-level popup from its Resources prefab and attaches close handlers to it.
 */
using System;
using UnityEngine;

public class WeeklyLevelPopupHelper
{
	public const string BUY_LEVEL_PREFAB = "prefabs/ui/pb_popup_buy_weekly_level";
	
	public static BuyWeeklyLevelPopup CreatePopup()
	{
		var prefab = Resources.Load(BUY_LEVEL_PREFAB) as GameObject;
		var go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		var popup = go.GetComponent<BuyWeeklyLevelPopup>();

		return popup;
	}
	
	/// <summary>
	/// Does nothing when the popup has no CloseablePopup. Each call adds one more handler.
	/// </summary>
	public static void SetCloseAction(BuyWeeklyLevelPopup popup, Action closeAction)
	{
		var closeable = popup.gameObject.GetComponent<CloseablePopup>();
		if(closeable) {
			closeable.closed += closeAction;
		}
	}
}
