using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

public class PBSingleLocalNotification : GameLocalNotification
{
	string _notificationId;
	string _notificationBody;
	string _notificationAction;
	DateTime _triggerTime;
	int _badgeNumber;
	string _soundName;
	string _eventInfo;

	/// <summary>
    /// This is not testable on editor or on windows phone
	/// </summary>
	public static void MakeTest()
	{
	}
      /// <summary>
      /// Initializes a new instance of the <see cref="PBSingleLocalNotification"/> class.
      /// </summary>
      /// <param name="id">Identifier of the notification</param>
      /// <param name="body">Body of the notification</param>
      /// <param name="action">Action of the notification</param>
      /// <param name="start">Start date of the notification</param>
      /// <param name="badgeNum">Badge number to bet used</param>
      /// <param name="sound">Sound to be used when display notification</param>
      /// <param name="userInfo">Id of the event</param>
      /// <param name="repeatFreq">Notification frequency</param>
	public PBSingleLocalNotification (string id, string body, string action, DateTime start, int badgeNum, string sound, string userInfo, string repeatFreq)
	{
		_notificationId = id;
        _notificationBody = body;
        _notificationAction = action;
        _triggerTime = start;
        _badgeNumber = badgeNum;
        _soundName = sound;
        _eventInfo = userInfo;
    }
	/// <summary>
	/// Gets the notification identifier.
	/// </summary>
	/// <value>The notification identifier.</value>
    public string NotificationId
    {
        get { return _notificationId; }
    }
	/// <summary>
	/// Gets or sets the notification body.
	/// </summary>
	/// <value>The notification body.</value>
    public string NotificationBody
    {
        get { return _notificationBody; }
        set { _notificationBody = value; }
    }
	/// <summary>
	/// Gets or sets the notification action.
	/// </summary>
	/// <value>The notification action.</value>
    public string NotificationAction
    {
        get { return _notificationAction; }
        set { _notificationAction = value; }
    }
	/// <summary>
	/// Gets or sets the trigger time of the notification.
	/// </summary>
	/// <value>The trigger time.</value>
    public System.DateTime TriggerTime
    {
        get
        {
            return _triggerTime;
        }
        set
        {
            _triggerTime = value;
        }
    }
	/// <summary>
	/// Gets or sets the badge number of the notification.
	/// </summary>
	/// <value>The badge number.</value>
    public int BadgeNumber 
    {
        get { return _badgeNumber; }
        set { _badgeNumber = value; }

    }
	/// <summary>
	/// Gets or sets the name of the sound.
	/// </summary>
	/// <value>The name of the sound.</value>
	public string SoundName
	{
		get
		{
			return _soundName;
		}
		set
		{
			_soundName = value;
		}
    }
	/// <summary>
	/// Gets or sets the event info.
	/// </summary>
	/// <value>The event info.</value>
    public string EventInfo
    {
        get { return _eventInfo; }
        set { _eventInfo = value; }
    }
	/// <summary>
	/// Creates the from hash table.
	/// </summary>
	/// <returns>The from hash table.</returns>
	/// <param name="notification">Notification.</param>
	public static PBSingleLocalNotification CreateFromHashTable(Hashtable notification)
	{
		// Always returns null; the parser below is not reached through this method.
		return null;
	}
	/// <summary>
	/// Creates the notification from hash table.
	/// </summary>
	/// <returns>The notification from hash table.</returns>
	/// <param name="notification">Notification.</param>
    public static PBSingleLocalNotification CreateNotificationFromHashTable(Hashtable notification)
    {
        PBSingleLocalNotification ret = null;
        try
        {
            string notificationId = notification["id"] as string;
            string target = notification["trigger"] as string;
            string format = "ddd, dd MMM yyyy HH:mm:ss";
            DateTime trigger = DateTime.ParseExact(target, format, CultureInfo.InvariantCulture);
            string repeat = notification["freq"] as string;
            Hashtable notificationLocalDetails = notification ["notification"] as Hashtable;
            string notificationBody = notificationLocalDetails ["alertBody"] as string; 
            string notificationActionName = notificationLocalDetails ["alertAction"] as string;
            object badgeNumObject = notificationLocalDetails ["badgeNumber"];
            // A missing badgeNumber throws here, and the method returns null.
            int badgeNum = int.Parse(badgeNumObject.ToString());
            // The sound name is always empty; the payload carries no sound field.
            string soundName = String.Empty;
            soundName = String.Empty;
            string notificationInfo = notificationLocalDetails ["eventInfo"] as string;
            // repeatFreq is accepted but not stored.
            ret = new PBSingleLocalNotification(notificationId, notificationBody, notificationActionName, trigger, badgeNum, 
                    soundName, notificationInfo, repeat);
        }
        catch (Exception e)
        {
           PolarBowlerUtils.PrintError("Unexpected format in hash table: " + e.ToString());
        }
        return ret;
    }
	/// <summary>
	/// Schedule this notification.
	/// </summary>
    public void Schedule()
    {
    }	
}
