/*
 * Parses boost tier configuration JSON into BoostTier objects. The lookup prefers a string saved
 * in PlayerPrefs under the debug panel key and falls back to a text asset in Resources when that
 * yields null. Read turns the text into an ArrayList through the arrayListFromJson extension, and
 * ReadFromArrayList builds one tier per hashtable entry through AddTier. The finished list is then
 * passed to BoostTierValidator, and a JSON error, a bad pack or a failed validation comes back as
 * null rather than as a partial list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoostTierReader
{
	private const string PATH_TO_DEFAULT_FILE = "default_config/boost_tier_config";
	private const string TIER_NUMBER_KEY = "number";
	private const string BOOSTS_IN_TIER_ARRAY_KEY = "boosts_in_tier";
	private const string PACKS_ARRAY_KEY = "packs";

	/// <summary>
	/// Reads the boost tier info from the next available location (in the order of most recent to a default one).
	/// </summary>
	public static List<BoostTier> ReadMostRecentBoostTierInfo()
	{
		// Concatenating with an empty string converts the key into the string form that
		// PlayerPrefs takes.
		List<BoostTier> tiersInfo = ReadFromPrefs(DebugPanel.PREF_KEY.BOOST_TIER_INFO + "");

		if (tiersInfo == null)
		{
			tiersInfo = ReadDefaultTiers();
		}

		return tiersInfo;
	}

	/// <summary>
	/// Reads the default tiers.
	/// </summary>
	public static List<BoostTier> ReadDefaultTiers()
	{
		// The path is relative to a Resources folder and has no extension; a missing asset or one
		// that is not a TextAsset leaves file null.
		TextAsset file = Resources.Load(PATH_TO_DEFAULT_FILE) as TextAsset;
		if (file != null)
		{
			return Read(file.text);
		}
		else
		{
			if (LogManager.AllowsLog())
			{
				Debug.LogWarning("Invalid default boost tier configuration file...Returning null");
			}
		}

		return null;
	}

	/// <summary>
	/// Reads a file with a supplied JSON string.
	/// </summary>
	public static List<BoostTier> Read(string pJSON)
	{
		ArrayList root = null;

		try
		{
			// If parsing throws, the exception is logged and root stays null, so the method
			// returns null.
			root = pJSON.arrayListFromJson();
		}
		catch (System.Exception pException)
		{
			if (LogManager.AllowsLog())
			{
				Debug.LogWarning("Invalid json received. JSON won't be read. " + pException.ToString());
			}
		}

		if (root == null)
		{
			return null;
		}

		return ReadFromArrayList(root);
	}

	/// <summary>
	/// Reads from prefs.
	/// </summary>
	public static List<BoostTier> ReadFromPrefs(string pKey)
	{
		// A missing key yields an empty string, which goes through the same parse path as any
		// other text.
		return Read(PlayerPrefs.GetString(pKey, string.Empty));
	}

	/// <summary>
	/// Reads from an arraylist.
	/// </summary>
	public static List<BoostTier> ReadFromArrayList(ArrayList pArray)
	{
		List<BoostTier> list = new List<BoostTier>();
		bool couldReadTier = true;
		foreach (object entry in pArray)
		{
			try
			{
				// Entries that are not hashtables are skipped silently. An exception while reading
				// an entry, such as a missing or non-numeric number or a missing boosts list, is
				// logged and drops only that entry; the validator then judges whatever tiers
				// remain.
				Hashtable entryValue = entry as Hashtable;
				if (entryValue != null)
				{
					int number = int.Parse(entryValue[TIER_NUMBER_KEY].ToString());
					ArrayList boostsInTierArray = entryValue[BOOSTS_IN_TIER_ARRAY_KEY] as ArrayList;
					ArrayList packsArray = entryValue[PACKS_ARRAY_KEY] as ArrayList;
					couldReadTier = AddTier(list, number, boostsInTierArray, packsArray);
					if (!couldReadTier)
					{
						// A pack that fails to parse discards the whole configuration, unlike a
						// malformed tier entry.
						return null;
					}
				}
			}
			catch (System.Exception e)
			{
				if (LogManager.AllowsLog())
				{
					Debug.LogError("Unexpected format on daily crate prize: " + e.ToString());
				}
			}
		}

		// Validation runs over every collected tier, and a list that breaks any rule is discarded.
		couldReadTier = BoostTierValidator.IsValidGroupOfBoostTiers(list);
		if (couldReadTier)
		{
			return list;
		}

		return null;
	}

	private static bool AddTier(List<BoostTier> pList, int pNumber, ArrayList pBoostsInTier, ArrayList pPacksInfo)
	{
		// The tier is appended to pList only when every pack has parsed, so a half-read tier never
		// reaches the list.
		BoostTier tier = new BoostTier(pNumber);
		bool couldReadTier = true;

		foreach (object boostInTier in pBoostsInTier)
		{
			tier.AddBoost(boostInTier.ToString());
		}

		foreach (object packInfoObject in pPacksInfo)
		{
			Hashtable packInfo = packInfoObject as Hashtable;
			try
			{
				BoostTierPack pack = null;
				
				// quantity and cost must be present and parse as integers. Otherwise the tier is
				// marked unreadable, but the loop goes on through the remaining packs so that each
				// error is logged.
				int amount = int.Parse(packInfo[BoostTierDefinitions.PACK_AMOUNT_TAG].ToString());
				int cost = int.Parse(packInfo[BoostTierDefinitions.PACK_COST_TAG].ToString());
				int saleCost = 0;
				
				// A sale_cost that is absent or not an integer gives a regular pack rather than
				// failing; for example, "abc" yields a pack with no sale.
				if (packInfo.ContainsKey(BoostTierDefinitions.SALE_COST_TAG))
				{
					string saleString = packInfo[BoostTierDefinitions.SALE_COST_TAG].ToString();
					bool couldReadSaleValue = int.TryParse(saleString, out saleCost);
					if (couldReadSaleValue)
					{
						pack = new BoostTierPack(amount, cost, saleCost);
					}
					else
					{
						pack = new BoostTierPack(amount, cost);
					}
				}
				else
				{
					pack = new BoostTierPack(amount, cost);
				}

				if (pack != null)
				{
					tier.AddPack(pack);
				}
			}
			catch (System.Exception e)
			{
				couldReadTier = false;
				if (LogManager.AllowsLog())
				{
					Debug.LogWarning("Error while reading tier pack: " + e.ToString());
				}
			}
		}

		if (couldReadTier)
		{
			pList.Add(tier);
		}

		return couldReadTier;
	}
}
