using System.IO;
using UnityEngine;

/// <summary>
///  Class used to create BELVONIA textures from TextAssets created by the BELVONIA texture packer.
/// </summary>
public class BELVONIATextureReader : MonoBehaviour
{
	#region CONSTANTS

	public const string TEXTURE_MATERIALS_PATH = "materials/";
	public const string TEXTURE_ATLAS_PATH = "atlas/";

	#endregion

	/// <summary>
	/// Creates a new instance of a BELVONIATexture from a TextAsset that has been tagged by the BELVONIA texture packer
	/// This is the preferred class to use for creating BELVONIA textures. It will automatically look for the proper
	/// Texture to use based on a Resource Path provided by the Atlas Packer of GameBoost
	/// </summary>
	/// <param name="textureAsset"></param>
	/// <returns></returns>
	public static BELVONIATexture ReadTexture(TextAsset textureAsset)
	{
		BELVONIATexture texture = new BELVONIATexture();
		texture.isTextureFromResources = true;
		texture.textAsset = textureAsset;

		// The whole asset is copied into memory; reader and stream are closed here after parsing,
		// even when parsing logged an error.
		MemoryStream textureStream = new MemoryStream(textureAsset.bytes);
		BinaryReader textureBinaryReader = new BinaryReader(textureStream);
		ReadTexture(texture, textureBinaryReader, textureAsset.name);
		textureBinaryReader.Close();
		textureStream.Close();

		return texture;
	}

    /// <summary>
    /// Reads BELVONIA Texture data from a BinaryReader.
    /// The material named in the data is loaded from the resources and every
    /// frame rectangle found in the data is added to the texture object.
    /// </summary>
    /// <param name="texture">Texture.</param>
    /// <param name="binaryReader">Binary reader.</param>
    /// <param name="fileName">File name.</param>
    public static void ReadTexture(BELVONIATexture texture, BinaryReader binaryReader, string fileName)
    {
			// Header layout: one leading byte that is read and ignored, then three bytes compared
			// against 70, 80, 84.
			byte fileIndentifier = binaryReader.ReadByte();
			fileIndentifier *= 1;//Just to avoid a warning

			byte F = binaryReader.ReadByte();
			byte P = binaryReader.ReadByte();
			byte T = binaryReader.ReadByte();

			if (F == 70 && P == 80 && T == 84)
			{
				// The version field is read only to advance the stream; no version check is made.
				int textureFormatIntVersion = binaryReader.ReadInt32();
				textureFormatIntVersion *= 1;//Just to avoid a warning
				string materialName = binaryReader.ReadString();
				string overridenMaterialPath = null;
				// The override is always null here, so the path is always the materials folder
				// plus the name stored in the file.
				string path = overridenMaterialPath != null ? overridenMaterialPath : TEXTURE_MATERIALS_PATH + materialName;

				texture.material = Resources.Load(path) as Material;
				if (texture.material)
				{
					// Cloned so changes to this texture's material do not touch the shared
					// resource asset.
					texture.material = new Material(texture.material);
					if (texture.material.mainTexture)
					{
						// Frames are read only when material and main texture exist; on any
						// failure the texture is returned with no rectangles.
						int framesCount = binaryReader.ReadInt32();
						for (int i = 0; i < framesCount; i++)
						{
							ReadFrame(texture, binaryReader);
						}
					}
					else
					{
						if (LogManager.AllowsLog()) Debug.LogError("Error: Material at path = "+path+" doesn't have an assigned texture");
					}
				}
				else
				{
					if (LogManager.AllowsLog()) Debug.LogError("Error: Material wasn't found at path = " + path);
				}
			}
			else
			{
				if (LogManager.AllowsLog()) Debug.LogError("Error: The file = " + fileName + " doesn't contain the correct BELVONIA Texture format");
			}
    }

    /// <summary>
    /// BELVONIATexture represents rectangular data.
    /// This method adds the Data to the BELVONIATexture
    /// </summary>
    /// <param name="binaryReader"></param>
    /// <param name="texture"></param>
    public static void ReadFrame(BELVONIATexture texture, BinaryReader binaryReader)
    {
        // Four little-endian floats per frame in x, y, width, height order; changing the order
        // breaks every packed file.
        float x = binaryReader.ReadSingle();
        float y = binaryReader.ReadSingle();
        float width = binaryReader.ReadSingle();
        float height = binaryReader.ReadSingle();

        texture.AddRectangle(new Rect(x, y, width, height));
    }
}
