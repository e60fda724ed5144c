/*
 * Keeps each package's progress in a static dictionary keyed by package id, loaded on first
 * access. A saved copy in PlayerPrefs is used when present; otherwise the bundled package XML is
 * read with Score and Stars zeroed. Either way the result is written back, so later loads read the
 * saved copy. Readers get Clone() results, while GetPlayerPackageProgress returns the cached
 * dictionary itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameProgressManager
{
	private static Dictionary<string, PackageData> _packages;

	private static void LoadPlayerPackagesData()
	{
		if (_packages == null)
		{
			_packages = new Dictionary<string, PackageData>();
		}
		if (PlayerPrefs.HasKey("PlayerPackageProgress"))
		{
			FPLXML progressXml = new FPLXML();
			progressXml.LoadFromPreferences("PlayerPackageProgress");
			_packages = LoadPackageDataFromXML(progressXml);
		}
		else
		{
			TextAsset textAsset = Resources.Load("Xmls/PBPackages") as TextAsset;
			FPLXML xmlData = new FPLXML(textAsset);
			_packages = LoadPackageDataFromXML(xmlData);
			// First run only: bundled data starts every package at zero score and zero stars.
			foreach (KeyValuePair<string, PackageData> package in _packages)
			{
				package.Value.Score = 0L;
				package.Value.Stars = 0;
			}
		}
		SaveData();
	}

	public static List<PackageData> GetAllPackagesInfo()
	{
		List<PackageData> list = new List<PackageData>();
		Dictionary<string, PackageData> playerPackageProgress = GetPlayerPackageProgress();
		foreach (KeyValuePair<string, PackageData> item in playerPackageProgress)
		{
			list.Add(item.Value.Clone());
		}
		return list;
	}

	public static PackageData ReadPackageInfo(string packageId)
	{
		Dictionary<string, PackageData> playerPackageProgress = GetPlayerPackageProgress();
		if (playerPackageProgress.ContainsKey(packageId))
		{
			return playerPackageProgress[packageId].Clone();
		}
		// An unknown id gives null rather than throwing.
		return null;
	}

	public static void AddDLCPackageInfo(PackageData info)
	{
		if (info == null)
		{
			if (LogManager.AllowsLog())
			{
				Debug.LogWarning("The received DLC package information to save is null");
			}
			return;
		}

	}

	public static Dictionary<string, PackageData> GetPlayerPackageProgress()
	{
		if (_packages == null)
		{
			LoadPlayerPackagesData();
		}
		// Returns the live cache, so changes made to it show up in every later read.
		return _packages;
	}

	private static Dictionary<string, PackageData> LoadPackageDataFromXML(FPLXML xmlData)
	{
		Dictionary<string, PackageData> dictionary = new Dictionary<string, PackageData>();
		List<BELVONIATag> list = xmlData.Children["Packages"].ChildrenList["Package"];
		foreach (BELVONIATag item in list)
		{
			PackageData packageData = PackageData.CreateFromTag(item);
			if (packageData != null)
			{
				// Package p2 is tied to the base asset bundle's resource factory.
				if (packageData.Id == "p2")
				{
					packageData.ResourceFactory = BaseAssetsManager.Instance.BaseAssetsFactory;
				}
				// Dictionary.Add throws on a repeated package id, and entries that CreateFromTag
				// returns as null are skipped.
				dictionary.Add(packageData.Id, packageData);
			}
		}
		return dictionary;
	}

	private static void SaveData()
	{
		SavePackageData();
	}

	private static void SavePackageData()
	{
		// Rewrites the whole Packages tag under the same PlayerPrefs key, and does nothing before
		// the cache exists.
		if (_packages != null)
		{
			FPLXML progressXml = new FPLXML();
			BELVONIATag packagesTag = new BELVONIATag("Packages");
			List<BELVONIATag> list = new List<BELVONIATag>();
			foreach (KeyValuePair<string, PackageData> package in _packages)
			{
				BELVONIATag item = package.Value.ConvertToTag();
				list.Add(item);
			}
			packagesTag.ChildrenList["Package"] = list;
			progressXml.AddChild(packagesTag);
			progressXml.SavePreferences("PlayerPackageProgress");
		}
	}
}
