using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class provides a method to get a suggestion based on the current level being played.
/// </summary>
public class SuggestionsChecker
{
    public static string GetSuggestionStringForCurrentLevel()
    {
        string levelName = LevelSelectProcessUtils.GetSelectedLevel().FileName;
        string suggestionString = null;

        Dictionary<string, SuggestionsReader.LevelSuggestion> suggestions = SuggestionsReader.Instance.GetLevelSuggestions();

        if (suggestions.ContainsKey(levelName))
        {
            SuggestionsReader.LevelSuggestion suggestion = suggestions[levelName];

            // A hint appears once restarts reach the level's retry threshold; for example, with a
            // threshold of 3 the hint shows on the third restart and every one after it.
            if (ExtraShotGameStateChecker.Instance.Restarts >= suggestion.retries)
            {
                suggestionString = "retry_suggestion_" + suggestion.suggestion;
            }
        }

        // Null means no hint: the level has no entry or has too few restarts.
        return suggestionString;
    }
}
