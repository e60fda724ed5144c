/*
 * Decides for each asset bundle whether to load it remotely, by reading the "BaseAssets" section
 * of the build configuration under the key that matches the feature id.
 */
using UnityEngine;
using GameBoostUnity;

public class ResourceDefinitions 
{
	private const string BUNDLE_FEATURE_NAME = "BaseAssets";
	private const string ARCTIC_ASSETS_NAME = "ArcticAssets";
	
	private const string AUDIO_ASSETS_NAME = "AudioAssets";
	
	private const string TUBE_TEXTURE_ASSETS_NAME = "TubeTextureAssets";
	
	private const string LOCAL_ATTRIBUTE_VALUE = "Local";
	private const string REMOTE_ATTRIBUTE_VALUE = "Remote";

	public const string BASE_ASSETS_ID = "arctic";
	public const string AUDIO_ASSETS_ID = "audio";
	public const string TUBE_ASSETS_ID = "tube_textures";
	
	public const string RELATIVE_PATH_IN_RESOURCES = "bundles";
	public const string RESOURCES_NAME_MAPPING_FILE_NAME = "file_name_mapping";
	
	/// <summary>
	/// Returns true only when the stored value is exactly "Remote"; any other value gives false.
	/// For example, "audio" reads the AudioAssets key. An unrecognised id logs an error and returns
	/// false.
	/// </summary>
	public static bool ShouldUseRemoteResource(BuildConfigurationReader pReader, string pFeatureId)
	{
		if(pFeatureId == BASE_ASSETS_ID)
			return pReader.ReadStringConfiguration(BUNDLE_FEATURE_NAME, ARCTIC_ASSETS_NAME) == REMOTE_ATTRIBUTE_VALUE;
		if(pFeatureId == AUDIO_ASSETS_ID)
			return pReader.ReadStringConfiguration(BUNDLE_FEATURE_NAME, AUDIO_ASSETS_NAME) == REMOTE_ATTRIBUTE_VALUE;
		if(pFeatureId == TUBE_ASSETS_ID)
			return pReader.ReadStringConfiguration(BUNDLE_FEATURE_NAME, TUBE_TEXTURE_ASSETS_NAME) == REMOTE_ATTRIBUTE_VALUE;
		
		Debug.LogError("Unrecognized resource: " + pFeatureId);
		return false;
	}
	
	/// <summary>
	/// Uses the shared BuildConfigurationReader instance.
	/// </summary>
	public static bool ShouldUseRemoteResource(string pFeatureId)
	{
		return ShouldUseRemoteResource(BuildConfigurationReader.Instance, pFeatureId);
	}
}
