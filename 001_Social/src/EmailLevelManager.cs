/*
 * Polls a static level string every frame. Once it holds anything but the literal "false", it
 * sends the menu to the arcade loading screen in mail-load mode and quits any running arcade
 * level. Clearing the static _loadFromMail flag stops this from repeating. LoadLevelFromEmail sets
 * the flag again and performs the same switch directly, also storing the data and setting
 * comeFromEditor.
 */
using UnityEngine;

public class EmailLevelManager : PolarBowlerMenuScreen
{
	string currentData;
    public GameObject emailManager;
	public bool createOnStart = true;
    public static string levelData = "false";
    public static bool _loadFromMail = true;
    // Use this for initialization
    public override void Start()
    {
        // Keeps the object alive across scene loads so that Update keeps polling.
        DontDestroyOnLoad(gameObject);
    }
	
    public string CurrentData
    {
        get { return currentData; }
        set { currentData = value; }
    }


    public void Update()
    {
        if(!levelData.Equals("false") && _loadFromMail)
        {
            if(LogManager.AllowsLog())
				Debug.Log("Load Level from mail");

            // Cleared first, so later frames skip this block until the flag is set true again.
            _loadFromMail = false;
            PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.MAIL_LOAD;
            MenuManager.currentIngame = MenuManager.Ingames.ARCADE;
            _menuController.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN);

            if (ArcadeBowlingLevelController.GetInstance())
                ArcadeBowlingLevelController.GetInstance().QuitGame(false);

        }
    }

    private void LoadLevelFromEmail(string pData)
    {
        _loadFromMail = true;
        currentData = pData;
        PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.MAIL_LOAD;
        MenuManager.currentIngame = MenuManager.Ingames.ARCADE;
        MenuManager.comeFromEditor = true;

        MenuManager menuManager = GameObject.FindGameObjectWithTag("MenuController").GetComponent<MenuManager>();
        menuManager.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN);

        if (ArcadeBowlingLevelController.GetInstance())
            ArcadeBowlingLevelController.GetInstance().QuitGame(false);
    }

}
