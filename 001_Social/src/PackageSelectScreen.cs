/*
 * Drives the package choice menu, where the player picks the snow package (which leads to arcade
 * level select) or the ten-pin package, opens the store, or goes back to the main menu; gamepad B
 * also goes back. Start runs the base Initialize hook first, which wires the buttons and the
 * weekly levels button. The coroutine then reads the "window_button" child, hides its update
 * button and fills the stars label for package "p2". ShowUpdateUI starts a download flow that
 * overlays an activity indicator and progress bar and downloads the "p2" bundle through
 * DownloadablePackagesManager. Completion or cancel tears the overlay down again, and
 * _updateControl is the state these callbacks share.
 */
using UnityEngine;
using System.Collections;

public class PackageSelectScreen : PolarBowlerMenuScreen
{
	/// <summary>
	/// Resources path of the prefab that ShowUpdateUI instantiates as the download overlay; the
	/// prefab must carry an UpdateControl component.
	/// </summary>
	private const string DOWNLOAD_MORE_LEVELS_ANIMATION_PF = "prefabs/ui/pb_levels_downloadlevels_screen_animation";
		
	public FPLUIButton snowPackageButton;
	public FPLUIButton tenPinPackageButton;
	public FPLUIButton storeButton;
	public FPLUIButton backButton;
	public BELVONIAText starsInPackageText;
	
	FPLUIAnimatedButton _updateButton;
	[SerializeField]
	private FPLUIAnimatedButton _weeklyLevelsButton;
	[SerializeField]
	private WeeklyLevelsNotificationChecker _notificationChecker;
		
	/// <summary>
	/// Animated sprite on the "window_button" child, cached in LoadPackageInformation; the snow
	/// press and download completion both act on it.
	/// </summary>
	BELVONIAAnimatedSprite _windowAnimation;
	ActivityIndicatorScreenController _activiyIndicator;
	/// <summary>
	/// Component of the instantiated download overlay; set in ShowUpdateUI, then destroyed and set
	/// back to null by cancel or completion.
	/// </summary>
	UpdateControl _updateControl;
	private string _serverTimeString;
	
	/// <summary>
	/// Created on first access and reused afterwards, so starting, stopping and parenting the
	/// overlay all use the same indicator instance.
	/// </summary>
	public ActivityIndicatorScreenController ActiviyIndicator
	{
		get
		{
			if (_activiyIndicator == null)
				_activiyIndicator = new ActivityIndicatorScreenController(gameObject, true, false);
			
			return _activiyIndicator;
		}
	}
	
	#region "Unity Calls"
	
