/// <summary>
/// Holds 29 string constants, one per achievement, and nothing else; the string value, not the
/// constant's name, is the identifier. Names and values don't always match word for word:
/// HAVE_A_BLAST_ACHIEVEMENT_ID holds "Meltdown", PLEASE_NO_WHIPLASH_ACHIEVEMENT_ID holds
/// "Whiplash", AND_HOW_DO_I_GET_DOWN_ACHIEVEMENT_ID holds "How_Do_I_Get_Down", and
/// MAGNIFYING_ACHIEVEMENT_ID holds "Magnetfying". Because these are const, their values are
/// compiled into the code that reads them. Any comparison against stored achievement ids therefore
/// has to match these exact values, including their casing.
/// </summary>
public class AchievementIdentifications
{
	public const string SECOND_STRIKE_ACHIEVEMENT_ID				= "2nd_Strike";
	public const string PIN_FROM_ABOVE_ACHIEVEMENT_ID				= "Pin_From_Above";
	public const string DEAD_EYE_ACHIEVEMENT_ID						= "Dead_Eye";
	public const string CHAIN_REACTION_ACHIEVEMENT_ID				= "Chain_Reaction";
	public const string GOOD_GAS_MILEAGE_ACHIEVEMENT_ID				= "Good_Gas_Mileage";
	public const string A_MILE_HIGH_ACHIEVEMENT_ID					= "A_Mile_High";
	public const string DICEY_ON_THE_ICEY_ACHIEVEMENT_ID			= "Dicey_on_the_Icey";
	public const string AND_HOW_DO_I_GET_DOWN_ACHIEVEMENT_ID		= "How_Do_I_Get_Down";
	public const string JET_SET_LIFE_ACHIEVEMENT_ID					= "Jet_Set_Life";
	public const string PERFECT_SHOT_ACHIEVEMENT_ID					= "Perfect_Shot";
	public const string RAINBOWS_AND_GLITTER_ACHIEVEMENT_ID			= "Rainbows_And_Glitter";
	public const string HEAD_INTHE_CLOUDS_ACHIEVEMENT_ID			= "Head_In_The_Clouds";
	public const string VOMIT_COMET_ACHIEVEMENT_ID					= "Vomit_Comet";
	public const string CLEARCUTTING_ACHIEVEMENT_ID					= "Clearcutting";
	public const string CLEAR_THE_DECKS_ACHIEVEMENT_ID				= "Clear_The_Decks";
	public const string CONSTELLATIONS_ACHIEVEMENT_ID				= "Constellations";
	public const string ELECTRIFYING_ACHIEVEMENT_ID					= "Electrifying";
	public const string MAGNIFYING_ACHIEVEMENT_ID					= "Magnetfying";
	public const string DOIN_THE_SPLITS_ACHIEVEMENT_ID				= "Doin_the_splits";
	public const string HAVE_A_BLAST_ACHIEVEMENT_ID					= "Meltdown";
	public const string CRUISING_ACHIEVEMENT_ID						= "Cruisin";
	public const string STOPPIN_ACHIEVEMENT_ID						= "Stoppin";
	public const string TONY_HAWK_STYLE_ACHIEVEMENT_ID				= "Tony_Hawk_Style";
	public const string BALLOON_A_MANIAC_ACHIEVEMENT_ID				= "Balloon_Maniac";
	public const string SO_MANY_COSTUME_CHANGES_ACHIEVEMENT_ID		= "Costume_Changes";
	public const string CLOSE_ONLY_COUNTS_ACHIEVEMENT_ID			= "Close_Only_Counts";
	public const string MEANT_TO_DO_THAT_ACHIEVEMENT_ID				= "Meant_To_Do_That";
	public const string A_HUFF_AND_A_PUFF_ACHIEVEMENT_ID			= "Huff_and_Puff";
	public const string PLEASE_NO_WHIPLASH_ACHIEVEMENT_ID			= "Whiplash";
}
