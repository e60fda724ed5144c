/*
 * Lets the player pick a boost: each button shows its boost's frame, and every click goes to
 * OnPowerButton, which records the choice in the shared BoostManager. Choosing a boost can rebuild
 * the selected level instance from its prefab, controlled by the static createPrefab flag.
 * Navigation back happens only when the previous screen was in-game.
 */
using UnityEngine;

public class BoostSelectionScreen : PolarBowlerMenuScreen
{
	/// <summary>
	/// Static, so other code can set it false to skip the level rebuild for one selection;
	/// OnPowerButton sets it back to true after each accepted boost.
	/// </summary>
	public static bool createPrefab = true;
	
	public SinglePath mainCamera;
	public FPLUIAnimatedButton[] BoostButtons;
	public FPLUIAnimatedButton NoBoostButton;
	public BELVONIAText[] BoostAmount;
	public FPLUIButton controlsButton;
	
	private bool _noBoostSelected;
	
	public BoostManager MyBoostManager 
	{
		get { return BoostManager.Singleton; }
	}
	
	public bool NoBoostSelected
	{
		get 
		{ 
			return _noBoostSelected;
		}
		set
		{
			_noBoostSelected = value;
		}
	}
	
	public override void Initialize()
	{
		for(int i = 0; i < BoostButtons.Length; i++)
		{
			// Button index i is paired with boost index i of BoostManager, so the order of
			// BoostButtons must match the manager's boost order.
			BoostButtons[i].OnClick = new FPLUIAnimatedButton.OnButtonClickDelegate(OnPowerButton);
			if (BoostButtons[i] == NoBoostButton)
			{
				SetBoostOnButton(BoostButtons[i],"no_boost");
			}
			else 
			{
				SetBoostOnButton(BoostButtons[i],MyBoostManager.GetBoostByIndex(i).boostLabel);
			}
		}
		// Covers NoBoostButton whether or not it also appears in BoostButtons.
		NoBoostButton.OnClick = new FPLUIAnimatedButton.OnButtonClickDelegate(OnPowerButton);
	}

	public void OnControlsPressedDelegate(FPLUIButton sender)
	{		
		
		BELVONIASoundManager.PlaySoundEffect("sounds/tenPin/sfx/sound_UI_button_click");
		
		_menuController.Goto(MenuManager.Screens.CONTROL_SELECTION, null);
	}
	
	public void OnBackButtonPress(FPLUIButton sender)
	{		
		BELVONIASoundManager.PlaySoundEffect("sounds/tenPin/sfx/sound_UI_button_click");
		
		_menuController.Goto(MenuManager.Screens.NEW_PACKAGE_SELECT_SCREEN, null);
	}
	
	public void OnPowerButton(FPLUIAnimatedButton sender)
	{	
		BELVONIASoundManager.PlaySoundEffect("sounds/tenPin/sfx/sound_UI_button_click");
		
		if (sender == NoBoostButton)
		{
			// While the tutorial is at its boost step, the no-boost choice is ignored.
			if(TutorialManager.Singleton.CurrentPhase != TutorialManager.TUTORIAL_STEPS.BOOST_STEP)
			{
				MyBoostManager.SetSelectedBoost(Character.POWERUPS_TYPE.NONE, true);
				GoBackToGame();
			}
		}
		else 
		{
			int result = 0;
			// Selection is cleared first, so a click that is not accepted below leaves no boost
			// selected.
			MyBoostManager.SetSelectedBoost(Character.POWERUPS_TYPE.NONE, true);
			Boost boost = null;
			bool showBoost = false;
			
			for(int i = 0; i < BoostButtons.Length; i++)
			{
				if(sender == BoostButtons[i])
				{
					boost = MyBoostManager.GetBoostByIndex(i);
					// Only selects when the boost is missing or NONE, or when returning in game.
					// A missing boost selects no boost.
					if (boost == null || boost.boostID == Character.POWERUPS_TYPE.NONE || MenuManager.PreviousScreenId == MenuManager.Screens.INGAME)
					{
						result = i;
						MyBoostManager.SetSelectedBoost(boost == null ? Character.POWERUPS_TYPE.NONE : boost.boostID, false);	
						
						showBoost = true;
						
						TutorialManager.Singleton.StopGestureAnimation();
					}
				}
			}
			
			if (showBoost)
			{
				// The old level instance is destroyed and a fresh one made from the prefab, with
				// the pin count reset to 0.
				if (MenuManager.selectedLevelInstance && createPrefab)
				{
					GameObject.Destroy(MenuManager.selectedLevelInstance);
					MenuManager.selectedLevelInstance = null;
				}
				
				if(MenuManager.selectedLevelPrefab && createPrefab)
				{
					MenuManager.selectedLevelInstance = (GameObject)GameObject.Instantiate(MenuManager.selectedLevelPrefab);					
					HudControlsScreen.pinCount = 0;
				}
				
				createPrefab = true;
				
				GoBackToGame();
			}
		}
	}
	
	private void GoBackToGame()
	{
		// From any other screen the choice is stored but the screen stays.
		if (MenuManager.PreviousScreenId == MenuManager.Screens.INGAME)
		{
			_menuController.Goto(MenuManager.Screens.INGAME, null);
		}
	}

	public override void EnterIdleMode()
	{
	}

    private void SetBoostOnButton(FPLUIAnimatedButton pButton, string pBoostName)
    {
        // Each boost button needs a child named sprite holding an animated sprite whose frame
        // labels match the boost labels.
        pButton.transform.FindChild("sprite").GetComponent<BELVONIAAnimatedSprite>().GotoAndStop(pBoostName);
    }
}
