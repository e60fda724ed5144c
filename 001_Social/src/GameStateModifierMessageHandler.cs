/*
 * Keeps the game state modifier messages from each batch it is given and ignores every other
 * message type. Expiry runs in two passes: expired messages are flagged with ShouldBeDeleted, then
 * every flagged message is removed, including any flagged elsewhere.
 */
using System.Collections.Generic;

public class GameStateModifierMessageHandler : MessageHandler
{	
	private List<PBGameStateModifierMessage> _messages = new List<PBGameStateModifierMessage>();
	
	public override void AddMessages( List<PBBaseMessage> pMessages )
	{
		foreach( PBBaseMessage message in pMessages )
		{
			PBGameStateModifierMessage gameStateMessage = message as PBGameStateModifierMessage;
			if( gameStateMessage != null )
			{
				_messages.Add( gameStateMessage );
			}
		}
	}
	
	public override void ClearMessages() 
	{
		_messages.Clear();
	}
	
	public override void DeleteExpiredMessages()
	{
		foreach( PBGameStateModifierMessage message in _messages ) 
		{
			if( message.HasExpired() )
			{
				message.ShouldBeDeleted = true;
			}
		}
		_messages.RemoveAll( message => message.ShouldBeDeleted );
	}
}
