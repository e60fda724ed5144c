// Stand-in for LaunchNotificationsBinding (a native plug-in binding; no source here): plain, the game was never launched from a notification.
using UnityEngine;

public class LaunchNotificationsBinding
{
    public static string GetNotificationType()
    {
        Debug.Log("LaunchNotificationsBinding: GetNotificationType (none)");
        return "";
    }
}
