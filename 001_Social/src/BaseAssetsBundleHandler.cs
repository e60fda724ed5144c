/*
 * Describes the single remote base-assets bundle and hands it to the base assets manager once it
 * arrives. The constructor builds one bundle entry with a versioned URL. When the downloader
 * delivers the bundle, OnBundleDownloaded wraps it in a bundle-backed resource factory and
 * installs it as the base assets factory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseAssetsBundleHandler : BundleHandler
{
	private const int CURRENT_VERSION = 1;
	
	private const string FILE_NAME = "arcticBaseBundle";
	private const string EXTENSION = ".unity3d";
	
	private const string BASE_ASSETS_RELATIVE_PATH = FILE_NAME + "/";
	
	private HashSet<BundleSourceInfo> _bundleSourceInfo;
	
	public BaseAssetsBundleHandler ()
	{
		_bundleSourceInfo = new HashSet<BundleSourceInfo>();
		_bundleSourceInfo.Add(new BundleSourceInfo("Base assets", URLForCurrentVersion(), CURRENT_VERSION));
	}
	
	public float ApproximateSizeInMB ()
	{
		// Fixed estimate; the download controller uses it only to weight progress and never checks
		// it against the real size.
		return 15;	
	}
	
	public IEnumerable<BundleSourceInfo> RequiredBundlesURLS()
	{
		return _bundleSourceInfo;
	}
	
	public void OnBundleDownloaded (BundleSourceInfo pBundleInfo, AssetBundle pBundle)
	{
		ResourceFactory bundleResourceFactory = new BundleResourceFactory("arctic", pBundle);
		BaseAssetsManager.Instance.BaseAssetsFactory = bundleResourceFactory;
	}
	
	private string URLForCurrentVersion()
	{
		// With version 1 this gives the base URL followed by
		// "arcticBaseBundle/arcticBaseBundle-1.unity3d"; the same number also goes into the bundle
		// entry as its version.
		return BundleHandlerDefinitions.BaseURL + BASE_ASSETS_RELATIVE_PATH + FILE_NAME + "-" + CURRENT_VERSION + EXTENSION;
	}
}
