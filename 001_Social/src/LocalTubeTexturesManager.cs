/*
 * Local variant of the tube texture manager that takes textures from the "tube_textures" package
 * through LocalResourceFactory. Preparing a type applies its textures and raises OnTexturesLoaded
 * at once, with no download. The unload methods do nothing; CleanUp strips the main texture from
 * the mapped materials of every power type.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalTubeTexturesManager : TubeTexturesManager
{
	private ResourceFactory _factory;
	
	public override void SetUp ()
	{
		_factory = new LocalResourceFactory( "tube_textures" );
	}
	
	public override void UnloadTexturesOfType (Character.POWERUPS_TYPE pPowerType)
	{
	}

	public override void UnloadAllTexturesExcept (Character.POWERUPS_TYPE pPowerType)
	{
		
	}
	
	public override void UnloadAllTextures ()
	{
		
	}
	
	public override void PrepareTexturesOfType (Character.POWERUPS_TYPE pNewPowerType)
	{
		// Textures are already local, so they are assigned synchronously.
		AssignTexturesToMaterialsOfTube( pNewPowerType );
	}
	
	public override void CleanUp ()
	{
		System.Array values = System.Enum.GetValues(typeof(Character.POWERUPS_TYPE));
		// Walks every enum value; types with no mapping return null material info and are skipped.
		foreach(Character.POWERUPS_TYPE type in values)
		{
			CleanUpTexturesOfTube( type );
		}      
	}
	
	protected override Object TextureForPowerUpType ( Character.POWERUPS_TYPE pPower, string pTextureName )
	{
		// The power type plays no part in the lookup, so texture names must be unique across the
		// whole package.
		return _factory.ResourceWithId( pTextureName );
	}
	
	private void CleanUpTexturesOfTube( Character.POWERUPS_TYPE pTubeType )
	{
		IEnumerable<TubeTextureMaterialInformation> materialInfo = _dataSource.TextureMaterialInfoForPowerType( pTubeType );
		if( materialInfo != null && MaterialsManager != null )
		{
			foreach( TubeTextureMaterialInformation info in materialInfo )
			{
				MaterialsManager.RemoveTextureFromMaterial( info.MaterialName );
			}
		}
	}
}
