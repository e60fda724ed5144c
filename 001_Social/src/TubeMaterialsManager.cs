/*
 * Holds three inspector-assigned material arrays and finds materials by exact name.
 * MaterialWithName searches the bear, tube and penguin arrays in that order and returns the first
 * match. RemoveTextureFromMaterial looks in all three and clears the main texture of the match in
 * each, so a name present in several arrays is cleared everywhere.
 */
using UnityEngine;

public class TubeMaterialsManager : MonoBehaviour
{
	[SerializeField]
	private Material[] _bearMaterials;
	[SerializeField]
	private Material[] _tubeMaterials;
	[SerializeField]
	private Material[] _penguinMaterials;
	
	public Material MaterialWithName( string pName )
	{
		Material target = FindMaterialInArray( _bearMaterials, pName );
		if( target != null )
		{
			return target;
		}
		
		target = FindMaterialInArray( _tubeMaterials, pName );
		if( target != null )
		{
			return target;
		}
		
		target = FindMaterialInArray( _penguinMaterials, pName);
		if( target != null )
		{
			return target;
		}
		return null;
	}
	
	public void RemoveTextureFromMaterial( string pName )
	{
		Material bearMaterial = FindMaterialInArray( _bearMaterials, pName );
		Material penguinMaterial = FindMaterialInArray( _penguinMaterials, pName );
		Material tubeMaterial = FindMaterialInArray( _tubeMaterials, pName );
		if( bearMaterial != null )
		{
			bearMaterial.mainTexture = null;
		}
		if( penguinMaterial != null )
		{
			penguinMaterial.mainTexture = null;
		}
		if( tubeMaterial != null )
		{
			tubeMaterial.mainTexture = null;
		}
	}
	
	/// <summary>
	/// Linear scan with an exact, case-sensitive name comparison; the first match in the array wins
	/// and no match gives null.
	/// </summary>
	private Material FindMaterialInArray( Material[] pArray,  string pName )
	{
		for( int i = 0; i < pArray.Length; ++i )
		{
			if( pArray[i].name == pName )
			{
				return pArray[i];
			}
		}
		return null;
	}
}
