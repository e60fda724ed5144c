using UnityEngine;
using System.Collections;
using System;
using System.Globalization;
///Notification wrapper for Android

public class AndroidSingleLocalNotification : GameLocalNotification
{
    int _notificationId;
    string _title;
    string _message;
    DateTime _triggerTime;
    DateHelper.DateInterval _interval;
    long _timeInSeconds;

	/// <summary>
	/// Initializes a new instance of the <see cref="AndroidSingleLocalNotification"/> class.
	/// </summary>
	/// <param name="pId">Unique id of the notification</param>
	/// <param name="pTitle">Title of the notification</param>
	/// <param name="pMessage">Message to be seen by user</param>
	/// <param name="pTrigger">Trigger date of the notification</param>
	/// <param name="pInterval">Interval in which the date should be repeated.</param>
	/// <param name="pSeconds">Seconds to display notification maximum</param>
	public AndroidSingleLocalNotification (int pId, string pTitle, string pMessage, DateTime pTrigger, DateHelper.DateInterval pInterval, long pSeconds)
    {
        _notificationId = pId;
        this.Title = pTitle;
        this.Message = pMessage;
        this.Interval = pInterval;
        this.TriggerTime = pTrigger;
        this.TimeInSeconds = pSeconds;
    }


	/// <summary>
	/// Gets or sets the notification identifier.
	/// </summary>
	/// <value>The notification identifier.</value>
    public int NotificationId
    {
        get { return _notificationId; }
    }
    /// <summary>
    /// Gets or sets the notification title.
    /// </summary>
    /// <value>The notificatoin title.</value>
    public string Title
    {
        get { return _title; }
        set { _title = value; }
    }
    /// <summary>
    /// Gets or sets the notificatoin message.
    /// </summary>
    /// <value>The notificatoin message.</value>
    private string Message
    {
        get { return _message; }
        set { _message = value; }
    }
    /// <summary>
    /// Gets or sets the notificatoin interval.
    /// </summary>
    /// <value>The notificatoin eventInfo.</value>
    private DateHelper.DateInterval Interval
    {
        get { return _interval; }
        set { _interval = value; }
    }
    /// <summary>
    /// Gets or sets the notificatoin start.
    /// </summary>
    /// <value>The notificatoin start time.</value>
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
    /// Gets or sets the notificatoin notification freq.
    /// </summary>
    /// <value>Notification freq.</value>
    public long TimeInSeconds
    {
        get { return _timeInSeconds; }
        set { _timeInSeconds = value; }

    }

	/// <summary>
	/// Creates the notification from a given hashtable.
	/// </summary>
	/// <returns>AndroidSingleLocalNotification object from hash tale</returns>
	/// <param name="notification">Notification hash table containing information.</param>
    public static new AndroidSingleLocalNotification CreateFromHashTable(Hashtable notification)
    {
         return CreateNotificationFromHashTable(notification);
    }
	/// <summary>
	/// Creates the notification from hash table.
	/// </summary>
	/// <returns>The notification from hash table.</returns>
	/// <param name="notification">Notification.</param>
    public static AndroidSingleLocalNotification CreateNotificationFromHashTable(Hashtable notification)
    {
        AndroidSingleLocalNotification ret = null;
        try
        {
            string notificationId = notification["id"] as string;
            string target = notification["trigger"] as string;
            string format = "ddd, dd MMM yyyy HH:mm:ss";
            // The trigger must match the format exactly in invariant culture, for example "Mon, 05
            // Jul 2014 10:04:00"; otherwise this throws and the method returns null.
            DateTime trigger = DateTime.ParseExact(target, format, CultureInfo.InvariantCulture);
            if (LogManager.AllowsLog())
            { 
                Debug.LogWarning("!@# Trigger time is: " + trigger);
            }
            Hashtable notificationLocalDetails = notification ["notification"] as Hashtable;
            string notificationBody = notificationLocalDetails ["alertBody"] as string;
            string repeat = notification ["freq"] as string;
            DateHelper.DateInterval interval = DateHelper.GetDateIntervalFromString(repeat);
			//We get the closes future trigger time according to the selected repeat interval. 
			//Note that before doing this the passed target time was expired
			//e.g if interval is Monthly and target time is 10:04 5th July 2014, and machine time is 10:01 12th August 2014
			// the calculation returns 10:04 5th August 2014 which is the closes future time correspondig to the time interval;
			trigger = DateHelper.GetNearestFutureDate(DateTime.Now, trigger, interval);
			if (LogManager.AllowsLog())
			{ 
				Debug.LogWarning("!@#2 Trigger time is: " + trigger);
			}
            // The delay before the first alert, measured from the adjusted future trigger.
            long secondsDifference = DateHelper.GetSecondsBetweenDates(trigger, DateTime.Now);


            // The string id is mapped to an int through GetHashCode; that value is not guaranteed
            // to be the same across runtimes, and two ids can collide. The title is fixed.
            ret = new AndroidSingleLocalNotification(notificationId.GetHashCode(), "Polar Bowler", notificationBody, trigger,
                    interval, secondsDifference);
        }
        catch (Exception e)
        {
            PolarBowlerUtils.PrintError("Unexpected format in hash table: " + e.ToString());
        }
        return ret;

    }
	/// <summary>
	/// Schedule notification
	/// </summary>
    public void Schedule()
    {
        // The repeat interval is computed from the trigger date, so interval lengths that vary,
        // such as months, follow that date.
        AndroidNotificationSender.SendNotification(this.NotificationId, this.Title, this.Message, TimeInSeconds, DateHelper.SecondsInInterval(TriggerTime, Interval));
    }
}
