/*
 * Builds the ordered list of level blocks from a package's levels XML, numbering levels
 * continuously across LevelGroup tags. A null package or XML yields an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelInfoLoader 
{
	public static List<LevelBlock> LoadAllLevelsFromPackage(PackageData pPackage)
	{
		if(pPackage == null)
		{
			return new List<LevelBlock>();
		}

		return LoadAllLevelsFromXML(pPackage.LevelsXMLFile());
	}

	public static List<LevelBlock> LoadAllLevelsFromXML(FPLXML pXML)
	{
		List<LevelBlock> levels = new List<LevelBlock>();
		
		if(pXML != null)
		{
			List<BELVONIATag> levelGroups = pXML.Children["Levels"].ChildrenList["LevelGroup"];
			
			// index counts every level, while number is the level number passed to ReadFromTag;
			// both carry over from each accepted block. A block ending at index 5 and number 5
			// makes the next one start at 6.
			int index = 1;
			int number = 1;
			
			bool firstId = true;
			
			foreach(BELVONIATag tag in levelGroups)
			{
				LevelBlock level = LevelBlock.ReadFromTag(tag, index, number);
				
				// Null blocks or blocks with LastLevelNumber of zero or less are skipped without
				// advancing either counter.
				if(level != null && level.LastLevelNumber > 0)
				{
					// The first valid block without tutorial levels is read again with number
					// reset to 1. After a tutorial block covering 1 to 3, that block starts at
					// number 1 while index continues at 4.
					if(firstId && !level.HasTutorialLevels)
					{
						number = 1;
						firstId = false;
						
						level = LevelBlock.ReadFromTag(tag, index, number);
					}
					
					if(level != null && level.LastLevelNumber > 0)
					{
						index = level.LastLevelIndex + 1;
						number = level.LastLevelNumber + 1;
						
						levels.Add(level);
					}
				}
			}
		}

		return levels;
	}
}
