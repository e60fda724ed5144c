/*
 * Reports one achievement's progress through Unity's Social API and turns the boolean result into
 * a callback. Success calls the success callback with the achievement id, and failure calls the
 * failure callback with a message naming it. Both callbacks must be non-null. The object keeps the
 * id, progress and callbacks until the report completes.
 */
using System;

using UnityEngine;

public class iPhoneAchievementReporter
{
	private Action<string> _achievementReportedSuccesfullyCallback;
	private Action<string> _achievementReportedFailedCallback;
	
	private string _achievementID;
	private int _progress;
		
	public iPhoneAchievementReporter(string achievementID, int progress, Action<string> successCallback, Action<string> failCallback)
	{ 
		_achievementReportedSuccesfullyCallback = successCallback;
		_achievementReportedFailedCallback = failCallback;
			
		_achievementID = achievementID;
		_progress = progress;
	}
		
	public void ReportAchievementToServer()
	{
		Social.ReportProgress(_achievementID, _progress, ReportProgressComplete);
	}
		
	private void ReportProgressComplete(bool success)
	{
		if (success)
		{
			_achievementReportedSuccesfullyCallback(_achievementID);
		}
		else
		{
			_achievementReportedFailedCallback("Couldn't report achievement with id: " + _achievementID + " to server");
		}
	}
}
