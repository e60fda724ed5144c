using System.Collections.Generic;
using UnityEngine;

// Base class for the components that receive messages and act on them.
public abstract class MessageHandler : MonoBehaviour
{
	/// <summary>
	/// Each handler gets the full mixed list and keeps only the message types it understands.
	/// </summary>
	public abstract void AddMessages( List<PBBaseMessage> pMessages );
	
	public abstract void ClearMessages();
	
	public abstract void DeleteExpiredMessages();
}
