using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Provides a convenient way to handle level selection/backend for the current package
/// </summary>
public class CurrentPackageInformation
{
	private const string DEFAULT_PACKAGE = "p2";
	
	private List<LevelBlock> _blocksInPackage;
	
	private PackageData _package;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CurrentPackageInformation"/> class.
	/// </summary>
	public CurrentPackageInformation()
	{
		_package = LevelSelectProcessUtils.GetSelectedPackage();
		if(LevelSelectProcessUtils.GetSelectedPackage() != null)
        {
            _blocksInPackage = LevelInfoLoader.LoadAllLevelsFromPackage(LevelSelectProcessUtils.GetSelectedPackage());
        }
        else
        {
            _blocksInPackage = new List<LevelBlock>();
            
            if(LogManager.AllowsLog())
            {
                Debug.LogWarning("No package selected. Using empty list of blocks");
            }
        }
	}

    public CurrentPackageInformation(PackageData pData)
    {
        this._package = pData;
        this._blocksInPackage = LevelInfoLoader.LoadAllLevelsFromPackage(pData);
    }
    /// <summary>
    /// Returns the block wich contains the level received
    /// </summary>
    public LevelBlock BlockForLevel(LevelData pLevel)
    {
        if(_blocksInPackage != null)
        {
            foreach(LevelBlock b in this._blocksInPackage)
            {
                if(b != null && b.ContainsLevel(pLevel))
                {
                    return b;
                }
            }
        }
        
        return null;
    }

    /// <summary>
    /// Returns whether or not the levelblock received is unlocked
    /// </summary>
    public bool IsBlockUnlocked(LevelBlock pBlock)
    {
        // A block with no previous block is always unlocked; later blocks need a star on every
        // level of the previous block and enough stars in the whole package.
        bool returnValue = true;
        PackageData selectedPackage = _package;
        int received = 0;
        if(selectedPackage != null)
        {
            PlayerPackageStatus playerPackageStatus = 
                PlayerPackageStatusManager.Instance.PlayerPackageStatusForPackageWithId(selectedPackage.Id);
            received = playerPackageStatus.AmountOfEarnedStarsInPackage();
        }
        // Sums the requirements of the blocks up to and including this one, e.g. requirements
        // 0, 10, 12 give 22 for the third block.
        int total = 0;
        
        foreach(LevelBlock b in _blocksInPackage)
        {
            // The package star count is compared against this running sum, not against the stars
            // of the previous block alone.
            total += b.RequiredStarsOnPreviousBlock;
            
            if(pBlock == b)
            {
                break;
            }
        }
        
        LevelBlock previousBlock = this.BlockPreviousToBlock(pBlock);
        
        if(previousBlock != null)
        {
            returnValue = previousBlock.HasWonAStarOnEveryLevelOfBlock() && (received >= total);
        }
        
        return returnValue;
    }

    /// <summary>
    /// Returns whether or not the level received is unlocked
    /// </summary>
    public bool IsLevelUnlocked(LevelData pLevel)
    {
        // If it's a weekly level it doesn't belong to any block, so it has a different logic 
        if(pLevel.WeekIndex != -1)
        {
            bool result = false;
            int lastWeekUnlockedOffline = 0;

            if (WeeklyLevelsUnlocker.CanBeAccessedOffline()) {
                lastWeekUnlockedOffline = WeeklyLevelsUnlocker.GetLastUnlockedLevelOffline();
                result = lastWeekUnlockedOffline >= pLevel.WeekIndex;
            }

            return result;
        }

        // A level found in no block gives a null block, which has no previous block and so counts
        // as unlocked.
        return IsBlockUnlocked(BlockForLevel(pLevel));
    }
	
	/// <summary>
    /// Returns amount of stars missing to unlock the block received
    /// </summary>
    public int StarsMissingToUnlockBlock(LevelBlock pBlock)
    {
        int totalStarsNeededForLastBlock = 0;
        LevelBlock previousBlock = this.BlockPreviousToBlock(pBlock);
        
        if(previousBlock != null)
        {
            // Clamped at zero so a block whose requirement is already met reports zero rather than
            // a negative count.
            totalStarsNeededForLastBlock = Mathf.Max(0, pBlock.RequiredStarsOnPreviousBlock - previousBlock.AmountOfStarsWonOnBlock());
        }
        
        return totalStarsNeededForLastBlock;
    }

