using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MessagePersistence.
/// This class handles message persistence. The JSON received from the MessageSystem needs to be persisted
/// this class handles that.
/// </summary>
public class MessagePersistence
{
    /// <summary>
    /// Gets the saved messages. It reads the JSON string of messages and then parses it into a lisf of messages
    /// Expired message are removed.
    /// </summary>
    public static List<PBBaseMessage> SavedMessages
    {
        get
        {
			// When nothing has been saved, the empty string is passed to the parser.
			string jsonOfMessagesStored = PlayerPrefs.GetString(string.Empty + DebugPanel.PREF_KEY.SAVED_JSON_OF_MESSAGES_KEY, string.Empty);
			List<PBBaseMessage> messages = MessagesParser.MessagesInString(jsonOfMessagesStored);
			
			// Expired messages are filtered out on every read but are never removed from storage.
			messages.RemoveAll( message => message.HasExpired() );
			
			return messages;
        }
    }

	/// <summary>
	/// Saves the messages. The JSON tells of all the messages received, it will be saved to player prefs.
	/// </summary>
	public static void SaveMessages(string pJSONOfMessages)
	{
        // Null is ignored, so the previous cache survives. Because MessageSystem deletes first,
        // the stored cache is then empty.
        if( pJSONOfMessages != null )
        {
			PlayerPrefs.SetString(string.Empty + DebugPanel.PREF_KEY.SAVED_JSON_OF_MESSAGES_KEY, pJSONOfMessages );
        }
        else if( LogManager.AllowsLog() )
        {
            Debug.LogWarning( "Received null string, won't save json of messages" );
        }
    }

	/// <summary>
	/// Deletes all messages.
	/// </summary>
	public static void DeleteAllMessages()
	{
		PlayerPrefs.DeleteKey(string.Empty + DebugPanel.PREF_KEY.SAVED_JSON_OF_MESSAGES_KEY);
	}
}
