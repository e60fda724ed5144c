using UnityEngine;

/*
 * Class holds functions for giving out stars
 * */
public class StarGiverUtils
{	
	/*
	 * Returns the amount of pins required for this level.
	 */
	public static int MinimumPinsRequiredForStars()
	{
		if(!MenuManager.comeFromEditor)
		{
			LevelData level = LevelSelectProcessUtils.GetSelectedLevel();
			// -1 means no fixed pin count, so the percentage of total pins is used instead.
			if (level.PinsToPass != -1)
			{
				return level.PinsToPass;
			}
			
			// Truncated down; 75 percent of 10 pins gives 7.
			int pinsToPassCalculated = (int)(level.PinsToPassPerc/100f * ArcadePinManager.Instance.TotalPins); 
			
			return Mathf.Clamp (pinsToPassCalculated, 0, ArcadePinManager.Instance.TotalPins);
		}
		
		// Levels launched from the editor need no pins for the first star.
		return 0;		
	}
	
	//Calculates stars for player
	public static void StarsForPlayer(ArcadePlayer pPlayer)
	{
		PlayerStats playerStats = pPlayer.CurrentPlayerStats;
		LevelData currentLevel = LevelSelectProcessUtils.GetSelectedLevel();
		
		// Stars two and three need the first one; a high score alone earns nothing.
		if(playerStats.DroppedPins >= MinimumPinsRequiredForStars())
		{
			//Star 1
			pPlayer.AccomplishedGoal(1);
			
			if(currentLevel != null)
			{
				//Star 2
				if(playerStats.TotalScore >= currentLevel.TwoStarsScore)
				{
					pPlayer.AccomplishedGoal(2);
				}
				
				//Star 3	
				if(playerStats.TotalScore >= currentLevel.ThreeStarsScore)
				{
					pPlayer.AccomplishedGoal(3);
				}
			}
		}
	}
}
