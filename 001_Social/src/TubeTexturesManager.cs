/*
 * Abstract base and lazily created singleton for applying per-power-type textures to tube
 * materials. The first Instance access picks the local or the bundle subclass through
 * ResourceDefinitions, attaches the data source and calls SetUp. LoadTexturesOfType records the
 * current type, then lets the subclass prepare textures, or for NONE raises the loaded callback
 * without assigning any. Subclasses supply textures through TextureForPowerUpType, and
 * AssignTexturesToMaterialsOfTube puts them on materials and raises OnTexturesLoaded.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public abstract class TubeTexturesManager
{
	
	public delegate void OnTexturesReady( TubeTexturesManager pSender, Character.POWERUPS_TYPE pPower );
	public OnTexturesReady OnTexturesLoaded;
	
	public bool NeedEffect = false;
	
	protected TubeTextureManagerDataSource _dataSource;
	
	protected TubeMaterialsManager _materialsManager;
	
	/// <summary>
	/// Set by LoadTexturesOfType; the bundle subclass compares it with finished downloads to drop
	/// stale ones.
	/// </summary>
	protected Character.POWERUPS_TYPE _currentPowerType;

	private static TubeTexturesManager _instance;
	public static TubeTexturesManager Instance
	{
		get
		{
			if( _instance == null )
			{
				CreateInstance();
			}
			return _instance;
		}
	}
	
	private static void CreateInstance()
	{
		if( !ResourceDefinitions.ShouldUseRemoteResource( "tube_textures" ) )
		{
			_instance = new LocalTubeTexturesManager();
		}
		else
		{
			_instance = new BundlesTubeTexturesManager();
		}
		// The data source is attached before SetUp so that subclass setup and any later call can
		// rely on it.
		_instance._dataSource = new TubeTextureManagerDataSource();
		_instance.SetUp();
	}
	
	public TubeMaterialsManager MaterialsManager
	{
		get
		{
			if( _materialsManager == null )
			{
				// Looked up by tag and cached once found; while no tagged object exists, every
				// access searches again and returns null.
				GameObject withTag = GameObject.FindGameObjectWithTag( "TubeMaterialManager" );
				if( withTag != null )
				{
					_materialsManager = withTag.GetComponent<TubeMaterialsManager>();
				}
			}
			return _materialsManager;
		}
	}
	
	public void LoadTexturesOfType( Character.POWERUPS_TYPE pNewPowerType )
	{
		_currentPowerType = pNewPowerType;
		if( pNewPowerType != Character.POWERUPS_TYPE.NONE)
		{
			PrepareTexturesOfType( pNewPowerType );
		}
		else
		{
			// NONE has no textures to prepare, but listeners are still told the change is done.
			AssignTexturesToMaterialsOfTube( pNewPowerType );
		}
	}

	public abstract void SetUp();
	public abstract void PrepareTexturesOfType( Character.POWERUPS_TYPE pPowerType );
	
	public abstract void UnloadTexturesOfType( Character.POWERUPS_TYPE pPowerType );
	public abstract void UnloadAllTexturesExcept( Character.POWERUPS_TYPE pPowerType );
	public abstract void UnloadAllTextures();
	
	public abstract void CleanUp();
	
	protected void AssignTexturesToMaterialsOfTube( Character.POWERUPS_TYPE pTubeType )
	{
		IEnumerable<TubeTextureMaterialInformation> materialInfo = _dataSource.TextureMaterialInfoForPowerType( pTubeType );
		if( materialInfo != null && MaterialsManager != null && pTubeType != Character.POWERUPS_TYPE.NONE )
		{
			foreach( TubeTextureMaterialInformation info in materialInfo )
			{
				UnityEngine.Object texture = TextureForPowerUpType ( pTubeType, info.TextureName );
				Material material = MaterialsManager.MaterialWithName( info.MaterialName );
				// Pairs whose texture or material is missing are skipped; an asset that is not a
				// Texture becomes null through the as cast and sets no texture.
				if( texture != null && material != null )
				{
					material.mainTexture = texture as Texture;
				}
			}
		}
		// Raised even when nothing was assigned, for example when the type has no mapping or no
		// materials manager is found.
		if( OnTexturesLoaded != null )
		{
			OnTexturesLoaded( this, pTubeType );
		}
	}
	
	protected abstract UnityEngine.Object TextureForPowerUpType( Character.POWERUPS_TYPE pPower, string pTextureName );
}
