/*
 * Loads assets from Resources and keeps them in a static name-keyed cache shared by all callers,
 * so repeated loads of the same name return the stored object. The overloads that take a path join
 * path and name with no separator, so the path must end with a slash: "Prefabs/" and "Pin" give
 * "Prefabs/Pin", which is also the cache key.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabsManager : MonoBehaviour
{
	private static Dictionary<string, Object> _loadedPrefabs = new Dictionary<string, Object>();
	
	public static GameObject LoadInstantiate(string pName)
	{
		GameObject resource = LoadAsset(pName);
		return (GameObject)Instantiate(resource);
	}

	public static GameObject LoadAsset(string pName)
	{
		return LoadAsset(pName, true);
	}
	
	public static GameObject LoadAsset(string pName, string pPath)
	{
		return LoadAsset(pPath+pName, true);
	}
	
	public static GameObject LoadAsset(string pName, string pPath, bool pSaveReference)
	{
		return LoadAsset(pPath+pName, pSaveReference);
	}
	
	
	public static GameObject LoadAsset(string pName, bool pSaveReference)
	{
		if (_loadedPrefabs.ContainsKey(pName))
		{
			// A cached asset that is not a GameObject comes back as null.
			return _loadedPrefabs[pName] as GameObject;
		}
		else
		{
			Object resource = Resources.Load(pName);
			if (resource)
			{
				if (pSaveReference)
				{
					_loadedPrefabs.Add(pName, resource);          
				}
				
				return (resource as GameObject);
			}
			else
			{
				if (LogManager.AllowsLog()) { Debug.LogWarning("The resource " + pName + " could not be loaded"); }	
			}
		}
		
		return null;
	}

	/// <summary>
	/// Only the cache entry is dropped; the next load of the name goes back to Resources.
	/// </summary>
	public static void UnloadAsset(string pName)
	{
		if (_loadedPrefabs.ContainsKey(pName))
		{
			if (LogManager.AllowsLog()) { Debug.Log("unloading prefab: "+pName); }
			_loadedPrefabs.Remove(pName);
		}
	}
	
	public static void UnloadAsset(string pName, string pPath)
	{
		UnloadAsset(pPath+pName);
	}
}
