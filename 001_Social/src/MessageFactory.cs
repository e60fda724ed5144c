/*
 * Parses a message's JSON payload once and offers it to each registered factory in turn, returning
 * the first message built or null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MessageFactory
{
	
	private static List<MessageFactoryType> _factories = null;
	/// <summary>
	/// Built on first use. The order (game-state, then UI, then notification) decides which factory
	/// wins when more than one could handle a name.
	/// </summary>
	private static List<MessageFactoryType> Factories
	{
		get
		{
			if(_factories == null)
			{
				_factories = new List<MessageFactoryType>();
				_factories.Add(new GameStateModifierMessageFactory());
				_factories.Add(new UIMessageFactory());
				_factories.Add(new NotificationMessageFactory());
			}
			return _factories;
		}
	}
	
	public static PBBaseMessage CreateMessageWithHashtable(string pName, string pPayload)
	{
		PBBaseMessage createdMessage = null;
		try
		{
			Hashtable payload = null;
			
			payload = pPayload.hashtableFromJson();
			
			foreach(MessageFactoryType factory in Factories)
			{
				createdMessage = factory.MessageFromData(pName, payload);
				if(createdMessage != null)
				{
					break;
				}
			}
			if(createdMessage == null && LogManager.AllowsLog())
			{
				Debug.LogWarning("Message system couldn't recognize message with name : " + pName + "");
			}
		}
		catch (Exception e)
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("Error reading message. Message will be ignored. Details: " + e);
			}
		}
		
		return createdMessage;
	}
}
