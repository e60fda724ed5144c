using UnityEngine;
using System.Linq;

public class PushNotifications
{
	
	private const string PUSH_NOTIFICATIONS_XML = "Xmls/PushNotifications";

    private static PushNotifications instance = null;
    public static PushNotifications Instance
    {
        get
        {
            if (instance == null) {
                instance = new PushNotifications();
            }
            return instance;
        }
    }

    /// <summary>
    /// Registers for GameBoostUnity notification events.
    /// </summary>
    public void Initialize()
    {
    	// Each call adds another subscription, so calling this more than once makes
    	// NotificationReceived run once per call for every notification.
    	ValdeFen.GameBoost.GameBoostPlugin.Instance.CallbackHandler.PushNotificationReceivedEvent += NotificationReceived;
    }

    /// <summary>
    /// Registers for Push Notifications
    /// </summary>
    public void OnSessionStarted() {
		string[] topics = new string[]{"general", "sales"};
		ValdeFen.GameBoost.GameBoostPlugin.Instance.AsyncRegisterForNotifications(topics);
		UnityEngine.Debug.Log("Done registering for push notifications");
	}
    
    /// <summary>
    /// Handles receiving the push notification on ValdeFen's GameBoost Event.
    /// </summary>
    private void NotificationReceived(string notificationId, string title, string message, string callbackData, string notificationJSON) {
	}
	
	/// <summary>
	/// Load Notifications from an xml file at PUSH_NOTIFICATIONS_XML
	/// </summary>
	/// <returns>
	/// The notifications from this file as string array
	/// </returns>
	private string[] LoadNotificationsFromXML() {
		// The path is relative to a Resources folder and has no file extension; the cast gives
		// null if the asset is not a TextAsset.
		FPLXML xmlParser = new FPLXML(Resources.Load(PUSH_NOTIFICATIONS_XML) as TextAsset);
		System.Collections.Generic.List<BELVONIATag> notifications = xmlParser.Children["PushNotifications"].ChildrenList["Notification"];
		// One id per Notification tag, kept in list order.
		return notifications.Select(tag => tag.GetStringAttribute("id")).ToArray();
	}
}
