using UnityEngine;

/// <summary>
/// Helper for weekly levels notifications
/// </summary>
public class LaunchNotificationHelper
{
    public LaunchNotificationHelper()
    {
    }

    /// <summary>
    /// Determines if a weekly notification has been opened when the user launched the game.
    /// </summary>
    public static bool IsWeeklyNotificationAvailable()
    {
        // Only iOS reports launch notification types; every other platform returns false.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return NotificationDefinitions.WEEKLY_NOTIFICATION_TYPE == LaunchNotificationsBinding.GetNotificationType();
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Determines weather the notification that has started the game was scheduled at 5 days interval using UILocalNotification of iOS.
    /// </summary>
    public static bool IsFiveDaysNotificationAvailable()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return NotificationDefinitions.FIVE_DAYS_NOTIFICATION_TYPE == LaunchNotificationsBinding.GetNotificationType();
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Determines weather the notification that has started the game was scheduled at 7 days interval using UILocalNotification of iOS.
    /// </summary>
    public static bool IsSevenDaysNotificationAvailable()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return NotificationDefinitions.SEVEN_DAYS_NOTIFICATION_TYPE == LaunchNotificationsBinding.GetNotificationType();
        }
        else
        {
            return false;
        }
    }
}
