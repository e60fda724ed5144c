/*
 * Holds the description of one level package (its id, name, stars, score, DLC flag, image and
 * level bundle URL and version) and converts it to and from a Package XML tag. Constructing it
 * with a bundle URL picks up a bundle already loaded by AssetBundleDownloader. LevelsXMLFile
 * builds the package's level list. For a non-DLC package with a bundle, it merges the built-in
 * Resources levels with the bundle's Levels asset; otherwise it reads one of the two sources.
 * Merged groups are rebuilt tag by tag, keeping only the attributes the level list uses and
 * marking bundle levels as DLC.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PackageData
{
    #region Attributes

    private string _name;
    private string _id;
    private string _levelsBundleURL;
    private int _stars;
    private long _score;
    private bool _isDLC;
    private ResourceFactory _resourceFactory;
    private string _imageUrl;
    private AssetBundle _levelsBundle;

    /// <summary>
    /// Version of the level bundle. A value of -1 is left out of ConvertToTag, and the
    /// parameterless constructor leaves it at 0.
    /// </summary>
    private int _levelsVersion;

    private string _minCompatibleVerison;

    /// <summary>
    /// Set by PackageInfoLoader when the server offers a newer bundle version of a package already
    /// stored locally.
    /// </summary>
    private bool _updateRequired;
    private bool _storedLocally;

    #endregion

    #region Constructors
    /// <summary>
    /// Placeholder values: id invalid, name Unknown, stars and score -1, no URL.
    /// </summary>
    public PackageData()
    {
        _id = "invalid";
        _name = "Unknown";
        _levelsBundleURL = null;
        _stars = -1;
        _score = -1;
        _isDLC = false;
        _updateRequired = false;
        _storedLocally = false;
        _imageUrl = null;
    }

    /// <summary>
    /// If the URL's bundle is already in AssetBundleDownloader's in-memory table, it becomes
    /// LevelsBundle; otherwise LevelsBundle stays null until it is set.
    /// </summary>
    public PackageData(string id, string pName, string lvUrl, int levelBundleVersion, int pStars, long pScore, bool isDLC, string imageUrl)
    {
        _id = id;
        _name = pName;
        _levelsVersion = levelBundleVersion;
        _levelsBundleURL = lvUrl;
        _stars = pStars;
        _score = pScore;
        _isDLC = isDLC;
        _imageUrl = imageUrl;
        _updateRequired = false;
        _storedLocally = false;

        if (!string.IsNullOrEmpty(_levelsBundleURL) && AssetBundleDownloader.IsBundleLoaded(_levelsBundleURL))
        {
            _levelsBundle = AssetBundleDownloader.GetCachedBundle(_levelsBundleURL);
        }
    }

    #endregion
    #region Properties

    public bool StoredLocally { get { return _storedLocally; } set { _storedLocally = value; } }
    public bool UpdateRequired { get { return _updateRequired; } set { _updateRequired = value; } }
    public string MinCompatibleVerison { get { return _minCompatibleVerison; } set { _minCompatibleVerison = value; } }
    public string ImageUrl { get { return _imageUrl; } set { _imageUrl = value; } }
    public int LevelsVersion { get { return _levelsVersion; } set { _levelsVersion = value; } }
    public string Id { get { return _id; } }
    public string Name {
        get { return _name; }
        set { _name = value; }
    }
    public string LevelsBundleURL
    {
        get { return _levelsBundleURL; }
        set { _levelsBundleURL = value; }
    }

    public long Score
    {
        get { return _score; }
        set { _score = value; }
    }

    public int Stars
    {
        get { return _stars; }
        set { _stars = value; }
    }

    public bool IsDLC
    {
        get { return _isDLC; }
        set { _isDLC = value; }
    }

    public ResourceFactory ResourceFactory
    {
        get { return _resourceFactory; }
        set { _resourceFactory = value; }
    }

    public AssetBundle LevelsBundle
    {
        get { return _levelsBundle; }
        set { _levelsBundle = value; }
    }

    #endregion
    #region Methods

    /// <summary>
    /// Name and id are copied with String.Copy, which throws on null, so both must be set.
    /// ResourceFactory and LevelsBundle are shared with the original, not copied, and the
    /// initializer's LevelsBundle replaces whatever the constructor took from the downloader's
    /// cache.
    /// </summary>
    public PackageData Clone()
    {
        string name = String.Copy(_name);
        string id = string.Copy(_id);
        string url = string.IsNullOrEmpty(_levelsBundleURL) ? null : string.Copy(_levelsBundleURL);

        PackageData clone = new PackageData(id, name, url, LevelsVersion, _stars, _score, _isDLC, _imageUrl)
        {
            MinCompatibleVerison = string.IsNullOrEmpty(_minCompatibleVerison) ? null : string.Copy(_minCompatibleVerison),
            StoredLocally = _storedLocally,
            UpdateRequired = _updateRequired,
            ResourceFactory = _resourceFactory,
            LevelsBundle = _levelsBundle,
            ImageUrl = _imageUrl
        };

        return clone;
    }

    /// <summary>
    /// A non-DLC package is always available; a DLC package is available only once it has a levels
    /// bundle URL.
    /// </summary>
    public bool isAvailable()
    {
        return !_isDLC || !string.IsNullOrEmpty(_levelsBundleURL);
    }

    /// <summary>
    /// Optional values are written only when set, and CreateFromTag reads them back with matching
    /// defaults: a missing levelsVersion returns as -1, a missing minAppVersion as 0 and a missing
    /// levelsURL as null.
    /// </summary>
    public BELVONIATag ConvertToTag()
    {
        BELVONIATag packageData = new BELVONIATag("Package");
        packageData.Attributes["id"] = _id;
        packageData.Attributes["name"] = _name;
        packageData.Attributes["stars"] = _stars.ToString();
        packageData.Attributes["score"] = _score.ToString();

        if (!string.IsNullOrEmpty(_levelsBundleURL))
        {
            packageData.Attributes["levelsURL"] = _levelsBundleURL;
        }

        if (!string.IsNullOrEmpty(_imageUrl))
        {
            packageData.Attributes["imageURL"] = _imageUrl;
        }

        if (_levelsVersion != -1)
        {
            packageData.SetIntAttribute("levelsVersion", _levelsVersion);
        }

        if (!string.IsNullOrEmpty(_minCompatibleVerison))
        {
            packageData.Attributes["minAppVersion"] = _minCompatibleVerison;
        }

        packageData.SetBoolAttribute("isDLC", _isDLC);
        packageData.SetBoolAttribute("storedLocally", _storedLocally);
        return packageData;
    }        

    /// <summary>
    /// Only non-DLC packages count here; for a DLC package the bundle holds its whole level list,
    /// which LoadXMLFileForPreinstalledOrDLCPackages reads instead of merging.
    /// </summary>
    public bool HasAdditionalLevels()
    {
        bool hasAdditionalLevels = !_isDLC && _levelsBundle != null;
        return hasAdditionalLevels;
    }

    public FPLXML LevelsXMLFile()
    {
        FPLXML levelsXMLFile = null;
        TextAsset levelsText = null;
        
        // Base levels come from Resources under the package id, and bundle levels are appended
        // after them. If the bundle has no Levels asset, the unmerged base list is returned.
        if(HasAdditionalLevels())
        {
            levelsText = Resources.Load("Xmls/Packages/" + Id + "/PBLevels") as TextAsset;
            levelsXMLFile = new FPLXML(levelsText);

            TextAsset additionalLevels = _levelsBundle.Load("Levels") as TextAsset;
            if (additionalLevels != null)
            {
                FPLXML levels = new FPLXML(additionalLevels);

                levelsXMLFile = MergeXMLFiles(levelsXMLFile, levels);
            }
            else
            {
                if (LogManager.AllowsLog())
                {
                    Debug.LogWarning("The bundle downloaded doesn't have a \"Levels\" asset. Levels can't be loaded");    
                }
            }           
        }
        else
        {
            levelsXMLFile = LoadXMLFileForPreinstalledOrDLCPackages();
        }       

        return levelsXMLFile;
    }

    /// <summary>
    /// Both files need a Levels root with LevelGroup children. Base groups keep their order and
    /// come first; for example, 3 base groups and 2 bundle groups give 5 groups, the last 2 with
    /// every level flagged isDLC.
    /// </summary>
    private FPLXML MergeXMLFiles(FPLXML baseFile, FPLXML additional)
    {
        FPLXML mergedLevels = new FPLXML();
        BELVONIATag root = new BELVONIATag("Levels");
        List<BELVONIATag> levelGroupTags = new List<BELVONIATag>();

        List<BELVONIATag> baseGroupTags = baseFile.Children["Levels"].ChildrenList["LevelGroup"];
        List<BELVONIATag> additionalGroupTags = additional.Children["Levels"].ChildrenList["LevelGroup"];

        AddTagsToGroupList(baseGroupTags, levelGroupTags);
        AddTagsToGroupList(additionalGroupTags, levelGroupTags, true);

        root.ChildrenList["LevelGroup"] = levelGroupTags;
        mergedLevels.AddChild(root);

        return mergedLevels;
    }

    /// <summary>
    /// Appends a fresh copy of each group to levelGroupTags rather than reusing the source tags.
    /// Only unlockStars is carried over on groups, and only name, packageId, resource and stars on
    /// levels; tutorial is written only when true and isDLC only for bundle levels, so other
    /// attributes are dropped.
    /// </summary>
    private void AddTagsToGroupList(List<BELVONIATag> originalGroupTags, List<BELVONIATag> levelGroupTags, bool dlcLevels = false)
    {
        foreach (BELVONIATag originalLevelGroupTag in originalGroupTags)
        {
            List<BELVONIATag> levelTags = originalLevelGroupTag.ChildrenList["Level"];
            int unlockStars = originalLevelGroupTag.GetIntAttribute("unlockStars");

            BELVONIATag levelGroupTag = new BELVONIATag("LevelGroup");
            levelGroupTag.SetIntAttribute("unlockStars", unlockStars);

            List<BELVONIATag> newLevelTags = new List<BELVONIATag>();
            foreach (BELVONIATag originalLevelTag in levelTags)
            {
                BELVONIATag levelTag = new BELVONIATag("Level");
                string levelName = originalLevelTag.GetStringAttribute("name");
                string packageId = originalLevelTag.GetStringAttribute("packageId");
                string resource = originalLevelTag.GetStringAttribute("resource");
                int stars = originalLevelTag.GetIntAttribute("stars");
                bool tutorial = originalLevelTag.GetBoolAttribute("tutorial", false);

                levelTag.SetStringAttribute("name", String.Copy(levelName));
                levelTag.SetStringAttribute("packageId", String.Copy(packageId));
                levelTag.SetStringAttribute("resource", String.Copy(resource));
                levelTag.SetIntAttribute("stars", stars);
                if (tutorial)
                {
                    levelTag.SetBoolAttribute("tutorial", true);
                }
                if (dlcLevels)
                {
                    levelTag.SetBoolAttribute("isDLC", true);                    
                }
                newLevelTags.Add(levelTag);
            }

            levelGroupTag.ChildrenList["Level"] = newLevelTags;

            levelGroupTags.Add(levelGroupTag);            
        }
    }

    /// <summary>
    /// Prefers the bundle's Levels asset and falls back to Resources only when there is no bundle;
    /// returns null when the chosen source has no text asset.
    /// </summary>
    private FPLXML LoadXMLFileForPreinstalledOrDLCPackages()
    {
        FPLXML levelsXMLFile = null;
        TextAsset levelsText = null;
        
        if(_levelsBundle != null)
        {
            levelsText = _levelsBundle.Load("Levels") as TextAsset;
        }
        else
        {  
            levelsText = Resources.Load("Xmls/Packages/" + Id + "/PBLevels") as TextAsset;   
        }
        
        if (levelsText != null)
        {            
            levelsXMLFile = new FPLXML(levelsText);
        }
        
        return levelsXMLFile;
    }

    /// <summary>
    /// Returns null for a null tag. An absent name becomes an empty string, and an empty levelsURL
    /// becomes null so the constructor skips the bundle lookup; isDLC defaults to false.
    /// </summary>
    public static PackageData CreateFromTag(BELVONIATag tag)
    {
        PackageData pack = null;

        if (tag != null)
        {
            string id = tag.GetStringAttribute("id");
            string name = tag.Attributes.ContainsKey("name") ? tag.GetStringAttribute("name") : "";
            string levelURL = tag.GetStringAttribute("levelsURL");
            int stars = tag.GetIntAttribute("stars");
            long score = tag.GetIntAttribute("score");
            bool isDLC = tag.GetBoolAttribute("isDLC", false);
            bool storedLocally = tag.GetBoolAttribute("storedLocally");
            int levelsVersion = tag.GetIntAttribute("levelsVersion", -1);
            string minVersion = tag.GetStringAttribute("minAppVersion", "0");
            string imageURL = tag.GetStringAttribute("imageURL");

            levelURL = string.IsNullOrEmpty(levelURL) ? null : levelURL;

            pack = new PackageData(id, name, levelURL, levelsVersion, stars, score, isDLC, imageURL);
            pack.MinCompatibleVerison = minVersion;
            pack.StoredLocally = storedLocally;
        }

        return pack;
    }
    #endregion
}
