/*
 * Keeps a static list of named console commands, each with help text and a callback, and a single
 * persistent DebugManager that owns the debug console. The first DebugManager to wake creates the
 * shared console and registers cheat commands one second later; any later copy destroys itself.
 * Tab opens the console and Escape closes it. In the editor or non-production builds, OnGUI draws
 * a Console button while the console is hidden and draws the console while it is shown. Command
 * handlers read their arguments from index 1 of the array they receive.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ConsoleCommands
{
	public delegate void Command(string[] Params);

	public class ConsoleCommand
	{
		public string CommandText;
		public string HelpText;
		public Command Callback;
		
		public ConsoleCommand(string CommandText, string HelpText, Command Callback)
		{
			this.CommandText = CommandText;
			this.HelpText = HelpText;
			this.Callback = Callback;
		}
		
	}
	
	/// <summary>
	/// Each AddCommand call replaces this with a new array, so a reference taken earlier will not
	/// see commands added later.
	/// </summary>
	public static ConsoleCommand[] Commands = new ConsoleCommand[0];
	
	/// <summary>
	/// Grows the array by one each call: with 3 commands, size becomes 4 and the new entry goes to
	/// index 3. Names are not checked, so adding a name twice stores two entries.
	/// </summary>
	public static void AddCommand(string cName, Command userCommand, string help)
	{
		int size = Commands.Length+1;
		
		ConsoleCommand[] newGroup= new ConsoleCommand[size];
		
		//Copy our list in the new Array
		System.Array.Copy(Commands, newGroup, Commands.Length);
		
		//Add the new element to the end of the array.
		newGroup[size-1] = new ConsoleCommand(cName, help, userCommand);
		
		
		Commands = newGroup;
	}
	
	public static void MyCommandDelegate(string[] Params)
	{
	}
}

public class DebugManager : MonoBehaviour{	
	#region Constructor Methods
	public DebugManager ()
	{
		
	}
	#endregion
	
	#region MonoBehaviour Methods
	/// <summary>
	/// Static so the single console outlives any one instance; while it is null, no manager has
	/// initialized yet.
	/// </summary>
	private static DebugConsole DebugConsole = null;
	
	public bool ConsoleEnabled
	{
		get
		{
			// Reads false until the first Awake has created the console.
			return DebugConsole != null ? DebugConsole.DisplayConsole : false;
		}
	}
	
	private void Awake()
	{			
		// Only the first instance survives scene loads and creates the console, so only one
		// manager reads keys and draws GUI.
		if( DebugConsole == null )
		{
			DebugManager.DontDestroyOnLoad( gameObject );
			DebugConsole = new DebugConsole();
			// The string must match the method name. Commands exist only after this one-second
			// delay.
			Invoke("InitializeCommands", 1f);
		}
		else
		{
			Destroy( this.gameObject );
		}
	}
	
	private void Update()
	{			
		if( Input.GetKeyDown( KeyCode.Tab ) )
		{
			DebugConsole.DisplayConsole = true;
		}
		
		// Escape is checked after Tab, so if both are pressed in the same frame the console ends
		// up closed.
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			DebugConsole.DisplayConsole = false;
		}
	}
	
	
	private void OnGUI()
	{
		// In production builds outside the editor nothing is drawn, but Update can still change
		// DisplayConsole.
		if(Application.isEditor || !BuildDefinitions.IsProductionBuild())
		{ 
			
			if( !DebugConsole.DisplayConsole )
			{
				// An 80x40 button centred at the top: at screen width 1024, x = 512 - 40 = 472.
				if( GUI.Button(  new Rect( ( Screen.width / 2 ) - 40, 0, 80, 40 ), "Console"  ) )
				{
					DebugConsole.DisplayConsole = true;
				}
			}
			
			
			if( DebugConsole.DisplayConsole )
			{													
				DebugConsole.OnGUI();
			}
        }
	}
	#endregion
	
	#region Console Methods
	/// <summary>
	/// Each call appends more entries, so running this again would register every command twice.
	/// </summary>
	private void InitializeCommands()
	{	
		ConsoleCommands.AddCommand("set.money", SetMoneyCommand, "set.money [AMOUNT]");
		ConsoleCommands.AddCommand("set.boost_amount", SetBoostAmount, "set.boost.amount [BOOST_ID] [AMOUNT]");
		ConsoleCommands.AddCommand("alltozero", GiveUpEarthlyPossessions, "alltozero");
		ConsoleCommands.AddCommand("delete.player.prefs", DeletePlayerPrefs, "delete.player.prefs");
		ConsoleCommands.AddCommand("unlock.levels", UnlockLevels, "unlock.levels");
		ConsoleCommands.AddCommand("unlock.boosts", UnlockAllBoosts, "unlock.boosts");
		ConsoleCommands.AddCommand("crate.time", PrintTimeForCrate, "crate.time");
		ConsoleCommands.AddCommand("unlock.levels.until", UnlockLevelsUntil, "unlock.levels.until [AMOUNT]");
		ConsoleCommands.AddCommand("achievements.progress", TestAchievements, "achievements.progress");
		ConsoleCommands.AddCommand("brandboost", ShowBrandBoost, "brandboost");
	}

	private void TestAchievements(string[] parameters) {
	}
	
	private void SetMoneyCommand(string[] parameters)
	{
		// int.Parse throws on a non-numeric argument, and a missing argument makes parameters[1]
		// out of range.
		InventoryManager.Singleton.SetCoins( int.Parse (parameters[1]) );
	}
	
	private void SetBoostAmount(string[] parameters)
	{
		string name = parameters[1];
		int amount  = int.Parse( parameters[2] );
		
		// The name must match a POWERUPS_TYPE member exactly, or Enum.Parse throws.
		Character.POWERUPS_TYPE type = (Character.POWERUPS_TYPE)System.Enum.Parse(typeof(Character.POWERUPS_TYPE), name);
		
		InventoryManager.Singleton.SetBoostAmount( type, amount );
	}	
    
    private void GiveUpEarthlyPossessions(string[] parameters)
	{
		InventoryManager.Singleton.SetCoins(0);
		
		List<BoostStoreData> boosts = InventoryManager.Singleton.BoostsInfo;
		
		// Zeroes each boost listed in BoostsInfo, after the coins.
		foreach( BoostStoreData boost in boosts )
		{
			InventoryManager.Singleton.SetBoostAmount( boost.id, 0 );
		}
	}
	
	private void DeletePlayerPrefs(string[] parameters)
	{
		PlayerPrefs.DeleteAll();
	}
	
	private void UnlockAllBoosts(string[] parameters)
	{
		// Each key is set to the string "true".
		string [] boostUnlockedPrefKeys = { 	"JET_UNLOCKED", 
												"TESLA_UNLOCKED",
												"MAGNET_UNLOCKED", 
												"CIRCUS_UNLOCKED", 
												"SUPERSUIT_UNLOCKED", 
												"SNOWBALL_UNLOCKED" ,
												"VIALS_UNLOCKED",
												"HORSESHOE_UNLOCKED",
												"WINGS_UNLOCKED",
												"UNICORN_UNLOCKED"};
		
		foreach(string boost in boostUnlockedPrefKeys)
		{
			PlayerPrefs.SetString(boost, "true");
		}
	}

	private void UnlockLevels( string[] parameters )
	{
		CurrentPackageInformation packageInfo = new CurrentPackageInformation();
		// IDs are built as "p2-level-" plus 0 up to this total minus one, so the levels must
		// follow that numbering.
		int levelCount = packageInfo.TutorialLevelsInPackage(false).Count + packageInfo.RegularLevelsInPackage().Count;
		PlayerPackageStatus ppStatus = LevelSelectProcessUtils.GetSelectedPackageStatus();
		for( int i = 0; i < levelCount; i++ )
		{
			string levelID = "p2-level-"+i;
			PlayerLevelStatus levelStatus = new PlayerLevelStatus( levelID );
			// Each level is recorded as completed with three stars, perfection, and pins and score
			// of 1.
			levelStatus.Stars = 3;
			levelStatus.Perfection = true;
			levelStatus.MaxPinsDropped = 1;
			levelStatus.MaxScoreAchieved = 1;
			ppStatus.PlayerCompletedLevelWithStatus(levelStatus);
		}
	}

	private void UnlockLevelsUntil( string[] parameters )
	{
		int limitIndex = int.Parse(parameters[1]);
		PlayerPackageStatus ppStatus = LevelSelectProcessUtils.GetSelectedPackageStatus();
		// An argument of 5 records p2-level-0 through p2-level-3; an argument of 1 or less records
		// none.
		for( int i = 0; i < limitIndex -  1; i++ )
		{
			string levelID = "p2-level-"+i;
			PlayerLevelStatus levelStatus = new PlayerLevelStatus( levelID );
			levelStatus.Stars = 3;
			levelStatus.Perfection = true;
			levelStatus.MaxPinsDropped = 1;
			levelStatus.MaxScoreAchieved = 1;
			ppStatus.PlayerCompletedLevelWithStatus(levelStatus);
		}
	}
	
	private void PrintTimeForCrate( string[] parameters )
	{
		Debug.Log("TIME FOR CRATE: "+DailyCrateState.TimeRemainingForDailyCrate);
	}

	private void ShowBrandBoost( string[] parameters )
	{
		//show brandboost
		GameEventObservable.Instance.NotifyObserversThatBoostScreenAppears();
		Debug.Log("SHOW BRANDBOOST CONSOLE");
	}

	#endregion
}
