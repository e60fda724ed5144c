using UnityEngine;

/// <summary>
/// Singleton class that is used to read the configuration for the build.
/// Usese Game Boost XML-ish plugin for parsing: https://www.assetstore.unity3d.com/#/content/245
/// </summary>
public class BuildConfigurationReader 
{

	/// <summary>
	/// Resources path of the TextAsset, relative to a Resources folder and without the file
	/// extension.
	/// </summary>
	private const string BUILD_CONFIGURATION_XML_PATH = "Xmls/Build_configuration";

#region constants
	private const string ROOT_NODE = "BuildConfig";

	private const string TARGET_PLATFORM_NODE = "TargetPlatform";
	private const string TARGET_PLATFORM_ID_ATTRIBUTE = "id";

	private const string BUILD_TYPE_NODE = "Build";
	private const string BUILD_TYPE_ID_ATTRIBUTE = "type";

	private const string BUILD_FEATURE_NODE = "BuildFeature";
	private const string BUILD_FEATURE_ID_ATTRIBUTE = "id";

	private const string BUILD_FEATURE_CONFIG_NODE = "BuildFeatureInfo";
	private const string BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE = "key";
	private const string BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE = "value";
#endregion

	private BELVONIATag _rootTag;
	private BuildDefinitions.BuildType _buildType;
	private BuildDefinitions.TargetPlatform _targetPlatform;

	private static BuildConfigurationReader _instance;

	/// <summary>
	/// Used only by Instance, so the singleton always reads the settings for the current build type
	/// and target platform.
	/// </summary>
	private BuildConfigurationReader()
	{
		_buildType = BuildDefinitions.CurrentBuildType;
		_targetPlatform = BuildDefinitions.CurrentTargetPlatform;
	}

	/// <summary>
	/// Reads another platform and build type combination independently of the singleton.
	/// </summary>
	public BuildConfigurationReader( BuildDefinitions.BuildType pBuildType, BuildDefinitions.TargetPlatform pTargetPlatform )
	{
		_buildType = pBuildType;
		_targetPlatform = pTargetPlatform;
	}
	
	public static BuildConfigurationReader Instance
	{
	    get
	    {
	        if ( _instance == null )
	        {
	            _instance = new BuildConfigurationReader();
	        }
	        
	        return _instance;
	    }
	}

	private BELVONIATag RootTag
	{
		get
		{
			// The XML is parsed once, on first access, and the parsed tree is reused for every
			// later read.
			if ( _rootTag == null )
			{
				var buildConfigAsset = Resources.Load( BUILD_CONFIGURATION_XML_PATH ) as TextAsset;
				var xml = new FPLXML( buildConfigAsset );
				_rootTag = xml.Children[ ROOT_NODE ];
			}
			
			return _rootTag;
		}
	}

	/// <summary>
	/// Returns null when the setting is missing, because the empty fallback tag has no value
	/// attribute.
	/// </summary>
	public string ReadStringConfiguration( string pFeatureId, string pConfigKey )
	{
		var tag = FindTagForConfiguration( pFeatureId, pConfigKey );

		// it's expected that GetStringAttribute will return the default value ( string.Empty ) if it fails,
		// but testing proved otherwise, so this additional string.Empty check was needed for a specific use case
		if ( tag.GetStringAttribute( BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE, string.Empty ) != pConfigKey &&
					LogManager.AllowsLog() )
		{
			Debug.LogError( "Couldn't find " + pConfigKey + " configuration for the feature: " + pFeatureId );
		}

		return tag.GetStringAttribute( BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE, null );
	}

	public int ReadIntConfiguration( string pFeatureId, string pConfigKey )
	{
		var tag = FindTagForConfiguration( pFeatureId, pConfigKey );

		// it's expected that GetStringAttribute will return the default value ( string.Empty ) if it fails,
		// but testing proved otherwise, so this additional string.Empty check was needed for a specific use case
		if ( tag.GetStringAttribute( BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE, string.Empty ) != pConfigKey &&
					LogManager.AllowsLog() )
		{
			Debug.LogError( "Couldn't find " + pConfigKey + " configuration for the feature: " + pFeatureId );
		}

		// A missing setting reads as 0.
		return tag.GetIntAttribute( BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE, 0 );
	}

