/*
 * Wraps one downloaded AssetBundle as a ResourceFactory, so lookups, existence checks and bulk
 * loads go straight to that bundle.
 */
using UnityEngine;
using System;
public class BundleResourceFactory : ResourceFactory
{
	private AssetBundle _bundle;
	
	public BundleResourceFactory (string pPackageId, AssetBundle pBundle) : base(pPackageId)
	{
		_bundle = pBundle;
	}
	
	public override UnityEngine.Object ResourceWithId (string pResource)
	{
		return _bundle.Load(pResource);
	}
	
	public override bool HasResource (string pResource)
	{
		return _bundle.Contains(pResource);
	}
	
	public override UnityEngine.Object[] LoadAll (Type pType)
	{
		return _bundle.LoadAll(pType);
	}
	
	public override void CleanUpForApplicationExit ()
	{
		if(_bundle != null)
		{
			// Unload(false) frees the bundle but keeps the assets already loaded from it.
			_bundle.Unload(false);
		}
	}
}
