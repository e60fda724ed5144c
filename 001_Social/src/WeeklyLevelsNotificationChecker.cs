/*
 * Shows a badge with the number of weekly levels unlocked by time since the last recorded unlock.
 * A coroutine fetches the server time once through a web request and waits for the callback to set
 * the time string. It then asks WeeklyLevelsUnlocker for the count and fires the new-weekly-level
 * event.
 */
using UnityEngine;
using System.Collections;
using System;

public class WeeklyLevelsNotificationChecker : MonoBehaviour
{
	[SerializeField]
	private BELVONIAText _notificationText;
	[SerializeField]
	private BELVONIAAnimatedSprite _notificationAnimation;
	
	private string _serverTimeString;
	
	public void UpdateNotificationText()
	{
		StartCoroutine(UpdateNotificationTextHelper()); 
	}
	
	/// <summary>
	/// The count uses the server time; no count runs without it.
	/// </summary>
	IEnumerator UpdateNotificationTextHelper()
	{
		DateTime serverTime;
		
		if(string.IsNullOrEmpty(_serverTimeString))
		{
			// Null marks the wait; the callback sets either the response text or an empty string,
			// and either one ends the loop.
			_serverTimeString = null;
			RequestServerTime();
			while(_serverTimeString == null)
			{
				yield return null;
			}
		}
		
		// An empty string means the time request failed; with it, or a time that does not parse,
		// no notification is shown.
		if(DateTime.TryParse(_serverTimeString, out serverTime))
		{
			int newLevels = WeeklyLevelsUnlocker.GetAmountOfNewLevelsAvailable(serverTime);
			
			// With a serialized reference missing or a count of zero, the badge and the event are
			// skipped.
			if(_notificationText && _notificationAnimation && newLevels > 0)
			{
				_notificationAnimation.GotoAndPlay("on");
				_notificationText.Text = newLevels.ToString();
				InGameMessageManager.Instance.NotifyEvent(InGameEvents.NEW_WEEKLY_LEVEL, null);
			}
		}
	}

	private void RequestServerTime()
	{
        string currentTimeUrl = MessageSystemURLHelperDefinitions.TimeURLForCurrentDevice;

        if (string.IsNullOrEmpty(currentTimeUrl))
        {
            // A fixed fallback is used when no device-specific time URL is set.
            currentTimeUrl = "http://time-service.example/time";
        }

        BELVONIAWebRequestManager.Instance.StartWebResquest(currentTimeUrl, OnTimeRequestComplete);
	}
		
	private void OnTimeRequestComplete(BELVONIAWebRequest sender)
	{
		var success = sender.IsSuccessful;
		
		if(success)
		{
			var www = sender.WWWRequest;
			_serverTimeString = www.text;
		}
		else
		{
			_serverTimeString = string.Empty;
			if(LogManager.AllowsLog())
			{
				Debug.LogError("Could not retrieve the server time");
			}
		}
	}
}
