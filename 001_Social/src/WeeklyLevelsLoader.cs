/*
 * Loads the weekly levels from the levels bundle of the DLC package with id "weekly". The "Levels"
 * text asset is parsed as XML into blocks, and the blocks are flattened into one level list. Both
 * results are cached in static fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WeeklyLevelsLoader
{
	private static List<LevelBlock> _weeklyLevelsBlocks = null;
	private static List<LevelData> _weeklyLevels = null;
	
	public static List<LevelBlock> GetWeeklyLevelsBlocks()
	{
		if(_weeklyLevelsBlocks == null)
		{
			PackageData dlc = PackageInfoLoader.GetDLCPackages().Find(x => x.Id.Equals("weekly"));
			TextAsset xmlLevelFile = dlc.LevelsBundle.Load("Levels") as TextAsset;
			// If the text asset is missing, the block list stays null and the next call tries the
			// load again.
			if(xmlLevelFile != null)
			{
				FPLXML xml = new FPLXML(xmlLevelFile);
				_weeklyLevelsBlocks = LevelInfoLoader.LoadAllLevelsFromXML(xml);
			}
		}

		
		
		return _weeklyLevelsBlocks;
	}
	
	public static List<LevelData> GetWeeklyLevels ()
	{
		if(_weeklyLevels == null)
		{
			List<LevelBlock> weeklyBlocks = GetWeeklyLevelsBlocks();
			List<LevelData> weeklyLevels = new List<LevelData>();

			if(weeklyBlocks != null)
			{
				foreach(LevelBlock block in weeklyBlocks)
				{
					weeklyLevels.AddRange(block.LevelsOnBlock);
				}
				_weeklyLevels = weeklyLevels;
			}
			else
			{
				// With no blocks, an empty list is cached, so later calls do not retry the load.
				_weeklyLevels = new List<LevelData>();
			}
		}

		// Runs on every call and sorts the cached list in place by WeekIndex.
		_weeklyLevels.Sort((x, y) => x.WeekIndex.CompareTo(y.WeekIndex));
		return _weeklyLevels;
	}
}
