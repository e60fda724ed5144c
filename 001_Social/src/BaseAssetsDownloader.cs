/*
 * Downloads one asset bundle, chosen by a BundleSourceInfo, through Unity's cache-or-download
 * call, and reports progress, success or failure to whoever subscribed to its delegates. SetUp
 * must run before DownloadAssets, because the coroutine reads the stored URL and version. The
 * coroutine checks the request once per frame, sends progress as whole percent when the value
 * changes, and finally calls either the finished or the failed delegate.
 */
using UnityEngine;
using System.Collections;

public class BaseAssetsDownloader : MonoBehaviour 
{
	public OnBaseAssetsDownloaderFinished OnAssetsDownloadFinished;
	public OnBaseAssetsDownloaderFailed OnAssetsDownloadFailed;
	public OnBaseAssetsDownloaderProgressReported OnAssetsProgressReported;
	
	private BundleSourceInfo _bundleInformation;
	private float _lastProgressReported;
	
	public BundleSourceInfo BundleInformation
	{
		get{ return _bundleInformation; }
	}
	
	public void SetUp( BundleSourceInfo pInformation )
	{
		_bundleInformation = pInformation;
	}
	
	public void DownloadAssets()
	{
		// Reset so that the first nonzero progress of a new download differs from the stored value
		// and gets reported.
		_lastProgressReported = 0;
		StartCoroutine( DownloadAssetBundle() );
	}
	
	private void OnDownloadComplete( AssetBundle pDownloadedBundle )
	{
		if( OnAssetsDownloadFinished != null )
		{
			OnAssetsDownloadFinished( this, pDownloadedBundle );
		}
	}
	
	private void OnDownloadFailed( string pError )
	{
		if( LogManager.AllowsLog() )
		{
			Debug.LogError( "Error downloading assets! " + pError + " " + _bundleInformation.URL );
		}
		if( OnAssetsDownloadFailed != null )
		{
			OnAssetsDownloadFailed( this, pError );
		}
	}
	
	private void OnProgressUpdate( float pProgress )
	{
		if( OnAssetsProgressReported != null )
		{
			// Progress comes in as percent and is floored before the cast, so 0.437 of the way,
			// sent as 43.7, is reported as 43.
			OnAssetsProgressReported( this, (int)Mathf.Floor( pProgress ) );
		}
	}
	
	private IEnumerator DownloadAssetBundle()
	{
		// Waits one frame before the request is created.
		yield return null;
		
		WWW www = WWW.LoadFromCacheOrDownload( _bundleInformation.URL, _bundleInformation.Version );
				
		// Stops polling when the request finishes or reports an error, whichever comes first.
		while (!www.isDone && www.error == null)
		{
			// Sends an update only when the value has moved since the last report, so idle frames
			// send nothing.
			if( _lastProgressReported != www.progress )
			{
				_lastProgressReported = www.progress;
				OnProgressUpdate( _lastProgressReported * 100 );
			}
			yield return null;
		}
		
		if (www.error != null)
		{
			OnDownloadFailed( www.error );
		}
		else
		{
			OnDownloadComplete( www.assetBundle );
		}
	}
	
	public delegate void OnBaseAssetsDownloaderFinished( BaseAssetsDownloader pSender, AssetBundle pBundle );
	public delegate void OnBaseAssetsDownloaderFailed( BaseAssetsDownloader pSender, string pError );
	public delegate void OnBaseAssetsDownloaderProgressReported( BaseAssetsDownloader pSender, int pProgress );
}
