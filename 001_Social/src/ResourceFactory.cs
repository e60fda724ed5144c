/*
 * Abstract source of Unity objects for one package id; subclasses implement lookup, existence
 * checks, bulk loading by type, and cleanup at application exit.
 */
using UnityEngine;
using System;

public abstract class ResourceFactory 
{
    protected string _packageId;


	public ResourceFactory(string pPackageId)
	{
		_packageId = pPackageId;
	}

	public abstract UnityEngine.Object ResourceWithId(string pResource);
	
	public abstract bool HasResource(string pResource);
	
	public abstract UnityEngine.Object[] LoadAll(Type pType);
	
	public abstract void  CleanUpForApplicationExit();
}
