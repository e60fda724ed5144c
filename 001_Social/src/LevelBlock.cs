using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A container for levels
/// </summary>
public class LevelBlock
{
    /// <summary>
    /// Returned by the index properties when the block holds no levels.
    /// </summary>
    public const int LEVEL_NOT_FOUND = -1;
    public const int LEVELS_PER_BLOCK = 15;
    
    private int _requiredStarsOnPreviousBlock;
    private List<LevelData> _levelsOnBlock;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="LevelBlock"/> class.
    /// </summary>
    /// <param name="pRequiredStarsOnPreviousBlock">An int with the stars requeired on the previous block to unlock this block.</param>
    private LevelBlock(int pRequiredStarsOnPreviousBlock)
    {
        _levelsOnBlock = new List<LevelData>();
        
        // 45 is 15 levels of 3 stars each; the value is still stored after logging.
        if(pRequiredStarsOnPreviousBlock > 45 && LogManager.AllowsLog())
        {
            Debug.LogError("Unreachable amount of stars required for block with first level: " + pRequiredStarsOnPreviousBlock);
        }
        
        _requiredStarsOnPreviousBlock = pRequiredStarsOnPreviousBlock;
    }

    /// <summary>
    /// Returns visual index of the first level in block.
    /// </summary>
    /// <value>
    /// The index of the first level.
    /// </value>
    public int FirstLevelNumber
    {
        get {
            if (_levelsOnBlock.Count > 0 && _levelsOnBlock[0] != null)
            {
                return _levelsOnBlock[0].VisualIndex;    
            }
            return LEVEL_NOT_FOUND;
        }
    }

    /// <summary>
    /// Returns visual index of the last level in block.
    /// </summary>
    /// <value>
    /// The index of the last level.
    /// </value>
    public int LastLevelNumber
    {
        get
        {
            // An empty block or a null first entry gives LEVEL_NOT_FOUND even when later entries
            // exist.
            if (_levelsOnBlock.Count > 0 && _levelsOnBlock[0] != null)
            {
                return _levelsOnBlock[this._levelsOnBlock.Count - 1].VisualIndex;    
            }
            return LEVEL_NOT_FOUND;
        }
    }

    /// <summary>
    /// Returns real index of the first level in block.
    /// </summary>
    /// <value>
    /// The index of the first level in block.
    /// </value>
    public int FirstLevelIndex
    {
        get
        {
            if (_levelsOnBlock.Count > 0 && _levelsOnBlock[0] != null)
            {
                return _levelsOnBlock[0].RealIndex;    
            }
            return LEVEL_NOT_FOUND;
        }
    }

    /// <summary>
    /// Returns real index of the last level in block.
    /// </summary>
    /// <value>
    /// The index of the last level in block.
    /// </value>
    public int LastLevelIndex
    {
        get
        {
            if (_levelsOnBlock.Count > 0 && _levelsOnBlock[0] != null)
            {
                return _levelsOnBlock[_levelsOnBlock.Count - 1].RealIndex;    
            }
            return LEVEL_NOT_FOUND;
        }
    }
    
    /// <summary>
    /// Returns whether or not this block contains tutorial levels. Tutorial levels are always at the beginning of the block
    /// </summary>
    public bool HasTutorialLevels
    {
        get
        {
            if (_levelsOnBlock.Count > 0 && _levelsOnBlock[0] != null)
            {
                return _levelsOnBlock[0].IsTutorialLevel;
            }
            return false;
        }
    }
    
    public int RequiredStarsOnPreviousBlock
    {
        get
        {
            return _requiredStarsOnPreviousBlock;
        }
    }
    
    public List<LevelData> LevelsOnBlock
    {
        get
        {
            return _levelsOnBlock;
        }
    }
    
    private static Hashtable LevelParameters()
    {
        // Level parameters come from a JSON string in PlayerPrefs with the levels under the
        // "LEVELS" key.
        string parametersJSON = PlayerPrefs.GetString("LEVEL_PARAMETERS");
        Hashtable resultHashtable = (Hashtable)FPLMiniJsonExtensions.hashtableFromJson(parametersJSON);
        
        return (Hashtable)resultHashtable["LEVELS"];
    }
    
