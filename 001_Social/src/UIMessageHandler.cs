using System;
using System.Collections.Generic;
using UnityEngine;

// This class handles UI messages, in order to present them to the user.
// It offers a callback that can be used to register an object and know when
// the sprite of the message needed to display is ready.
public class UIMessageHandler : MessageHandler
{
	/// <summary>
	/// This PlayerPrefs key holds an XML list of the last time each message id was shown, and
	/// ShouldBeShown reads it.
	/// </summary>
	private const string UI_MESSAGES_DATES_KEY = "UIMessagesDates";


	private Dictionary<string, DateTime> _messagesShownDates;
	private List<PBUIMessage> _messages = new List<PBUIMessage>();
	private PBUIMessage _activeMessage;
	private int _currentMessageIndex;
	private Action<ClickAreaAction> _designatedListener;
	
	private UIMessageListener _messageReadyListener;
	
	/// <summary>
	/// Before Start runs, _messagesShownDates is null. ShouldBeShown allows for that, but the
	/// sprite callback does not.
	/// </summary>
	void Start() 
	{
		if( PlayerPrefs.HasKey( UI_MESSAGES_DATES_KEY ))
		{	
			_messagesShownDates = ReadDatesXMLFile();
		}
		else 
		{
			_messagesShownDates = new Dictionary<string, DateTime>();
		}	
	}
	
	/// <summary>
	/// Update only flags expired messages. They stay in the list until DeleteExpiredMessages runs.
	/// </summary>
	void Update () 
	{
		// We check if any of the messages has expired
		foreach( PBUIMessage message in _messages ) 
		{
			if( message.HasExpired()) 
			{
				message.ShouldBeDeleted = true;
			}
		}
		
		// Responding to a click on the close button
		if( _activeMessage != null && Input.GetMouseButtonUp(0)) 
		{
			// Every active area under the release point fires, so overlapping areas can trigger
			// more than one action from a single click.
			foreach( PBClickTargetArea area in _activeMessage.ClickTargets )
			{
				if( area.ClickAreaBounds.Contains( Input.mousePosition ) && area.IsActive ) 
				{
					area.Action.PerformAction();
				}
				else
				{
					// If click outside close area, it doesn't hide the message
				}
			}
		}
	}

	// This is a hack since we can only have one object display messages at a time.
	// The object registering this callback will be notified whenever a new ui message
	// is fully displayed.
	public void RegisterListener( UIMessageListener listener ) 
	{
		_messageReadyListener = listener;
	}
	
	public void UnregisterListener()
	{
		_messageReadyListener = null;
	}
	
	public bool HasMessages()
	{
		return _messages.Count > 0;
	}

	// From MessageHandler
	
	public override void AddMessages(List<PBBaseMessage> pMessages) {
		foreach( PBBaseMessage message in pMessages ) 
		{
			PBUIMessage uiMessage = message as PBUIMessage;
		    if( uiMessage != null )
			{
				_messages.Add( uiMessage );
			}
		}
	}
	
	public override void ClearMessages() {
		_messages.Clear();
	}

	public override void DeleteExpiredMessages() 
	{
		foreach( PBUIMessage message in _messages ) 
		{
			if( message.HasExpired()) 
			{
				message.ShouldBeDeleted = true;
			}
		}
		_messages.RemoveAll( message => message.ShouldBeDeleted );
	}

	public void HideActiveMessage()
	{
		if( _activeMessage != null ) {
			_activeMessage.Hide();
			_activeMessage.DisableClickAreas();
			_activeMessage.RemoveActionListener( _designatedListener );
		}
	}
	
	/// <summary>
	/// The callback is stored before the old message is hidden, so HideActiveMessage removes the
	/// new callback from the old message rather than the previous one. Returns true once the sprite
	/// download has started, before anything is visible.
	/// </summary>
	public bool DisplayMessage( PBUIMessage message, Action<ClickAreaAction> callback ) 
	{
		bool displaysSucceeds = false;
		_designatedListener = callback;
		HideActiveMessage();
		
		if( message != null && ShouldBeShown( message ) )
		{
			_activeMessage = message;
			
			// if the designated listener exists, it will get all the click events
			if( callback != null ) 
			{
				_activeMessage.AssignActionListener( callback );
			}
	
			displaysSucceeds = true;
	        SpriteDownloader.DownloadOrCacheSprite(_activeMessage.ImageURL, OnMessageSpriteDownloadComplete );
		}
		return displaysSucceeds;
	}
	
	/// <summary>
	/// Throws if the list is empty, so call HasMessages first.
	/// </summary>
	public PBUIMessage DequeueMessage() 
	{
		PBUIMessage message = _messages[0];
		_messages.RemoveAt( 0 );
		
		return message;
	}
	
	public void DisplayMessages() 
	{
		DisplayNextMessage();
	}
	
	/// <summary>
	/// Walks the list by index, so messages are shown one after another as each one closes. The
	/// index is never reset, so messages already shown are not shown again while this instance
	/// lives.
	/// </summary>
	private void DisplayNextMessage() 
	{
		HideActiveMessage();

		if( _currentMessageIndex < _messages.Count ) 
		{
			_activeMessage = _messages[_currentMessageIndex];
			_currentMessageIndex++;
			
			if( ShouldBeShown( _activeMessage ) ) 
			{
				_activeMessage.AssignActionListener( OnMessageAction );
				SpriteDownloader.DownloadOrCacheSprite( _activeMessage.ImageURL, OnMessageSpriteDownloadComplete );
			}
			else
			{
				// A message that is skipped is treated as closed, which moves the chain on to the
				// next message.
				OnMessageAction( new CloseAction() );
			}
		}
	}

