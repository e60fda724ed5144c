/*
 * One-shot component that downloads a single bundle through Unity's cache-or-download call and
 * hands the result to its delegates, together with an opaque object supplied by the caller so one
 * handler can serve many downloads. Instances come from a prefab in Resources; the caller owns the
 * created object and destroys it. CancelDownload only detaches the listeners: the coroutine keeps
 * running, but its result is no longer delivered.
 */
using UnityEngine;
using System.Collections;

public class SimpleBundleDownloader : MonoBehaviour
{
	public const string PATH_TO_PREFAB = "prefabs/utils/simple_bundle_downloader_pf";
	
	public delegate void OnBundleDownloadFailed( SimpleBundleDownloader pSender, object pBundleInfo, string pError );
	public delegate void OnBundleDownloadComplete( SimpleBundleDownloader pSender, object pBundleInfo, AssetBundle pBundle );
	public delegate void OnBundleProgressReported( SimpleBundleDownloader pSender, object pBundleInfo, int pProgress );
	
	public OnBundleDownloadComplete 	OnDownloadComplete;
	public OnBundleDownloadFailed 		OnDownloadFailed;
	public OnBundleProgressReported 	OnProgressReported;
	
	private object _bundleInfo;
	
	/// <summary>
	/// Returns the loaded prefab itself, not a scene instance; callers must instantiate it, as
	/// CreateInstance does.
	/// </summary>
	public static GameObject PrefabInstance()
	{
		return Resources.Load( PATH_TO_PREFAB ) as GameObject;	
	}
	
	public static SimpleBundleDownloader CreateInstance()
	{
		GameObject myPrefab = PrefabInstance();
		GameObject instance = (GameObject)GameObject.Instantiate( myPrefab );
		return instance.GetComponent<SimpleBundleDownloader>();
	}
	
	public void CancelDownload()
	{
		OnDownloadComplete = null;
		OnDownloadFailed = null;
		OnProgressReported = null;
	}
	
	public void StartDownload( string pURL, int pVersion, object pBundleInfo )
	{
		// Stored before the coroutine starts so both report methods can pass it back.
		_bundleInfo = pBundleInfo;
		StartCoroutine( DownloadBundle( pURL, pVersion ) );
	}
	
	private IEnumerator DownloadBundle( string pURL, int pVersion )
	{
		
		WWW www = WWW.LoadFromCacheOrDownload( pURL, pVersion );
		// Yielding the WWW object resumes the coroutine once the request has finished.
		yield return www;
	
		if ( www.error != null )
		{
			if( LogManager.AllowsLog() )
			{
				Debug.LogError( www.error );
			}
			ReportError( www.error );
		}
		else
		{
			ReportSuccess( www.assetBundle );
		}
		
		// Disposed after the callbacks have run, so listeners must take what they need inside the
		// callback.
		www.Dispose();
		www = null;
	}
	
	private void ReportSuccess( AssetBundle pBundle )
	{
		if( OnDownloadComplete != null )
		{
			OnDownloadComplete( this, _bundleInfo, pBundle );
		}
	}
	
	private void ReportError( string pError )
	{
		if( OnDownloadFailed != null )
		{
			OnDownloadFailed( this, _bundleInfo, pError );
		}
	}
}
