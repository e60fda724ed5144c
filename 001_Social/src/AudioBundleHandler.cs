/*
 * Describes the single remote audio bundle and hands it to the audio manager once it arrives. The
 * constructor builds one bundle entry with a versioned URL. When the downloader delivers that
 * bundle, OnBundleDownloaded wraps it in a bundle-backed resource factory and installs it as the
 * audio manager's source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioBundleHandler : BundleHandler
{
	private const string FILE_NAME = "audioBundle";
	private const string EXTENSION = ".unity3d";
	
	private const string BASE_ASSETS_RELATIVE_PATH = FILE_NAME + "/";
	
	private const int AUDIO_ASSETS_VERSION = 1;
	
	private HashSet<BundleSourceInfo> _bundleSourceInfo;
	
	public AudioBundleHandler ()
	{
		_bundleSourceInfo = new HashSet<BundleSourceInfo>();
		_bundleSourceInfo.Add(new BundleSourceInfo("Audio assets", URLForCurrentVersion(), AUDIO_ASSETS_VERSION));
	}
	
	public float ApproximateSizeInMB ()
	{
		// Fixed estimate, not measured from the bundle; the download controller weights overall
		// progress by it.
		return 5;	
	}
	
	public IEnumerable<BundleSourceInfo> RequiredBundlesURLS()
	{
		return _bundleSourceInfo;
	}
	
	public void OnBundleDownloaded (BundleSourceInfo pBundleInfo, AssetBundle pBundle)
	{
		ResourceFactory bundleResourceFactory = new BundleResourceFactory("audio", pBundle);
		AudioAssetsManager.Instance.Factory = bundleResourceFactory;
	}
	
	private string URLForCurrentVersion()
	{
		// With version 1 this gives the base URL followed by "audioBundle/audioBundle-1.unity3d";
		// raising AUDIO_ASSETS_VERSION changes the URL and the version stored with it.
		return BundleHandlerDefinitions.BaseURL  + BASE_ASSETS_RELATIVE_PATH + FILE_NAME + "-" + AUDIO_ASSETS_VERSION + EXTENSION;
	}
}