	/// <summary>
	/// base.Start calls Initialize, so the click handlers are assigned before the coroutine and the
	/// gamepad mapping. StartCoroutine runs LoadPackageInformation synchronously up to its first
	/// yield, so the stars label is already filled when Start returns.
	/// </summary>
	public override void Start()
	{
		base.Start();		
		StartCoroutine(LoadPackageInformation());		
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, new GamepadController.ButtonDelegate(GoBack));
		
		
		// Each button is unsubscribed and then subscribed again, leaving all four registered with
		// the navigator in the order back, snow, ten-pin, store.
		SelectableComponentNavigatorManager.Instance.Unsubscribe(snowPackageButton);
		SelectableComponentNavigatorManager.Instance.Unsubscribe(tenPinPackageButton);
		SelectableComponentNavigatorManager.Instance.Unsubscribe(storeButton);
		SelectableComponentNavigatorManager.Instance.Unsubscribe(backButton);
		SelectableComponentNavigatorManager.Instance.Subscribe(backButton);
		SelectableComponentNavigatorManager.Instance.Subscribe(snowPackageButton);
		SelectableComponentNavigatorManager.Instance.Subscribe(tenPinPackageButton);
		SelectableComponentNavigatorManager.Instance.Subscribe(storeButton);
	}
	
	#endregion
	#region "Methods"
	private IEnumerator LoadPackageInformation ()
	{
		// Expects a "window_button" child holding an "update_button" child; Transform.Find returns
		// null when either is missing.
		Transform arcticPackage = this.transform.Find("window_button");
		Transform updateButtonTr = arcticPackage.Find("update_button");
		updateButtonTr.gameObject.active = false;
		_windowAnimation = arcticPackage.gameObject.GetComponent<BELVONIAAnimatedSprite>();
		UpdateStarsText();
		
		yield return null;
	}
	
	public override void Initialize()
	{
		snowPackageButton.OnClick = OnSnowPackagePress;
		tenPinPackageButton.OnClick = OnTenPinPackagePress;
		backButton.OnClick = OnBackButtonPress;
		storeButton.OnClick = OnCartButtonPress;
		InitializeWeeklyButton();
	}
	
	/// <summary>
	/// Initializes the weekly levels button.
	/// </summary>
	private void InitializeWeeklyButton()
	{
		if (_weeklyLevelsButton)
		{
			bool weeklyLevelsAvailable = PlayerPrefs.HasKey("WL_LevelsBundleURL");
			
			weeklyLevelsAvailable = false; // Preapproved version in QA. Disabling feature. //
			if (weeklyLevelsAvailable)
			{
				string url = PlayerPrefs.GetString("WL_LevelsBundleURL");
				// Version 0 of the bundle at the stored URL counts as cached, so the button works
				// offline when that cache entry exists and otherwise needs a connection.
				bool isVersionCached = Caching.IsVersionCached(url, 0);
				bool isInternetAvailable = PolarBowlerUtils.InternetConnectionAvailable();
				
				// Example: with no cached bundle and no connection this goes to the else branch,
				// which disables the button the same way as when no URL was stored.
				if (isVersionCached || isInternetAvailable)
				{
					_weeklyLevelsButton.OnClick = GotoWeeklyLevels;
					if (_notificationChecker)
					{
						_notificationChecker.UpdateNotificationText();
					}
				}
				else
				{
					// The IsSubscribed check means Unsubscribe is only called for a button the
					// navigator holds; the button is then disabled and its sprite stops resetting
					// when it becomes visible.
					if (SelectableComponentNavigatorManager.Instance.IsSubscribed(_weeklyLevelsButton))
					{
						SelectableComponentNavigatorManager.Instance.Unsubscribe(_weeklyLevelsButton);
					}
					_weeklyLevelsButton.AnimatedSprite.ResetWhenBecameVisible = false;
					_weeklyLevelsButton.IsDisable = true;
				}
			}
			else // no info avaliable, weekly leves not available
			{
				if (SelectableComponentNavigatorManager.Instance.IsSubscribed(_weeklyLevelsButton))
				{
					SelectableComponentNavigatorManager.Instance.Unsubscribe(_weeklyLevelsButton);
				}
				
				_weeklyLevelsButton.AnimatedSprite.ResetWhenBecameVisible = false;
				_weeklyLevelsButton.IsDisable = true;
			}
		}
	}
	
	/// <summary>
	/// Lets the player go to weekly levels.
	/// </summary>
	/// <param name='sender'>
	/// Sender button
	/// </param>
	private void GotoWeeklyLevels(FPLUIAnimatedButton sender)
	{
		// Cleared before Goto, so the weekly levels screen sees false for this entry point.
		WeeklyLevelsScreen.LoadedFromLevelSelect = false;
		_menuController.Goto(MenuManager.Screens.WEEKLY_LEVELS_SCREEN, null);
	}
	
	
	/// <summary>
	/// Same effect as GoBack: MAIN_MENU is recorded in MenuManager.saveScreen before navigating
	/// there.
	/// </summary>
	public void OnBackButtonPress (FPLUIButton sender)
	{
		MenuManager.saveScreen = MenuManager.Screens.MAIN_MENU;
		_menuController.Goto(MenuManager.Screens.MAIN_MENU, null);
	}
	
	/// <summary>
	/// Gamepad B handler registered in Start and removed again in OnDisable.
	/// </summary>
	private void GoBack (JoystickButtons pButton)
	{
		MenuManager.saveScreen = MenuManager.Screens.MAIN_MENU;
		_menuController.Goto(MenuManager.Screens.MAIN_MENU, null);
	}
	
	public void OnSnowPackagePress (FPLUIButton sender)
	{		
		// Marks the window sprite to reset the next time it becomes visible, then leaves for the
		// arcade loading screen in level select mode.
		_windowAnimation.ResetWhenBecameVisible = true;
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_button_mode_select");
		PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.LEVEL_SELECT_LOAD;
		_menuController.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN, null);
	}
	
	public void OnTenPinPackagePress (FPLUIButton sender)
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_button_mode_select");
		// Unlike the snow package, this does not navigate through the menu manager; opening the
		// package is left to PBFFOpenerBinding.
		PBFFOpenerBinding.TryToOpenPBFF();
	}
	
	public void OnCartButtonPress (FPLUIButton sender)
	{	
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_cart_button");			
		_menuController.Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_BASIC, null);
	}
	
	public void ShowNoConectionPopUp(FPLUIAnimatedButton sender)
	{
		AlertPopup dialog = new AlertPopup("Connection Error","Check your Internet settings");
		dialog.Show();
	}
	
	/// <summary>
	/// Starts the indicator with an empty message, instantiates the overlay with its download bar
	/// hidden and its button wired to cancel, then starts the download.
	/// </summary>
	public void ShowUpdateUI(FPLUIAnimatedButton sender)
	{
		ActiviyIndicator.SetLoadingMessage(string.Empty);
		ActiviyIndicator.StartActivityIndicator();
		GameObject loadingElement = Resources.Load(DOWNLOAD_MORE_LEVELS_ANIMATION_PF) as GameObject;		
		GameObject newLoadingElement = Instantiate(loadingElement) as GameObject;
		// Renamed because Instantiate appends "(Clone)" to the prefab's name.
		newLoadingElement.name = "pb_levels_downloadlevels_screen_animation";
		_updateControl = newLoadingElement.GetComponent<UpdateControl>();
		_updateControl.ShowDownloadBar(false);
		_updateControl.UpdateButton.OnClick = OnCancelDownloadButtonClick;
		
		// Parented under the indicator's screen object at local position (0, 0, -7).
		_updateControl.transform.parent = ActiviyIndicator.ScreenObject.transform;
		Vector3 localPos = Vector3.zero;
		localPos.z = -7;
		_updateControl.transform.localPosition = localPos;
		
		StartDownloadProcess();
	}
	
	/// <summary>
	/// Cancels the manager's current download, destroys the overlay if one exists and stops the
	/// indicator.
	/// </summary>
	private void OnCancelDownloadButtonClick(FPLUIAnimatedButton sender)
	{		
		DownloadablePackagesManager.Instance.CancelCurrentDownload();		
		StopCoroutine("StartDownloadProcess");		
		if (_updateControl)
		{			
			Destroy(_updateControl.gameObject);
			_updateControl = null;
		}
		ActiviyIndicator.StopActivityIndicator(true);
	}	
	
	/// <summary>
	/// Finds the first DLC package with Id "p2" and requests its levels bundle at LevelsVersion,
	/// passing OnDownloadComplete and OnDownloadProgress as the callbacks.
	/// </summary>
	private void StartDownloadProcess()
	{
		PackageData dlcPackage = PackageInfoLoader.GetDLCPackages().Find(p => { return p.Id.Equals("p2"); });
		string levelsURL = dlcPackage.LevelsBundleURL;
		DownloadablePackagesManager.Instance.DownloadBundleWithURL(levelsURL, dlcPackage.LevelsVersion, OnDownloadComplete, OnDownloadProgress);
	}
	
	/// <summary>
	/// Only a non-null bundle selects the package; the stars label, the indicator and the overlay
	/// are cleaned up whether or not a bundle arrived.
	/// </summary>
	private void OnDownloadComplete(AssetBundle bundle)
	{		
		if (bundle != null)
		{
			if (LogManager.AllowsLog()) Debug.Log("Download complete");
			
			// get dlc package information
			PackageData dlcPackage = PackageInfoLoader.GetBasicPackages().Find(p => { return p.Id.Equals("p2"); });
			
			// save the state of dlc packages;
			PackageInfoLoader.SaveCurrentDLCPackagesState();
			
			// The bundle is attached to the package object before SelectPackage is called.
			dlcPackage.LevelsBundle = bundle;
			
			LevelSelectProcessUtils.SelectPackage(dlcPackage);			
			
			_windowAnimation.GotoAndStop("default");
		}
		// UpdateStarsText chooses where the total comes from based on whether a package is
		// selected, which SelectPackage may just have changed.
		UpdateStarsText();
		ActiviyIndicator.StopActivityIndicator(true);		
		// Skipped if cancelling has already destroyed the bar and cleared _updateControl.
		if (_updateControl)
		{
			Destroy(_updateControl.gameObject);
			_updateControl = null;
		}
	}	
	
	private void OnDownloadProgress (float progress)
	{
		// Maps a 0–100 progress value to the bar's 0–1 range; for example, 40 becomes 0.4, and
		// values outside 0–100 clamp to 0 or 1.
		_updateControl.ProgressBar.Progress = Mathf.InverseLerp(0, 100, progress);
	}
	
	/// <summary>
	/// Shows "earned/total" for package "p2"; for example, 12 earned of 45 gives "12/45". Nothing
	/// happens when the label is not assigned.
	/// </summary>
	private void UpdateStarsText ()
	{
		if (starsInPackageText != null)
		{
			PlayerPackageStatus packageStatus = PlayerPackageStatusManager.Instance.PlayerPackageStatusForPackageWithId("p2");
			// Earned stars always come from the player's package status, whichever source supplies
			// the total.
			int starsEarned = packageStatus.AmountOfEarnedStarsInPackage();
			
			CurrentPackageInformation currentPackageInfo = null;
			// the info might be the current or one saved in the player prefs, check it
			if (LevelSelectProcessUtils.GetSelectedPackage() == null)
			{
				// selected package is null, get info from the player prefs
				currentPackageInfo = new CurrentPackageInformation(GameProgressManager.ReadPackageInfo("p2"));
			}
			else
			{
				// When a package is selected, the default constructor is used instead of the saved
				// "p2" info.
				currentPackageInfo = new CurrentPackageInformation();
			}
			
			if (currentPackageInfo != null)
			{
				// create info
				int totalStars = currentPackageInfo.AmountOfStarsInPackage();
				starsInPackageText.Text = starsEarned + "/" + totalStars;
			}
		}
	}
	
	#endregion
	
	/// <summary>
	/// Undoes the B mapping from Start; a new delegate for the same method and instance compares
	/// equal to the one registered there.
	/// </summary>
	private void OnDisable()
	{
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, new GamepadController.ButtonDelegate(GoBack));
	}
}
