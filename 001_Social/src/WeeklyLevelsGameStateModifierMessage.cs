using System.Linq;
using System.Collections;
using UnityEngine;

/// <summary>
/// This message represents a weekly levels message - it has the same format as a tier info message.
/// </summary>
public class WeeklyLevelsGameStateModifierMessage : PBGameStateModifierMessage
{
	const string WEEKLY_LEVELS_MESSAGE_NAME = "sc-weekly-levels";
    const string NOTIFICATIONS_SET_KEY = "WL_NotificationsSet";
    const string NOTIFICATION_USER_DATA = "WEEKLY_LEVEL_NOTIFICATION";

	string _weeklyLevelsBundleURL;
	int _weeklyLevelsLatestVersion;
    
	/// <summary>
	/// Initializes a new instance of the <see cref="WeeklyLevelsGameStateModifierMessage"/> class.
	/// </summary>
	/// <param name="name">Name of the message.</param>
	/// <param name="payloadData">Payload data from message.</param>
	public WeeklyLevelsGameStateModifierMessage (string name, Hashtable payloadData) : base(name, payloadData) {
	}
	
	#region implemented abstract members of PBGameStateModifierMessage
	
	/// <summary>
	/// Stores nothing.
	/// </summary>
	public override void SaveData (Hashtable pData)
	{
	}
	
	#endregion

    public static bool RespondsToMessage(string name, Hashtable payloadData)
    {
        // Never matches any message name, so this type is never chosen.
        return false;
    }
}
