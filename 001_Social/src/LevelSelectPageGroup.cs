/*
 * Groups one kind of level-select pages with their scroll pages, the levels they show and the
 * layout that built them. The constructor copies the level list into an array with ToArray, so
 * later changes to the list do not reach the group. Only this class or a subclass can replace the
 * properties.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A class that holds information about a set of pages (could be regular, dlc or tutorial)
/// </summary>
public class LevelSelectPageGroup
{
	private List<LevelSelectionLayout.LevelsPage> _pages;
	private List<ScrollPage> _scrollPages;
	private LevelData[] _levels;
	private LevelSelectionLayout _layout;

	public LevelSelectPageGroup(List<LevelSelectionLayout.LevelsPage> pPages, List<ScrollPage> pScrollPages,
		List<LevelData> pLevels, LevelSelectionLayout pLayout)
	{
		this.Pages = pPages;
		this.ScrollPages = pScrollPages;
		this.Levels = pLevels.ToArray();
		this.Layout = pLayout;
	}
	
	public List<LevelSelectionLayout.LevelsPage> Pages
	{
        get;
        protected set;
	}
	
	public List<ScrollPage> ScrollPages
	{
        get;
        protected set;
    }
	
	public LevelData[] Levels
	{
        get;
        protected set;
	}

	public LevelSelectionLayout Layout
	{
        get;
        protected set;
	}

    public int AmountOfPages
    {
        get
        {
            return this.Pages.Count;
        }
    }
}
