/*
 * Builds one boost shop entry from a BELVONIATag's attributes. The id attribute is parsed into
 * Character.POWERUPS_TYPE, and every other attribute is copied as a string into the field of the
 * same name.
 */
using UnityEngine;

/// <summary>
/// One boost shop entry, read from a BELVONIATag's attributes.
/// </summary>
public class BoostStoreData
{
	public Character.POWERUPS_TYPE  id;
	public string info;
	public string idInTier;
	public string iconName;
	public string prefabBearPath;
	public string prefabTubePath;
	public string prefabPenguinPath;
	public string description;
	public string shortDescription;
	/// <summary>
	/// Creates the boost data with tag.
	/// </summary>
	/// <returns>The boost data with tag.</returns>
	/// <param name="pTag">P tag.</param>
	public static BoostStoreData CreateWithTag( BELVONIATag pTag )
	{
		BoostStoreData boostData = null;
		if ( pTag != null )
		{	
			boostData = new BoostStoreData();
			string idAsString = pTag.GetStringAttribute("id");
			Character.POWERUPS_TYPE idAsEnum = (Character.POWERUPS_TYPE)System.Enum.Parse( typeof(Character.POWERUPS_TYPE), idAsString);
			boostData.id = idAsEnum;
			boostData.info = pTag.GetStringAttribute("info");
			boostData.idInTier = pTag.GetStringAttribute("idInTier");
			boostData.iconName = pTag.GetStringAttribute("iconName");
			boostData.prefabBearPath = pTag.GetStringAttribute("prefabBearPath");
			boostData.prefabTubePath = pTag.GetStringAttribute("prefabTubePath");
			boostData.prefabPenguinPath = pTag.GetStringAttribute("prefabPenguinPath");
			boostData.description = pTag.GetStringAttribute("description");
			boostData.shortDescription = pTag.GetStringAttribute("shortDescription");
		}
		return boostData;
	}
}
