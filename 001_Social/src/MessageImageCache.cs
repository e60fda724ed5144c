using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Downloaded message and package images by id, so a screen shown again does not download them
/// again. Kept in memory for the session.
/// </summary>
public class MessageImageCache {
	#region Private Fields
	private static MessageImageCache _instance;

	private Dictionary<string, Texture2D> _images = new Dictionary<string, Texture2D>();
	#endregion

	#region Public Methods and Accessors
	public static MessageImageCache Instance {
		get {
			if(_instance == null) {
				_instance = new MessageImageCache();
			}
			return _instance;
		}
	}

	/// <summary>
	/// A stored texture that has since been destroyed counts as not stored.
	/// </summary>
	public bool isStored(string pId) {
		return _images.ContainsKey(pId) && _images[pId] != null;
	}

	public void storeImage(string pId, Texture2D pTexture) {
		_images[pId] = pTexture;
	}

	/// <summary>
	/// Calls back at once, with null when nothing is stored under the id.
	/// </summary>
	public void loadTexture(string pId, Action<Texture2D> pCallback) {
		pCallback(isStored(pId) ? _images[pId] : null);
	}

	public void loadPageTexture(string pId, SpriteScrollPage pPage, Action<Texture2D, SpriteScrollPage> pCallback) {
		pCallback(isStored(pId) ? _images[pId] : null, pPage);
	}
	#endregion
}
