/*
 * Schedules local notifications for each user notification message it receives and keeps those
 * messages so their notifications can be scheduled again later. Cancelling goes through one call
 * that removes every notification, so ClearMessages cancels everything before emptying the list.
 */
using System.Collections.Generic;

public class NotificationsMessageHandler : MessageHandler
{	
	private List<PBNotificationForUserMessage> _messages = new List<PBNotificationForUserMessage>();
	
	public override void AddMessages( List<PBBaseMessage> pMessages )
	{
		foreach( PBBaseMessage notif in pMessages )
		{
			PBNotificationForUserMessage localNotif = notif as PBNotificationForUserMessage;
			if( localNotif != null )
			{
				localNotif.ScheduleLocalNotifications();
				_messages.Add( localNotif );
			}
		}
	}
	
	public override void ClearMessages()
	{
		CancelAllNotifications();
		_messages.Clear();
	}
	
	public override void DeleteExpiredMessages() 
	{
		// If any message has expired, every notification is cancelled. Messages that have not
		// expired are kept, and their notifications are scheduled again.
		bool shouldCancelAllNotifications = false;
		foreach( PBNotificationForUserMessage message in _messages ) 
		{
			if( message.HasExpired()) 
			{
				shouldCancelAllNotifications = true;
				message.ShouldBeDeleted = true;
			}
		}
		
		if( shouldCancelAllNotifications ) 
		{
			CancelAllNotifications();
			// Removal comes after the cancel, so the loop below reschedules only the messages that
			// are still kept.
			_messages.RemoveAll( message => message.ShouldBeDeleted );
			foreach( PBNotificationForUserMessage message in _messages )
			{
				message.ScheduleLocalNotifications();
			}
		}
	}
	
	private void CancelAllNotifications()
	{
		AndroidNotificationSender.DeleteNotifications();
	}
}
