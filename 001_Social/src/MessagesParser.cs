using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
    
/// <summary>
/// Parses messages from a string;
/// </summary>
public class MessagesParser
{
    /// <summary>
    /// Returns the messages inside a json string
    /// </summary>
    /// <returns>
    /// The messages inside a json string
    /// </returns>
    /// <param name='pJSONString'>
    /// The JSON string.
    /// </param>
    public static List<PBBaseMessage> MessagesInString (string pJSONString)
    {
        List<PBBaseMessage> messages = new List<PBBaseMessage> ();
        try {
            if (!string.IsNullOrEmpty (pJSONString)) {
                //Messages formatting on json: {"hash_key1":"myHashName1"}
                //a hash is used as the key so identical messages are not downloaded twice.
               
                Hashtable parsedMessages = null;
                try {
                        // A malformed JSON string is logged and treated as no messages; a valid
                        // JSON value that isn't an object also gives null here.
                        parsedMessages = FPLMiniJSON.jsonDecode(pJSONString) as Hashtable;
                } catch {
                   if(LogManager.AllowsLog()) Debug.LogWarning("Error translating the downloaded string into messages. Check the JSON sent from the server. Will return an empty list");
                }
                
                if (parsedMessages != null) {
					
                    //get all keys inside this
                    foreach (string key in parsedMessages.Keys) {
                        string jsonForThisMessage = parsedMessages[key] as string;
                        PBBaseMessage message = MessageFactory.CreateMessageWithHashtable (key, jsonForThisMessage);
                        
                        // Messages the factory can't build are skipped, not reported.
                        if (message != null) {
                            messages.Add (message);
                        }
                    }
                }
            }
        } catch (Exception e) {
            // Any later failure throws away every message parsed so far, so the result is all or
            // nothing.
            messages.Clear ();
            if(LogManager.AllowsLog()) Debug.LogWarning("Error translating the downloaded string into messages. Check the JSON sent from the server. Will return an empty list. Details: "+ e.ToString());
        } 
        return messages;
    }
}
