/*
 * Static helpers that load and cache the level page and level button prefabs from Resources, and
 * split level buttons into pages. LevelSelectionLayout computes the positions from the background
 * bounds, rows, columns and the world bounds of the button's sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelectUIHelper {
	private const string LEVEL_SELECTION_BUTTON_PF = "prefabs/ui/pb_select_level_button";
	private const string LEVEL_PAGE_PF = "prefabs/ui/pb_level_page";
	
	private const string LEVEL_BUTTON_SPRITE_ID = "sprite/sprite";
	
	private static LevelSelectPage _pagePrefab;
	private static LevelSelectButton _buttonPrefab;
	
	public static LevelSelectPage GetLevelPagePrefab()
	{
		// Unity's overloaded bool test treats a destroyed cached object as missing, so it is
		// loaded again.
		if (!_pagePrefab) {
			_pagePrefab = (Resources.Load(LEVEL_PAGE_PF) as GameObject).GetComponent<LevelSelectPage>();
		}
		return _pagePrefab;
	}
	
	public static LevelSelectButton GetButtonPrefab()
	{
		if (!_buttonPrefab) {
			_buttonPrefab = (Resources.Load(LEVEL_SELECTION_BUTTON_PF) as GameObject).GetComponent<LevelSelectButton>();
		}
		return _buttonPrefab;
	}

	public static List<LevelSelectionLayout.LevelsPage> GetLevelSelectLayout(Bounds backgroundBounds, int rows, int columns, int levelCount)
	{
		GameObject pref = GetButtonPrefab().gameObject;
		// Instantiated only to read the sprite's bounds; Destroy takes effect later in the frame,
		// after the bounds have been read.
		GameObject instance = GameObject.Instantiate(pref) as GameObject;
		BELVONIASprite buttonSprite = instance.transform.Find(LEVEL_BUTTON_SPRITE_ID).gameObject.GetComponent<BELVONIASprite>();
		GameObject.Destroy(instance);
		LevelSelectionLayout levelLayout = new LevelSelectionLayout(backgroundBounds, 0.01f, 0.01f, rows, columns);
		List<LevelSelectionLayout.LevelsPage>  levelsPage = levelLayout.CalculatePositions(buttonSprite.GetWorldBounds(), levelCount);
		return levelsPage;
	}
}
