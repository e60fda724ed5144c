/*
 * One row of the achievement list, holding one achievement view for each anchor transform in
 * achievementHorizontalPositions. SetAchievementInfoAtPosition checks the slot index.
 * CreateAchievementWithIndex then instantiates the prefab at that anchor, parents it to this row
 * and stores its SingleAchievement in the Achievements array. After that, the texts and the icon
 * are filled in. A null prefab, anchor or component is reported through Debug.LogError when
 * LogManager allows logging.
 */
using UnityEngine;

public class AchievementScrollItem : MonoBehaviour
{
	public GameObject 	achievementPrefab;
	public Transform[] 	achievementHorizontalPositions;
	
	protected SingleAchievement[] _achievements;
	
	protected GameObject AchievementPrefab
	{
		get{
			if(achievementPrefab == null && LogManager.AllowsLog()){
				Debug.LogError("Achievement Prefab is null in AchievementScrollItem!");
			}
			return achievementPrefab;
		}
	}
	
	protected Transform[] AchievementHorizontalPositions
	{
		get
		{
			if(achievementHorizontalPositions == null && LogManager.AllowsLog()){Debug.LogError("achievementHorizontalPositions is null in AchievementScrollItem!");}
			return achievementHorizontalPositions;
		}
	}
	
	protected Vector3 PositionForAchievementWithIndex(int pIndex)
	{
		Vector3 position = Vector3.zero;
		// An index out of range or a null anchor leaves the position at Vector3.zero, so the view
		// is placed at the world origin after the error is logged.
		if(pIndex >= 0 && pIndex < AchievementHorizontalPositions.Length)
		{
			if(AchievementHorizontalPositions[pIndex] == null)
			{
				if(LogManager.AllowsLog()){Debug.LogError("achievementHorizontalPositions element with index: " + pIndex + " is null in AchievementScrollItem!");}
			}
			else
			{
				position = AchievementHorizontalPositions[pIndex].position;
			}
		}
		else
		{
			if(LogManager.AllowsLog()){Debug.LogError("Invalid index : " + pIndex + " received in AchievementScrollItem");}
		}
		
		return position;
	}
	
	protected SingleAchievement[] Achievements
	{
		get{
			// Created on first access with one slot per anchor: with two anchors, the valid
			// indices are 0 and 1. The size is fixed from then on.
			if(_achievements == null){_achievements = new SingleAchievement[AchievementHorizontalPositions.Length];}
			return _achievements;
		}
	}
	
	protected SingleAchievement CreateAchievementWithIndex(int pIndex, string name)
	{
		Vector3 position = PositionForAchievementWithIndex(pIndex);
		GameObject achievementGameObject = (GameObject)Instantiate(AchievementPrefab);
		if(achievementGameObject != null)
		{
			Achievements[pIndex] = achievementGameObject.GetComponent<SingleAchievement>();
			if(Achievements[pIndex] == null) 
			{
				if(LogManager.AllowsLog()){Debug.LogError("Couldn't get SingleAchievement script from game object with index: " + pIndex + " in AchievementScrollItem");}
			}
			else
			{
				achievementGameObject.transform.position = position;
				// Parenting to this row makes the view move with the row and be destroyed with it.
				achievementGameObject.transform.parent = this.transform;
				achievementGameObject.name = name;
			}			
		}
		else
		{
			if(LogManager.AllowsLog()){Debug.LogError("Couldn't instantiate Game Object with the AchievementPrefab in AchievementScrollItem");}
		}
		return Achievements[pIndex];
	}
	
	public void SetAchievementInfoAtPosition(int pIndex, string gameObjectName, string title, string description, string progress, string points, string iconId)
	{
		// The same range test as in PositionForAchievementWithIndex. Calling this again for the
		// same slot creates another view and replaces the stored reference.
		if(pIndex >= 0 && pIndex < AchievementHorizontalPositions.Length) 	
		{
			SingleAchievement singleAchievement = CreateAchievementWithIndex(pIndex, gameObjectName);
			singleAchievement.TitleText 		= title;
			singleAchievement.DescriptionText 	= description;
			singleAchievement.ProgressText 		= progress;
			singleAchievement.PointsText		= points;
			singleAchievement.SetImage(iconId);
		}
		else
		{
			if(LogManager.AllowsLog()) {Debug.LogError("Invalid index received at SetAchievementInfoAtPosition in AchievementScrollItem");}
		}
	}
}