    /// <summary>
    /// Returns amount of stars missing to unlock the level received
    /// </summary>
    public int StarsMissingToUnlockLevel(LevelData pLevel)
    {
        return this.StarsMissingToUnlockBlock(this.BlockForLevel(pLevel));
    }
    
    /// <summary>
    /// Returns weather or not the player won a star on every level of the block previous to the block the level received belongs to.
    /// Will return true if the level received belongs to the first block on the list
    /// </summary>
    public bool HasAtLeastOneStarInEveryLevelOfBlockPreviousToBlock(LevelData pLevel)
    {
        LevelBlock b = this.BlockPreviousToBlock(this.BlockForLevel(pLevel));
        return (b == null) || (HasAtLeastOneStarInEveryLevelOfBlock(b));
    }
    
    /// <summary>
    /// Returns weather or not the player won a star on every level of the block received.
    /// </summary>
    public bool HasAtLeastOneStarInEveryLevelOfBlock(LevelBlock pBlock)
    {
        return (pBlock == null) || (pBlock.HasWonAStarOnEveryLevelOfBlock());
    }

    /// <summary>
    /// Returns weather or not the player won a star on every level of the block received.
    /// </summary>
    public bool HasAtLeastOneStarInEveryLevelOfBlock(LevelData pLevel)
    {
        LevelBlock b = this.BlockForLevel(pLevel);
        return this.HasAtLeastOneStarInEveryLevelOfBlock(b);
    }

