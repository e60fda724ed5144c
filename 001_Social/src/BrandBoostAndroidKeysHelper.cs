/*
 * Supplies three fixed literal strings for the game, site and partner names, filling them lazily
 * on the first access of any property and serving the cached values afterwards.
 */
using System.Security.Cryptography;

public class BrandBoostAndroidKeysHelper
{
	private static string _siteName;
	private static string _gameName;
	private static string _partnerName = null;
	private static bool _keysHaveBeenSet;

	/// <summary>
	/// Sets all three fields before raising the flag, so one call serves every property.
	/// </summary>
	private static void PrepareKeys ()
	{
		_gameName = "gameName";
		_siteName = "siteName";
		_partnerName = "partnerName";
		
		_keysHaveBeenSet = true;
	}

	public static string GameName
	{
		get
		{
			if (!_keysHaveBeenSet)
			{
				PrepareKeys ();
			}
			return _gameName;
		}
	}

	public static string SiteName
	{
		get
		{
			if (!_keysHaveBeenSet)
			{
				PrepareKeys ();
			}
			return _siteName;
		}
	}

	public static string PartnerName
	{
		get
		{
			if (!_keysHaveBeenSet)
			{
				PrepareKeys ();
			}
			return _partnerName;
		}
	}
}
