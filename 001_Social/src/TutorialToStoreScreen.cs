/*
 * Tap target that ends the tutorial game and then loads the first regular level of the selected
 * package.
 */
using System;
using System.Collections.Generic;

public class TutorialToStoreScreen : PolarBowlerMenuScreen
{
    public FPLUITap screenTap;

    public override void Start ()
    {
        if(screenTap == null && LogManager.AllowsLog())
        {
            UnityEngine.Debug.LogError("Screen tap is not assigned...");
        }
		
        screenTap.OnTap += OnTap;       
    }
	
    /// <summary>
    /// Sets the loading type, quits the game if a level controller exists and notifies game-end
    /// observers. It then queues GotoFirstLevel to run when NewPolarCaveScreen returns to its
    /// previous screen, and moves to the loading screen.
    /// </summary>
    public void OnTap(FPLUITap pSender)
    {
        PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.TUBE_SELECT_LOAD;
        
        if (ArcadeBowlingLevelController.GetInstance()) {
            ArcadeBowlingLevelController.GetInstance ().QuitGame (true);
        }
        
        GameEventObservable.Instance.NotifyObserversThatGameDidEnd ();
        
        NewPolarCaveScreen.SetExecuteOnGotoPreviousScreen (new Action (GotoFirstLevel));
        
        _menuController.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN);                
    }

    private void GotoFirstLevel ()
    {        
        var package = new CurrentPackageInformation (LevelSelectProcessUtils.GetSelectedPackage ());

        List<LevelData> allPackages = package.RegularLevelsInPackage ();
        
        // Needs at least one regular level in the package. An empty list makes this index throw.
        LevelSelectProcessUtils.SelectLevel (allPackages [0]);
        
        LoadLevelHelper.LoadSelectedLevel ();
    }
}
