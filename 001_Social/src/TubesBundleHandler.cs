/*
 * Describes ten tube texture bundles, one per power type, and builds their download URLs. The
 * constructor keys a dictionary by BundleSourceInfo, whose equality uses the URL, with titles
 * numbered "Bear assets n/10" and version CURRENT_VERSION. URLForPowerType maps a type to a bundle
 * name, doubles it as folder and file, and adds the base URL, asset prefix, version and extension.
 * OnBundleDownloaded unloads each bundle as soon as it arrives.
 */
using System.Collections.Generic;

public class TubesBundleHandler : BundleHandler
{
	/// <summary>
	/// Used both inside each bundle's file name and as the cache version of every BundleSourceInfo
	/// built here.
	/// </summary>
	public const int CURRENT_VERSION = 1;
	
	/// <summary>
	/// Appears only in the display titles, as the denominator.
	/// </summary>
	private const int AMOUNT_OF_BUNDLES = 10;

	private const string ASSET_PREFIX = "tubeTextures/";
	private const string CIRCUS_URL = "circusBundle";
	private const string COWBOY_URL = "cowboyBundle";
	private const string GLIDER_URL = "gliderBundle";
	private const string JET_URL = "jetBundle";
	private const string LASER_URL = "laserBundle";
	private const string MAGNET_URL = "magnetBundle";
	private const string TANK_URL = "tankBundle";
	private const string TESLA_URL = "teslaBundle";
	private const string TEST_URL = "testBundle";
	private const string UNICORN_URL = "unicornBundle";
	
	private const string FILE_EXTENSION = ".unity3d";
	
	/// <summary>
	/// Keys compare by URL, so each power type must produce a distinct URL or Add in the
	/// constructor throws.
	/// </summary>
	private Dictionary<BundleSourceInfo, Character.POWERUPS_TYPE> _bundleToPowerType;

	public TubesBundleHandler()
	{
		_bundleToPowerType = new Dictionary<BundleSourceInfo, Character.POWERUPS_TYPE>();
		// The title numbers follow the order of these ten calls, not the order of the enum.
		_bundleToPowerType.Add(new BundleSourceInfo("Bear assets 1/" + AMOUNT_OF_BUNDLES, URLForPowerType(Character.POWERUPS_TYPE.CIRCUS), CURRENT_VERSION), Character.POWERUPS_TYPE.CIRCUS);
		_bundleToPowerType.Add(new BundleSourceInfo("Bear assets 2/" + AMOUNT_OF_BUNDLES, URLForPowerType(Character.POWERUPS_TYPE.HORSE_SHOE), CURRENT_VERSION), Character.POWERUPS_TYPE.HORSE_SHOE);
		_bundleToPowerType.Add(new BundleSourceInfo("Bear assets 3/" + AMOUNT_OF_BUNDLES, URLForPowerType(Character.POWERUPS_TYPE.WINGS), CURRENT_VERSION), Character.POWERUPS_TYPE.WINGS);
		_bundleToPowerType.Add(new BundleSourceInfo("Bear assets 4/" + AMOUNT_OF_BUNDLES, URLForPowerType(Character.POWERUPS_TYPE.SPEED_POWERUP), CURRENT_VERSION), Character.POWERUPS_TYPE.SPEED_POWERUP);
		_bundleToPowerType.Add(new BundleSourceInfo("Bear assets 5/" + AMOUNT_OF_BUNDLES, URLForPowerType(Character.POWERUPS_TYPE.SUPER_SUIT), CURRENT_VERSION), Character.POWERUPS_TYPE.SUPER_SUIT);
		_bundleToPowerType.Add(new BundleSourceInfo("Bear assets 6/" + AMOUNT_OF_BUNDLES, URLForPowerType(Character.POWERUPS_TYPE.MAGNET), CURRENT_VERSION), Character.POWERUPS_TYPE.MAGNET);
		_bundleToPowerType.Add(new BundleSourceInfo("Bear assets 7/" + AMOUNT_OF_BUNDLES, URLForPowerType(Character.POWERUPS_TYPE.SNOWBALL_GUN), CURRENT_VERSION), Character.POWERUPS_TYPE.SNOWBALL_GUN);
		_bundleToPowerType.Add(new BundleSourceInfo("Bear assets 8/" + AMOUNT_OF_BUNDLES, URLForPowerType(Character.POWERUPS_TYPE.TESLA), CURRENT_VERSION), Character.POWERUPS_TYPE.TESLA);
		_bundleToPowerType.Add(new BundleSourceInfo("Bear assets 9/" + AMOUNT_OF_BUNDLES, URLForPowerType(Character.POWERUPS_TYPE.LAB_VIALS), CURRENT_VERSION), Character.POWERUPS_TYPE.LAB_VIALS);
		_bundleToPowerType.Add(new BundleSourceInfo("Bear assets 10/" + AMOUNT_OF_BUNDLES, URLForPowerType(Character.POWERUPS_TYPE.UNICORN), CURRENT_VERSION), Character.POWERUPS_TYPE.UNICORN);
	}
	
	public static string URLForPowerType(Character.POWERUPS_TYPE pPowerType)
	{
		// Any type not listed below, NONE included, returns an empty string before the URL is
		// assembled.
		string url = string.Empty;
		if (pPowerType == Character.POWERUPS_TYPE.CIRCUS)
		{
			url = CIRCUS_URL;
		}
		else if (pPowerType == Character.POWERUPS_TYPE.HORSE_SHOE)
		{	
			url = COWBOY_URL;
		}
		else if (pPowerType == Character.POWERUPS_TYPE.LAB_VIALS)
		{
			url = TEST_URL;
		}
		else if (pPowerType == Character.POWERUPS_TYPE.MAGNET)
		{
			url = MAGNET_URL;
		}
		else if (pPowerType == Character.POWERUPS_TYPE.SNOWBALL_GUN)
		{
			url = TANK_URL;
		}
		else if (pPowerType == Character.POWERUPS_TYPE.SPEED_POWERUP)
		{
			url = JET_URL;
		}
		else if (pPowerType == Character.POWERUPS_TYPE.SUPER_SUIT)
		{
			url = LASER_URL;	
		}
		else if (pPowerType == Character.POWERUPS_TYPE.TESLA)
		{
			url = TESLA_URL;
		}
		else if (pPowerType == Character.POWERUPS_TYPE.UNICORN)
		{
			url = UNICORN_URL;
		}
		else if (pPowerType == Character.POWERUPS_TYPE.WINGS)
		{
			url = GLIDER_URL;
		}
		else
		{
			return string.Empty;
		}
		// The name serves as both folder and file name: CIRCUS gives "circusBundle/circusBundle".
		url = url + "/" + url;
		// CIRCUS ends up as BaseURL + "tubeTextures/circusBundle/circusBundle-1.unity3d" while
		// CURRENT_VERSION is 1.
		return BundleHandlerDefinitions.BaseURL + ASSET_PREFIX + url + "-" + CURRENT_VERSION + FILE_EXTENSION;
	}

	public float ApproximateSizeInMB()
	{
		// A fixed estimate that does not depend on which bundles are required.
		return 0.5f;
	}

	public IEnumerable<BundleSourceInfo> RequiredBundlesURLS()
	{
		// The ten keys built in the constructor, enumerated in dictionary order.
		return _bundleToPowerType.Keys;
	}
	
	public void OnBundleDownloaded( BundleSourceInfo pBundleInfo, UnityEngine.AssetBundle pBundle )
	{
		// Unload(true) drops the bundle and any objects loaded from it, so nothing from it stays
		// in memory here.
		pBundle.Unload(true);
	}
}
