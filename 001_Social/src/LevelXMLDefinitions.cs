/// <summary>
/// Holds the string keys of the level XML format. One block holds short attribute and node keys,
/// and a second block holds long, readable tag names. There are also the path and node names of the
/// element dictionary file, and the scoring threshold names. The class only carries values: its
/// constructor does nothing, and every key is static or const.
/// </summary>
public class LevelXMLDefinitions
{
	/// <summary>
	/// GROUP_ID and CRATE_NAME are const, so their values are copied into calling code at compile
	/// time and callers must be rebuilt when they change. Every other key is a static field, which
	/// code could reassign at runtime.
	/// </summary>
	public const string GROUP_ID = "gi";
	public const string CRATE_NAME = "pb_editor_crate_pf";
	public LevelXMLDefinitions ()
	{
	}
	
	/// <summary>
	/// ELEMENT_ID and EVIRONMENT_ID hold the same string, so a comparison against either key
	/// matches both.
	/// </summary>
	public static string ELEMENT_ID   = "e_i";
	public static string EVIRONMENT_ID   = "e_i";
	
	/// <summary>
	/// Resource path given without a file extension. The next four keys share its DICTIONARY prefix
	/// and name a node, an element and two attributes.
	/// </summary>
	public static string DICTIONARY_FILE_PATH   = "Xmls/Map_element_dict";
	public static string DICTIONARY_NODE = "dictionary";
	public static string DICTIONARY_ELEMENT_NODE = "d_e";
	public static string DICTIONARY_KEY_PARAMETER = "k";
	public static string DICTIONARY_PREFAB_NAME_PARAMETER = "p_n";
	
	public static string NAME_PARAMETER = "n";
	public static string VALUE_PARAMETER = "v";
	
	/// <summary>
	/// The two minimum-pins keys are different strings, so a lookup with one never finds a value
	/// stored under the other.
	/// </summary>
	public static string MINIMUM_PINS_FOR_STAR_PARAMETER = "minPins";
	public static string MINIMUM_PINS_FOR_STAR_EDITOR_PARAMETER = "minPinsForStar";
	public static string UI_NAME_PARAMETER = "u_n";
	public static string UI_SCORE_NAME_PARAMETER = "m_p";
	/// <summary>
	/// POSITION_PARAMETER, PARAMETERS and PARAMETER all equal "p". Several keys below also repeat
	/// "s", "i" and "g", so string comparison alone cannot tell those constants apart.
	/// </summary>
	public static string POSITION_PARAMETER = "p";
	public static string ROTATION_PARAMETER = "r";
	public static string PARAMETERS = "p";
	public static string PARAMETER = "p";
	public static string SCORING_TAG_NAME = "s";
	public static string SCORING_CHILD_TAG_NAME = "s";
	public static string MAP_SIZE = "s";
	public static string STARS = "s";
	public static string SCORING_CHILD_ID = "i";
	public static string SCORING_ID = "i";
	public static string INFO = "i";
	public static string XML_VERSION = "xml_v";
	public static string MAP = "map";
	public static string LEVEL = "l";
	public static string TERRAIN = "t";
	public static string ELEMENTS = "e";
	public static string GROUPS = "g";
	public static string GROUP = "g";
	public static string FLY_OVER_PATH = "f_o_p";
	public static string CAMERA_POINT = "c_p";
	/// <summary>
	/// CRATE_PARAMETERS has the same value as CAMERA_POINT.
	/// </summary>
	public static string CRATE_PARAMETERS = "c_p";
	
	public static string MAP_ELEMENT = "m_e";
	public static string DURATION = "d";
	public static string CAMERA_3D_POSITION = "c_3D_p";
	public static string CAMERA_3D_ZOOM = "c_3D_z";
	public static string ACTIVATED = "a";
	
