/*
 * Type strings that LaunchNotificationHelper compares with the type of the notification that
 * launched the game.
 */
using UnityEngine;
/// <summary>
/// Class defining type of notifications.
/// </summary>
public class NotificationDefinitions
{
    public NotificationDefinitions()
    {
    }

    public const string WEEKLY_NOTIFICATION_TYPE = "weekly_notification";
    public const string FIVE_DAYS_NOTIFICATION_TYPE = "comeback_notification_5";
    public const string SEVEN_DAYS_NOTIFICATION_TYPE = "comeback_notification_7";
}
