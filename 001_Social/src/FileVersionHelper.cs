/*
 * Maps a level file version to the XML tag names used to read that file. The fields start with
 * LevelXMLDefinitions' *_TAG names, and the constructor swaps them for a second set of names when
 * the version is above 1. The read-only properties expose whichever set was chosen. Code that
 * reads a level can therefore ask this object for each tag name instead of choosing between the
 * two sets itself.
 */
using UnityEngine;

/// <summary>
/// Class to provide constants and tags for different file versions.
/// </summary>
public class FileVersionHelper {

	/// <summary>
	/// These initialisers hold the names for version 1 and below; they run before the constructor
	/// body, so a version above 1 overwrites them.
	/// </summary>
	private string positionTag = LevelXMLDefinitions.POSITION_TAG;
	private string rotationTag = LevelXMLDefinitions.ROTATION_TAG;
	private string elementIdTag = LevelXMLDefinitions.ELEMENT_ID_TAG;
	private string crateParamsTag = LevelXMLDefinitions.GLOBAL_CRATE_PARAMETERS_TAG;
	private string boostPrefsTag = LevelXMLDefinitions.USE_BOOST_PREFS_TAG;
	private string probabilityTag = LevelXMLDefinitions.USE_APPAREANCE_PROB_TAG;
	private string probValueTag = LevelXMLDefinitions.PROBABILITY_VALUE_TAG;
	private string boostTag = LevelXMLDefinitions.BOOST_TAG;
	private string nameTag = LevelXMLDefinitions.NAME_TAG;
	private string valueTag = LevelXMLDefinitions.VALUE_TAG;
	private string mapElementTag = LevelXMLDefinitions.MAP_ELEMENT_TAG;
	private string levelTag = LevelXMLDefinitions.LEVEL_TAG;
	private string mapColorsTag = LevelXMLDefinitions.MAP_INFO_COLORS_TAG;
	private string terrainTag = LevelXMLDefinitions.TERRAIN_TAG;
	private string parametersTag = LevelXMLDefinitions.PARAMETERS_TAG;
	private string scoringTag = LevelXMLDefinitions.SCORING_TAG_NAME;
	
	/// <summary>
	/// Any version of 1 or less, including zero or negative values, keeps the initial names; for
	/// example, version 2 turns PositionTag into POSITION_PARAMETER and ScoringTag into STARS.
	/// </summary>
	public FileVersionHelper(int version) {
	if(version > 1) {//do not apply changes for original version
			positionTag = LevelXMLDefinitions.POSITION_PARAMETER;
			rotationTag = LevelXMLDefinitions.ROTATION_PARAMETER;
			elementIdTag = LevelXMLDefinitions.ELEMENT_ID;
			crateParamsTag = LevelXMLDefinitions.CAMERA_POINT;
			boostPrefsTag = LevelXMLDefinitions.USE_BOOST_PREFS;
		    probabilityTag = LevelXMLDefinitions.USE_APAREANCE_PROB;
		    probValueTag = LevelXMLDefinitions.PROBABILITY_VALUE;
		    boostTag = LevelXMLDefinitions.BOOST;
		    nameTag = LevelXMLDefinitions.NAME_PARAMETER;
		    valueTag = LevelXMLDefinitions.VALUE_PARAMETER;
		    mapElementTag = LevelXMLDefinitions.MAP_ELEMENT;
		    levelTag = LevelXMLDefinitions.LEVEL;
		    mapColorsTag = LevelXMLDefinitions.MAP_INFO_COLORS;
		    terrainTag = LevelXMLDefinitions.TERRAIN;
		    parametersTag = LevelXMLDefinitions.PARAMETERS;
		    scoringTag = LevelXMLDefinitions.STARS;
		    crateParamsTag = LevelXMLDefinitions.GLOBAL_CRATE_PARAMETER;
	    }
	}

	/// <summary>
	/// None of the properties has a setter, so the tag set is fixed once the object is constructed.
	/// </summary>
	public string BoostPrefsTag {
		get {
			return boostPrefsTag;
		}
	}

	public string BoostTag {
		get {
			return boostTag;
		}
	}

	public string CrateParamsTag {
		get {
			return crateParamsTag;
		}
	}

	public string ElementIdTag {
		get {
			return elementIdTag;
		}
	}

	public string MapElementTag {
		get {
			return mapElementTag;
		}
	}

	public string NameTag {
		get {
			return nameTag;
		}
	}

	public string PositionTag {
		get {
			return positionTag;
		}
	}

	public string ProbabilityTag {
		get {
			return probabilityTag;
		}
	}

	public string ProbValueTag {
		get {
			return probValueTag;
		}
	}

	public string RotationTag {
		get {
			return rotationTag;
		}
	}

	public string ValueTag {
		get {
			return valueTag;
		}
	}

	public string LevelTag {
		get {
			return levelTag;
		}
	}

	public string MapColorsTag {
		get {
			return mapColorsTag;
		}
	}

	public string ParametersTag {
		get {
			return parametersTag;
		}
	}

	public string ScoringTag {
		get {
			return scoringTag;
		}
	}

	public string TerrainTag {
		get {
			return terrainTag;
		}
	}
}