	public static string EDITOR_VERSION = "e_v";
	public static string MAP_INFO_COLORS = "m_i_c";
	public static string GLOBAL_CRATE_PARAMETER = "g_c_p";
	public static string USE_BOOST_PREFS = "u_b_p";
	public static string USE_APAREANCE_PROB = "u_a_p";
	public static string PROBABILITY_VALUE = "p_v";
	public static string BOOST = "b";
	public static string DEFAULT_VALUE = "defaultValue";
	public static string DEFAULT_COLOR = "d_c";
	public static string COLOR = "c";
	public static string INDEX = "i_x";
	public static string COLOR_INFO = "c_i";
	/// <summary>
	/// TOTAL_COLORS is "s", the same as MAP_SIZE, STARS and the scoring tag keys.
	/// </summary>
	public static string TOTAL_COLORS = "s";
	public static string NON_DEFAULT_COLORS = "n_d_c";
	public static string GROUP_MAP_ELEMENT = "g_m_e";
	public static string PATH_POINT = "f";
	public static string LOOK_POINT = "l";
	
	/// <summary>
	/// These scoring names are written out in full, unlike the short keys above. Comparisons with
	/// == are case-sensitive, so they must match the casing exactly as shown.
	/// </summary>
	public static string SCORING_MAX_SCORE_THRESHOLD_NAME = "MaxScore";
	public static string SPECIAL_PINS_THRESHOLD_NAME  = "HitSpecialicedPins";
	public static string PINS_THRESHOLD_NAME  = "PinHit_threshold";
	public static string MAX_SHOTS_THRESHOLD_NAME  = "MaxShots";
	public static string MAX_SHOTS_REQUIRED_IDS_NAME  = "idReqs";
	
	/// <summary>
	/// From here on each key is a long, readable name. Many have a short counterpart above, for
	/// example ELEMENTS "e" and ELEMENTS_TAG "elements", and the two forms are distinct strings.
	/// </summary>
	public static string GROUPS_TAG = "groups";
	public static string GROUP_TAG = "group";
	public static string PIN_CATEGORY_TAG = "Pin";
	public static string GROUPS_CATEGORY_TAG = "Groups";
	public static string NAME_TAG = "name";
	public static string ELEMENTS_TAG = "elements";
	public static string MAP_ELEMENT_TAG = "map_element";
	public static string ELEMENT_ID_TAG   = "element_id";
	public static string ROTATION_TAG = "rotation";
	public static string POSITION_TAG = "position";
	
	public static string LEVEL_TAG = "level";
	public static string EVIRONMENT_ID_TAG   = "enviroment_id";
	public static string TERRAIN_TAG = "terrain";
	public static string FLY_OVER_PATH_TAG = "fly_over_path";
	public static string CAMERA_POINT_TAG = "camera_point";
	
	public static string DURATION_TAG = "duration";
	public static string CAMERA_3D_POSITION_TAG = "camera_3D_position";
	public static string PARAMETERS_TAG = "parameters";
	public static string PARAMETER_TAG = "parameter";
	public static string VALUE_TAG = "value";
	public static string SCORING_TAG = "scoring";
	public static string SCORE_TAG = "score";
	public static string UI_NAME_TAG = "UIname";
	public static string ACTIVATED_TAG = "activated";
	
	/// <summary>
	/// Crate, boost and probability tag names mirror the short g_c_p, c_p, u_b_p, u_a_p, p_v and b
	/// keys above.
	/// </summary>
	public static string GLOBAL_CRATE_PARAMETERS_TAG = "global_crate_parameters";
	public static string CRATE_PARAMETERS_TAG = "crate_parameters";
	public static string USE_BOOST_PREFS_TAG = "use_boost_prefs";
	public static string USE_APPAREANCE_PROB_TAG = "use_appareance_prob";
	public static string PROBABILITY_VALUE_TAG = "probability_value";
	public static string BOOST_TAG = "boost";
	public static string MAP_INFO_COLORS_TAG = "map_info_colors";
	public static string SIZE_TAG = "size";
	public static string COLOR_INFO_TAG = "colorinfo";
	public static string DEFAULT_COLOR_TAG = "defaultColor";
	public static string CAMERA_3D_ZOOM_TAG = "camera_3D_zoom";

}