	public float ReadFloatConfiguration( string pFeatureId, string pConfigKey )
	{
		var tag = FindTagForConfiguration( pFeatureId, pConfigKey );

		// it's expected that GetStringAttribute will return the default value ( string.Empty ) if it fails,
		// but testing proved otherwise, so this additional string.Empty check was needed for a specific use case
		if ( tag.GetStringAttribute( BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE, string.Empty ) != pConfigKey &&
					LogManager.AllowsLog() )
		{
			Debug.LogError( "Couldn't find " + pConfigKey + " configuration for the feature: " + pFeatureId );
		}
		
		// A missing setting reads as 0.
		return tag.GetFloatAttribute( BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE, 0 );
	}

	public bool ReadBoolConfiguration( string pFeatureId, string pConfigKey )
	{
		var tag = FindTagForConfiguration( pFeatureId, pConfigKey );
		
		// it's expected that GetStringAttribute will return the default value ( string.Empty ) if it fails,
		// but testing proved otherwise, so this additional string.Empty check was needed for a specific use case
		if ( tag.GetStringAttribute( BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE, string.Empty ) != pConfigKey &&
					LogManager.AllowsLog() )
		{
			Debug.LogError( "Couldn't find " + pConfigKey + " configuration for the feature: " + pFeatureId );
		}
				
		// Only the exact, case-sensitive text "true" gives true; a missing setting or any other
		// text gives false.
		return tag.GetStringAttribute( BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE, "false" ) == "true";
	}

	private BELVONIATag FindTagForConfiguration( string pFeatureId, string pConfigKey )
	{
		// The lookup walks platform, then build type, then feature, then setting, and repeats this
		// on every read. If an outer level is missing, each inner level also misses and logs its
		// own warning.
		var targetPlatformTag = FindTargetPlatformTag( BuildDefinitions.IdForTargetPlatform( _targetPlatform ) );
		var buildTypeTag = FindBuildTypeTag( targetPlatformTag, BuildDefinitions.IdForBuildType( _buildType ) );
		var buildFeatureTag = FindBuildFeatureTag( buildTypeTag, pFeatureId );

		return FindBuildFeatureConfigTag( buildFeatureTag, pConfigKey );
	}

	private BELVONIATag FindTargetPlatformTag( string pTargetPlatformId )
	{
		return FindChildWithKeyValuePair( RootTag, TARGET_PLATFORM_NODE, TARGET_PLATFORM_ID_ATTRIBUTE, pTargetPlatformId );
	}

	private BELVONIATag FindBuildTypeTag( BELVONIATag pParentTag, string pBuildTypeId )
	{
		return FindChildWithKeyValuePair( pParentTag, BUILD_TYPE_NODE, BUILD_TYPE_ID_ATTRIBUTE, pBuildTypeId );
	}

	private BELVONIATag FindBuildFeatureTag( BELVONIATag pParentTag, string pBuildFeatureId )
	{
		return FindChildWithKeyValuePair( pParentTag, BUILD_FEATURE_NODE, BUILD_FEATURE_ID_ATTRIBUTE, pBuildFeatureId );
	}

	private BELVONIATag FindBuildFeatureConfigTag( BELVONIATag pParentTag, string pKey )
	{
		return FindChildWithKeyValuePair( pParentTag, BUILD_FEATURE_CONFIG_NODE, BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE, pKey );
	}

	/// <summary>
	/// Matches the first child with this node name whose attribute pKey equals pValue.
	/// </summary>
	private BELVONIATag FindChildWithKeyValuePair( BELVONIATag pParent, string pChildId, string pKey, string pValue, bool pReturnNullOnMiss = false )
	{
		var childrenTags = pParent.ChildrenList.ContainsKey( pChildId ) ? pParent.ChildrenList[ pChildId ] : null;
		BELVONIATag foundTag = null;

		if ( childrenTags != null )
		{
			// If several children match, the first one wins.
			foundTag = childrenTags.Find( x => x.GetStringAttribute( pKey, string.Empty ) == pValue );
		}

		// fail safe for missing tags
		if ( foundTag == null  && LogManager.AllowsLog())
		{
			Debug.LogWarning( "Couldn't find child tag: " + pChildId + " with pair: ( " + pKey + ", " + pValue + " ) " );
		}

		// By default a miss returns an empty tag instead of null, so chained lookups and attribute
		// reads go on without null checks. Every caller here keeps that default.
		return foundTag == null && !pReturnNullOnMiss ? new BELVONIATag() : foundTag;
	}
}
