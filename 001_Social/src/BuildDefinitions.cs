/*
 * Resolves the build's version, target platform and build type from
 * PELNORIXBuildSettings.Instance, and converts between those enums and their string ids. Every
 * public accessor reads the values through lazy properties that call Initialize on first use, so
 * no setup call is needed beforehand. For example, settings of "GooglePlay" and "Development" give
 * CurrentTargetPlatform GooglePlay, IsAnyAndroidBuild true and IsProductionBuild false.
 */
using System;

public class BuildDefinitions {

    public const string IOS_TARGET_PLATFORM_ID = "iOS";
    public const string AMAZON_TARGET_PLATFORM_ID = "Amazon";
    public const string GOOGLE_PLAY_TARGET_PLATFORM_ID = "GooglePlay";
    public const string VALDEFEN_TARGET_PLATFORM_ID = "ValdeFen";

    public const string PRODUCTION_FREE_BUILD_TYPE_ID = "Production-Free";
    public const string DEVELOPMENT_BUILD_TYPE_ID = "Development";

    public enum TargetPlatform {
        iOS = 1,
        Amazon = 2,
        GooglePlay = 3,
        ValdeFen = 4,
        AmazonTV = 5
    };

    public enum BuildType {
        ProductionFree,
        Development
    };

    private static string _appVersion;
    private static TargetPlatform _currentTargetPlatform;
    private static BuildType _currentBuildType;

    /// <summary>
    /// Set only at the end of Initialize, so if parsing throws, the flag stays false and the next
    /// property read runs Initialize again.
    /// </summary>
    private static bool _initialized = false;
    public static string AppVersion {
        get {
            if (!_initialized) {
                Initialize();
            }
            return _appVersion;
        }
    }

    public static TargetPlatform CurrentTargetPlatform {
        get {
            if (!_initialized) {
                Initialize();
            }
            return _currentTargetPlatform;
        }
    }

    public static BuildType CurrentBuildType {
        get {
            if (!_initialized) {
                Initialize();
            }
            return _currentBuildType;
        }
    }

    /// <summary>
    /// Any build type other than Development counts as production; with the current enum that means
    /// only ProductionFree.
    /// </summary>
    public static bool IsProductionBuild()
    {
        return CurrentBuildType != BuildType.Development;
    }

    public static string IdForCurrentTargetPlatform {
        get {
            return IdForTargetPlatform(CurrentTargetPlatform);
        }
    }

    /// <summary>
    /// Each enum value that has a string id maps back to it; AmazonTV has no id, so it throws
    /// ArgumentException, as does any cast integer outside the enum.
    /// </summary>
    public static string IdForTargetPlatform(TargetPlatform pTarget) {
        if (pTarget == TargetPlatform.iOS) {
            return IOS_TARGET_PLATFORM_ID;
        } else if (pTarget == TargetPlatform.Amazon) {
            return AMAZON_TARGET_PLATFORM_ID;
        } else if (pTarget == TargetPlatform.GooglePlay) {
            return GOOGLE_PLAY_TARGET_PLATFORM_ID;
        } else if (pTarget == TargetPlatform.ValdeFen) {
            return VALDEFEN_TARGET_PLATFORM_ID;
        } else {
            throw new ArgumentException("Unrecognized target platform: " + pTarget);
        }
    }

    /// <summary>
    /// Matching uses ordinal, case-sensitive string equality, so "ios" or a null string falls
    /// through and throws, and no input yields AmazonTV.
    /// </summary>
    public static TargetPlatform TargetPlatformForString(string str) {
        if (IOS_TARGET_PLATFORM_ID == str) {
            return TargetPlatform.iOS;
        } else if (AMAZON_TARGET_PLATFORM_ID == str) {
            return TargetPlatform.Amazon;
        } else if (VALDEFEN_TARGET_PLATFORM_ID == str) {
            return TargetPlatform.ValdeFen;
        } else if (GOOGLE_PLAY_TARGET_PLATFORM_ID == str) {
            return TargetPlatform.GooglePlay;
        } else {
            throw new ArgumentException("Received invalid target platform: " + str);
        }
    }

    public static BuildType BuildTypeForString(string str) {
        if (PRODUCTION_FREE_BUILD_TYPE_ID == str) {
            return BuildType.ProductionFree;
        } else if (DEVELOPMENT_BUILD_TYPE_ID == str) {
            return BuildType.Development;
        }
        throw new ArgumentException("Received invalid build type: " + str);
    }

    public static string IdForBuildType(BuildType pBuildType)
    {
        if (pBuildType == BuildType.Development)
        {
            return DEVELOPMENT_BUILD_TYPE_ID;
        }
        else if (pBuildType == BuildType.ProductionFree)
        {
            return PRODUCTION_FREE_BUILD_TYPE_ID;
        }
        else
        {
            throw new ArgumentException("Unrecognized build type: " + pBuildType);
        }
    }

    public static string IdForCurrentBuildType
    {
        get
        {
            return IdForBuildType(CurrentBuildType);
        }
    }

	/// <summary>
	/// Treats GooglePlay, ValdeFen and Amazon as Android targets; iOS and AmazonTV return false.
	/// </summary>
	public static bool IsAnyAndroidBuild()
	{
		return CurrentTargetPlatform == TargetPlatform.GooglePlay ||
			CurrentTargetPlatform == TargetPlatform.ValdeFen ||
			CurrentTargetPlatform == TargetPlatform.Amazon;
	}

    /// <summary>
    /// The version is stored before the platform and build type are parsed, and _initialized is set
    /// last, so a parse failure leaves the version assigned but the class still uninitialized.
    /// </summary>
    private static void Initialize() {

		PELNORIXBuildSettings buildSettings = PELNORIXBuildSettings.Instance;
		
		_appVersion = buildSettings.Version;
		
		_currentTargetPlatform = TargetPlatformForString(buildSettings.TargetPlatform);
		
		_currentBuildType = BuildTypeForString(buildSettings.BuildType);
		
        _initialized = true;
    }

	/// <summary>
	/// True for Amazon or AmazonTV, so an Amazon build counts as both an Amazon and an Android
	/// build.
	/// </summary>
	public static bool IsAnyAmazonBuild()
	{
		return CurrentTargetPlatform == TargetPlatform.Amazon ||
				CurrentTargetPlatform == TargetPlatform.AmazonTV;
	}
}