	// Callback for when a message finishes (you know, click that 'okay' button)
	private void OnMessageAction( ClickAreaAction action )
	{	
		if( action.CurrentAction == ClickAreaAction.ActionType.ActionTypeClose )
		{
			DisplayNextMessage();
		}
	}
	
	/// <summary>
	/// A successful download marks the active message as shown now and saves all dates. A failed
	/// download sends a CloseAction to the listener passed to DisplayMessage.
	/// </summary>
	private void OnMessageSpriteDownloadComplete( BELVONIASprite sprite, string error )
	{
		if( error == null ) 
		{
			if( _messageReadyListener != null ) 
			{
				_messageReadyListener.OnMessageReady();
			}
		
			if( _activeMessage != null ) 
			{
				BELVONIATexture spriteTexture = sprite.Texture;
				BELVONIASpriteDefinition spriteDefinition = null;
				
				// With no sprite definitions the value stays null, and the whole texture's size is used.
				if (spriteTexture.sprites.Count > 0)
				{
					spriteDefinition = spriteTexture.sprites[0];
				}
	
				sprite.gameObject.name = "ui_message_sprite";
				Vector3 imageSize = (spriteDefinition != null)
					? new Vector3(spriteDefinition.textureRect.width, spriteDefinition.textureRect.height, 0f)
					: new Vector3(spriteTexture.material.mainTexture.width, spriteTexture.material.mainTexture.height, 0f);
				_activeMessage.SetImageSize(imageSize);
				
				_activeMessage.UpdateClickAreas( sprite.GetUnityScreenBounds() ); 
				_activeMessage.MessageSprite = sprite;
				
				if( _messagesShownDates.ContainsKey( _activeMessage.MessageId ))
				{
					_messagesShownDates[_activeMessage.MessageId] = DateTime.Now;
				}
				else 
				{
					_messagesShownDates.Add( _activeMessage.MessageId, DateTime.Now );
				}
				StoreMessagesDates();
			}
		}
		else
		{
			if( _designatedListener != null )
			{
				_designatedListener(new CloseAction());
			}
			if( LogManager.AllowsLog() )
			{
				Debug.LogError( "Error downloading sprite: " + error );
			}
		}
	}

	// Checks the requiredSpan setting and compares it to when was the last time this message was shown
	private bool ShouldBeShown( PBUIMessage message ) 
	{		
		bool shouldBeShown = true;
		if( _messagesShownDates != null && _messagesShownDates.ContainsKey( message.MessageId ))
		{
			DateTime lastShowDate = _messagesShownDates[message.MessageId];
			TimeSpan timePassed = (DateTime.Now - lastShowDate);
			
			int requiredDays = message.GetRequiredSpanInDays();
			
			// TimeSpan.Days truncates, so with a required span of 1 a message shown 23 hours ago
			// is held back and one shown 24 hours ago is allowed.
			if( timePassed.Days < requiredDays ) 
			{
				shouldBeShown = false;
				if( LogManager.AllowsLog( LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.J_D ) )
				{
					if( LogManager.AllowsLog() ) 
					{
						Debug.LogWarning( "The message won't be shown because the required time hasn't passed yet. Time passed: " + timePassed +", required days: " + requiredDays );
					}
				}
			}
		}
		
		return shouldBeShown;
	}
	
	private void StoreMessagesDates()
	{
	    FPLXML xmlObj = new FPLXML();
	    BELVONIATag tag = new BELVONIATag("Dates");
	    xmlObj.AddChild(tag);
	
		foreach( KeyValuePair<string, DateTime> pair in _messagesShownDates ) 
		{
		    BELVONIATag dateTag = new BELVONIATag("Date");
		    dateTag.Attributes.Add("messageId", pair.Key );
		    // The date is written in the current culture's format, and ReadDatesXMLFile parses it
		    // back with DateTime.Parse in that same culture.
		    dateTag.Attributes.Add("date", pair.Value.ToString() );
		
		    tag.AddChild(dateTag);
		}
		xmlObj.SavePreferences( UI_MESSAGES_DATES_KEY );
	}

    Dictionary<string, DateTime> ReadDatesXMLFile()
    {
        // The dictionary that will hold all the dates and their ids
        Dictionary<string, DateTime> dates = new Dictionary<string, DateTime>();
        
        // Reading the xml file with information about dates message were shown
        FPLXML xmlObj = new FPLXML();
        xmlObj.LoadFromPreferences( UI_MESSAGES_DATES_KEY );

        // Reading the message itself
        List<BELVONIATag> children = xmlObj.Children["Dates"].ChildrenList["Date"];
        foreach(BELVONIATag tag in children)
        {
            string messageId = tag.GetStringAttribute("messageId");
            string strDate = tag.GetStringAttribute("date");
            DateTime date = DateTime.Parse(strDate);
            // A messageId that appears twice makes Add throw.
            dates.Add(messageId, date);
        }
        return dates;
    }
}
