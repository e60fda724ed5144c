using UnityEngine;

public class SpriteDownloader
{
	/// <summary>
	/// On failure the sprite is null; on success the error is null.
	/// </summary>
	public delegate void OnSpriteDownloadComplete(BELVONIASprite sprite, string error);
	private static bool _pendingDownload;

	private static OnSpriteDownloadComplete _downloadCompleteCallback = null;

	/// <summary>
	/// Downloads the sprite or loads it from the cache.
	/// </summary>
	public static void DownloadOrCacheSprite(string url, OnSpriteDownloadComplete onComplete)
	{
		// Only one callback is held, so each completion restores its own caller's callback before
		// notifying.
		_downloadCompleteCallback = onComplete;


		//we store messages downloaded by their hash so we hash the string before we check for the existance of the image file
		string cacheId = PolarBowlerUtils.GetHashString(url);
		// Set before the cache or web call, which may complete at once and clear it.
		_pendingDownload = true;

		// If cache exist, load it
		if (MessageImageCache.Instance.isStored(cacheId)) {
			MessageImageCache.Instance.loadTexture(cacheId, texture => { _downloadCompleteCallback = onComplete; OnImageCacheComplete(texture); });
		} else {
			BELVONIAWebRequestManager.Instance.StartWebResquest(url, sender => { _downloadCompleteCallback = onComplete; OnImageDownloadComplete(sender); });//then start downloading
		}

	}

	private static void OnImageDownloadComplete(BELVONIAWebRequest sender)
	{
		BELVONIASprite sprite = null;

		if(sender.IsSuccessful)
		{
			WWW resultRequest = sender.WWWRequest;

			// A 1x1 placeholder; LoadImageIntoTexture resizes it to the downloaded image.
			Texture2D texture =  new Texture2D (1, 1);

			texture.name = resultRequest.url.Replace("/","_");
			resultRequest.LoadImageIntoTexture(texture);
			//lets store that image in the cache
			MessageImageCache.Instance.storeImage(PolarBowlerUtils.GetHashString(resultRequest.url), texture);
		
			//this for the downloaded texture to be uploaded to the glg card. we dont read this from anywhere
			texture.Apply (false, true);
			resultRequest.Dispose ();
		
			sprite = CreateSpriteFromTexture(texture);
			
			NotifyDownloadCompletedSuccessfully(sprite);
		}
		else
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("The image could not be downloaded. Error: "+sender.WWWRequest.error);
			}
			NotifyDownloadFailed(sender.WWWRequest.error);
		}
	}	
	
	
	private static void OnImageCacheComplete(Texture2D texture)
	{
		BELVONIASprite sprite = null;
		if(texture != null)
		{
			sprite = CreateSpriteFromTexture(texture);
			NotifyDownloadCompletedSuccessfully(sprite);
			
		}else{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("The texture returned is null, could not load the message sprite");
			}
			NotifyDownloadFailed("The returned texture is null. Caching failed");
			
		}
	}
	
	private static void NotifyDownloadCompletedSuccessfully(BELVONIASprite sprite)
	{
		if(_downloadCompleteCallback != null)
		{
			_downloadCompleteCallback(sprite, null);
			// The first notification only clears the pending flag; the callback is dropped on a
			// later notification, so one stored callback can fire more than once.
			if(_pendingDownload){
				_pendingDownload = false;
			}else{
				_downloadCompleteCallback = null;
			}
		}
	}
	
	private static void NotifyDownloadFailed(string error)
	{
		if(_downloadCompleteCallback != null)
		{
			_downloadCompleteCallback(null,error);
			if(_pendingDownload){
				_pendingDownload = false;
			}else{
				_downloadCompleteCallback = null;
			}
		}
	}
	
	private static BELVONIASprite CreateSpriteFromTexture(Texture2D texture)
	{
		// The shader is looked up by name and must be included in the build, or Shader.Find
		// returns null.
		Material material = new Material(Shader.Find("tk2d/BlendVertexColor"));
		material.name = texture.name;
		material.mainTexture = texture;
		
		BELVONIATexture belvoniaTexture = FPLTextureManager.Instance.GetTextureFromMaterial(material, false);
		
		BELVONIASprite spriteToReturn = FPLUIUtils.NewBELVONIASprite();
		spriteToReturn.gameObject.name = "sprite";
		spriteToReturn.Texture = belvoniaTexture;
		spriteToReturn.gameObject.layer = LayerMask.NameToLayer("UI");

		return spriteToReturn;
	}
}
