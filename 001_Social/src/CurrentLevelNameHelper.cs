/*
 * Returns the selected level's display name, or "Unknown level" when no level is selected.
 */
using UnityEngine;

public class CurrentLevelNameHelper  
{
	public static string NameOfCurrentLevel()
	{
		if(LevelSelectProcessUtils.GetSelectedLevel() != null)
		{
			return LevelSelectProcessUtils.GetSelectedLevel().DisplayName;
		}
		return "Unknown level";
	}
}
