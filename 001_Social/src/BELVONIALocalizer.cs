using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts and sound paths of the current language, from Xmls/Localization_Language (Text and Sound tags with key and value).
/// </summary>
public class BELVONIALocalizer
{
	#region PRIVATE VARIABLES
	private const string LOCALIZATION_FILE = "Xmls/Localization_";
	private const string ROOT_TAG = "Localization";
	private const string TEXT_TAG = "Text";
	private const string SOUND_TAG = "Sound";
	private const string KEY_ATTRIBUTE = "key";
	private const string VALUE_ATTRIBUTE = "value";

	private static string _currentLanguage = "English";
	private static Dictionary<string, string> _texts;
	private static Dictionary<string, string> _sounds;
	#endregion

	#region PUBLIC GETTER - SETTER
	public static string CurrentLanguage
	{
		get { return _currentLanguage; }
	}
	#endregion

	#region PUBLIC METHODS
	/// <summary>
	/// A language without a file leaves empty tables, so every key reads as itself.
	/// </summary>
	public static void InitializeLocalization(string pLanguage)
	{
		_currentLanguage = pLanguage;
		_texts = new Dictionary<string, string>();
		_sounds = new Dictionary<string, string>();
		TextAsset asset = Resources.Load(LOCALIZATION_FILE + pLanguage) as TextAsset;
		if (asset == null)
		{
			if (LogManager.AllowsLog()) Debug.LogWarning("No localization file for " + pLanguage);
			return;
		}
		BELVONIATag root = new FPLXML(asset).Children[ROOT_TAG];
		ReadEntries(root, TEXT_TAG, _texts);
		ReadEntries(root, SOUND_TAG, _sounds);
	}

	/// <summary>
	/// A key with no text comes back unchanged, so names such as "Tesla" show as they are.
	/// </summary>
	public static string LocalizeText(string pKey)
	{
		return Lookup(false, pKey);
	}

	/// <summary>
	/// Shows the text's localizationTag in the current language; false when it has none.
	/// </summary>
	public static bool LocalizeText(BELVONIAText pText)
	{
		if (string.IsNullOrEmpty(pText.localizationTag)) return false;
		Transform transform = pText.transform;
		pText.Init(LocalizeText(pText.localizationTag), pText.Anchor, pText.Kerning, transform.localPosition, transform.localScale,
			transform.localRotation.eulerAngles, pText.Color, pText.UseGradient, pText.Color2);
		return true;
	}

	/// <summary>
	/// The Resources path of the sound for the current language; the same path when it has none.
	/// </summary>
	public static string LocalizeSound(string pLocation)
	{
		return Lookup(true, pLocation);
	}
	#endregion

	#region PRIVATE METHODS
	/// <summary>
	/// Reads the current language's file on first use, when nothing has set a language yet.
	/// </summary>
	private static string Lookup(bool pSound, string pKey)
	{
		if (_texts == null) InitializeLocalization(_currentLanguage);
		string value;
		return pKey != null && (pSound ? _sounds : _texts).TryGetValue(pKey, out value) ? value : pKey;
	}

	private static void ReadEntries(BELVONIATag pRoot, string pTagName, Dictionary<string, string> pTable)
	{
		if (!pRoot.ChildrenList.ContainsKey(pTagName)) return;
		foreach (BELVONIATag entry in pRoot.ChildrenList[pTagName])
		{
			pTable[entry.GetStringAttribute(KEY_ATTRIBUTE)] = entry.GetStringAttribute(VALUE_ATTRIBUTE);
		}
	}
	#endregion
}
