/*
 * Lazily builds a table of per-level suggestions from JSON stored in PlayerPrefs under
 * LEVEL_SUGGESTIONS and shares it through one instance. GetLevelSuggestions parses only on its
 * first call, caches the dictionary, and returns that same object on every later call.
 */
using UnityEngine;

public class SuggestionsReader
{
	private static SuggestionsReader _instance;

	private System.Collections.Generic.Dictionary<string,LevelSuggestion> _levelSuggestions;

	public struct LevelSuggestion{
		public string LevelId;
		public int retries;
		public string suggestion;
	}

	public static SuggestionsReader Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SuggestionsReader();
			}
			
			return _instance;
		}
	}

	public System.Collections.Generic.Dictionary<string,LevelSuggestion> GetLevelSuggestions()
	{
		if(_levelSuggestions == null)
		{
			// The dictionary is cached before parsing, so a missing key or a parse error leaves it
			// empty or partly filled, and parsing is never retried.
			_levelSuggestions = new System.Collections.Generic.Dictionary<string,LevelSuggestion>();
			if(PlayerPrefs.HasKey("LEVEL_SUGGESTIONS"))
			{
				try
				{
					string jsonString = PlayerPrefs.GetString ("LEVEL_SUGGESTIONS");
					
					System.Collections.Hashtable hash = FPLMiniJsonExtensions.hashtableFromJson(jsonString);
					var predefinedSettingsArray   = hash["levels"]         as System.Collections.ArrayList;

					foreach(object l in predefinedSettingsArray)
					{
						var map = l as System.Collections.Hashtable;

						var levelId = map["levelId"] as string;
						if(levelId == null) 
						{
							// Falls back to the alternate key spelling.
							levelId = map["levelID"] as string;
							Debug.LogWarning("Parsing error mitigated");
						}
						// A missing retries entry throws here, and the catch below skips all
						// remaining levels.
						var retries      = int.Parse(map["retries"].ToString());
						var suggestion = map["suggestion"] as string;
						LevelSuggestion ls;

						if(levelId != null){
							ls = new LevelSuggestion();
							ls.LevelId = levelId;
							ls.retries = retries;
							ls.suggestion = suggestion;

							// A duplicate level id overwrites the earlier entry, so the last one
							// wins.
							_levelSuggestions[levelId] = ls;
						} else {
							Debug.LogWarning("Level id could not be extracted from the json with levelId or levelID");
						}

					}

				}
				catch (System.Exception e)
				{
					// Catching exceptions so anything that goes wrong here does not break the game!
					Debug.LogError("Parsing error in SuggestionsReader: " + e.ToString());
				}
			}
		}

		return _levelSuggestions;
	}

}
