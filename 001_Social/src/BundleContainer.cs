/*
 * Keeps loaded asset bundles under caller-chosen keys and answers which bundle holds a named
 * asset. Lookups scan the dictionary in its enumeration order and return the first match, so an
 * asset present in two bundles resolves to whichever comes first. Removing only drops the
 * reference. Unloading calls AssetBundle.Unload and keeps the entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class BundleContainer<Key>
{
	private Dictionary<Key, AssetBundle> _bundles = new Dictionary<Key, AssetBundle>(); 
	
	public void AddBundle(Key pId, AssetBundle pBundle)
	{
		// Assigning through the indexer replaces any bundle already stored under the key instead
		// of throwing.
		_bundles[pId] = pBundle;
	}
	
	public void RemoveBundle(Key pId)
	{
		if(_bundles.ContainsKey(pId))
		{
			_bundles.Remove(pId);
		}
	}
	
	public bool Contains(Key pId)
	{
		return _bundles.ContainsKey(pId);
	}
	
	public Key FindBundleIdThatContainsAsset(string pAssetId)
	{
		foreach(KeyValuePair<Key, AssetBundle> pair in _bundles)
		{
			if(pair.Value.Contains(pAssetId))
			{
				return pair.Key;
			}
		}
		// For a reference key type this is null; for a key such as int it is 0, which can also be
		// a real id.
		return default(Key);
	}
	
	public Pair<Key, UnityEngine.Object> FindAssetInLoadedBundles(string pAssetId)
	{
		foreach(KeyValuePair<Key, AssetBundle> pair in _bundles)
		{
			if(pair.Value.Contains(pAssetId))
			{
				return new Pair<Key, UnityEngine.Object>(pair.Key, pair.Value.Load(pAssetId));
			}
		}
		return null;
	}
	
	public UnityEngine.Object FindAssetInBundleWithId(Key pBundleId, string pAssetId)
	{
		if(_bundles.ContainsKey(pBundleId) && _bundles[pBundleId].Contains(pAssetId))
		{
			return _bundles[pBundleId].Load(pAssetId);
		}
		
		return null;
	}
	
	public void RemoveAllBundlesExcept(Key pBundleId)
	{
		AssetBundle bundle = _bundles.ContainsKey(pBundleId) ? _bundles[pBundleId] : null;
		// Clear followed by a re-add keeps only the named bundle; the dropped bundles are not
		// unloaded here.
		_bundles.Clear();
		if(bundle != null)
		{
			_bundles.Add(pBundleId, bundle);
		}
	}
	
	public void UnloadAllBundlesExcept(Key pBundleId, bool pUnloadAllLoadedAssets)
	{
		foreach(Key bundlesId in _bundles.Keys)
		{
			if(!pBundleId.Equals(bundlesId) && _bundles[bundlesId] != null)
			{
				_bundles[bundlesId].Unload(pUnloadAllLoadedAssets);
			}
		}
	}
	
	public void UnloadBundleWithId(Key pBundleId, bool pUnloadAllLoadedAssets)
	{
		if(_bundles.ContainsKey(pBundleId))
		{
			_bundles[pBundleId].Unload(pUnloadAllLoadedAssets);
		}
		else if(LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.I_K) && LogManager.AllowsLog())
		{
			Debug.Log("Bundle id not found! " + pBundleId);
		}
	}
}
