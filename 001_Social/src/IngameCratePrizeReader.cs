/*
 * Builds the PrizeGiver for in-game crates from the JSON saved under INGAME_CRATE_INFO. When
 * CratePrizeReader returns null for it, the giver is built from a file bundled in Resources
 * instead. It also reads whether in-game crates are switched on.
 */
using UnityEngine;

public class IngameCratePrizeReader
{
	private const string PATH_TO_DEFAULT_INGAME_CRATE_INFO_FILE = "default_config/ingame_crate_config";

	public static PrizeGiver ReadMostRecentIngameCrateInformation ( bool pTutorialMode )
	{
		PrizeGiver giver = CratePrizeReader.ReadFromPrefs ( string.Empty + DebugPanel.PREF_KEY.INGAME_CRATE_INFO, pTutorialMode );
		if ( giver == null )
		{
			giver = ReadDefaultIngameCrateInformation ( pTutorialMode );
		}
		return giver;
	}
	
	public static PrizeGiver ReadDefaultIngameCrateInformation ( bool pTutorialMode )
	{
		TextAsset text = Resources.Load( PATH_TO_DEFAULT_INGAME_CRATE_INFO_FILE ) as TextAsset;
		return CratePrizeReader.Read( text.text, pTutorialMode );
	}

	public static bool AreCratesActive()
	{
		string active = PlayerPrefs.GetString(string.Empty + DebugPanel.PREF_KEY.INGAME_CRATE_SHOULD_ACTIVATE);
		bool isActive = true;
		bool success = bool.TryParse(active, out isActive);

		// bool.TryParse ignores letter case. A missing or unreadable value counts as active, so
		// only a stored "false" switches crates off.
		return !success || isActive;
	}
}
