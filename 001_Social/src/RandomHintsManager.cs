/*
 * Supplies loading hints. When loading a level it first asks for that level's tutorial hint.
 * Otherwise it returns the next hint from a language-specific XML resource, cycling through them
 * with the position saved in PlayerPrefs. The first position is random, and the hint count is
 * cached after its first successful read. Failures fall back to a fixed default hint.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomHintsManager
{
	private const string HINTS_FILE = "Xmls/Hints";
	private const string HINTS_FILE_SPANISH = "Xmls/Hints_spanish";
	private const string HINTS_FILE_FRENCH = "Xmls/Hints_french";
	private const string HINTS_FILE_ITALIAN = "Xmls/Hints_italian";
	private const string HINTS_FILE_GERMAN = "Xmls/Hints_german";
	private const string HINTS_FILE_CHINESE = "Xmls/Hints_chinese";
	private const string HINTS_FILE_KOREAN = "Xmls/Hints_korean";
	private const string HINTS_FILE_JAPANESE = "Xmls/Hints_japanese";

	private const string ROOT_NODE = "Hints";
	private const string HINT_NODES = "Hint";
	
	private const string HINT_TEXT_ATTRIBUTE = "text";
	
	private const string DEFAULT_HINT = "Visit the game everyday to get free coins!";
	
	private static bool _hasSetTotalAmountOfHints = false;
	private static int _totalAmountOfHints = 0;
	private static string _hints = HINTS_FILE;
	
    /// <summary>
    /// Counted once from the XML. On an exception it returns 0 and leaves the flag unset, so the
    /// next access tries again.
    /// </summary>
    private static int TotalAmountOfHints {
		get {
			if (!_hasSetTotalAmountOfHints) {
				try {
					_totalAmountOfHints = GetHintTags().Count;
					_hasSetTotalAmountOfHints = true;
				} catch (System.Exception e) {
					if (LogManager.AllowsLog()) {
						Debug.LogWarning(e.ToString());
					}
					_totalAmountOfHints = 0;
				}
			}
			return _totalAmountOfHints;
		}
	}

    /// <summary>
    /// A tutorial hint doesn't move the saved position; only hints taken from the cycle advance it.
    /// </summary>
    public static string RandomHintForPlayer(bool pLoadingLevel) {
		string hintToShow = null;
		if (pLoadingLevel) {
			var selectedLevel = LevelSelectProcessUtils.GetSelectedLevel();
			hintToShow = ArcadeTutorialManager.Singleton.HintForTutorialLevel(selectedLevel);
		}
		
		if (hintToShow == null) {
        	hintToShow = ReadHintWithIndex(CurrentHintIndex());
        	AdvanceHintIndex();
		}
		
		return hintToShow;
    }
	
	/// <summary>
	/// With no saved key, a random index in [0, count) is stored first, so 7 hints give 0 to 6.
	/// With a count of 0, Random.Range(0, 0) returns 0.
	/// </summary>
	private static int CurrentHintIndex() {
		if (!PlayerPrefs.HasKey(string.Empty + DebugPanel.PREF_KEY.NEXT_HINT_FOR_PLAYER)) {
			var randomIndex = Random.Range(0, TotalAmountOfHints);
			PlayerPrefs.SetInt(string.Empty + DebugPanel.PREF_KEY.NEXT_HINT_FOR_PLAYER, randomIndex);
		}
		return PlayerPrefs.GetInt(string.Empty + DebugPanel.PREF_KEY.NEXT_HINT_FOR_PLAYER, 0);
	}
	
	/// <summary>
	/// Wraps to 0 at the end, so with 7 hints index 6 advances to 0. With no hints, the index stays
	/// at 0.
	/// </summary>
	private static void AdvanceHintIndex() {
		var nextIndex = CurrentHintIndex() + 1;
		if (nextIndex >= TotalAmountOfHints) {
			nextIndex = 0;
		}
		PlayerPrefs.SetInt(string.Empty + DebugPanel.PREF_KEY.NEXT_HINT_FOR_PLAYER, nextIndex);
	}
	
	/// <summary>
	/// DEFAULT_HINT is kept for an index outside [0, count), a missing text attribute or any
	/// exception. The XML is loaded and parsed again on every call.
	/// </summary>
	private static string ReadHintWithIndex(int pIndex) {
		string hint = DEFAULT_HINT;
		if (pIndex >= 0 && pIndex < TotalAmountOfHints) {
			try {
				List<BELVONIATag> hints = GetHintTags();
				if (pIndex < hints.Count) {
					string hintFromTag = GetHintFromTag(hints[pIndex]);
					if (hintFromTag != null) {
						hint = hintFromTag;
					} else if (LogManager.AllowsLog()) {
						Debug.LogWarning("Invalid hint text in hint with index: " + pIndex);
					}
				}
			} catch (System.Exception e) {
				if (LogManager.AllowsLog()) {
					Debug.LogWarning("Invalid index " + pIndex + " in ReadHintWithIndex...Using default hint. " + e.ToString());
				}
			}
		}
		return hint;
	}
	
	/// <summary>
	/// The resource path is chosen from the current language before loading, and hints are read
	/// from the Hint children of Hints. Exceptions raised here are caught and logged by both
	/// callers.
	/// </summary>
	private static List<BELVONIATag> GetHintTags() {
		GetBoostDataLanguague();
		var xmlFile = Resources.Load(_hints) as TextAsset;
		var hintsXml = new FPLXML(xmlFile);
		var hintsList = hintsXml.Children[ROOT_NODE].ChildrenList[HINT_NODES];
		return hintsList;
	}
	
	private static string GetHintFromTag(BELVONIATag pTag) {
		return pTag.GetStringAttribute(HINT_TEXT_ATTRIBUTE, null);
	}
	
	/// <summary>
	/// English and any language not listed use the default hints file.
	/// </summary>
	private static void GetBoostDataLanguague() {
		switch(GameController.language) {
			case "English" :
				_hints = HINTS_FILE;
				break;
			case "Spanish" :
				_hints = HINTS_FILE_SPANISH;
				break;
			case "French" :
				_hints = HINTS_FILE_FRENCH;
				break;
			case "Italian" :
				_hints = HINTS_FILE_ITALIAN;
				break;
			case "German" :
				_hints = HINTS_FILE_GERMAN;
				break;
			case "Chinese" :
				_hints = HINTS_FILE_CHINESE;
				break;
			case "Korean" :
				_hints = HINTS_FILE_KOREAN;
				break;
			case "Japanese" :
				_hints = HINTS_FILE_JAPANESE;
				break;
			default:
				_hints = HINTS_FILE;
				break;
			}
	}
}
