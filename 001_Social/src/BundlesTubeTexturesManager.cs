/*
 * Remote variant of the tube texture manager that fetches each power type's textures as an asset
 * bundle and applies them to the tube materials. PrepareTexturesOfType starts one
 * SimpleBundleDownloader per type and records the type as pending so repeated calls don't start
 * duplicates. Both callbacks clear the pending entry and destroy the downloader's object. A
 * finished bundle is kept in the container, keyed by power type, only if its type is still the
 * current one; otherwise it is unloaded at once. SetUp must run first, since it creates the
 * container, the pending set and the prefab reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class BundlesTubeTexturesManager : TubeTexturesManager
{
	private BundleContainer<Character.POWERUPS_TYPE> _bundleContainer;
	/// <summary>
	/// Power types with a download in flight; added before the download starts and removed in both
	/// the success and failure callbacks.
	/// </summary>
	private HashSet<Character.POWERUPS_TYPE> _currentDownloads;
	private GameObject _simpleDownloaderPrefab;

	public override void SetUp ()
	{
		_bundleContainer = new BundleContainer<Character.POWERUPS_TYPE>();
		_currentDownloads = new HashSet<Character.POWERUPS_TYPE>();
		_simpleDownloaderPrefab = SimpleBundleDownloader.PrefabInstance();
	}
	
	public override void UnloadTexturesOfType (Character.POWERUPS_TYPE pPowerType)
	{
		CleanUpTexturesOfTube( pPowerType, true );
	}
	
	public override void UnloadAllTexturesExcept (Character.POWERUPS_TYPE pPowerType)
	{
		_bundleContainer.UnloadAllBundlesExcept( pPowerType, true );
		_bundleContainer.RemoveAllBundlesExcept( pPowerType );
	}
	
	public override void UnloadAllTextures ()
	{
		// NONE is skipped here and handled by the next two calls, so every stored bundle, NONE
		// included, ends up unloaded and removed.
		_bundleContainer.UnloadAllBundlesExcept(Character.POWERUPS_TYPE.NONE, false );
		_bundleContainer.RemoveAllBundlesExcept( Character.POWERUPS_TYPE.NONE );
		_bundleContainer.UnloadBundleWithId( Character.POWERUPS_TYPE.NONE, false );
		_bundleContainer.RemoveBundle( Character.POWERUPS_TYPE.NONE );
	}
	
	public override void PrepareTexturesOfType (Character.POWERUPS_TYPE pNewPowerType)
	{
		// A type with no stored bundle starts a download unless one is already pending. A stored
		// bundle is applied at once unless a download for that type is still pending.
		if( !_bundleContainer.Contains( pNewPowerType ) && !_currentDownloads.Contains( pNewPowerType ) )
		{
			_currentDownloads.Add( pNewPowerType );
			GameObject downloaderObj = (GameObject)GameObject.Instantiate( _simpleDownloaderPrefab );
			SimpleBundleDownloader downloader = downloaderObj.GetComponent<SimpleBundleDownloader>();
			downloader.OnDownloadComplete += new SimpleBundleDownloader.OnBundleDownloadComplete(OnDownloadComplete);
			downloader.OnDownloadFailed += new SimpleBundleDownloader.OnBundleDownloadFailed(OnDownloadFailed);
			// The power type travels with the download as the opaque info object and comes back in
			// the callbacks, where it is cast back to the type.
			downloader.StartDownload(TubesBundleHandler.URLForPowerType(pNewPowerType), 1, pNewPowerType);
		}
		else if( !_currentDownloads.Contains( pNewPowerType ) )
		{
			AssignTexturesToMaterialsOfTube( pNewPowerType );
		}
	}
	
	public override void CleanUp ()
	{
		UnloadAllTextures();
	}
	
	protected override Object TextureForPowerUpType ( Character.POWERUPS_TYPE pPower, string pTextureName )
	{
		return _bundleContainer.FindAssetInBundleWithId( pPower, pTextureName );
	}
	
	private void OnDownloadComplete(SimpleBundleDownloader pSender, object pBundleInfo, AssetBundle pBundle)
	{
		Character.POWERUPS_TYPE tubeT = (Character.POWERUPS_TYPE)pBundleInfo;
		_currentDownloads.Remove( tubeT );
	
		// If the player switched power type while downloading, the bundle is not stored;
		// Unload(true) drops it together with any objects loaded from it.
		if( _currentPowerType == tubeT )
		{
			_bundleContainer.AddBundle(tubeT, pBundle);
			// This also raises OnTexturesLoaded; a failed download raises nothing.
			AssignTexturesToMaterialsOfTube( tubeT );
		}
		else
		{
			pBundle.Unload(true);
		}
		// Each download has its own instantiated downloader, so it is destroyed once its result
		// has been handled.
		GameObject.Destroy( pSender.gameObject );
	}
	
	private void OnDownloadFailed(SimpleBundleDownloader pSender, object pBundleInfo, string pError)
	{
		Character.POWERUPS_TYPE tubeT = (Character.POWERUPS_TYPE)pBundleInfo;
		// No bundle is stored on failure, so the next PrepareTexturesOfType for this type starts a
		// fresh download.
		_currentDownloads.Remove( tubeT );
		GameObject.Destroy( pSender.gameObject );
	}
	
	/// <summary>
	/// Clears the main texture of every material mapped to the type first, then optionally unloads
	/// and forgets its bundle.
	/// </summary>
	private void CleanUpTexturesOfTube( Character.POWERUPS_TYPE pTubeType, bool pUnloadBundle )
	{
		IEnumerable<TubeTextureMaterialInformation> materialInfo = _dataSource.TextureMaterialInfoForPowerType( pTubeType );
		if( materialInfo != null && MaterialsManager != null )
		{
			foreach( TubeTextureMaterialInformation info in materialInfo )
			{
				MaterialsManager.RemoveTextureFromMaterial( info.MaterialName );
			}
		}
		
		if( pUnloadBundle )
		{
			_bundleContainer.UnloadBundleWithId( pTubeType, true );
			_bundleContainer.RemoveBundle( pTubeType );
		}
	}
}
