/*
 * Builds the achievement list on Start from AchievementManager data, with two achievements per
 * scroll row. Each achievement at an even index first creates a new row from the prefab. Each
 * achievement then goes into slot i % 2 of the current row. Its progress and icon come from the
 * player's record in PlayerAchievements when there is one. The rows' FPLUIScrollItem components
 * are passed to the scroll panel in creation order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scroll panel items have 2 achievements side by side. This class has all the info to handle this design.
/// </summary>
public class AchievementScrollManager : MonoBehaviour
{
	/// <summary>
	/// The icon id used for any achievement below 100% progress, including achievements the player
	/// has no record for.
	/// </summary>
	protected const string ACHIEVEMENT_LOCKED_LABEL = "not_achieved";
	
	public GameObject 			achievementScrollItemPrefab;
	public FPLUIScrollPanel		scrollPanel;
	
	protected List<AchievementData> _achievementData;
	
	protected GameObject AchievementScrollItemPrefab
	{
		get{
			if(achievementScrollItemPrefab == null && LogManager.AllowsLog()) {Debug.LogError("achievementScrollItemPrefab is null in AchievementScrollManager");}
			return achievementScrollItemPrefab;
		}
	}
	
	protected FPLUIScrollPanel ScrollPanel
	{
		get{
			if(scrollPanel == null && LogManager.AllowsLog()) {Debug.LogError("scrollPanel is null in AchievementScrollManager");}
			return scrollPanel;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// Get the achievement data list
		_achievementData = AchievementManager.Instance.AchievementsList;
		Dictionary<string, AchievementData> playerAchievements = AchievementManager.Instance.PlayerAchievements;
		
		List<FPLUIScrollItem> itemsToKnowAboutForPanel = new List<FPLUIScrollItem>();
		
		foreach(AchievementData loggedAchievement in _achievementData)
		{
			if(LogManager.AllowsLog()){Debug.Log("Got achievement: " + loggedAchievement.Name);}
		}
		
		GameObject achievementScrollItemGameObject	= null;
		AchievementScrollItem achievementScrollItem	= null;
		FPLUIScrollItem uiScrollItem				= null;
		
		
		for(int i=0; i < _achievementData.Count; i++)
		{
			// Example: with 5 achievements, indices 0, 2 and 4 create scroll_item_0, scroll_item_1
			// and scroll_item_2. Index 4 fills only slot 0 of the last row.
			if(i % 2 == 0) 
			{
				achievementScrollItemGameObject 				= (GameObject)Instantiate(AchievementScrollItemPrefab);
				if(achievementScrollItemGameObject != null)
				{
					achievementScrollItem 						= achievementScrollItemGameObject.GetComponent<AchievementScrollItem>();
					uiScrollItem 								= achievementScrollItem.GetComponent<FPLUIScrollItem>();
					
					if(achievementScrollItem == null && LogManager.AllowsLog()) {Debug.LogError("achievementScrollItem is null in Start of AchievementScrollManager");}
					if(uiScrollItem == null && LogManager.AllowsLog()) 			{Debug.LogError("uiScrollItem is null in Start of AchievementScrollManager");}
					
					achievementScrollItemGameObject.transform.parent 		= this.transform;
					achievementScrollItemGameObject.name					= "scroll_item_" + (i / 2);
					itemsToKnowAboutForPanel.Add(uiScrollItem);
				}
				else 
				{
					if(LogManager.AllowsLog()) {Debug.LogError("achievementScrollItemGameObject is null in Start of AchievementScrollManager");}
				}
			}
			
			string iconId = ACHIEVEMENT_LOCKED_LABEL;
			string progress = "0%";
			
			// The player's record is looked up by Id. Without a record, progress stays "0%".
			if(playerAchievements.ContainsKey(_achievementData[i].Id))
			{
				AchievementData achievementData = playerAchievements[_achievementData[i].Id];
				progress = achievementData.Progress.ToString() + "%";
				
				// The real icon appears only at 100 or above. For example, progress 60 shows "60%"
				// with the locked icon.
				if(achievementData.Progress >= 100)
				{
					iconId = _achievementData[i].IconId;
				}
			}
			
			// achievementScrollItem is still the row from the most recent even index, so each odd
			// entry goes into the row created just before it.
			achievementScrollItem.SetAchievementInfoAtPosition(i % 2, "achievement_" + i, _achievementData[i].Name, _achievementData[i].Description, progress, _achievementData[i].Points + " pts", iconId);
			
		}

		// The panel gets its list only once, after every row exists.
		ScrollPanel.ScrollItems = itemsToKnowAboutForPanel;
		
	}
}
