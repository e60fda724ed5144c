/*
 * Decides what happens when the player asks for the level after the selected one, and reports the
 * outcome through a callback that receives this helper. ShowNextLevelErrorPopUpIfNecessary gets
 * the next level from CurrentPackageInformation.FindNextLevel, which also sets that level's
 * IsLocked from the selected level's stars. It then picks one outcome: no next level, a weekly
 * purchase offer, missing stars, or success. The callback reads ResponseType and NextLevel.
 */
using UnityEngine;

public class NextLevelPopUpHelper
{
    public enum RESPONSE_TYPE {NO_NEXT_LEVEL, MISSING_STARS, HASNT_PLAYED_LEVELS, NEXT_LEVEL_SUCCESS, USER_CANCELLED};
    public delegate void OnNextLevelResponse(NextLevelPopUpHelper pSender);

    LevelData _nextLevel;
    OnNextLevelResponse _callback;
    RESPONSE_TYPE _responseType;

    public NextLevelPopUpHelper(OnNextLevelResponse pCallback)
    {
        this._callback = pCallback;
    }

    public RESPONSE_TYPE ResponseType
    {
        get { return this._responseType; }
    }

    public LevelData NextLevel
    {
        get { return this._nextLevel; }
    }

	public bool ShowNextLevelErrorPopUpIfNecessary()
	{
        bool displayedPopUp = false;

        // A new instance is built on each call, so the blocks are reloaded from the currently
        // selected package.
        var packageInformation = new CurrentPackageInformation();

		this._nextLevel = packageInformation.FindNextLevel(LevelSelectProcessUtils.GetSelectedLevel());
		
		GenericPopUp popUp = null;
        bool displayPopUpOnIfClause = false;

        if(this._nextLevel == null)
        {
            popUp = new NeedMoreStarsPopUp(BELVONIALocalizer.LocalizeText("Txt_148"), BELVONIALocalizer.LocalizeText("Txt_149"));
            displayPopUpOnIfClause = true;
            this._responseType = RESPONSE_TYPE.NO_NEXT_LEVEL;
            displayedPopUp = true;
        }
        else if(!this._nextLevel.IsLocked || this._nextLevel.IsTutorialLevel)
        {
            this._responseType = RESPONSE_TYPE.NEXT_LEVEL_SUCCESS;
        }
        else if(LevelSelectProcessUtils.GetSelectedLevel().WeekIndex != -1)
        {
            if(LogManager.AllowsLog())
            {
                Debug.LogWarning("Locked Weekly Level, displaying buy popup");
            }
            
            var popUpOffer = WeeklyLevelPopupHelper.CreatePopup();
            popUpOffer.purchaseComplete += OnLevelBought;
            
            WeeklyLevelPopupHelper.SetCloseAction(popUpOffer, this.PurchaseLevelCancelled);
            
            displayedPopUp = true;
        }
        else
        {
            // The next level's StarsToUnlock is formatted into the localized message.
            int starsToUnlock = this._nextLevel.StarsToUnlock;
            popUp = new NeedMoreStarsPopUp(BELVONIALocalizer.LocalizeText("Txt_146"), string.Format(BELVONIALocalizer.LocalizeText("Txt_147"), starsToUnlock));
            displayPopUpOnIfClause = true;
            this._responseType = RESPONSE_TYPE.MISSING_STARS;
            displayedPopUp = true;
        }

		// A popup built above calls OnPopUpHidden when it hides. Every other branch calls it at
		// once, so the callback runs before this method returns.
		if(displayPopUpOnIfClause)
		{
			popUp.Show();
			popUp.OnPopupHidden += this.OnPopUpHidden;
		}
		else
		{
            OnPopUpHidden(null);
		}
        
        return displayedPopUp;
	}
    
    private void OnLevelBought()
    {
        // Records success and unlocks the next weekly level before notifying the callback.
        this._responseType = RESPONSE_TYPE.NEXT_LEVEL_SUCCESS;
        WeeklyLevelsUnlocker.UnlockNextWeeklyLevel();
        
        if(_callback!=null)
        {
            _callback.Invoke(this);
        }
    }

    private void PurchaseLevelCancelled()
    {
        this._responseType = RESPONSE_TYPE.USER_CANCELLED;
        
        if(_callback != null)
        {
            _callback.Invoke(this);
        }
    }
    
    public void OnPopUpHidden(GenericPopUp pSender)
    {
        if(_callback != null)
        {
            _callback.Invoke(this);
        }
    }


	private void StopBGMusic()
	{
        AudioClip music = null;
        BELVONIASoundManager.Instance.BackgroundMusicAudioClip = music;
	}
}
