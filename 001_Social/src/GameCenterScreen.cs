/*
 * A screen that switches between sub-menus. Each sub-menu is a prefab in gameCenterMenus, with a
 * matching animation label at the same index in gameCenterMenuLabels. Initialize hooks up the back
 * button and opens menu 0. Update opens the menu whose button sprite was clicked that frame.
 * CreateMenu acts only when the index changes: it destroys the current menu, plays the label,
 * instantiates the new prefab at menuCenterReference and records it. The back button removes the
 * current menu and goes to the main menu.
 */
using UnityEngine;

public class GameCenterScreen : PolarBowlerMenuScreen 
{
	public FPLUIAnimatedButton 	backButton;
	public BELVONIASprite[] 			menuButtons;
	public GameObject[] 		gameCenterMenus;
	public string[] 			gameCenterMenuLabels;
	public Transform 			menuCenterReference;
	
	protected GameObject 		_currentMenu;
	/// <summary>
	/// -1 means no menu is open, so the first CreateMenu(0) always runs.
	/// </summary>
	protected int 				_currentMenuIndex = -1;
	
	protected FPLUIAnimatedButton BackButton
	{
		get{
			if(backButton == null && LogManager.AllowsLog()){Debug.LogError("backButton is null in GameCenterScreen");}
			return backButton;
		}
	}
	
	protected BELVONIASprite[] MenuButtons
	{
		get{
			if(menuButtons == null && LogManager.AllowsLog()){Debug.LogError("menuButtons is null in GameCenterScreen");}
			return menuButtons;
		}
	}
	
	protected GameObject[] GameCenterMenus
	{
		get{
			if(gameCenterMenus == null && LogManager.AllowsLog()){Debug.LogError("gameCenterMenus is null in GameCenterScreen");}
			return gameCenterMenus;
		}
	}
	
	protected string[] GameCenterMenuLabels
	{
		get{
			if(gameCenterMenuLabels == null && LogManager.AllowsLog()){Debug.LogError("gameCenterMenuLabels is null in GameCenterScreen");}
			return gameCenterMenuLabels;
		}
	}
	
	protected Transform MenuCenterReference
	{
		get{
			if(menuCenterReference == null && LogManager.AllowsLog()){Debug.LogError("menuCenterReference is null in GameCenterScreen");}
			return menuCenterReference;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Button i opens menu i. Every clicked index must therefore exist in the menu and label
		// arrays too.
		for(int i=0; i < MenuButtons.Length; i++)
		{
			if (Input.GetMouseButtonDown (0) && MenuButtons[i].HitTest(Input.mousePosition)) 
			{
				CreateMenu(i);
			}
		}
	}
	
	public override void Initialize ()
	{
		BackButton.OnClick += BackButtonPressed;
		CreateMenu(0);
	}
	
	protected void BackButtonPressed(FPLUIAnimatedButton pSender)
	{
		RemoveCurrentMenuFromScreen();
		_menuController.Goto(MenuManager.Screens.MAIN_MENU, null);
	}
	
	protected void CreateMenu(int pMenuIndex)
	{
		if(_currentMenuIndex != pMenuIndex)
		{
			RemoveCurrentMenuFromScreen();
			AnimatedSprite.GotoAndPlay(GameCenterMenuLabels[pMenuIndex]);
			GameObject newMenu = (GameObject)Instantiate(GameCenterMenus[pMenuIndex]);
		
			if(newMenu != null)
			{
				newMenu.transform.position = MenuCenterReference.position;
				newMenu.transform.parent = this.transform;
			}
			else
			{
				if(LogManager.AllowsLog()){Debug.LogError("Error creating menu with index: " + pMenuIndex + " in GameCenterScreen");}
			}
			
			_currentMenu = newMenu;
			_currentMenuIndex = pMenuIndex;
		}
	}
	
	protected void RemoveCurrentMenuFromScreen()
	{
		if(_currentMenu != null)
		{
			// DestroyImmediate removes the old menu at once instead of at the end of the frame,
			// before the new one is instantiated.
			DestroyImmediate(_currentMenu);
		}
	}
}
