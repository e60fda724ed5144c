/*
 * Starts loading a level by choosing the loading screen's load type and switching to the arcade
 * loading screen. The switch goes through the MenuManager on the object tagged "MenuController".
 * If no level is selected or no manager is found, the normal path does nothing.
 */
using UnityEngine;

public class LoadLevelHelper  
{
	public static void LoadSelectedLevel ()
	{
		LevelData level = LevelSelectProcessUtils.GetSelectedLevel();
		
		if(level != null)
		{
			GameObject menuController = GameObject.FindGameObjectWithTag("MenuController");
			
			MenuManager manager = null;
			
			if(menuController) 
			{
				manager = menuController.GetComponent<MenuManager>();
			}
			
			if(manager != null)
			{
				// The tutorial manager is told about the level before the load type is chosen, and
				// only when a manager exists.
				ArcadeTutorialManager.LevelWillBeEntered(LevelSelectProcessUtils.GetSelectedLevel());

				bool isPackageDLC = false;
				bool isLevelDLC = false;

				// DLC flags are read only when both a package and a level are selected; otherwise
				// both stay false and the normal load type is used.
				if(LevelSelectProcessUtils.GetSelectedPackage() != null && LevelSelectProcessUtils.GetSelectedLevel() != null)
				{
					isPackageDLC = LevelSelectProcessUtils.GetSelectedPackage().IsDLC;
					isLevelDLC = LevelSelectProcessUtils.GetSelectedLevel().IsDLC;
				}

				// A download load is chosen when either the package or the level is flagged as
				// DLC.
				if(LevelSelectProcessUtils.GetSelectedPackage() != null && (isPackageDLC || isLevelDLC))
				{
					PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.DOWNLOAD_LOAD;
				}
				else
				{
					PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.NORMAL_LEVEL_LOAD;
				}

				manager.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN, null);
			}
		}
	}
	
	public static void LoadSelectedLevelInProfileMode()
	{
		// The start time, next screen and PROFILE_LOAD type are set before the manager lookup, so
		// they persist even when no manager is found.
		PlayerPrefs.SetFloat("StartLoadingTime", Time.time);

		LoadingManager.nextScreen = "profile_scene";

		PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.PROFILE_LOAD;
		
		GameObject menuController = GameObject.FindGameObjectWithTag("MenuController");
		
		MenuManager manager = null;
		
		if(menuController) 
		{
			manager = menuController.GetComponent<MenuManager>();

			if(manager != null)
			{
				manager.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN, null);
			}
		}
	}
}
