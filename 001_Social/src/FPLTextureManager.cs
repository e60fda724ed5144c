using UnityEngine;
using System.Collections.Generic;

public class FPLTextureManager
{
	private static FPLTextureManager _instance;

	private Dictionary<string, BELVONIATexture> _textures = new Dictionary<string, BELVONIATexture>();

    public FPLTextureManager() {

    }

    public static FPLTextureManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FPLTextureManager();
            }

            return _instance;
        }
    }

    /// <summary>
    /// This is the live cache, so changes made through it affect later lookups.
    /// </summary>
    public Dictionary<string, BELVONIATexture> Textures
    {
        get { return _textures; }
    }

    /// <summary>
    /// Generates an fplTexture containing the necessary data for displaying this texture in a fantasy feed
    /// </summary>
    /// <param name="texturePath">Local full path of the texture, e.g: directory/directory2/texture.txt</param>
    /// <returns>Returns the texture at the location specified </returns>
    public BELVONIATexture GetTextureFromPath(string texturePath)
    {
        TextAsset textureAsset = (TextAsset)Resources.Load(texturePath);
        // Unity's bool test is false both for null and for destroyed objects.
        if (textureAsset)
        {
			return GetTextureFromTextAsset(textureAsset);
        }

		if(LogManager.AllowsLog()) Debug.LogError("Error: texture at path = "+ texturePath + " wasn't found");

        return null;
    }

    /// <summary>
    /// Generates an fplTexture containing the necessary data for displaying this texture in a fantasy feed
    /// </summary>
    /// <param name="textureAsset">Asset containing the texture's definition</param>
    /// <returns>Returns the texture at the location specified </returns>
    public BELVONIATexture GetTextureFromTextAsset(TextAsset textureAsset)
    {
        if (textureAsset)
        {
			// Entries are keyed by asset name only, so two different assets sharing a name get the
			// same cached texture.
			if(_textures.ContainsKey(textureAsset.name))
			{
				return _textures[textureAsset.name];
			}

			BELVONIATexture texture = BELVONIATextureReader.ReadTexture(textureAsset);
			_textures.Add(textureAsset.name, texture);		
			return texture;
        }

		if(LogManager.AllowsLog()) Debug.LogError("Error: Texture asset is null");

		return null;
    }

	/// <summary>
	/// Generates a BELVONIATexture from a texture material
	/// </summary>
	/// <param name="textureMaterial">Material with the source image</param>
	/// <param name="isTextureFromResources">True if the texture was assigned from resources (set to false if it is game specific)</param>
	/// <returns>Texture generate from the passed material</returns>
    public BELVONIATexture GetTextureFromMaterial(Material textureMaterial, bool isTextureFromResources)
    {
        if (textureMaterial)
        {
			// A copy is made on every call, even when a cached entry is returned below, and the
			// cache lookup uses the copy's name rather than the passed material.
			textureMaterial = new Material(textureMaterial);
            if (textureMaterial.mainTexture)
            {				
				if(_textures.ContainsKey(textureMaterial.name))
				{
					return _textures[textureMaterial.name];
				}

				BELVONIATexture texture = new BELVONIATexture();
                texture.material = textureMaterial;
                texture.isTextureFromResources = isTextureFromResources;
                // One rectangle covers the whole image, e.g. a 256x128 texture gives Rect(0, 0,
                // 256, 128).
                texture.AddRectangle(new Rect(0.0f, 0.0f, textureMaterial.mainTexture.width, textureMaterial.mainTexture.height));
				_textures[textureMaterial.name] = texture;
                return texture;
            }
            else
            {
				if(LogManager.AllowsLog()) Debug.LogError("Error: Texture material = "+ textureMaterial.name + " doesn't contain an assigned texture");
            }
        }
        else
        {
			if(LogManager.AllowsLog()) Debug.LogError("Error: Texture material is null");
        }

        return null;
    }

	/// <summary>
	/// Removes all references to the texture generated, and frees memory being used by this reference.
	/// </summary>
	/// <param name="texture">FPL Texture to be removed/destroyed</param>
	public void RemoveTexture(BELVONIATexture texture)
	{
		foreach (KeyValuePair<string, BELVONIATexture> entry in _textures)
     	{
			if(entry.Value == texture){
				// Changing the dictionary invalidates the enumerator, so the loop must stop here;
				// only the first entry holding this texture is removed, and nothing happens if it
				// isn't cached.
				_textures.Remove(entry.Key);
				break;
			}
		}
	}
}
