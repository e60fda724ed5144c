/*
 * Drives the first-run download of every remote bundle, one at a time, while a loading screen
 * shows a rotating message and a percentage. The controller asks the factory for handlers, creates
 * one downloader per required bundle and starts only the first. Each finish event hands the bundle
 * to its handler, updates the message manager and starts the next downloader. The message manager
 * turns each handler's size estimate and reported percent into overall megabytes. After the last
 * bundle, or one frame later when none is needed, the controller restores the sleep timeout and
 * loads the main menu scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BaseAssetsDownloadMessageManager
{
	private float _totalSizeInMB;
	private float _currentHandlerProgressInMB;
	private float _alreadyDownloadedMB;
	
	private readonly string[] _messages = new string[]
	{
		"Practicing \"Yee haw!\"",
		"Forming snowballs",
		"Placing crates",
		"Making fingerguns",
		"Keeping cool",
		"Polishing the Unicorn Horn",
		"Tying J's bowtie",
		"Making the snow",
		"Shining the shades",
		"Getting that tropical feeling",
		"Calibrating slingshot",
		"Picking lottery numbers",
		"Grinding the coffee beans",
		"Practicing in 1st Frame",
		"Grabbing the costumes"
	};
	
	public BaseAssetsDownloadMessageManager(float pTotalSizeInMB)
	{
		_totalSizeInMB = pTotalSizeInMB;
		_currentHandlerProgressInMB = 0;
		_alreadyDownloadedMB = 0;
	}
	
	public float CurrentProgressForUser()
	{
		// Capped at 0.999, so the text tops out at 99% even when every estimate has been counted.
		return Mathf.Min(0.999f, MBDownloaded/_totalSizeInMB);
	}
	
	public string CurrentMessageForUser()
	{
		int index = CurrentIndex();
		// At full progress CurrentIndex equals the array length, so this clamp keeps the last
		// message in range.
		index = Mathf.Min(index, (_messages.Length - 1));
		int totalProgresss = (int)(CurrentProgressForUser() * 100);
		return _messages[index] + "... (" + totalProgresss + "%)";
	}
	
	public void OnProgressReported(BundleHandler pHandler, int pProgress)
	{
		// Replaces rather than adds, because pProgress is the current handler's percent: 50 on a
		// 15 MB handler counts as 7.5 MB on top of the finished handlers.
		_currentHandlerProgressInMB = (pProgress/100f) * pHandler.ApproximateSizeInMB();
	}
	
	public void OnHandlerFinished(BundleHandler pHandler)
	{
		// A finished bundle counts at its full estimate, whatever percent was last reported for
		// it, and the partial amount starts again from zero for the next handler.
		_alreadyDownloadedMB += pHandler.ApproximateSizeInMB();
		_currentHandlerProgressInMB = 0;
	}
	
	private float MBDownloaded
	{
		get
		{
			return _alreadyDownloadedMB + _currentHandlerProgressInMB;
		}
	}
	
	private int CurrentIndex()
	{
		return (int)CurrentFloatIndex();
	}
	
	private float CurrentFloatIndex()
	{
		// Example with 20 MB total and 7.5 MB done: floor(37.5) is 37, and 37 * 15 / 100 is 5.55,
		// so message 5 is shown.
		float progressMB = Mathf.Floor(MBDownloaded * 100 / _totalSizeInMB);
		return progressMB * _messages.Length/100;
	}
}

public class BaseAssetsDownloaderController : MonoBehaviour
{
	private const int FRAMES_FOR_NO_INTERNET_CHECK = 200;
	[SerializeField]
	private BaseAssetsDownloader _baseAssetsDownloaderPrefab;
	[SerializeField]
	private InitialDownloadScreen _downloadScreen;
	
	private BaseAssetsDownloadMessageManager _messageManager;
	
	private List<BaseAssetsDownloader> _downloaders;
	private Dictionary<BundleSourceInfo, BundleHandler> _urlToBundleHandler;
	private int _currentDownloaderIndex;

	private int _oldSleepTimeout;
	
	void Start()
	{
		_oldSleepTimeout = Screen.sleepTimeout;
		// Keeps the device awake during the downloads; OnAllDownloadsFinished restores the saved
		// value.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		_downloaders = new List<BaseAssetsDownloader>();
		_urlToBundleHandler = new Dictionary<BundleSourceInfo, BundleHandler>();
		_currentDownloaderIndex = 0;
		
		float totalSize = 0;
		
		int objectCounter = 1;

		List<BundleHandler> bundles = BundleHandlerFactory.BundleHandlers;
		bool allBundlesInCache = true;
		foreach(BundleHandler handler in bundles)
		{
			foreach(BundleSourceInfo info in handler.RequiredBundlesURLS())
			{
				// Dictionary.Add throws if two entries are equal as keys, so each BundleSourceInfo
				// must be distinct.
				_urlToBundleHandler.Add(info, handler);

				BaseAssetsDownloader downloader = (BaseAssetsDownloader)Instantiate(_baseAssetsDownloaderPrefab);
				downloader.SetUp(info);
				downloader.name = "downloader_" + objectCounter++;
				downloader.transform.parent = this.transform;
				downloader.OnAssetsDownloadFinished += this.PrepareForNextDownload;
				downloader.OnAssetsDownloadFailed += this.OnDownloadFailed;
				downloader.OnAssetsProgressReported += this.OnProgressReported;
				_downloaders.Add(downloader);
				totalSize += handler.ApproximateSizeInMB();
				// The progress bar is hidden only when every bundle is already cached at its
				// version.
				allBundlesInCache = Caching.IsVersionCached(info.URL, info.Version) && allBundlesInCache;
			}
		}

		_messageManager = new BaseAssetsDownloadMessageManager(totalSize);

		if(allBundlesInCache)
		{
			_downloadScreen.ShowProgressBar = false;
		}

		StartCoroutine(CheckInternetConnection());
		if(_downloaders.Count > 0)
		{
			_downloaders[0].DownloadAssets();
		}
		else
		{
			// Let the rest of the code run 1 frame later for a clean start.
			StartCoroutine(NotifyDownloadsFinishNextFrame());
		}
	}

	private IEnumerator NotifyDownloadsFinishNextFrame()
	{
		yield return null;
		OnAllDownloadsFinished(false);
	}

	private IEnumerator CheckInternetConnection()
	{
		int framesPassed = 0;
		yield return null;
		while(_currentDownloaderIndex < _downloaders.Count)
		{
			framesPassed++;
			// Every 200 frames while downloads remain, the connection is checked; the warning text
			// stays until the next progress report replaces it.
			if(framesPassed >= FRAMES_FOR_NO_INTERNET_CHECK)
			{
				if(!PolarBowlerUtils.InternetConnectionAvailable())
				{
					_downloadScreen.ProgressText = "No Internet connection detected. Please reconnect to download base assets!";
				}
				framesPassed = 0;
			}
			yield return null;
		}
	}
	private void PrepareForNextDownload(BaseAssetsDownloader pSender, AssetBundle pBundle)
	{
		// Events are detached before the next download starts, so a late event from this
		// downloader no longer reaches the controller.
		pSender.OnAssetsDownloadFinished -= this.PrepareForNextDownload;
		pSender.OnAssetsDownloadFailed -= this.OnDownloadFailed;
		pSender.OnAssetsProgressReported -= this.OnProgressReported;

		// The message manager counts the bundle first, then the handler installs its factory from
		// the same entry.
		_messageManager.OnHandlerFinished(_urlToBundleHandler[pSender.BundleInformation]);
		_urlToBundleHandler[pSender.BundleInformation].OnBundleDownloaded(pSender.BundleInformation, pBundle);

		_currentDownloaderIndex++;
		if(_currentDownloaderIndex < _downloaders.Count)
		{
			_downloaders[_currentDownloaderIndex].DownloadAssets();
		}
		else
		{
			OnAllDownloadsFinished(true);
		}
	}

	private void OnProgressReported(BaseAssetsDownloader pSender, int pProgress)
	{
		_messageManager.OnProgressReported(_urlToBundleHandler[pSender.BundleInformation], pProgress);
		_downloadScreen.ProgressText = _messageManager.CurrentMessageForUser();
		_downloadScreen.ProgressBarPercentage = _messageManager.CurrentProgressForUser();
	}

	private void OnDownloadFailed(BaseAssetsDownloader pSender, string pError)
	{
		if(PolarBowlerUtils.InternetConnectionAvailable())
		{
			_downloadScreen.ProgressText = "Failed downloading " + pSender.BundleInformation.UserFriendlyTitle + "... Retrying...";
		}
		// Retries the same downloader at once; when no connection is found, the text is left as it
		// was.
		pSender.DownloadAssets();
	}

	private void OnAllDownloadsFinished(bool pWereBundlesDownloaded)
	{
		Screen.sleepTimeout = _oldSleepTimeout;
		StartCoroutine(WaitAndLoadMainMenu());
	}

	/// <summary>
	/// Waits half a second, creates the game objects through the tagged GameController, waits two
	/// frames, then loads the menu scene asynchronously.
	/// </summary>
	private IEnumerator WaitAndLoadMainMenu()
	{
		yield return new WaitForSeconds(0.5f);
		GameController controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		controller.CreateObjects();
		yield return null;
		yield return null;
		yield return (Application.LoadLevelAsync("pb_main_menu_scene"));
	}
}
