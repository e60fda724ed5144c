/*
 * Static helpers for toggling colliders, renderers and active state over object hierarchies,
 * parsing and validating numbers and times, hashing strings, checking connectivity, comparing
 * vectors and gated debug logging.
 */
using UnityEngine;
using System;
using System.Collections;

public class PolarBowlerUtils
{
	protected const float FEET_TO_METERS_CONVERSION = 0.3048f;
	
	public static void SetPhysicsEnable (GameObject pObject, bool pEnable)
	{
		// GetComponentsInChildren includes the object itself but skips inactive children.
		Collider[] components = pObject.GetComponentsInChildren<Collider>();
		foreach (Collider component in components)
		{
			component.enabled = pEnable;
		}
	}
	
	/**
	 * Input: a string
	 * Output: a string equal to the SHA-256 hash of the original string
	 */
	public static string GetHashString(string original)
	{
		// Get bytes from the string
		byte[] value = System.Text.Encoding.UTF8.GetBytes(original);
		
		// Create an SHA256 engine
		System.Security.Cryptography.SHA256Managed hasher = new System.Security.Cryptography.SHA256Managed();
		
		// Compute the SHA-256 hash
		byte[] hash = hasher.ComputeHash(value);
		
		// Convert the hash to a string
		string result = String.Empty;
		
		// Each byte becomes two lowercase hex digits, so the result is always 64 characters.
		foreach (byte hashByte in hash)
		{
			result += String.Format("{0:x2}", hashByte);
		}

		return result;
	}
	
	/*
		Returns true if the parsing of the time string went well and sets the time out
		variable given at input.
	*/
	public static bool ParseTimeUniversal(string timeString, out DateTime time)
	{
		time = DateTime.Now;

		bool result = DateTime.TryParse(timeString, out time);

		// On success the parsed value is converted to UTC; on failure time holds the default that
		// TryParse assigns.
		if(result == true)
			time = time.ToUniversalTime();		
		
		return result;
	}
	
	public static bool InternetConnectionAvailable()
	{
		bool result = false;
		
		// Either LAN or carrier data counts as connected; this reports reachability only, not that
		// any server answers.
		if((Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) ||
			Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			result = true;
		
		return result;		
	}
	
	public static bool IsLanguageSupported(string pLanguage)
	{
		return (pLanguage == "English" || pLanguage == "Korean" || pLanguage == "Japanese" || pLanguage == "Chinese");
	}
	
	public static void SetVisible(GameObject pObject, bool pVisible, bool pDisableObject)
	{
		Renderer[] components = pObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer component in components)
		{			
			// Renderers on objects carrying InvisibleElement are disabled even when pVisible is
			// true; others follow pVisible, and so does their object's active state when
			// pDisableObject is set.
			if(component.GetComponent<InvisibleElement>())
			{
				component.enabled = false;
			}				
			else
			{
			if(pDisableObject)
				component.gameObject.active = pVisible;
			component.enabled = pVisible;				
			}								
		}
	}
	
	public static void SetVisible(GameObject pObject, bool pVisible)
	{
		SetVisible(pObject, pVisible, true);
	}
	
	public static void SetActivatedObject(GameObject pObject, bool pVisible)
	{
		pObject.active = pVisible;
		// The list includes the object's own transform, which is skipped; each child is set and
		// then recursed into, so deeper descendants are visited more than once.
		Transform[] components = pObject.GetComponentsInChildren<Transform>();
		foreach (Transform component in components)
		{		
			if (component == pObject.transform)
				continue;
			component.gameObject.active = pVisible;
			SetActivatedObject(component.gameObject, pVisible);
		}
	}
	
	public static bool ValidateFloat(string pNumber)
	{
		float dummy;
		return (float.TryParse(pNumber, out dummy));
	}
	
	public static bool ValidateInt(string pNumber)
	{
		int dummy;
		return (int.TryParse(pNumber, out dummy));
	}
	
	/// <summary>
	/// Unparsable input yields 0, since TryParse sets its out value to 0 on failure.
	/// </summary>
	public static float StringToFloat(string pNumber)
	{
		float dummy;
		float.TryParse(pNumber, out dummy);
		return dummy;
	}
	
	public static int StringToInt(string pNumber)
	{
		int dummy;
		int.TryParse(pNumber, out dummy);
		return dummy;
	}
	
	public static void RemoveObject (GameObject pObject){
		if(pObject){
			// Each descendant is destroyed individually, then the object itself; a null or
			// destroyed object is ignored.
			Transform [] components = pObject.GetComponentsInChildren<Transform>();
			foreach (Transform component in components){
				GameObject.Destroy(component.gameObject);
			}
			GameObject.Destroy(pObject);
		}	
	}
	
	public static bool EqualVectors(Vector3 pVector1, Vector3 pVector2, float pErrorMargin){
		// Tolerance scales with pVector1's length: with margin 0.01 and pVector1 of length 2,
		// vectors up to 0.02 apart count as equal, while a zero pVector1 needs an exact match.
		if((pVector1 - pVector2).sqrMagnitude <= (pVector1*pErrorMargin).sqrMagnitude)
			return true;
		return false;
	}
	
	public static void PrintMessage (string message){
		if (Debug.isDebugBuild){
		}		
	}	
	
	public static void PrintWarning (string message){		
		// Logged only in debug builds and when LogManager.AllowsLog returns true.
		if (Debug.isDebugBuild && LogManager.AllowsLog()){
			Debug.LogWarning(message);
		}
	}
	
	public static void PrintError (string message){		
		if (Debug.isDebugBuild && LogManager.AllowsLog()){
			Debug.LogError (message);
		}
	}
	
	public static void printHashTable (Hashtable table){
	if(table == null)
		return;
	
	string printingString = string.Empty;
	
		foreach(DictionaryEntry element in table){
		  printingString += element.Key + "->";
		
		  if (element.Value.GetType() == typeof(ArrayList)){
		    ArrayList innerArray = element.Value as ArrayList;
		    printingString += "[";
		    foreach (object o in innerArray){
		      printingString += o + ",";
		    }
		   printingString += "]\n"; 
		  }
		  else{
		      printingString += element.Value + "\n"; 
		  }
		}		
	}
	
	public static float ConvertMetersToFeet (float meters){
		// Dividing by 0.3048 converts metres to feet, so 3 m gives about 9.84 ft.
		return meters/FEET_TO_METERS_CONVERSION;
	}
}
