/*
 * Builds a PBNotificationForUserMessage only for an exact name match. The payload is passed on as
 * is, and any other name returns null.
 */
using System.Collections;
using UnityEngine;

public class NotificationMessageFactory : MessageFactoryType
{
	private const string NOTIFICATION_MESSAGE_NAME = "sc-notification-message";
	
	public PBBaseMessage MessageFromData(string pName, Hashtable pPayload)
	{
		PBBaseMessage notificationMessage = null;
		if (pName == NOTIFICATION_MESSAGE_NAME)
		{
			notificationMessage = new PBNotificationForUserMessage(pName, pPayload);
		}
		
		return notificationMessage;
	}
}
