using UnityEngine;
using System.Collections.Generic;

/**
 * Class that allow us to get the correct page index where the user has to
 * start in the level selection screen.
 */
public class LevelSelectionScreenPageSelector
{
	public LevelSelectionScreenPageSelector()
	{
	}
	
    /// <summary>
    /// Returns the visual index of the level to show first, or 0 when no level is found.
    /// </summary>
    public static int RealIndexOfLevelThatShouldBeShownInitially(CurrentPackageInformation pPackageInformation, string pLevelId)
    {
        // Passing true makes this list always empty, so the lookup below always runs.
        List<LevelData> tutorials = pPackageInformation.TutorialLevelsInPackage(true);
		LevelData selectedLevel = FindLevelThatShouldBeShownInitiallyInList(tutorials, pLevelId);
		List<LevelData> allLevels = new List<LevelData>();
		List<LevelData> regularLevels = pPackageInformation.RegularLevelsInPackage();
		List<LevelData> dlcLevels =  pPackageInformation.DLCLevelsInPackage();

		if(regularLevels != null)
		{
			allLevels.AddRange(regularLevels);
		}
		
		if(dlcLevels != null)
		{
			allLevels.AddRange(dlcLevels);
		}

		// If the level received is blocked or haven't been found yet we search through the rest of
		// the game and select the first unlocked we find. If none of them are locked this does NOT
		// set the page index to zero, we keep the tutorial ones.
		if(selectedLevel == null || IsAnyLevelUnlocked(allLevels))
		{
			selectedLevel = FindLevelThatShouldBeShownInitiallyInList(allLevels, pLevelId);
			
			if(selectedLevel == null)
			{
				// Falls back to the first regular level when the id is not in the list.
				selectedLevel = allLevels.Count > 0 ? allLevels[0] : null;
			}
		}
		
		return selectedLevel!=null?selectedLevel.VisualIndex:0;
	}
	
	/**
	 * Finds the level that has the ID received and returns it extracting it from
	 * the list received.
	 *
	 * @return The level if it exists on the list, null if it doesn't exist (the table is null,there aren't any levels or the user sent a 
	 * non-existent ID).
	 */
	private static LevelData FindLevelThatShouldBeShownInitiallyInList(List<LevelData> pLevels, string pLevelId)
	{
		if(pLevels == null)
		{
			return null;
		}
		
		LevelData toReturn = null;
		
		foreach(LevelData l in pLevels)
		{
			if(pLevelId == l.LevelId)
			{
				toReturn = l;
				break;
			}
		}
		
		return toReturn;
	}

	/**
	 * This method takes a list of levels and verifies if there is an 
	 * unlocked level in that list.
	 *
	 * @return true if there is an unlocked level in the list and false if 
	 * all the levels are locked. It also returns false if the list has no levels or it's null
	 */
	private static bool IsAnyLevelUnlocked(List<LevelData> pLevels)
	{
		if(pLevels == null)
		{
			return false;
		}

		bool toReturn = false;

		foreach(LevelData l in pLevels)
		{
			if(!l.IsLocked)
			{
				toReturn = true;
				break;
			}
		}

		return toReturn;
	}

}
