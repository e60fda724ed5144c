/*
 * Finds the longest runs of consecutive three-star and perfect levels in a package and reports
 * them as "Constellations" and "Clear_The_Decks" progress. The scan runs as a coroutine on a
 * throwaway GameObject, which is destroyed once both results are registered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConsecutiveLevelAchievementChecker
{
	public ConsecutiveLevelAchievementChecker()
	{
		
	}
	
	public void CheckForConsecutiveAchievements(CurrentPackageInformation pPackageInfo)
	{
		GameObject go = new GameObject("consecutive_level_achievement_checker");
		MonoBehaviour mono = go.AddComponent<CoroutineHost>();
        mono.StartCoroutine(CheckAchievement(go, pPackageInfo));
	}
	
	private IEnumerator CheckAchievement(GameObject pCaller, CurrentPackageInformation pPackageInfo)
	{
		List<LevelData> regularLevels = pPackageInfo.RegularLevelsInPackage();

		int consecutiveLevelsWith3Stars = 0, consecutiveLevelsWithPerfection = 0,
			maxConsecutive3Stars = 0, maxConsecutiveLevelsPerfection = 0;
		
		yield return null;

		foreach ( LevelData level in regularLevels )
		{
			PlayerLevelStatus levelStatus = level.LevelStatus;
			if ( levelStatus.Stars == 3 )
			{
				consecutiveLevelsWith3Stars += 1;
			}
			else
			{
				// A broken run is folded into the maximum before the counter resets; a run still
				// open at the end is folded in after the loop.
				maxConsecutive3Stars = Mathf.Max(consecutiveLevelsWith3Stars, maxConsecutive3Stars);
				consecutiveLevelsWith3Stars = 0;
			}
			if ( levelStatus.Perfection )
			{
				consecutiveLevelsWithPerfection += 1;	
			}
			else
			{
				maxConsecutiveLevelsPerfection = Mathf.Max(consecutiveLevelsWithPerfection, maxConsecutiveLevelsPerfection);
				consecutiveLevelsWithPerfection = 0;
			}
				
			// Two yields per level spread the scan over frames.
			yield return null;
			yield return null;
		}
		
		maxConsecutive3Stars = Mathf.Max(consecutiveLevelsWith3Stars, maxConsecutive3Stars);
		maxConsecutiveLevelsPerfection = Mathf.Max(consecutiveLevelsWithPerfection, maxConsecutiveLevelsPerfection);

		// Each level in the best run is worth 20 percent, so five in a row give 100 and two give
		// 40.
		int progressPerfection = Mathf.Min(100, maxConsecutiveLevelsPerfection * 20);
		int progressConstellation = Mathf.Min(100, maxConsecutive3Stars * 20);
		
        AchievementManager.Instance.RegisterAchievementProgress("Constellations", progressConstellation);
        AchievementManager.Instance.RegisterAchievementProgress("Clear_The_Decks", progressPerfection);

		GameObject.Destroy(pCaller);
	}

	private class CoroutineHost : MonoBehaviour
	{
	}

}
