/*
 * Helpers for reading values out of untyped Hashtables. The typed getters unbox directly,
 * ReadOrDefault and TryRead check for the key first, GetHashtable follows a slash-separated path,
 * and Merge deep-merges one table into another.
 */
using System;
using System.Collections;
using UnityEngine;

public static class PBExtensions
{
	public static double ReadOrDefault(this Hashtable table, string parameterName, double defaultValue)
	{
		if(table.ContainsKey(parameterName)) 
		{
			object o = table[parameterName];
			Debug.Log("AT: Type: "+o.GetType() );
			// The unboxing cast needs exactly a boxed double; a boxed int or float throws
			// InvalidCastException.
			return (double)o;
		}
		return defaultValue;
	}
	
	public static string ReadOrDefault(this Hashtable table, string parameterName, string defaultValue)
	{
		if(table.ContainsKey(parameterName)) 
		{
			object o = table[parameterName];
			Debug.Log("AT: Type: "+(o == null ? "null" : o.GetType().ToString()) );
			return (string)o;
		}
		return defaultValue;
	}
	
	
	public static Hashtable GetHashtable(this Hashtable table, string key) 
	{
		var keyParts = key.Split('/');
		Hashtable currentHash = table;
		foreach(var keyPart in keyParts)
		{
			// A missing key yields null from the indexer, so a path like "a/b" returns null when a
			// or b is absent or is not a Hashtable.
			var obj = currentHash[keyPart];
			if(obj != null && obj is Hashtable)
			{
				currentHash = (Hashtable)obj;
			}
			else
			{
				return null;
			}
		}
		return currentHash;
	}

	public static string GetString(this Hashtable table, string key) 
	{
		return ((string)table[key]);
	}

	public static double GetDouble(this Hashtable table, string key) 
	{
		return ((double)table[key]);
	}
	
	public static void TryRead<T>(this Hashtable table, string parameterName, Action<T> action)
	{
		if(table.ContainsKey(parameterName))
		{
			var value = table[parameterName];
			action((T)value);
		}
	}

	/// <summary>
	/// Mutates and returns prev. New keys are added, plain values overwrite, and tables on both
	/// sides merge recursively, so {a:{x:1}} merged with {a:{y:2}} gives {a:{x:1,y:2}}.
	/// </summary>
	public static Hashtable Merge(this Hashtable prev, Hashtable mostRecent)
	{
		foreach(DictionaryEntry de in mostRecent)
		{
			var key = de.Key;
			if(!prev.ContainsKey(key))
			{
				prev.Add(key, de.Value);
				continue;
			}
		
			//not Nested Hashtable so we can just set it
			if((!(de.Value is Hashtable)))
			{
				prev[key] = de.Value;
				continue;
			}			 
		
			var prevObj = prev[key];
			//nested Hashtables, so recursively merge
			if(prevObj is Hashtable)
			{
				prev[key] = Merge((Hashtable)prevObj,(Hashtable)de.Value);
				continue;
			}
			//if they got here something strangly fro the server came in we just set what they want. relaod and restart for a clean merge
			prev[key] = de.Value;
		}
		return prev;
		
	}
	
}
