/*
 * Holds the metadata read from the wrapper around each downloaded message. CreateFromHashTable
 * pulls the fields from a parsed table, converting numbers through their text form, and the
 * constructor turns the second counts into DateTime values. Any parse failure is logged and
 * returns null instead of throwing.
 */
using System;
using System.Collections;
using UnityEngine;

// Class representing a envelope that wraps a message to be sent by ZME. Once the message is generated
// by the ZME service, it will wrap it around with a message envelope. 
// The message contains properties that are neccesary for parsing (payloadVersion), checking that the message is not
// duplicated (createdDate) and signing in order to validate the message and avoid spoofing.
[Serializable]
public class PBMessageEnvelope
{
	public enum PayloadType {
		/// <summary>
		/// GetPayloadTypeFromString maps four strings to members here; DLC_DATA_MESSAGE has no
		/// string, and every other string gives UNKNOWN.
		/// </summary>
		UNKNOWN = 0,
		NEW_APP_VERSION,
		LOCAL_NOTIFICATIONS,		
		SIMPLE_MESSAGE,
		GAME_MODIFIER_MESSAGE,
		DLC_DATA_MESSAGE
		
	};
	
	string  _envelopeVersion   	= null;
	string  _payloadVersion    	= null;
	PayloadType _payloadType;
	DateTime _createdDate;
	/// <summary>
	/// These tick fields hold seconds since 1 January 1970, as the constructor's AddSeconds shows.
	/// </summary>
	long    _createdDateTicks   = 0;
	DateTime? _expirationDate;
	long	_expirationDateTicks = 0;
	string  _signature	       	= null;
	
	public PBMessageEnvelope( string envVersion, string payloadVersion, PayloadType pType, long creationTicks, long expirationTicks, string signature)
	{
		_envelopeVersion   	= envVersion;
		_payloadVersion    	= payloadVersion;
		_payloadType		= pType;
		_createdDateTicks  	= creationTicks;
		_expirationDateTicks   	= expirationTicks;
		_signature		   	= signature;
		
		// The epoch has DateTimeKind Unspecified, so the dates carry no time zone; for example,
		// 86400 gives 2 January 1970 00:00.
		DateTime epochStart        = new DateTime(1970, 1, 1);    
		DateTime createdDate       = epochStart.AddSeconds(_createdDateTicks);
		_createdDate               = createdDate;
		
		// A value of zero or below leaves ExpirationDate null rather than the epoch itself.
		if (expirationTicks > 0)
		{
			DateTime expirationDate    = epochStart.AddSeconds(_expirationDateTicks);
			_expirationDate = expirationDate;
		}
		else
		{
			_expirationDate = null;
		}
	}

	/// <summary>
	/// Each DateTime property and its tick counterpart are set on their own; setting one does not
	/// update the other.
	/// </summary>
	public DateTime? ExpirationDate
	{
		get
		{
			return _expirationDate;
		}
		
		set
		{
			_expirationDate= value;
		}
	}
	
	public long ExpirationDateTicks
	{
		get
		{
			return _expirationDateTicks;
		}
		
		set
		{
			_expirationDateTicks = value;
		}
	}
	
	public DateTime CreatedDate
	{
		get
		{
			return _createdDate;
		}
		
		set
		{
			_createdDate = value;
		}
	}
	
	public long CreatedDateTicks
	{
		get
		{
			return _createdDateTicks;
		}
		
		set
		{
			_createdDateTicks = value;
		}       
	}
	
	public string EnvelopeVersion
	{
	    get
		{
		    return _envelopeVersion;
		}
		         
        set
		{
		    _envelopeVersion = value;
		}     
	}
	
	public string PayloadVersion
	{
	    get
		 {
		    return _payloadVersion;
		 }
		         
		set
		{
		    _payloadVersion = value;
		}    
	}
	
	public PayloadType Type
	{
		get
		{
			return _payloadType;
		}
	}
	
	public string Signature 
	{
		get
		{
			return _signature;
		}
	}
	
	public static PBMessageEnvelope CreateFromHashTable(Hashtable table)
	{
		PBMessageEnvelope dndMessage = null;
		
		try {
			object envVersion = table["envelopeVersion"];
			object payloadVersion = table["payloadVersion"];
			object createdDate 	= table["createdDate"];	
			// A missing expiration key defaults to 0, which the constructor turns into a null
			// expiration date.
			object expiration = ( table.ContainsKey( "expiration" ) ) ? table["expiration"] : 0;
			// A non-string value becomes null here, and a null payType falls through to UNKNOWN.
			string payType      = table["payloadType"] as string;
			string signature	= table["signature"] as string;
			// Parsing the text form accepts both numeric and string table values; a missing
			// createdDate throws a NullReferenceException, which the catch below handles.
			long dateTicks = long.Parse( createdDate.ToString() );
			long expirationTicks = long.Parse (expiration.ToString());
			
			PayloadType pType =  GetPayloadTypeFromString( payType );
			
			dndMessage = new PBMessageEnvelope( envVersion.ToString(), payloadVersion.ToString(), pType, dateTicks, expirationTicks, signature );
		}
		catch (System.Exception exc)
		{
			if( LogManager.AllowsLog() )
			{
				Debug.LogError( "Unexpected format in hash table: " + exc.ToString() );
			}
		}
		
		return dndMessage;
	}
	
	public static PayloadType GetPayloadTypeFromString( string typeString ) 
	{
		PayloadType toReturn = PayloadType.UNKNOWN;
		switch (typeString) 
		{
		case "appVersion":
			toReturn = PayloadType.NEW_APP_VERSION;
			break;
		case "localNotification":
			toReturn = PayloadType.LOCAL_NOTIFICATIONS;
			break;
		case "simpleMessage":
			toReturn = PayloadType.SIMPLE_MESSAGE;
			break;
		case "secureConfig":
			toReturn = PayloadType.GAME_MODIFIER_MESSAGE;
			break;
		// Unrecognised strings, null included, are logged when logging allows it and return
		// UNKNOWN.
		default:
			if( LogManager.AllowsLog() )
			{
				Debug.LogWarning( "Payload type not recognized!" );
			}			                         
			break;
		}
		return toReturn;
	}
	
	public override string ToString ()
	{
		// The expiration date is not part of this text.
		return string.Format ("[PBMessageEnvelope: CreatedDate={0}, EnvelopeVersion={1}, PayloadVersion={2}, Type={3}, Signature={4}]", CreatedDate, EnvelopeVersion, PayloadVersion, Type, Signature);
	}
}
