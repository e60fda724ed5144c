/*
 * Store menu screen. Start wires the category, tube and back buttons, fills each tube button from
 * InventoryManager's boost list, binds gamepad B to going back and logs an analytics event. A tube
 * button opens the tubes screen with its boost preselected. Going back runs a one-shot GoBackCode
 * if one is set; otherwise it goes through the arcade loading screen when the previous screen is
 * level select, or simply goes back.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreScreen : PolarBowlerMenuScreen
{
	public FPLUIAnimatedButton specialButton;
	public FPLUIAnimatedButton tubesButton;
	public FPLUIAnimatedButton coinsButton;

	/// <summary>
	/// Matched by position to the boost list from InventoryManager in AssignTubeData.
	/// </summary>
	public NewBoostItem[] tubeButtons;

	public FPLUIButton backButton;

	private void AssignButtonCallbacks()
	{
		specialButton.OnClick 	+= SpecialButtonClicked;
		tubesButton.OnClick 	+= TubesButtonClicked;
		coinsButton.OnClick 	+= CoinsButtonClicked;
		backButton.OnClick += GoBack;

	    foreach (var tubeButton in tubeButtons)
	    {
	        tubeButton.button.OnClick += TubeLinkClicked;
	    }
	}

    /// <summary>
    /// Needs pBoostData to hold at least as many entries as tubeButtons; any extra entries are
    /// ignored.
    /// </summary>
    private void AssignTubeData(List<BoostStoreData> pBoostData)
    {
        int index = 0;

        foreach (var tubeButton in tubeButtons)
        {
            tubeButton.boostData = pBoostData[index];
            tubeButton.UpdateIcon();
            tubeButton.UpdateBoostAmount();

            index++;
        }
    }

	public override void Start()
	{
		base.Start();
	    if (camera != null)
	    {
	        camera.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
	    }
		AssignButtonCallbacks();

		List<BoostStoreData> boostDatas = InventoryManager.Singleton.BoostsInfo;
		AssignTubeData(boostDatas);
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, GoBack);
		ArcadeAnalyticsTracking.Singleton.TrackEnteredStoreScreen();
	}

    /// <summary>
    /// One-shot override for going back: GoBackScreen runs it instead of the normal navigation and
    /// then clears it.
    /// </summary>
    public static System.Action GoBackCode;
    
    void SpecialButtonClicked(FPLUIAnimatedButton pButton)
    {
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
        _menuController.Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_SPECIAL, null);
    }

	void TubesButtonClicked(FPLUIAnimatedButton pButton)
    {
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
        _menuController.Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_TUBES, null);
    }

	void CoinsButtonClicked(FPLUIAnimatedButton pButton)
    {
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
        _menuController.Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_COINS, null);
    }

	void TubeLinkClicked(FPLUIAnimatedButton pButton)
    {
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
        // The clicked button carries a NewBoostItem, whose boostData id is handed to the tubes
        // screen through the callback below.
        var boost = pButton.GetComponent<NewBoostItem>();
        _menuController.Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_TUBES,
            newScreen =>
            {
                var caveScreen = (NewPolarCaveScreen) newScreen;
                caveScreen.PreselectBoost(boost.boostData.id);
            });
    }
	void GoBack(FPLUIButton pButton)
	{
		GoBackScreen();
	}

	public void OnDestroy()
	{
	}

	private void OnDisable()
	{
		// Unbinds the gamepad B handler that Start registered.
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, GoBack);
	}

	private void GoBackScreen()
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");
		if (GoBackCode != null)
		{
			GoBackCode();
			GoBackCode = null;
		}
		else
		{
			var lastScreen = _menuController.PeekWithoutLoading();
			// Level select is reached through the arcade loading screen set to LEVEL_SELECT_LOAD,
			// instead of a plain GoBack.
			if (lastScreen == MenuManager.Screens.LEVEL_SELECT)
			{
				PolarBowlerArcadeLoadingScreen.currentTypeOfLoading 
					= PolarBowlerArcadeLoadingScreen.LoadType.LEVEL_SELECT_LOAD;
				_menuController.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN, null);
			}
			else
			{
				_menuController.GoBack();
			}
		}
	}

	void GoBack(JoystickButtons pButton)
	{
		GoBackScreen();
	}
}
