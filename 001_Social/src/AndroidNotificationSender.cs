/*
 * Schedules and cancels Android local notifications by calling static methods on a Java class
 * through Unity's Java bridge, and keeps every scheduled id in PlayerPrefs so the ids can be
 * cancelled later. SendNotification records the id first and then asks the Java side to set up the
 * alarm. DeleteNotifications reads the recorded ids back, deletes each alarm on the Java side,
 * then drops the stored list. Both calls share one lazily created Java class handle.
 */
using UnityEngine;


public class AndroidNotificationSender
{
    /// <summary>
    /// Cached Java class handle. ClassHandler creates it on first use, and every later call reuses
    /// it.
    /// </summary>
    private static AndroidJavaClass _classHandler;

    public AndroidNotificationSender()
    {
    }

    /// <summary>
    /// PlayerPrefs key under which IntegerArraySaver keeps the ids passed to SendNotification.
    /// </summary>
    static string ANDROID_NOTIFICATIONS_ID_KEY = "androidNotificaionsIdsKey";

    private static string CLASS_NAME = "com.wildtanget.wtads.NotificationHelper";
    private static string SET_UP_NOTIFICATION = "setUpNotification";
    private static string DELETE_NOTIFICATION = "deleteAlarm";
    private static AndroidJavaClass ClassHandler
    {
        get {
            if (_classHandler == null)
            {
                _classHandler = new AndroidJavaClass(CLASS_NAME);
            }
            return _classHandler;
        }
    }

    /// <summary>
    /// Specifically designed to send notifications.
    /// </summary>
    /// <param name="pId"> Unique notification id.</param>
    /// <param name="pTitle">Title of notification.</param>
    /// <param name="pMessage">Message to be displayed.</param>
    /// <param name="pWaitBeforeFirstScheduleTimeInSeconds">Time before first alarm starts</param>
    /// <param name="pRepeatIntervalInSeconds">Interval in seconds to repeat the alarm.</param>
    public static void SendNotification(int pId, string pTitle, string pMessage, long pWaitBeforeFirstScheduleTimeInSeconds, long pRepeatIntervalInSeconds)
    {
        // The id is recorded before the Java call, so it is kept for DeleteNotifications even if
        // that call throws.
        IntegerArraySaver.AddIntToPlayerPrefsKey(ANDROID_NOTIFICATIONS_ID_KEY, pId);
        // CallStatic picks the Java method from these argument types (int, string, string, long,
        // long), so their order and types must match it.
        ClassHandler.CallStatic(SET_UP_NOTIFICATION, pId, pTitle, pMessage, pWaitBeforeFirstScheduleTimeInSeconds, pRepeatIntervalInSeconds);
    }

    public static void DeleteNotifications()
    {
        int[] notificationIds = IntegerArraySaver.RetrieveArrayFromPlayerPrefsKey(ANDROID_NOTIFICATIONS_ID_KEY);
        // A null or empty list skips the Java calls, but the key is still removed below.
        if (notificationIds != null && notificationIds.Length > 0)
        {
            foreach(int cId in notificationIds)
            {
                ClassHandler.CallStatic(DELETE_NOTIFICATION, cId);
            }
        }
        // After this, the next SendNotification starts a fresh id list.
        PlayerPrefs.DeleteKey(ANDROID_NOTIFICATIONS_ID_KEY);
    }

}
