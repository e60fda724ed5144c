using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// This message handles notification messages. These messages are use to schedule notifications on the client.
/// </summary>
public class PBNotificationForUserMessage : PBBaseMessage
{
	const string NOTIFICATION_ANIMATION_PREFAB = "prefabs/message_system/pb_local_notification";
	string _messageId;
	List<GameLocalNotification> _localNotifications = new List<GameLocalNotification>();

	/// <summary>
	/// Initializes a new instance of the <see cref="PBNotificationForUserMessage"/> class.
	/// </summary>
	/// <param name="name">Name of the message.</param>
	/// <param name="payloadData">Payload data of the message</param>
	public PBNotificationForUserMessage (string name, Hashtable payloadData) : base (name)
	{
        ConstructWithData(name, payloadData);
	}

	/// <summary>
	/// Gets or sets the message identifier.
	/// </summary>
	/// <value>The message identifier.</value>
	public string MessageId {
		get {
			return _messageId;
		}
		set {
			_messageId = value;
		}
	}

	/// <summary>
	/// Loads data from payload message
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="payloadData">Payload data.</param>
	private void ConstructWithData(string name, Hashtable payloadData)
	{
        _shouldBeStoredLocally = true;
        ArrayList notificationData = null;
        try
        {
            // A missing key makes notificationData null, so the foreach throws and the whole
            // message ends up with no notifications.
            notificationData = payloadData["local_notifications"] as ArrayList;
            foreach (object notificationObject in notificationData) {
                Hashtable notification = notificationObject as Hashtable;
                GameLocalNotification gameLocal = null;
                // Entries are always parsed as Android notifications; an entry that is not a
                // Hashtable reaches the factory as null.
                gameLocal = AndroidSingleLocalNotification.CreateFromHashTable(notification);
                if (gameLocal != null)
                {
                    _localNotifications.Add(gameLocal);	
                }
                else if (LogManager.AllowsLog())
                {
                    Debug.LogWarning("Notification object is null! Notification won't be scheduled");
                }
            }
		}
		catch(Exception e)
		{
            if (LogManager.AllowsLog())
            {
                Debug.LogWarning("Data error in notifications message: " + name + " " + e.ToString());
            }
		}
	}

	/// <summary>
	/// Schedules the local notifications.
	/// </summary>
	public void ScheduleLocalNotifications()
	{
		// Each notification is scheduled as often as this method is called; no duplicate check is
		// done here.
		foreach(GameLocalNotification localNotification in _localNotifications)
		{
			localNotification.Schedule();
		}
	} 

	public override string ToString ()
	{
		return string.Format ("[PBNotificationsMessage: MessageId={0}]", MessageId);
	}
}
