using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleDownloader : MonoBehaviour
{
    /// <summary>
    /// Pairs a bundle with its error text. DownloadOrCacheAssetBundle and StartAsyncDownload queue
    /// these, and Update consumes them, raising the completion event only when Error is null.
    /// </summary>
    public class PBBundleRequest
    {
        private string _error;
        private AssetBundle _bundle;

        public PBBundleRequest(AssetBundle bundle, string error)
        {
            _error = error;
            _bundle = bundle;
        }

        public AssetBundle Bundle { get { return _bundle; } set { _bundle = value; } }
        public string Error { get { return _error; } set { _error = value; } }
    }

    public event Action<AssetBundle> OnDownloadComplete;
    public event Action<string> OnDownloadFailed;
    public event Action<float> OnCurrentDownloadProgressUpdated;

    /// <summary>
    /// PlayerPrefs key under which the XML list of saved bundle hashes and versions is stored.
    /// </summary>
    private const string DOWNLOADED_BUNDLES_FILE = "DownloadedBundles";

    /// <summary>
    /// True from the start of a download coroutine until it ends or StopAllDownloads runs; while it
    /// is set, new URLs go to the pending queue.
    /// </summary>
    private bool _downloading;

    /// <summary>
    /// URL and version pairs waiting for the running download to end; Update takes at most one per
    /// frame.
    /// </summary>
    private Queue<Pair<string, int>> _pendingRequests = new Queue<Pair<string, int>>();
    /// <summary>
    /// Results waiting to be reported, filled both by cache hits and by completed downloads, so
    /// completion events are raised from Update rather than inside the call that asked for the
    /// bundle.
    /// </summary>
    private Queue<PBBundleRequest> _finishedRequests = new Queue<PBBundleRequest>();

    /// <summary>
    /// The WWW of the running download, polled by Update for progress and error; null when no
    /// download runs.
    /// </summary>
    private WWW _currentLoader;
    
    /// <summary>
    /// Read lazily from PlayerPrefs by GetSavedBundles; maps a URL hash to the version saved with
    /// it.
    /// </summary>
    private static Dictionary<string, int> _savedBundles;
    /// <summary>
    /// Bundles loaded in this session, keyed by URL hash; shared by all instances and emptied only
    /// by ClearBundles.
    /// </summary>
    private static Dictionary<string, AssetBundle> _loadedBundles;

    /// <summary>
    /// On the first call, reads the saved list from PlayerPrefs. If the key is absent, it first
    /// writes an empty Bundles root so that later reads find it. Later calls return the cached
    /// dictionary.
    /// </summary>
    private static Dictionary<string, int> GetSavedBundles()
    {
        if (_savedBundles == null)
        {
            FPLXML xmlHelper = new FPLXML();
            if (PlayerPrefs.HasKey(DOWNLOADED_BUNDLES_FILE))
            {
				xmlHelper.LoadFromPreferences(DOWNLOADED_BUNDLES_FILE);				
            }
            else
            {
                BELVONIATag rootTag = new BELVONIATag("Bundles");
                xmlHelper.AddChild(rootTag);
                xmlHelper.SavePreferences(DOWNLOADED_BUNDLES_FILE);
            }

            _savedBundles = ReadFromXML(xmlHelper);
        }

        return _savedBundles;
    }

    /// <summary>
    /// Expects a Bundles root; with no Bundle children the result is empty. A repeated urlHash
    /// makes Dictionary.Add throw ArgumentException.
    /// </summary>
    private static Dictionary<string, int> ReadFromXML(FPLXML xml)
    {
		Dictionary<string, int> ret = new Dictionary<string, int>();
		
		BELVONIATag bundlesInfo = xml.Children["Bundles"];
		if(bundlesInfo.Children.ContainsKey("Bundle"))
		{
			List<BELVONIATag> info = bundlesInfo.ChildrenList["Bundle"];
			foreach (BELVONIATag tag in info){
				ret.Add(tag.GetStringAttribute("urlHash"), tag.GetIntAttribute("version"));
			}
		}
		
		return ret;
    }

    /// <summary>
    /// Rewrites the whole PlayerPrefs entry from the in-memory dictionary; an empty dictionary
    /// yields a bare Bundles root, which ReadFromXML reads back as empty.
    /// </summary>
    private static void SaveBundlesFile()
    {
        if (_savedBundles != null)
        {
            FPLXML xmlHelper = new FPLXML();

            BELVONIATag rootTag = new BELVONIATag("Bundles");
            xmlHelper.AddChild(rootTag);

            List<BELVONIATag> bundlesInfo = new List<BELVONIATag>();
            foreach (KeyValuePair<string, int> pair in _savedBundles)
            {
                BELVONIATag ds = new BELVONIATag("Bundle");
                ds.SetStringAttribute("urlHash", pair.Key);
                ds.SetIntAttribute("version", pair.Value);

                bundlesInfo.Add(ds);
            }

            if (bundlesInfo.Count > 0)
            {
                rootTag.ChildrenList["Bundle"] = bundlesInfo;
            }

            xmlHelper.SavePreferences(DOWNLOADED_BUNDLES_FILE);
        }
    }

    /// <summary>
    /// Inserts or overwrites the version for the hash and then persists the full list, so every
    /// call writes PlayerPrefs.
    /// </summary>
    private static void SaveBundleInfo(string urlHash, int version)
    {
        if (GetSavedBundles().ContainsKey(urlHash))
        {
            GetSavedBundles()[urlHash] = version;
        }
        else
        {
            GetSavedBundles().Add(urlHash, version);
        }

        SaveBundlesFile();
    }

    /// <summary>
    /// Returns -1 for a URL that was never saved; UpdateBundleStatus saves 0 and StartAsyncDownload
    /// saves the requested version.
    /// </summary>
    public static int GetSavedBundleVersion(string url)
    {
        int version = -1;

        string urlHash = PolarBowlerUtils.GetHashString(url);
        if (GetSavedBundles().ContainsKey(urlHash))
        {
            version = GetSavedBundles()[urlHash];
        }

        return version;
    }

    public static bool IsBundleSaved(string url)
    {
        string urlHash = PolarBowlerUtils.GetHashString(url);
        
        bool bundleSaved = GetSavedBundles().ContainsKey(urlHash);
        return bundleSaved;
    }
    
    /// <summary>
    /// Looks only at bundles loaded in this session, not at saved ones; returns null when the URL's
    /// bundle is not in memory.
    /// </summary>
    public static AssetBundle GetCachedBundle(string url)
    {
        string urlHash = PolarBowlerUtils.GetHashString(url);

        AssetBundle bundle = null;
        if (GetLoadedBundles().ContainsKey(urlHash))
        {
            bundle = GetLoadedBundles()[urlHash];
        }

        return bundle;
    }
    
    private static Dictionary<string, AssetBundle> GetLoadedBundles()
    {
        if (_loadedBundles == null)
        {
            _loadedBundles = new Dictionary<string, AssetBundle>();
        }

        return _loadedBundles;
    }

    private void Update()
    {
        if (_currentLoader != null)
        {
            if (_currentLoader.error == null)
            {
                // Progress is scaled to a percentage, so a progress of 0.42 is reported as 42;
                // nothing is reported once progress reaches 1.
                if (_currentLoader.progress < 1.0f)
                {
                    NotifyProgressUpdated(_currentLoader.progress * 100.0f);
                }
            }
            else
            {
                // On a loader error, the failure event receives the WWW error text and the loader
                // reference is cleared, so the error is reported only once.
                StopCoroutine("StartAsyncDownload");

                if (LogManager.AllowsLog())
                {
                    Debug.LogWarning("ERROR DOWNLOADING: COROUTINE STOPPED");
                }

                NotifyFailedDownload(_currentLoader.error);
                _currentLoader = null;
            }
        }

        // Delivers at most one finished request per frame, so several cache hits made in the same
        // frame reach subscribers over consecutive frames.
        if (_finishedRequests.Count > 0)
        {
            PBBundleRequest request = _finishedRequests.Dequeue();
            if (request.Error == null)
            {
                NotifyFinishedDownload(request.Bundle);
            }
        }

        // The queued URL goes back through DownloadOrCacheAssetBundle, so a bundle loaded in the
        // meantime is served from memory instead of being downloaded again.
        if (!_downloading && _pendingRequests.Count > 0)
        {
            Pair<string, int> pair = _pendingRequests.Dequeue();
            DownloadOrCacheAssetBundle(pair.First, pair.Second);
        }
    }

    public void StopAllDownloads()
    {
        _downloading = false;

        StopAllCoroutines();

        if (_currentLoader != null)
        {
            _currentLoader.Dispose();
            _currentLoader = null;
        }
    }

    /// <summary>
    /// The version defaults to 0 and is passed on to Unity's cache. A cache hit is not reported
    /// synchronously but queued for the next Update.
    /// </summary>
    public void DownloadOrCacheAssetBundle(string url, int version = 0)
    {
        string urlHash = PolarBowlerUtils.GetHashString(url);
        if (GetLoadedBundles().ContainsKey(urlHash))
        {
            AssetBundle cachedBundle = GetLoadedBundles()[urlHash];
            PBBundleRequest request = new PBBundleRequest(cachedBundle, null);

            _finishedRequests.Enqueue(request);
        }
        else if (!_downloading)
        {
            _downloading = true;
            StartCoroutine(StartAsyncDownload(url, version));
        }
        else
        {
            _pendingRequests.Enqueue(new Pair<string, int>(url, version));
        }
    }
    
    /// <summary>
    /// Returns a WWW for the platform-specific URL without tracking, queueing or events; the caller
    /// must wait on it and read it.
    /// </summary>
    public static WWW LoadBundleFromCache(string url, int version = 0)
    {
        return WWW.LoadFromCacheOrDownload(GetPlatformSpecificURL(url), version);
    }

    /// <summary>
    /// Registers a bundle loaded elsewhere under the URL hash and records it as saved with version
    /// 0; a null bundle or an empty URL is ignored.
    /// </summary>
    public static void UpdateBundleStatus(AssetBundle bundle, string url)
    {
        if (bundle != null && !string.IsNullOrEmpty(url))
        {
            string urlHash = PolarBowlerUtils.GetHashString(url);
            GetLoadedBundles()[urlHash] = bundle;
            SaveBundleInfo(urlHash, 0);
        }
    }

    /// <summary>
    /// The yield waits until the WWW is done. The bundle is cached and its version saved only when
    /// there is no error, and the in-memory entry is replaced if the URL was loaded before.
    /// </summary>
    private IEnumerator StartAsyncDownload(string url, int version)
    {
        _currentLoader = WWW.LoadFromCacheOrDownload(GetPlatformSpecificURL(url), version);

        yield return _currentLoader;

        AssetBundle bundle = null;
        string error = null;

        if (_currentLoader != null && _currentLoader.error == null)
        {
            bundle = _currentLoader.assetBundle;

            string urlHash = PolarBowlerUtils.GetHashString(url);
            GetLoadedBundles()[urlHash] = bundle;
            SaveBundleInfo(urlHash, version);
            
            error = _currentLoader.error;

            PBBundleRequest request = new PBBundleRequest(bundle, error);
            _finishedRequests.Enqueue(request);
        }

        // Resetting the flag lets Update start the next queued URL.
        _currentLoader = null;
        _downloading = false;
    }

    public static bool IsBundleLoaded(string url)
    {
        string urlHash = PolarBowlerUtils.GetHashString(url);
        
        bool bundleLoaded = GetLoadedBundles().ContainsKey(urlHash);
        return bundleLoaded;
    }

    /// <summary>
    /// Unload(true) also destroys the objects loaded from each bundle. Saved versions in
    /// PlayerPrefs are kept, so IsBundleSaved still reports those bundles.
    /// </summary>
    public void ClearBundles()
    {
        if (GetLoadedBundles() != null)
        {
            foreach (KeyValuePair<string, AssetBundle> pair in GetLoadedBundles())
            {
                pair.Value.Unload(true);
            }
            GetLoadedBundles().Clear();
        }
    }

    /// <summary>
    /// Replaces the last .unity3d and anything after it with -android.unity3d. For example,
    /// packs/levels.unity3d becomes packs/levels-android.unity3d. A URL without .unity3d makes
    /// Substring throw ArgumentOutOfRangeException.
    /// </summary>
    private static string GetPlatformSpecificURL(string baseUrl)
    {
        int lastIndex = baseUrl.LastIndexOf(".unity3d");

        string urlStart = baseUrl.Substring(0, lastIndex);
        string newUrl = urlStart;

        newUrl += "-android";

        newUrl += ".unity3d";
        return newUrl;
    }

    private void NotifyProgressUpdated (float progress)
    {
        if(OnCurrentDownloadProgressUpdated != null)
        {
            OnCurrentDownloadProgressUpdated(progress);
        }
    }

    /// <summary>
    /// Without a subscriber, the error is only logged as a warning, and only when logging is
    /// allowed.
    /// </summary>
    private void NotifyFailedDownload (string error)
    {
        if(OnDownloadFailed != null)
        {
            OnDownloadFailed(error);
        }
        else
        {
            if (LogManager.AllowsLog())
            {
                Debug.LogWarning("The delegate is null");
            }
        }
    }

    /// <summary>
    /// Without a subscriber, the bundle is not handed to anyone; a warning is logged when logging
    /// is allowed.
    /// </summary>
    private void NotifyFinishedDownload (AssetBundle bundle)
    {
        if(OnDownloadComplete != null)
        {
            OnDownloadComplete(bundle);
        }
        else
        {
            if (LogManager.AllowsLog())
            {
                Debug.LogWarning("The delegate is null");
            }
        }
    }
}
