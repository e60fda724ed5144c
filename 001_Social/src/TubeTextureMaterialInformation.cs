/*
 * Immutable pair naming a material and the texture to be placed on it.
 */
using UnityEngine;

public class TubeTextureMaterialInformation
{
	private const string MATERIAL_ATTRIBUTE = "material";
	private const string TEXTURE_ATTRIBUTE = "texture";
	
	public TubeTextureMaterialInformation( string pMaterialName, string pTextureName )
	{
		TextureName = pTextureName;
		MaterialName = pMaterialName;
	}
	
	public string TextureName
	{
		get; private set;
	}
	public string MaterialName
	{
		get; private set;
	}
	
	/// <summary>
	/// Reads the "material" and "texture" attributes of one tube element tag.
	/// </summary>
	public static TubeTextureMaterialInformation CreateFromTag( BELVONIATag pTag )
	{
		return new TubeTextureMaterialInformation( pTag.GetStringAttribute( MATERIAL_ATTRIBUTE), pTag.GetStringAttribute( TEXTURE_ATTRIBUTE) );
	}
}
