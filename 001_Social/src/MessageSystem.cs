using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MessageSystem.
/// This is the entry point of the messages subsystem. This class will be responsible of performing the
/// calls to the ZME backend and then persist the messages. It offers posibility to schedule updates to the message.system
/// Being the MessageSystem a singleton, it's going to use an instance that has to be on the HierarchyView of the scene where it's
/// being used.
///
/// Messages returned from this system are ZPM messages. They need to be added to different handlers that will trigger actions.
/// An example of this could be a message that causes a local notification to be scheduled.
/// </summary>
public class MessageSystem : MonoBehaviour
{
	private static MessageSystem _instance = null;
	public MessageSystemDownloadTimeHelper downloadTimeHelper;
	public MessageHandler[] handlers;

	private MessageDownloader _downloader = new MessageDownloader();
	private bool _downloadFinished;

	/// <summary>
	/// Finds the object tagged "MessageSystem" or creates it from the prefab. If the prefab fails
	/// to load, _instance stays null and DontDestroyOnLoad throws.
	/// </summary>
	public static MessageSystem Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject instanceGameObject = GameObject.FindGameObjectWithTag("MessageSystem");
				if (instanceGameObject == null)
				{
					// if a Message System doesn't exist in the scene, we instantiate it from the prefab and make it so it dosn't
					// get destroyed.
					GameObject prefab = Resources.Load("prefabs/commons/message_system") as GameObject;
					if (prefab != null)
					{
						instanceGameObject = (GameObject)Instantiate(prefab);
						instanceGameObject.name = "pb_message_system _pf";
						_instance = instanceGameObject.GetComponent<MessageSystem>();
					}
				}
				else
				{
					_instance = instanceGameObject.GetComponent<MessageSystem>();
				}
				GameObject.DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}
	
	public bool DownloadFinished 
	{
		get 
		{
			return _downloadFinished;
		}
	}
	
	public DateTime NextDownloadTime 
	{
		get 
		{
			return downloadTimeHelper.NextDownloadTime;
		}
	}
	
	public bool ShouldDownloadMessages 
	{
		get 
		{
			return downloadTimeHelper.ShouldDownloadMessages;
		}
	}
	
	/// <summary>
	/// Begins the messages download.
	/// </summary>
	/// <param name="pAppStart">If set to <c>true</c>, attach the device's info to the call. These are:
	/// screen size, OS information and language</param>
    public void BeginMessagesDownload(bool pAppStart)
    {
		_downloadFinished = false;
		DeleteExpiredMessages();
		_downloader.StartMessagesDownload(MessagesDownloadFinish, pAppStart);
    }

	/// <summary>
	/// Treated as a failed download: the download time is still marked as done, and the cached
	/// messages are loaded.
	/// </summary>
	public void CancelMessagesDownload() 
	{
		MessagesDownloadFinish(null, null, null);
	}
	
	/// <summary>
	/// Deletes the expired messages in each message handler.
	/// </summary>
	public void DeleteExpiredMessages()
	{
		foreach( MessageHandler handler in handlers )
		{
			handler.DeleteExpiredMessages();
		}
	}
	
	/// <summary>
	/// Matches the exact runtime type, not subclasses. If several handlers match, the last one
	/// wins.
	/// </summary>
	public T GetMessageHandler<T> (System.Type type) where T : class 
	{
		T returnVal = null;
		foreach (MessageHandler handler in handlers)
		{
			if (handler.GetType() == type)
			{
				returnVal = handler as T;
			}
		}
		return returnVal;
	}

	/// <summary>
	/// Callback for the messages download. Will persist the messages and pass them to the message handlers in order to
	/// be recognized.
	/// </summary>
    void MessagesDownloadFinish(MessageDownloader pSender, List<PBBaseMessage> pContainer, string pJSONOfMessages)
    {
		downloadTimeHelper.MessagesWereDownloaded();
		
		//Message handlers clear their list of messages
		ClearMessagesInHandlers();
	
		if ( pContainer != null )
		{	
			// The old cache is deleted before the new JSON is saved, so if the JSON is null the
			// cache ends up empty.
			MessagePersistence.DeleteAllMessages();	
			MessagePersistence.SaveMessages( pJSONOfMessages );
			
			GiveMessagesToHandlers( pContainer );
		}
		else
		{
			if( LogManager.AllowsLog() )
            {
                Debug.LogWarning( "Couldn't download messages from server! Using messages in cache" );
            }   
			
			GiveMessagesToHandlers( MessagePersistence.SavedMessages );
		}
		_downloadFinished = true;
    }
	
	/// <summary>
	/// Gives the messages to the appropriate message handlers.
	/// </summary>
	void GiveMessagesToHandlers( List<PBBaseMessage> pMessages )
	{
		// We hand the message to the appropriate message handler
		// The message handler is responsible of taking actions based
		// on the message
		foreach( MessageHandler handler in handlers ) 
		{
			handler.AddMessages( pMessages );
		}
	}
	
	/// <summary>
	/// Clears the messages in handlers.
	/// </summary>
	void ClearMessagesInHandlers()
	{
		foreach( MessageHandler handler in handlers ) 
		{
			handler.ClearMessages();
		}
	}
}