    // You have to pass the old and new amount of stars on a level in order to get this
    // notification correctly
    public LevelBlock BlockUnlockedAfterStarGain(LevelData pLevelPlayed, int pOldStarsInLevel, int pNewStarsInLevel)
    {
        // A replay with no star gain can never unlock anything.
        if(pNewStarsInLevel <= pOldStarsInLevel)
        {
            return null;
        }
        
        LevelBlock played = this.BlockForLevel(pLevelPlayed);
        
        if(played != null && !played.HasWonAStarOnEveryLevelOfBlock())
        {
            return null;
        }
        
        LevelBlock next = this.BlockNextToBlock(played);
        
        if(next != null && next.RequiredStarsOnPreviousBlock <= played.AmountOfStarsWonOnBlock())
        {
            // A level won for the first time can complete the "star on every level" rule;
            // otherwise the block unlocks only if the star total before this gain was below the
            // requirement, e.g. 9 stars now, gain 2 to 3 gives 8 before, requirement 9 fires.
            if(pOldStarsInLevel == 0 || played.AmountOfStarsWonOnBlock() - pNewStarsInLevel + pOldStarsInLevel < next.RequiredStarsOnPreviousBlock)
            {
                return next;
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// Finds the next level of a level received
    /// </summary>
    /// <returns>
    /// The level that follows the received level. If the level received is the last one on it's block it will return the first one on the next block.
    /// Will return null if the level received is the last one on the package
    /// </returns>
    public LevelData FindNextLevel(LevelData pLevel)
    {
        LevelData nextLevel = null;
        LevelBlock block = this.BlockForLevel(pLevel);
        if(block != null)
        {
            nextLevel = block.NextLevelOfLevelInBlock(pLevel);
            
            if(nextLevel == null)
            {
                LevelBlock nextBlock = BlockNextToBlock(block);
                if(nextBlock != null && nextBlock.LevelsOnBlock.Count > 0)
                {
                    nextLevel = nextBlock.LevelsOnBlock[0];
                }
            }

            //Set the lock state correctly. Since the server doesn't know that the level is actually locked, 
            //we have to manually check if we have enough stars and unlock it.
            if(nextLevel != null)
                nextLevel.IsLocked = (pLevel.LevelStatus.Stars < nextLevel.StarsToUnlock);
        }
        
        return nextLevel;
    }
    
    /// <summary>
    /// Returns the package's first level
    /// </summary>
    public LevelData FirstLevelInPackage(int currentPakage = 0)
    {
        // The argument indexes the block list, so a value past its end throws.
        LevelBlock firstBlock = this._blocksInPackage[currentPakage];
        if(firstBlock != null && firstBlock.LevelsOnBlock.Count > 0)
        {
            return firstBlock.LevelsOnBlock[0];
        }
        
        return null;
    }

	public List<LevelData> TutorialLevelsInPackage(bool pOnlySelectable)
    {
        List<LevelData> list = new List<LevelData>();
        
        // When pOnlySelectable is true the list is always empty.
        if(!pOnlySelectable)
        {
            foreach(LevelBlock b in _blocksInPackage)
            {
                bool blockIsLocked = !IsBlockUnlocked(b);
                
                foreach(LevelData l in b.LevelsOnBlock)
                {
                    if(l.IsTutorialLevel)
                    {
                        list.Add(l);
                        // Lock state is written onto the shared level objects, so later readers
                        // see it.
                        l.IsLocked = blockIsLocked;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
        
        return list;
    }
    
    public List<LevelData> RegularLevelsInPackage()
    {
        List<LevelData> list = new List<LevelData>();
		
		// This is needed for locking the levels after a perfect level.
        LevelData previousLevel = null;
		
        foreach(LevelBlock b in _blocksInPackage)
        {
            foreach(LevelData l in b.LevelsOnBlock)
            {
                if(!l.IsTutorialLevel && !l.IsDLC)
                {
                    list.Add(l);

                    //Set the lock state correctly since the server doesn't know that the level is actually locked,
                    // we have to manually check if we have enough stars and unlock it
                    if(previousLevel == null)
                    {
                        l.IsLocked = false;
                    }
                    else
                    {  
                        if(previousLevel.LevelStatus.Stars >= l.StarsToUnlock)
                        {
                            l.IsLocked = false;
                        }
                        else
                        {
                            l.IsLocked = true;
                        }
					}
					previousLevel = l;
                }
            }
        }
        
        return list;
    }
    
    public List<LevelData> DLCLevelsInPackage()
    {
        List<LevelData> list = new List<LevelData>();
        
        foreach(LevelBlock b in _blocksInPackage)
        {
            bool blockIsLocked = !IsBlockUnlocked(b);
            
            foreach(LevelData l in b.LevelsOnBlock)
            {
                if(l.IsDLC)
                {
                    list.Add(l);
                    l.IsLocked = blockIsLocked;
                }
            }
        }
        
        return list;
    }
	
	public int AmountOfStarsInPackage()
	{
		int amountOfStars = 0;
		
		foreach(LevelBlock b in _blocksInPackage)
		{
			// Blocks that start with a tutorial level are left out of the package total.
			if(!b.HasTutorialLevels)
			{
				amountOfStars += b.TotalStarsInBlock();
			}
		}
		
		return amountOfStars;
	}
    
    /// <summary>
    /// Returns null for the first block, and the last block when pBlock is not in the list.
    /// </summary>
    private LevelBlock BlockPreviousToBlock(LevelBlock pBlock)
    {
        LevelBlock previousBlock = null;
        
        foreach(LevelBlock b in _blocksInPackage)
        {
            if(pBlock == b)
            {
                break;
            }
            
            previousBlock = b;
        }
        
        return previousBlock;
    }
    
    /// <summary>
    /// Returns null for the last block or a block not in the list.
    /// </summary>
    private LevelBlock BlockNextToBlock(LevelBlock pBlock)
    {
        LevelBlock nextBlock = null;
        
        for(int i=0; i<_blocksInPackage.Count; i++)
        {
            if(pBlock == _blocksInPackage[i])
            {
                if(i < _blocksInPackage.Count-1)
                {
                    nextBlock = _blocksInPackage[i+1];
                }
                
                break;
            }
        }
        
        return nextBlock;
    }
}
