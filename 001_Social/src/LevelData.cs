/*
 * Describes one level: its package, resource path, display name, unlock stars, and star and pin
 * thresholds. Instances come from a level tag through CreateFromTag and turn back into a tag
 * through ConvertToTag. LoadParameters then fills the thresholds from a table keyed by the
 * resource's file name. Equals compares LevelId, built from the package id and real index,
 * together with PackageId. Progress comes from the player package status lookup.
 */
using System.Collections;
using System;

public class LevelData
{

    /// <summary>
    /// SetUpId must run last, after RealIndex and IsDLC are set, because both shape the id. A value
    /// of -1 marks the pin thresholds and the week index as unset, and every level starts locked.
    /// </summary>
    public LevelData (string name, string packageId, string path, bool isTutorial, int realIndex, int visualIndex, int unlockStars, bool isDLC = false)
    {
        LevelPath = "Levels/mapTest";

        PackageId = packageId;
        Name = name;
        LevelPath = path;
        IsTutorialLevel = isTutorial; 
        IsLocked = true;
        IsDLC = isDLC;
        WeekIndex = -1;

        RealIndex = realIndex;
        VisualIndex = visualIndex;
        PinsToPass = -1;
        PinsToPassPerc = -1;
        StarsToUnlock = unlockStars;

        SetUpId(PackageId);
    }


    #region Properties

    public bool IsLocked { get; set; }

    public int OneStarScore { get; private set; }

    public int TwoStarsScore { get; private set; }

    public int ThreeStarsScore { get; private set; }

    public int PinsToPass { get; private set; }

    public int PinsToPassPerc { get; private set; }

    public int ChanceOfCrate { get; private set; }

    public int VisualIndex { get; private set; }

    public int RealIndex { get; private set; }

    public string LevelId { get; private set; }

    public PackageData Package { get; private set; }

    public string PackageId { get; private set; }

    public string Name { get; private set; }

    public string LevelPath { get; private set; }

    public int StarsToUnlock { get; private set; }

    public bool IsTutorialLevel { get; private set; }

    public bool IsDLC { get; private set; }

    public int WeekIndex { get; private set; }

    /// <summary>
    /// Returns the text after the last '/', e.g. "Levels/mapTest" gives "mapTest". A path with no
    /// '/' is returned whole.
    /// </summary>
    public string FileName
    {
        get
        {
            return LevelPath.Substring(LevelPath.LastIndexOf('/') + 1);
        }
    }

    /// <summary>
    /// Tutorial wins over weekly, and a WeekIndex of -1 means not weekly. So VisualIndex 3 reads
    /// "Tutorial 3", "Weekly 3" or "Arctic 3".
    /// </summary>
    public string DisplayName
    {
        get
        {
            string str = string.Empty;

            if (IsTutorialLevel)
            {
                str = "Tutorial " + VisualIndex;
            }
            else if (WeekIndex != -1)
            {
                    str = "Weekly " + VisualIndex;
            }
            else
            {
                str = "Arctic " + VisualIndex;
            }

            return str;
        }
    }

    /// <summary>
    /// Looked up from the player's package status on every read, so ToString also triggers this
    /// lookup.
    /// </summary>
    public PlayerLevelStatus LevelStatus
    {
        get
        {
            PlayerPackageStatus packageStatus = PlayerPackageStatusManager.Instance.PlayerPackageStatusForPackageWithId( PackageId );
            return packageStatus.LevelStatusForLevelWithId( LevelId );
        }
    }

    #endregion

    #region Main Methods

    /// <summary>
    /// Returns null for a null tag. Only the exact text "true" marks a tutorial. unlockStars goes
    /// through int.Parse, so non-numeric text throws. weekIndex defaults to -1.
    /// </summary>
    public static LevelData CreateFromTag(BELVONIATag tag, int pRealIndex, int pVisualIndex)
    {
        LevelData ret = null;

        if (tag != null)
        {
            var pkgId = tag.GetStringAttribute ("packageId");
			string name = tag.Attributes.ContainsKey("name") ? tag.GetStringAttribute ("name") : string.Empty;
			string resource = tag.GetStringAttribute ("resource");
			bool tutorial = tag.GetStringAttribute("tutorial", "false") == "true";
            bool isDlc = tag.GetBoolAttribute("isDLC", false);
            int weekIndex = tag.GetIntAttribute("weekIndex", -1);

            int unlockStars = int.Parse(tag.GetStringAttribute("unlockStars", "0"));

            ret = new LevelData(name, pkgId, resource, tutorial, pRealIndex, pVisualIndex, unlockStars, isDlc);
            ret.WeekIndex = weekIndex;
        }

        return ret;
    }

