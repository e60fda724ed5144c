/*
 * Lazily created singleton that owns one persistent AssetBundleDownloader and passes its
 * completion, failure and progress events to a single caller-supplied handler pair. It also holds
 * the parsed list of downloadable package metadata. Only one bundle download runs at a time:
 * _downloading is set when a download starts and cleared on completion, failure or cancel. Package
 * metadata arrives through SetPackageData, LoadFakeData or LoadEmptyData, and callers that asked
 * for it earlier through RequestDLCPackagesData are notified once it is set.
 * IsLevelsUpdateAvailable compares that metadata with the locally known packages and the saved
 * bundles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DownloadablePackagesManager {

	public delegate void OnBundleDownloadComplete(AssetBundle bundle);
	public delegate void OnBundleProgressUpdated(float progress);

	private static DownloadablePackagesManager _instance;

	private OnBundleDownloadComplete _bundleDownloadHandler;
	private OnBundleProgressUpdated _bundleProgressHandler;

	private List<PackageData> _downloadablePackagesInfo;
	private List<DLCPackageDataHandler> _listeners;

	private AssetBundleDownloader _downloader;
	/// <summary>
	/// True from the start of a download until it completes, fails or is cancelled; a second
	/// DownloadBundleWithURL call during that time is rejected, not queued.
	/// </summary>
	private bool _downloading;
	
	private DownloadablePackagesManager () {
		// The downloader lives on its own GameObject that is kept across scene loads, so the event
		// subscriptions below stay valid for the singleton's lifetime.
		GameObject bundleDownloaderGO = new GameObject("BundleDownloader", typeof(AssetBundleDownloader));
		_downloader = bundleDownloaderGO.GetComponent<AssetBundleDownloader>();
		_downloader.OnDownloadComplete += BundleDownloadComplete;
		_downloader.OnDownloadFailed += BundleDownloadFailed;
		_downloader.OnCurrentDownloadProgressUpdated += BundleProgressUpdated;
		GameObject.DontDestroyOnLoad(bundleDownloaderGO);
	}

	public static DownloadablePackagesManager Instance {
		get {
			if (_instance == null) 
			{
				_instance = new DownloadablePackagesManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// True once any loading method has assigned the list, even when that list is empty.
	/// </summary>
	public bool DataReady {
		get {
			return _downloadablePackagesInfo != null;
		}
	}

	public WWW StartBundleCache(string url)
	{
		return AssetBundleDownloader.LoadBundleFromCache(url, 0);
	}

	public void UpdateBundleStatus(AssetBundle bundle, string url) {
		AssetBundleDownloader.UpdateBundleStatus(bundle, url);
	}

	public void DownloadBundleWithURL(string bundleURL, int version, OnBundleDownloadComplete handler, OnBundleProgressUpdated updateHandler = null) {
		// A null handler is only logged and the download still starts; its completion then only
		// logs a warning.
		if (handler == null && LogManager.AllowsLog())
			Debug.LogError("Handler should not be null!");
			
		// On rejection (empty URL or busy), the handler is called synchronously with null, so
		// callers must treat a null bundle as failure.
		if (!string.IsNullOrEmpty(bundleURL) && !_downloading)
		{
			_bundleDownloadHandler = handler;
			_downloading = true;
			_bundleProgressHandler = updateHandler;
			_downloader.DownloadOrCacheAssetBundle (bundleURL, version);
			if(_bundleProgressHandler != null)
			{
				// Reports zero progress at once, before any event comes from the downloader.
				_bundleProgressHandler(0);
			}
		}
		else
		{
			if(LogManager.AllowsLog())
				Debug.LogWarning("url empty or DLCPackagesManager is busy...");
			if(handler != null) { handler(null);}
		}
	}

	private void BundleProgressUpdated(float progress) {
		if (_bundleProgressHandler != null)
		{
			_bundleProgressHandler(progress);
		}
	}

	public void ClearDownloadedBundles() {
		if (_downloader)
		{
			_downloader.ClearBundles ();
		}
	}

	private void BundleDownloadComplete(AssetBundle bundle) {
		// The flag is cleared before the handler runs, so the handler can start the next download
		// from inside this callback.
		_downloading = false;
		if (_bundleDownloadHandler != null) {
			_bundleDownloadHandler(bundle);
		} else {
			if(LogManager.AllowsLog())
				Debug.LogWarning("Download successful, but the handler is null in DLCPackagesManager");
		}
	}

	private void BundleDownloadFailed(string error) {
		_downloading = false;
		if(LogManager.AllowsLog())
			Debug.Log("Error downloading the bundle: " + error);
		if (_bundleDownloadHandler != null) {
			// A failed download reaches the caller the same way as a rejected request: the handler
			// receives null.
			_bundleDownloadHandler(null);
		}
	}

	public void LoadFakeData()
	{
		TextAsset textAsset = Resources.Load("Xmls/TestDLCData") as TextAsset;
		string JSONString = textAsset.text;
		Hashtable JSON = FPLMiniJsonExtensions.hashtableFromJson(JSONString);
		string packagesData = JSON["payload"] as string;
		SetPackageData(packagesData);
	}

	public void LoadEmptyData()
	{
		_downloadablePackagesInfo = new List<PackageData>();
		if(_listeners != null)
		{
			foreach(DLCPackageDataHandler listener in _listeners)
			{
				listener.PackageDownloadFinished(_downloadablePackagesInfo);
			}
		}
	}

	public void SetPackageData(string data) 
	{
		// The list is replaced before parsing, so DataReady becomes true even when data does not
		// parse; listeners then receive an empty list.
		_downloadablePackagesInfo = new List<PackageData>();
		Hashtable JSON = FPLMiniJsonExtensions.hashtableFromJson(data);
		if (JSON != null)
		{
			ArrayList packages = JSON["packages"] as ArrayList;
			for (int i = 0; i < packages.Count; i++)
			{
				object snow = packages[i];
				Hashtable package = snow as Hashtable;
				string packageId = package["id"] as string;
				string name = package["name"] as string;
				string bundleURL = package["levelsBundleURL"] as string;
				string imageURL = package["imageURL"] as string;
				var levelsVersionRaw = package["levelsVersion"];
				// Going through ToString lets the version arrive as either a number or a string,
				// e.g. 3 and "3" both give 3.
				int levelsVersion = int.Parse(levelsVersionRaw.ToString());
				var minCompatibleVersionRaw = package["minCompatibleAppVersion"] as string;

				PackageData packageData = new PackageData(packageId, name, bundleURL, levelsVersion, 0, 0L, true, imageURL);
				packageData.MinCompatibleVerison = minCompatibleVersionRaw;
				packageData.ImageUrl = imageURL;
				_downloadablePackagesInfo.Add(packageData);
			}
		}

		// Notify the listeners that the packages are now available
		if (_listeners != null)
		{
			// Listeners stay registered after notification, so a later load notifies them again.
			foreach(DLCPackageDataHandler listener in _listeners)
			{
				listener.PackageDownloadFinished(_downloadablePackagesInfo);
			}
		}
	}

	public PackageData GetDLCPackageWithId(string packageId)
	{
		if (DataReady)
		{
			// Find gives null when no package has that Id, the same result as when the data isn't
			// ready.
			return _downloadablePackagesInfo.Find((PackageData data) =>
					{ return data.Id.Equals(packageId); }
			);
		}
		return null;
	}

	public void CancelCurrentDownload() {
		// Only clears the busy flag and stops the downloader; the stored handler is not called
		// here.
		_downloading = false;
		if (_downloader != null)
		{
			_downloader.StopAllDownloads();
		}
	}

	public bool IsLevelsUpdateAvailable(string packageID)
	{
		bool isUpdateAvailable = false;
		if (DataReady)
		{
			PackageData localPackageData = PackageInfoLoader.GetBasicPackages().Find(
				(PackageData p) =>
				{ return p.Id.Equals(packageID); }
			);

			PackageData dlcPackageData = Instance.GetDLCPackageWithId(packageID);
			// A package missing from either the local basic list or the DLC metadata never reports
			// an update.
			if (localPackageData != null && dlcPackageData != null)
			{
				string bundleURL = dlcPackageData.LevelsBundleURL;
				// An unsaved bundle always counts as an update, whatever the versions. Otherwise
				// the remote version must be strictly higher: local 2 and remote 3 give true,
				// local 2 and remote 2 give false.
				if (!AssetBundleDownloader.IsBundleSaved(bundleURL))
				{
					isUpdateAvailable = true;
				}
				else
				{
					if(LogManager.AllowsLog())
						Debug.Log("Current version: " + localPackageData.LevelsVersion +", new version: " + dlcPackageData.LevelsVersion);
					if(localPackageData.LevelsVersion < dlcPackageData.LevelsVersion)
					{
						isUpdateAvailable = true;
					}
				}
			}
		}
		else
		{
			if(LogManager.AllowsLog())
				Debug.LogError("The DLC metadata isn't ready.");
		}

		return isUpdateAvailable;
	}

	public void RemoveDelegates()
	{
		// This doesn't clear _downloading, so a download in flight still blocks new ones until it
		// ends, and its result is then only logged.
		_bundleDownloadHandler = null;
		_bundleProgressHandler = null;
	}

	public List<PackageData> RequestDLCPackagesData(DLCPackageDataHandler handler) 
	{
		if(DataReady)
		{
			// Returns the same list instance this manager holds.
			return _downloadablePackagesInfo;
		}
		else
		{
			if (_listeners == null)
			{
				_listeners = new List<DLCPackageDataHandler>();
			}

			// Each handler is added only once. A null return tells the caller that the data is
			// still pending and will come through PackageDownloadFinished.
			if(handler != null && ! _listeners.Contains(handler))
			{
				_listeners.Add(handler);
			}

			return null;
		}
	}
}
