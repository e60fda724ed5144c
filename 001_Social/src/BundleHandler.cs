/*
 * Reports a size estimate, lists the bundles to fetch, and receives each downloaded AssetBundle.
 */
using UnityEngine;
using System.Collections.Generic;

public interface BundleHandler
{
	float ApproximateSizeInMB();
	IEnumerable<BundleSourceInfo> RequiredBundlesURLS();
	void OnBundleDownloaded( BundleSourceInfo pBundleInfo, AssetBundle pBundle );
};
