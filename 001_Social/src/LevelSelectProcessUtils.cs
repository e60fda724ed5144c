using UnityEngine;

/*
 * Utility class to find what level the player selected in the level selection screens and
 * store information about process of selection and level launching
 */
public class LevelSelectProcessUtils
{
	//The chosen package when player goes to packages screen
	private static PackageData _selectedPackage = null;
	
	//The chosen level while browsing levels screen
	private static LevelData _selectedLevel;
	
	//Status of the selected package (read from save file or created)
	private static PlayerPackageStatus _selectedPackageStatus;
	
	//Model defining the status of levels in a package
	private static CurrentPackageInformation _selectedPackageInfo;
	
	//Copy of amount of stars on level before level ended
	private static int _starsOnSelectedLevelBeforePlaying;
	
	public static void SelectPackage(PackageData package)
	{
		_selectedPackage = package;
		// The status comes from the manager rather than being created here, so later writes
		// through it, such as the last played level, reach the same object the manager holds.
		_selectedPackageStatus = PlayerPackageStatusManager.Instance.PlayerPackageStatusForPackageWithId(package.Id);
		// Built with no package; callers that need level data build their own
		// CurrentPackageInformation from the package.
		_selectedPackageInfo = new CurrentPackageInformation();
	}
	
	public static void SelectLevel(LevelData level)
	{		
		_selectedLevel = level;
		// A null level clears the selection but keeps the previous star copy and last played level
		// id.
		if(level != null)
		{
			//Copy stars count (helps to compare analytics data)
			_starsOnSelectedLevelBeforePlaying = level.LevelStatus.Stars;

			PlayerPackageStatus levelStatus = PlayerPackageStatusManager.Instance.PlayerPackageStatusForPackageWithId(level.PackageId);
			levelStatus.IdOfLastLevelPlayed = level.LevelId;
		}
	}
	
	public static PackageData GetSelectedPackage()
	{
		return _selectedPackage;
	}
	
	public static LevelData GetSelectedLevel()
	{
		return _selectedLevel;
	}
	
	public static CurrentPackageInformation GetCurrentPackageInformation()
	{
		return _selectedPackageInfo;	
	}
	
	public static PlayerPackageStatus GetSelectedPackageStatus()
	{
		return _selectedPackageStatus;
	}
	
	public static int GetStarsOnSelectedLevelBeforePlaying()
	{
		return _starsOnSelectedLevelBeforePlaying;
	}
	
	/// <summary>
	/// The star copy is not reset here; it keeps the value from the last selected level.
	/// </summary>
	public static void ClearSelection()
	{
		_selectedPackage = null;
		_selectedLevel = null;
		_selectedPackageStatus = null;
		_selectedPackageInfo = null;
	}
}
