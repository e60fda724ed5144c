using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// PBG (polar bowler) game state modifier messages. All game state messages that are received will inherit from this class.
/// </summary>
public abstract class PBGameStateModifierMessage : PBBaseMessage
{
	const string ID_KEY = "id";
	private string _id;
	/// <summary>
	/// Initializes a new instance of the <see cref="PBGameStateModifierMessage"/> class.
	/// </summary>
	/// <param name="name">Name of this message.</param>
	/// <param name="payloadData">Payload data.</param>
	public PBGameStateModifierMessage(string name, Hashtable payloadData) : base (name)
	{
        try
		{
		    if (payloadData.ContainsKey(ID_KEY))
		    {
				// A non-string id yields null rather than an exception.
				this._id = (payloadData[ID_KEY] as string);
			}
		}
		catch(Exception e)
		{
            if (LogManager.AllowsLog())
            {
                Debug.LogError("Couldn't get id data from game state modifier message Details: " + e.ToString());
            }
		}
		// Virtual call from the base constructor: derived field initializers have already run, but
		// derived constructor bodies have not, so SaveData must not depend on them.
		this.SaveData(payloadData);
	}
	public abstract void SaveData(Hashtable payloadData);
	
	public string Id
	{
		get {
			return this._id;
		}
	}
}