    /// <summary>
    /// Creates a LevelBlock from a tag received from backend.
    /// </summary>
    /// <returns>
    /// The instance of a new LevelBlock
    /// </returns>
    /// <param name='pTag'>
    /// A BELVONIATag containing all the tags about levels inside the current block
    /// </param>
    /// <param name='pFirstLevelIndex'>
    /// Real level index for the first level in the block
    /// </param>
    /// <param name='pFirstLevelNumber'>
    /// Visual level index for the first level in the block
    /// </param>
    public static LevelBlock ReadFromTag(BELVONIATag pTag, int pFirstLevelIndex, int pFirstLevelNumber)
    {
        Hashtable levelsParameters = LevelParameters();
        
        LevelBlock toReturn = null;
        
        try
        {
            List<BELVONIATag> levels = pTag.ChildrenList["Level"];
            int unlockStars = pTag.GetIntAttribute("unlockStars");
            
            toReturn = new LevelBlock(unlockStars);
            
            foreach(BELVONIATag levelTag in levels)
            {
                LevelData level = LevelData.CreateFromTag(levelTag, pFirstLevelIndex, pFirstLevelNumber);    
                level.LoadParameters(levelsParameters);
                
                if(!toReturn.AddLevel(level))
                {
                    toReturn = null;
                    break;
                }
                
                // Real and visual indexes advance together, one per level, from the given starting
                // values.
                ++pFirstLevelIndex;
                ++pFirstLevelNumber;
            }
        }
        catch (System.Exception e)
        {
            toReturn = null;
            Debug.LogError("Invalid level block received. Details: " + e.ToString());
        }
        
        return toReturn;
    }
	
	/// <summary>
    /// Returns whether or not this level block contains the level received
    /// </summary>
	public bool ContainsLevel(LevelData pLevel)
	{
		// Null entries are not checked here and would throw on Equals.
		foreach(LevelData l in _levelsOnBlock)
		{
			if(l.Equals(pLevel))
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
    /// Returns the next level to a level on his block.
    /// </summary>
    /// <returns>
    /// Returns null if level received doesn't have next level on his block
    /// </returns>
    /// <param name='pLevel'>
    /// Current level.
    /// </param>
    public LevelData NextLevelOfLevelInBlock(LevelData pLevel)
    {
        LevelData nextLevel = null;
        
        for(int i=0; i<_levelsOnBlock.Count; i++)
        {
            // Levels are matched by id, not by reference as in ContainsLevel.
            if(_levelsOnBlock[i].LevelId == pLevel.LevelId)
            {
                if(i<_levelsOnBlock.Count-1)
                {
                    nextLevel = _levelsOnBlock[i+1];
                }
                break;
            }
        }
        
        return nextLevel;
    }
	
	public LevelData GetLevelWithId(string pId)
	{
		LevelData toReturn = null;
		
		// With duplicate ids the last match wins.
		foreach(LevelData l in _levelsOnBlock)
		{
			if(l != null && l.LevelId == pId)
			{
				toReturn = l;
			}
		}
		
		return toReturn;
	}
    
    /// <summary>
    /// Returns true if the player has won stars on every level of the block.
    /// </summary>
    public bool HasWonAStarOnEveryLevelOfBlock()
    {
        foreach(LevelData level in this._levelsOnBlock)
        {
            // An empty block counts as having a star on every level.
            if(level.LevelStatus.Stars <= 0)
            {
                return false;
            }
        }
        
        return true;
    }
    
    public int AmountOfStarsWonOnBlock()
    {
        int amount = 0;
        foreach(LevelData level in this._levelsOnBlock)
        {
            amount += level.LevelStatus.Stars;
        }
        return amount;
    }
    
    /// <summary>
    /// Returns the amount of stars in the block
    /// </summary>
    public int TotalStarsInBlock()
    {
        // Each level is worth at most 3 stars.
        return _levelsOnBlock.Count * 3;
    }

    /// <summary>
    /// Adds the level.
    /// </summary>
    /// <returns>
    /// False if the level cannot be added to the current block. That means the received level is not valid
    /// </returns>
    /// <param name='pLevel'>
    /// The level that is going to be added to the block
    /// </param>
    private bool AddLevel(LevelData pLevel)
    {
        if(pLevel != null)
        {
            _levelsOnBlock.Add(pLevel);
        }
        
        return (pLevel != null);
    }
}