    /// <summary>
    /// Any exception while reading is logged with the level name and swallowed. Values read before
    /// the exception stay set.
    /// </summary>
    public void LoadParameters(Hashtable blockParameters)
    {
        try
        {
            LoadParametersFromHash(blockParameters);
        }
        catch
        {
            UnityEngine.Debug.LogError("Error reading parameters for level: " + Name);
        }
    }

    /// <summary>
    /// A level missing from the table keeps its defaults. Each value is read as a double and
    /// truncated to an int, e.g. 1500.9 becomes 1500.
    /// </summary>
    void LoadParametersFromHash(Hashtable blockParameters)
    {
        var levelKey = FileName;

        if (blockParameters.ContainsKey(levelKey))
        {
            var parameters = blockParameters[levelKey] as Hashtable;

            parameters.TryRead<double>("star_1", (double v) => OneStarScore = (int)v);
            parameters.TryRead<double>("star_2", (double v) => TwoStarsScore = (int)v);
            parameters.TryRead<double>("star_3", (double v) => ThreeStarsScore = (int)v);
            parameters.TryRead<double>("min_pins", (double v) => PinsToPass = (int)v);
            parameters.TryRead<double>("min_pins_perc", (double v) => PinsToPassPerc = (int)v);
            parameters.TryRead<double>("chance_of_crate", (double v) => ChanceOfCrate = (int)v);
        }
    }

    public BELVONIATag ConvertToTag()
    {
        BELVONIATag ret = new BELVONIATag("Level");
        ret.Attributes["packageId"] = PackageId;
        ret.Attributes["name"] = Name;
        ret.Attributes["resource"] = LevelPath.ToString();
        ret.Attributes["tutorial"] = IsTutorialLevel ? "true" : "false";
        ret.SetBoolAttribute("isDLC", IsDLC);

        // weekIndex is written only for weekly levels, which matches the -1 default that
        // CreateFromTag uses when the attribute is absent.
        if (WeekIndex != -1)
        {
            ret.SetIntAttribute("weekIndex", WeekIndex);
        }

        return ret;
    }



    #endregion


    #region Unity Methods

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
         }
            
        if (!(obj is LevelData))
        {
            return false;
        }

        LevelData objData = obj as LevelData;
        return this.LevelId == objData.LevelId && this.PackageId == objData.PackageId;
    }

    /// <summary>
    /// Hashes LevelId alone, which stays consistent with Equals because equal objects share a
    /// LevelId. The base hash serves only when the id is null.
    /// </summary>
    public override int GetHashCode()
    {
        if (this.LevelId == null)
        {
            return base.GetHashCode();
        }
        return this.LevelId.GetHashCode();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// e.g. package "p1" with real index 4 gives "p1-level-4", or "p1-level-4-DLC" for a DLC level.
    /// </summary>
    void SetUpId(string pPackageId)
    {
        this.LevelId = pPackageId + "-level-" + RealIndex;

        if (this.IsDLC)
        {
            this.LevelId += "-DLC";
        }
    }

    public override string ToString ()
	{
		return string.Format ("[LevelData: VisualIndex={0}, RealIndex={1}, DisplayName={2}, LevelId={3}, Package={4}, LevelStatus={5}, PackageId={6}, Name={7}, LevelPath={8}, StarsToUnlock={9}, IsLocked={10}, IsTutorialLevel={11}, IsDLC={12}, WeekIndex={13}]", VisualIndex, RealIndex, DisplayName, LevelId, Package, LevelStatus, PackageId, Name, LevelPath, StarsToUnlock, IsLocked, IsTutorialLevel, IsDLC, WeekIndex);
	}

    #endregion
}
