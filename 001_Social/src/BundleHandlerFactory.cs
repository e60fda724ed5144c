/*
 * Builds the list of bundle handlers that the download controller walks. Base, audio and
 * tube-texture handlers are added in that order, each only when ResourceDefinitions marks that
 * resource as remote.
 */
using UnityEngine;
using System.Collections.Generic;

public class BundleHandlerFactory
{
	private static BundleHandlerFactory _instance;
	
	private BundleHandlerFactory ()
	{
	}
	
	public BundleHandlerFactory Instance
	{
		get 
		{
			if(_instance == null)
			{
				_instance = new BundleHandlerFactory();
			}
			return _instance;
		}
	}
	
	public static List<BundleHandler> BundleHandlers
	{
		get
		{
			// Each access builds a new list with new handlers.
			List<BundleHandler> bundlesNeeded = new List<BundleHandler>();
			if(ResourceDefinitions.ShouldUseRemoteResource("arctic"))
			{
				bundlesNeeded.Add(new BaseAssetsBundleHandler());
			}
			
			if(ResourceDefinitions.ShouldUseRemoteResource("audio"))
			{
				bundlesNeeded.Add( new AudioBundleHandler());
			}
			
			if(ResourceDefinitions.ShouldUseRemoteResource("tube_textures"))
			{
				bundlesNeeded.Add ( new TubesBundleHandler());
			}
			
			return bundlesNeeded;
		}
	}
}
