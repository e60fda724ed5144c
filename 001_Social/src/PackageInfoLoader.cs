/*
 * Builds the list of level packages once per run and keeps it. The static constructor reads the
 * built-in package list from Resources, then the DLC list, and copies each DLC entry's bundle URL
 * and version onto the built-in package with the same id. The DLC list is restored from
 * PlayerPrefs and extended with entries from DownloadablePackagesManager, and new entries are
 * saved back to PlayerPrefs right away. SaveCurrentDLCPackagesState repeats the URL and version
 * copy onto built-in packages, so the two lists stay in step after each save.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class PackageInfoLoader
{
    private static readonly List<PackageData> _packageData;
    private static List<PackageData> _dlcPackagesData;

    static PackageInfoLoader()
    {
        if (LogManager.AllowsLog())
        {
            Debug.Log ("Loading package data");
        }
        TextAsset packages = Resources.Load("Xmls/PBPackages") as TextAsset;
        FPLXML basicPackagesXML = new FPLXML (packages);
        // _packageData must be set before GetDLCPackages runs, since adding a new server entry
        // calls SaveCurrentDLCPackagesState, which searches _packageData.
        _packageData = LoadPackageDataFromXML(basicPackagesXML);
        _dlcPackagesData = GetDLCPackages();
        MergePackageDLCInfo(_packageData, _dlcPackagesData);
    }

    public static List<PackageData> GetBasicPackages()
    {
        return _packageData;
    }

    /// <summary>
    /// Loads only while the list is null; afterwards it returns the cached list without asking
    /// DownloadablePackagesManager again.
    /// </summary>
    public static List<PackageData> GetDLCPackages()
    {
        if (_dlcPackagesData == null)
        {            
            _dlcPackagesData = new List<PackageData>();

            if(PlayerPrefs.HasKey("DLCPackagesData"))
            {
                FPLXML dlcPackagesXML = new FPLXML();
                dlcPackagesXML.LoadFromPreferences("DLCPackagesData");
                _dlcPackagesData = LoadPackageDataFromXML(dlcPackagesXML);
            }

            List<PackageData> serverInfo = DownloadablePackagesManager.Instance.RequestDLCPackagesData(null);
            if (serverInfo != null)
            {
                foreach (PackageData pData in serverInfo)
                {
                    pData.IsDLC = true;
                    // A server entry with a known id does not replace the local one; its URL is
                    // ignored and only a higher version is checked. For example, a local version 2
                    // that is stored locally and a server version 3 mark an update, while a local
                    // version 2 that is not stored locally changes nothing.
                    PackageData localPackageData = _dlcPackagesData.Find(package => package.Id.Equals(pData.Id));

                    if (localPackageData != null)
                    {
                        bool needsUpdate = localPackageData.LevelsVersion < pData.LevelsVersion;
                        //If the package hasn't been downloaded but a different version is retrieved then it is not necessary to update, since it is still not downloaded
                        if (needsUpdate && localPackageData.StoredLocally)
                        {                            
                            localPackageData.UpdateRequired = true;
                        }
                    }
                    else
                    {
                        // Each new entry triggers a full save, so n new packages write PlayerPrefs
                        // n times.
                        _dlcPackagesData.Add(pData);
                        SaveCurrentDLCPackagesState();
                    }
                }
            }
        }

        return _dlcPackagesData;
    }

    /// <summary>
    /// Besides persisting every DLC entry under a Packages root, copies each entry's URL and
    /// version onto the built-in package with the same id.
    /// </summary>
    public static void SaveCurrentDLCPackagesState()
    {
        if (_dlcPackagesData != null)
        {
            FPLXML dlcPackagesXML = new FPLXML();
            BELVONIATag dlcRootTag = new BELVONIATag("Packages");
            List<BELVONIATag> packageDataTags = new List<BELVONIATag>();

            foreach (PackageData data in _dlcPackagesData)
            {
                BELVONIATag packageData = data.ConvertToTag();
                packageDataTags.Add(packageData);

                PackageData basePackageData = _packageData.Find((PackageData p) => p.Id.Equals(data.Id));
                if (basePackageData != null)
                {
                    basePackageData.LevelsBundleURL = data.LevelsBundleURL;
                    basePackageData.LevelsVersion = data.LevelsVersion;
                }
            }

            dlcRootTag.ChildrenList["Package"] = packageDataTags;
            dlcPackagesXML.AddChild(dlcRootTag);

            if (Debug.isDebugBuild)
            {
                if (LogManager.AllowsLog())
                {
                    Debug.LogWarning("DLC packages info saved: " + dlcPackagesXML.GetStringXML());
                }
            }

            dlcPackagesXML.SavePreferences("DLCPackagesData");
        }
    }

    private static List<PackageData> LoadPackageDataFromXML(FPLXML xmlData)
    {
        List<PackageData> data = new List<PackageData>();

        // Expects a Packages root with Package children; the package with id p2 gets the factory
        // of BaseAssetsManager.
        List<BELVONIATag> packagesTag = xmlData.Children["Packages"].ChildrenList["Package"];
        foreach (BELVONIATag tag in packagesTag)
        {
            PackageData pack = PackageData.CreateFromTag(tag);

            if (pack != null && pack.Id == "p2")
            {
                pack.ResourceFactory = BaseAssetsManager.Instance.BaseAssetsFactory;
            }

            if (pack != null)
            {
                data.Add(pack);
            }
        }

        return data;
    }

    /// <summary>
    /// Built-in packages with no DLC match keep their own URL and version.
    /// </summary>
    private static void MergePackageDLCInfo(List<PackageData> baseList, List<PackageData> additional)
    {
        if (baseList != null && additional != null)
        {
            foreach (PackageData baseData in baseList)
            {
                PackageData match = additional.Find(p => p.Id.Equals(baseData.Id));
                if (match != null)
                {
                    baseData.LevelsBundleURL = match.LevelsBundleURL;
                    baseData.LevelsVersion = match.LevelsVersion;
                }
            }
        }
    }
}
