using UnityEngine;

/// <summary>
/// Keeps the 5-day and 7-day come-back reminders counted from the latest launch or resume. The
/// object persists across scene loads.
/// </summary>
public class ComeBackNotificationsManager : MonoBehaviour 
{		
	public const string COME_BACK_NOTIFICATION_5_DAYS 	= "comeback_notification_5";
	public const string COME_BACK_NOTIFICATION_7_DAYS 	= "comeback_notification_7";
	
	public const string MESSAGE_AFTER_5_DAYS			= "Spend some \"spare\" time bowling with us!";
	public const string MESSAGE_AFTER_7_DAYS 			= "The Jet Tube is warmed up. Come on back!";
	
	/*
	  This method will be called once an the game starts. 
	*/
	void Awake() 
	{
		//Delete existen comeback notifications
		DeleteComeBackNotifications();
		
		//Schedule new comeback notifications
		ScheduleNewNotificationsFromNow();
		
		//DontDestroy this GameObject.
		DontDestroyOnLoad(gameObject); 
	}
	
	/*
	  This method is called every time the game is pushed to back or recover from back.
	*/
	void OnApplicationPause( bool pause ) 
	{		
		// On resume, the old reminders are deleted before rescheduling, so the two reminders are
		// never doubled.
		if( !pause ) 
		{	
			//Delete existen comeback notifications
			DeleteComeBackNotifications();
			
			//Schedule new comeback notifications
			ScheduleNewNotificationsFromNow();
		}
	}
	
	/*
	  This method will schedule a notifications from today for 5 days and for 7 days
	*/
	private void ScheduleNewNotificationsFromNow()
	{
		ScheduleComeBackNotification( 5, COME_BACK_NOTIFICATION_5_DAYS, MESSAGE_AFTER_5_DAYS );
		ScheduleComeBackNotification( 7, COME_BACK_NOTIFICATION_7_DAYS, MESSAGE_AFTER_7_DAYS );
	}
	
	/// <summary>
	/// Empty, so no reminder is actually scheduled or deleted.
	/// </summary>
	private void ScheduleComeBackNotification( int daysFromToday, string pType, string message )
	{
	}
	
	private void DeleteComeBackNotifications()
	{
	}
}
