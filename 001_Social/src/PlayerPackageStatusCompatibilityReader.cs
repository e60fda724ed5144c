/*
 * Loads a table mapping old level ids to new ones from a text asset in Resources when constructed.
 * NewIdForOldId returns the mapped id, or the id unchanged when it is not listed.
 */
using System.Collections.Generic;
using UnityEngine;


public class PlayerPackageStatusCompatibilityReader
{
    #region private variables
    private Dictionary<string, string> _oldIdToNewId;
    #endregion

    #region constructor
    public PlayerPackageStatusCompatibilityReader()
    {
        _oldIdToNewId = new Dictionary<string, string>();
        ReadXML();
    }
    #endregion

    #region public methods
    public string NewIdForOldId(string pOldId)
    {
        return (_oldIdToNewId.ContainsKey(pOldId)) ? _oldIdToNewId[pOldId] : pOldId;
    }
    #endregion

    #region private methods
    private void ReadXML()
    {
        const string LEVELS_TAG = "Levels";
        const string LEVEL_TAG = "Level";
        const string OLD_ID_ATTRIBUTE = "oldId";
        const string NEW_ID_ATTRIBUTE = "newId";
        const string PATH_TO_COMPAT_FILE = "p2/PBLevelsCompat";
        // The as TextAsset cast yields null when the asset is missing or of another type.
        TextAsset lXML = Resources.Load("Xmls/Packages/" + PATH_TO_COMPAT_FILE) as TextAsset;
        FPLXML lFPLXML = new FPLXML(lXML);
        Debug.Log("Got XML : " + lXML.text);
        var lLevelTags = lFPLXML.Children[LEVELS_TAG].ChildrenList[LEVEL_TAG];
        foreach (BELVONIATag lLevelTag in lLevelTags)
        {
            // Missing attributes read as empty strings. Dictionary.Add throws on a repeated oldId,
            // which makes the constructor fail.
            string lOldId = lLevelTag.GetStringAttribute(OLD_ID_ATTRIBUTE, string.Empty);
            string lNewId = lLevelTag.GetStringAttribute(NEW_ID_ATTRIBUTE, string.Empty);
            _oldIdToNewId.Add(lOldId, lNewId);
        }
    }
    #endregion
}
