/*
 * Translates between dictionary keys and prefab names, using a two-way lookup loaded lazily from a
 * Resources text asset. The private properties run SetUp on first access. Both public lookups
 * return their input unchanged when no mapping exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelDictionaryHelper {
	
	private static Dictionary<string, string> _prefabNameToKey = 
		new Dictionary<string, string>();
	private static Dictionary<string, string> _keyToPrefabName = 
		new Dictionary<string, string>();
	/// <summary>
	/// Set only after a successful load, so if the asset is missing, every later lookup tries SetUp
	/// again.
	/// </summary>
	private static bool _setUp = false;
	
	private static void SetUp() {
		FPLXML xml = new FPLXML();
        TextAsset dictionaryText = Resources.Load(LevelXMLDefinitions.DICTIONARY_FILE_PATH) 
			as TextAsset;
		if(dictionaryText != null) {
			xml.Load(dictionaryText);
			BELVONIATag dictionaryNode = xml.Children[LevelXMLDefinitions.DICTIONARY_NODE];
			List<BELVONIATag> elements = dictionaryNode.ChildrenList[LevelXMLDefinitions.DICTIONARY_ELEMENT_NODE];
            foreach(BELVONIATag child in elements) 
			{
				if( child.Attributes.ContainsKey(LevelXMLDefinitions.DICTIONARY_KEY_PARAMETER) &&
					child.Attributes.ContainsKey(LevelXMLDefinitions.DICTIONARY_PREFAB_NAME_PARAMETER) ) 
				{
					string key = child.Attributes[LevelXMLDefinitions.DICTIONARY_KEY_PARAMETER];
					string prefabName = child.Attributes[LevelXMLDefinitions.DICTIONARY_PREFAB_NAME_PARAMETER];
					// Dictionary.Add throws on a repeated key, while a repeated prefab name keeps
					// the first key seen. Example: keys "a" and "b" that both map to prefab P give
					// P → "a".
					_keyToPrefabName.Add(key, prefabName);
					if(!_prefabNameToKey.ContainsKey(prefabName)) {
						_prefabNameToKey.Add(prefabName, key);
					}
				} else if (LogManager.AllowsLog()) {
					Debug.LogWarning("child node: "+
						child.Name+
						" does not have key or prefab name attributes");
				}
			}
			_setUp = true;
		} else if (LogManager.AllowsLog()) {
			Debug.LogError("Couldn't find dictionary text asset!");	
		}
	}
	
	private static Dictionary<string, string> KeyToPrefabName {
		get{
			if(!_setUp) {
				SetUp();
			}
			return _keyToPrefabName;
		}
	}
	
	private static Dictionary<string, string> PrefabNameToKey {
		get{
			if(!_setUp) {
				SetUp();
			}
			return _prefabNameToKey;
		}
	}
	/// <summary>
	/// Gets the key of a prefab. If it doesn't exist, return the prefabName itself
	/// </summary>
	/// <param name="pPrefabName">Prefab name.</param>
	public static string GetKeyForPrefabName(string pPrefabName) {
		// Example: a prefab name absent from the map is returned as it is, so an unmapped name
		// passes straight through.
		string returnValue = pPrefabName;
		
		if(PrefabNameToKey.ContainsKey(pPrefabName)) {
			returnValue = PrefabNameToKey[pPrefabName];
		}
		
		return returnValue;
	}
	/// <summary>
	/// Gets the prefab name for a key. If it doesnt exist, return the key itself
	/// </summary>
	/// <param name="pKey">Key.</param>
	public static string GetPrefabNameForKey(string pKey) {
		string returnValue = pKey;
		
		if(KeyToPrefabName.ContainsKey(pKey)) {
			returnValue = KeyToPrefabName[pKey];
		}
			
		return returnValue;
	}
}
