using System.Collections;

//This class knows how to create UI messages and do basic validation of their format.
public class UIMessageFactory : MessageFactoryType 
{
	private const string SIMPLE_MESSAGE_NAME = "sc-simple-message";
	
	/// <summary>
	/// Only payloads named "sc-simple-message" become UI messages. Every other name gives null, so
	/// the caller can try another factory.
	/// </summary>
	public PBBaseMessage MessageFromData(string pName, Hashtable pPayload)
	{
		PBBaseMessage toReturn = null;
		if( pName == SIMPLE_MESSAGE_NAME )
		{
			toReturn = new PBUIMessage( pName, pPayload );
		}		
		return toReturn;
	}
}
