/*
 * Wraps PlayerPrefs entries: a Hashtable stored as JSON under one key and written only on Save,
 * and an int written back on every assignment.
 */
using System.Collections;
using UnityEngine;

public class PrefsHash
{
	private Hashtable _value;
	private string _prefsKey;
	
	public PrefsHash(string prefsKey)
	{
		_prefsKey = prefsKey;
		if (PlayerPrefs.HasKey(_prefsKey))
		{	
			string jsonHash = PlayerPrefs.GetString(_prefsKey);
			// Loaded once here; later changes to value stay in memory until Save.
			_value = jsonHash.hashtableFromJson();
		}
		else
			_value = new Hashtable();
	}
	
	public Hashtable value
	{
		get{return _value;}
	}
	
	public void Save()
	{
		string jsonHash = _value.toJson();
		PlayerPrefs.SetString(_prefsKey, jsonHash);
	}
}



public class PrefsProperty
{
	//sint32
	private int _value;
	private string _propertyName;
	
	public PrefsProperty(string propertyName, int defaultV = 0)
	{
		_propertyName = propertyName;
		if (PlayerPrefs.HasKey(_propertyName))
		{	
			_value = PlayerPrefs.GetInt(propertyName);
		}
		else		
			_value = defaultV;
	}
	
	public int value
	{
		get{return _value;}
		set{
			_value = value;
			// Each assignment persists immediately.
			PlayerPrefs.SetInt(_propertyName, _value); 
		}
	}
}
