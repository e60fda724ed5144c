/*
 * Builds the level selection screen for the package held in LevelSelectProcessUtils, selecting a
 * default package first if none is set. LoadLevelPages splits the package into tutorial, regular
 * and DLC levels, sizes each group's grid from one button's sprite bounds and creates one scroll
 * page per layout page. DefineGoToPage and PopulatePageWithIndex both depend on that same page
 * order (tutorial, regular, DLC). Every created button goes into _levelButtons so the scroll
 * events can disable or cancel them together. Clicking a button stores the level through
 * LevelSelectProcessUtils and then loads it; a locked level shows a popup instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * Controller of the level selection screen. It calculates the pages and positions
 * of the level icons (tutorial, regular and downloadable levels), creates the level
 * buttons on each page and handles the selection of a level.
 * */
public class LevelSelectionController : MonoBehaviour {
	private const string LEVEL_SELECTION_BUTTON_PF = "prefabs/ui/pb_select_level_button";
	private const string LEVEL_PAGE_PF = "prefabs/ui/pb_level_page";
	/// <summary>
	/// Child path inside the button prefab whose sprite bounds give the cell size for every layout.
	/// </summary>
	private const string LEVEL_BUTTON_SPRITE_ID = "sprite/sprite";
	private const string DOWNLOAD_MORE_LEVELS_ANIMATION_PF = "prefabs/ui/pb_levels_downloadlevels_screen_animation";
	
	private const string TUTORIAL_PAGE_TITLE = "Training Arena";
	private const string REGULAR_PAGE_TITLE = "";
	private const int TUTORIAL_ROWS = 5;
	private const int TUTORIAL_COLUMNS = 3;
	private const int REGULAR_ROWS = 5;
	private const int REGULAR_COLUMNS = 3;
	
	public BELVONIASprite background;
	//Prefab of level selection button
	public LevelSelectButton _buttonPrefab;
	
	public PageScrollController pageScrollController;
	

	/// <summary>
	/// Holds every button built by PopulateOnePage across all pages, so the scroll handlers can
	/// reach each of them.
	/// </summary>
	private List<LevelSelectButton> _levelButtons = new List<LevelSelectButton>();
	
	//The screen display associated with level selection
	public LevelSelectScreen screen;
	
	//Prefab of level selection page
	private LevelSelectPage _pagePrefab;
	
	//Name of currently showing package
	private string _packageID;
	
	//Stuff needed for download levels button
	private BELVONIAAnimatedSprite _downloadLevelsAnimation;
	/// <summary>
	/// These are set only by InitializeDownloadLevelsButtonInContainer, and the download and cancel
	/// handlers read them.
	/// </summary>
	private FPLUIProgressBar _downloadProgressBar;
	private FPLUIAnimatedButton _downloadButton;
	
	public string PackageID{
		get { return _packageID; }
		set { _packageID = value; }
	}
	
	//Get the level page prefab (load on demand)
	public LevelSelectPage GetLevelPagePrefab()
	{
		// Loaded on first use; the Unity object bool check also reloads the prefab if the cached
		// reference has been destroyed.
		if (!_pagePrefab)
		{
			GameObject levelPagePrefab = Resources.Load(LEVEL_PAGE_PF) as GameObject;
			_pagePrefab = levelPagePrefab.GetComponent<LevelSelectPage>();
		}
		
		return _pagePrefab;
	}
	
	public LevelSelectButton GetButtonPrefab()
	{
		// A prefab assigned in the inspector is kept, and Resources.Load runs only when that field
		// is empty.
		if (!_buttonPrefab)
		{
			GameObject levelButtonPrefab = Resources.Load(LEVEL_SELECTION_BUTTON_PF) as GameObject;
			_buttonPrefab = levelButtonPrefab.GetComponent<LevelSelectButton>();
		}
		
		return _buttonPrefab;
	}

	/// <summary>
	/// Without a scroll controller no handlers are attached, and the buttons then stay enabled
	/// during scrolling.
	/// </summary>
	private void RegisterPageScrollEvents()
	{
		if(pageScrollController != null)
		{
			pageScrollController.OnPageDragMoved += OnPageDragMoved;
			pageScrollController.OnScrollerStartedMoving += OnScrollStarted;
			pageScrollController.OnScrollerStoppedMoving += OnScrollEnded;
		}
		
	}
	
	
	/// <summary>
	/// Runs as a coroutine so it can yield once at the end, after the pages and the initial page
	/// are set up.
	/// </summary>
	IEnumerator Start() 
	{
		RegisterPageScrollEvents();
		
		
		//If package isn't selected, select the default package.
		if(LevelSelectProcessUtils.GetSelectedPackage() == null)
		{
			// Falls back to the package with id "p2" so that the later calls to
			// GetSelectedPackage().Id and GetSelectedPackageStatus() have a value to use.
			PackageData defaultPackage = GameProgressManager.ReadPackageInfo("p2");
			LevelSelectProcessUtils.SelectPackage(defaultPackage);
			if(LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.J_D))
				if (LogManager.AllowsLog()) { Debug.LogWarning("No package selected! Selecting ice episodes"); }
		}
		
		//Add stars count if screen is available
		bool showDownloadLevels = false;
		// The text is filled only when the screen exposes it; it shows earned over total stars,
		// for example 12 earned out of 45 possible gives "12/45".
		if(screen.StarsEarnedText != null)
		{
			PlayerPackageStatus packageStatus = PlayerPackageStatusManager.Instance.PlayerPackageStatusForPackageWithId(LevelSelectProcessUtils.GetSelectedPackage().Id);
			int starsEarned = packageStatus.AmountOfEarnedStarsInPackage();
			CurrentPackageInformation packageInformation = new CurrentPackageInformation(LevelSelectProcessUtils.GetSelectedPackage());
			
			if(packageInformation != null)
			{
				int totalStarsInPackage = packageInformation.AmountOfStarsInPackage();
				screen.StarsEarnedText = starsEarned + "/" + totalStarsInPackage;
			}
		}
		
		// Pages must be created and added to the controller before MoveToPage is called with the
		// index that LoadLevelPages returns.
		int gotoPage = LoadLevelPages();
		pageScrollController.CurrentScreen = "levelSelectionState";
		pageScrollController.SetInstantMove(true);
		pageScrollController.MoveToPage(gotoPage);
		showDownloadLevels = false;
		if(showDownloadLevels)
		{
			GameObject moreLevelsPrefab = Resources.Load(DOWNLOAD_MORE_LEVELS_ANIMATION_PF) as GameObject;
			GameObject clone = Instantiate(moreLevelsPrefab) as GameObject;
			clone.name = "pb_levels_downloadlevels_screen_animation";
			InitializeDownloadLevelsButtonInContainer(clone);
			
			LevelSelectPage newPage = Instantiate(GetLevelPagePrefab()) as LevelSelectPage;
			clone.transform.parent = newPage.transform;
			clone.transform.localPosition = Vector3.zero;
			if(pageScrollController != null)
			{
				pageScrollController.AddPages(new List<ScrollPage>{newPage});
			}
		}
		
		yield return null;
	}
	
	void InitializeDownloadLevelsButtonInContainer(GameObject buttonContainer)
	{
		// Finds the progress bar, animation and button in the given container, sets the button
		// text and wires the click handler that starts the download.
		_downloadProgressBar = buttonContainer.GetComponentInChildren<FPLUIProgressBar>();
		_downloadLevelsAnimation = buttonContainer.GetComponent<BELVONIAAnimatedSprite>();
		_downloadButton = buttonContainer.GetComponentInChildren<FPLUIAnimatedButton>();
		
		_downloadButton.text.Text = BELVONIALocalizer.LocalizeText("Txt_217");
		_downloadButton.OnClick = OnDownloadLevelsButtonClick;
	}
	
	void EnableUI(bool enabled)
	{
		// AreAllComponentsDisabled is a static flag, so this disables every FPLUIComponent and not
		// only the ones on this screen.
		pageScrollController.Enabled = enabled;
		FPLUIComponent.AreAllComponentsDisabled = !enabled; 
	}
	
	void OnDownloadLevelsButtonClick(FPLUIAnimatedButton sender)
	{
		// The button must stay clickable while EnableUI(false) disables everything else, because
		// its handler is now the cancel action.
		sender.ignoreAllComponentsDisable = true;
		sender.OnClick = OnCancelClick;
		sender.text.Text = BELVONIALocalizer.LocalizeText("Txt_218");
		
		EnableUI(false);
		
		StartCoroutine(StartDownloadProcess());
	}
	
	void OnCancelClick(FPLUIAnimatedButton sender)
	{
		// Cancel restores the idle animation, an empty progress bar and the download handler, so a
		// second click starts the process again.
		DownloadablePackagesManager.Instance.CancelCurrentDownload();
		StopCoroutine("StartDownloadProcess");
		
		_downloadProgressBar.Progress = 0;
		_downloadLevelsAnimation.GotoAndStop("idle");
		
		EnableUI(true);
		
		sender.ignoreAllComponentsDisable = false;
		sender.OnClick = OnDownloadLevelsButtonClick;
		sender.text.Text = BELVONIALocalizer.LocalizeText("Txt_217");
	}
	
	IEnumerator StartDownloadProcess()
	{
		_downloadLevelsAnimation.GotoAndPlay("anim");
		// Waits one frame at a time until the animation reaches its "download" label, and only
		// then requests the bundle.
		while(!_downloadLevelsAnimation.GetCurrentLabel().Equals("download"))
		{
			yield return null;
		}
		
		PackageData currentPackage = LevelSelectProcessUtils.GetSelectedPackage();
		string url = currentPackage.LevelsBundleURL;
		
		// The request passes the package's bundle URL and levels version; completion and progress
		// come back through OnDownloadComplete and OnDownloadProgress.
		DownloadablePackagesManager.Instance.DownloadBundleWithURL(url, currentPackage.LevelsVersion, OnDownloadComplete, OnDownloadProgress);
	}
	
	void OnDownloadComplete(AssetBundle bundle)
	{		
		EnableUI(true);
		AlertPopup popup = null;
		// A null bundle counts as a failed download and shows the two-text failure popup; the UI
		// is re-enabled in both cases.
		if(bundle != null)
		{
			if (LogManager.AllowsLog()) { Debug.Log("Download completed successfully"); }
			_downloadButton.text.Text = BELVONIALocalizer.LocalizeText("Txt_154");
			_downloadButton.enabled = false;
			
			_downloadLevelsAnimation.GotoAndStop("idle");						
			popup = new AlertPopup(BELVONIALocalizer.LocalizeText("Txt_154"), null);
			
			// The next screen to show is set only after the success popup has been hidden.
			popup.OnPopupHidden += delegate(GenericPopUp sender) {
				MenuManager.saveScreen = MenuManager.Screens.NEW_PACKAGE_SELECT_SCREEN;
			};
		}
		else
		{			
			if (LogManager.AllowsLog()) { Debug.LogWarning("Download failed"); }
			popup = new AlertPopup(BELVONIALocalizer.LocalizeText("Txt_155"), BELVONIALocalizer.LocalizeText("Txt_156"));
		}
		
		popup.Show();
	}
	
	void OnDownloadProgress(float progress)
	{
		// InverseLerp maps a 0–100 value to 0–1 and clamps it, so 45 gives 0.45 and 120 gives 1.
		_downloadProgressBar.Progress = Mathf.InverseLerp(0, 100, progress);
	}

	void OnScrollStarted()
	{
		// While pages move every button is disabled, and OnScrollEnded enables them again.
		foreach (LevelSelectButton currentButton in _levelButtons) {
			currentButton.IsDisable = true;
		}
	}
	
	void OnPageDragMoved()
	{
		// Dragging cancels any press already in progress, so a drag that starts on a button does
		// not also select its level.
		foreach (LevelSelectButton currentButton in _levelButtons) {
			currentButton.CancelButtonPress();
		}
	}

	void OnScrollEnded()
	{
		foreach (LevelSelectButton currentButton in _levelButtons) {
			currentButton.IsDisable = false;
		}
	}
	
	int LoadLevelPages()
	{	
		// Builds a new package information object from the selected package instead of reusing the
		// one stored in LevelSelectProcessUtils.
		CurrentPackageInformation currentPackageInformation = new CurrentPackageInformation(LevelSelectProcessUtils.GetSelectedPackage());
		
		List<LevelData> levelList = currentPackageInformation.RegularLevelsInPackage();
		List<LevelData> dlcList = currentPackageInformation.DLCLevelsInPackage();
		List<LevelData> tutorialList = currentPackageInformation.TutorialLevelsInPackage(true);
		
		GameObject button = GetButtonPrefab().gameObject;
		
		// A temporary instance is created only to measure the button sprite's world bounds, and it
		// is destroyed once every layout is calculated.
		GameObject aux = Instantiate(button) as GameObject;
		BELVONIASprite backgroundSprite = aux.transform.Find(LEVEL_BUTTON_SPRITE_ID).gameObject.GetComponent<BELVONIASprite>();
		
		// With no background the layout area is a unit cube at the origin.
		Bounds layoutBounds = new Bounds(Vector3.zero, Vector3.one);
		if(background)
		{
			layoutBounds = background.GetWorldBounds();
		}
		
		LevelSelectionLayout tutorialLayout = new LevelSelectionLayout(layoutBounds, 0.01f, 0.01f, REGULAR_ROWS, REGULAR_COLUMNS);
		LevelSelectionLayout levelsLayout = new LevelSelectionLayout(layoutBounds, 0.01f, 0.01f, TUTORIAL_ROWS, TUTORIAL_COLUMNS);
		
		// tutorialLayout is built from the REGULAR_* limits and levelsLayout from the TUTORIAL_* ones;
		// both get the same 5 by 3 limits now, so this only matters if those constants diverge.
		List<LevelSelectionLayout.LevelsPage> listPages = levelsLayout.CalculatePositions(backgroundSprite.GetWorldBounds(), levelList.Count);
		List<LevelSelectionLayout.LevelsPage> listDlcPages = levelsLayout.CalculatePositions(backgroundSprite.GetWorldBounds(), dlcList.Count);
		List<LevelSelectionLayout.LevelsPage> tutorialPages = tutorialLayout.CalculatePositions(backgroundSprite.GetWorldBounds(), tutorialList.Count);

		// The page order passed here (tutorial, regular, DLC) must match the order of allPages
		// below, or the returned index points at the wrong page.
		int gotoPage = DefineGoToPage(currentPackageInformation, tutorialPages, listPages, listDlcPages);
		
		Destroy(aux);
		
		//Creates pages from prefabs
		List<ScrollPage> tutorialScrollPages = new List<ScrollPage>();
		// One page object is made per layout page, so an empty level list produces no pages for
		// its group.
		for (int i = 0; i < tutorialPages.Count; ++i)
		{
			LevelSelectPage currentPage = Instantiate(GetLevelPagePrefab()) as LevelSelectPage;
			tutorialScrollPages.Add(currentPage);
		}
		
		List<ScrollPage> scrollPages = new List<ScrollPage>();
		for (int i = 0; i < listPages.Count; ++i)
		{
			LevelSelectPage currentPage = Instantiate(GetLevelPagePrefab()) as LevelSelectPage;
			scrollPages.Add(currentPage);
		}
		
		List<ScrollPage> dlcScrollPages = new List<ScrollPage>();
		for (int i = 0; i < listDlcPages.Count; ++i)
		{
			LevelSelectPage currentPage = Instantiate(GetLevelPagePrefab()) as LevelSelectPage;
			dlcScrollPages.Add(currentPage);
		}
		
		//Store page properties
		LevelSelectPageGroup tutorialGroup = new LevelSelectPageGroup(tutorialPages, tutorialScrollPages, tutorialList, tutorialLayout);
		LevelSelectPageGroup mainGroup = new LevelSelectPageGroup(listPages, scrollPages, levelList, levelsLayout);
		LevelSelectPageGroup dlcGroup = new LevelSelectPageGroup(listDlcPages, dlcScrollPages, dlcList, levelsLayout);

		
		//Populate all pages
		PopulatePages(gotoPage, tutorialGroup, mainGroup, dlcGroup);
		
		//Create UIPageScrolling
		if(pageScrollController != null)
		{
			List<ScrollPage> allPages = new List<ScrollPage>();
			allPages.AddRange(tutorialScrollPages);
			allPages.AddRange(scrollPages);
			allPages.AddRange(dlcScrollPages);
			
			pageScrollController.AddPages(allPages);
			// LevelCount is set from the regular levels only; tutorial and DLC levels are not
			// counted.
			pageScrollController.LevelCount = levelList.Count;
		}
		
		return gotoPage;
	}

	
	/// <summary>
	/// Returns the page that holds the level to show first, counting pages across the tutorial
	/// pages and then each other list in order.
	/// </summary>
	int DefineGoToPage(CurrentPackageInformation pPackageInfo, List<LevelSelectionLayout.LevelsPage> pTutorialPages,
	                                           params List<LevelSelectionLayout.LevelsPage>[] pOtherPages)
	{
		string idOfLastPlayedLevel = LevelSelectProcessUtils.GetSelectedPackageStatus().IdOfLastLevelPlayed;
		int correctLevelIndex = LevelSelectionScreenPageSelector.RealIndexOfLevelThatShouldBeShownInitially(pPackageInfo, idOfLastPlayedLevel);
		
		// Starting at 1 makes the test below true while the index is at most the running level
		// count. With pages of 15, 15 and 7 levels and index 20: 16 fails so page becomes 1, then
		// 31 passes so gotoPage is 1. Once found, page stops increasing, so later pages keep the
		// same result.
		int levelsPassed = 1;
		int page = 0;
		int gotoPage = 0;
		foreach (LevelSelectionLayout.LevelsPage someLevels in pTutorialPages) {
			levelsPassed += someLevels.LevelsInPage;
			
			if(correctLevelIndex < levelsPassed)
			{
				gotoPage = page;
			}
			else
			{
				page++;
			}
		}

		// If the index is beyond every page, gotoPage stays 0.
		if(pOtherPages != null)
		{
			for (int i = 0; i < pOtherPages.Length; i++) {
				foreach (LevelSelectionLayout.LevelsPage someLevels in pOtherPages[i])
				{
					levelsPassed += someLevels.LevelsInPage;
					
					if(correctLevelIndex < levelsPassed)
					{
						gotoPage = page;
					}
					else
					{
						page++;
					}
				}
			}
		}
		return gotoPage;
	}
	
	void PopulatePages(int pGotoPage, LevelSelectPageGroup pTutorialGroup, params LevelSelectPageGroup[] groups)
	{
		// With no non-tutorial groups nothing is populated, not even the tutorial pages.
		if(groups.Length == 0)
			return;
		
		//Find out how many pages to populate
		int amountOfPages = pTutorialGroup.AmountOfPages;
		// The total matches the number of scroll pages built in LoadLevelPages, and each global
		// index is then mapped back to its group.
		foreach (LevelSelectPageGroup group in groups) {
			amountOfPages += group.AmountOfPages;
		}

		if (LogManager.AllowsLog()) { Debug.Log("Total pages: " + amountOfPages); }

		for (int pageIndex = 0; pageIndex < amountOfPages; pageIndex++)
		{
			PopulatePageWithIndex(pageIndex, pTutorialGroup, groups);
		}
	}

	void PopulatePageWithIndex(int pIndex, LevelSelectPageGroup pTutorialGroup, LevelSelectPageGroup[] groups)
	{
		LevelSelectPageGroup currentPageGroup = null;
		// Only tutorial pages get the title; they also skip the big locks and index flags passed
		// to PopulateOnePage.
		bool isTutorial = IsTutorialPage(pIndex, pTutorialGroup.AmountOfPages);
		
		if (isTutorial) 
		{
			currentPageGroup = pTutorialGroup;
			LevelSelectPage page = (LevelSelectPage)currentPageGroup.ScrollPages[pIndex];
			page.TitleText = TUTORIAL_PAGE_TITLE;
		}
		else
		{	
			//Find corresponding level page group
			pIndex -= pTutorialGroup.AmountOfPages;
			// The index is reduced by each group's page count until it falls inside a group. With
			// 1 tutorial, 3 regular and 2 DLC pages, global index 5 becomes 4, then 1 inside the
			// DLC group.
			int i = 0;
			currentPageGroup = groups[i];
			while (pIndex >= groups[i].AmountOfPages && i < groups.Length)
			{
				pIndex -= groups[i].AmountOfPages;
				i++;
				currentPageGroup = groups[i % groups.Length];
			}
		}
		// From here on pIndex is local to its group, so it selects both the layout page and the
		// scroll page within that group.
		PopulateOnePage(currentPageGroup.Pages[pIndex], (LevelSelectPage) currentPageGroup.ScrollPages[pIndex], currentPageGroup.Levels, currentPageGroup.Layout, pIndex, !isTutorial, !isTutorial);
	}

	bool IsTutorialPage(int pIndex, int pAmountOfTutorialPages)
	{
		return pIndex < pAmountOfTutorialPages;
	}
	
	//Called for each page in order to populate a page with buttons
	//currentPage: Page object (holds all button references)
	//currentScrollPage: Scrollable page (this is the displayable object for buttons)
	//levels: All levels
	//ly: Layout calculations
	//pageIndex: Number of this page
	void PopulateOnePage(LevelSelectionLayout.LevelsPage currentPage, 
	                     LevelSelectPage currentScrollPage, 
	                     LevelData[] levels, 
	                     LevelSelectionLayout ly, 
	                     int pageIndex, 
	                     bool pShouldPutBigLocks,
	                     bool pShouldPutIndex)
	{
		
		int levelPosition = 0;
		// NumberOfLevels is the full capacity of a page, so page 2 with capacity 15 starts at
		// level 30 even if earlier pages were full.
		int startIndex = pageIndex * currentPage.NumberOfLevels;
		int endIndex = startIndex + currentPage.NumberOfLevels;
		// The last page is cut at the end of the list; with 37 levels, page 2 covers levels 30 to
		// 36.
		endIndex = Mathf.Min(endIndex, levels.Length);
		
		for (int levelID = startIndex; levelID < endIndex; levelID++) {
			// levelPosition restarts at 0 on every page, so it indexes this page's own grid
			// positions.
			Vector2 pos = currentPage.positions[levelPosition];
			// The z of -1 keeps the buttons at a fixed depth relative to their page.
			Vector3 position = new Vector3(pos.x, pos.y, -1);
			LevelSelectButton button = Instantiate(GetButtonPrefab()) as LevelSelectButton;
			button.transform.parent = currentScrollPage.transform;
			button.transform.localPosition = position;
			button.SetLevelText(levels[levelID].VisualIndex.ToString(), false);
			button.IsLocked = levels[levelID].IsLocked;
			button.IsTutorial = levels[levelID].IsTutorialLevel;
			if(levels[levelID].LevelStatus.Perfection)
			{
				button.ShowAllPinsTrophy();
			}
			
			if (!levels[levelID].IsLocked) {
				button.NumberOfStars = levels[levelID].LevelStatus.Stars;
			}
			
			// The level is stored on the button so OnLevelSelected can get it back from the
			// sender.
			button.OnClick = OnLevelSelected;
			button.customTag = levels[levelID];
			
			levelPosition++;
			
			_levelButtons.Add(button);
		}
	}
	
	void OnLevelSelected(FPLUIAnimatedButton button)
	{
		LevelSelectButton lvlSelectButton = button as LevelSelectButton;
		
		if(lvlSelectButton != null)
		{
			//Load that level
			if(button.customTag != null)
			{
				LevelData currentLevel = button.customTag as LevelData;
				// Locked levels are still playable when the build is not a production build.
				if(!currentLevel.IsLocked || !BuildDefinitions.IsProductionBuild())
				{
					ArcadeAnalyticsTracking.Singleton.TrackLevelSelected();
					
					// SelectLevel has to run before loading, because it records the star count
					// before playing and the last played level id that the next visit uses to pick
					// its page.
					LevelSelectProcessUtils.SelectLevel(currentLevel);
					LoadLevelHelper.LoadSelectedLevel();
				}
				else
				{
					int starsToUnlock = currentLevel.StarsToUnlock;
					// The popup shows how many stars the level needs, and a locked-level event is
					// sent once it is hidden.
					GenericPopUp popup = new NeedMoreStarsPopUp(BELVONIALocalizer.LocalizeText("Txt_152"), string.Format(BELVONIALocalizer.LocalizeText("Txt_153"), starsToUnlock));
					popup.Show();
					
					popup.OnPopupHidden += 
						delegate(GenericPopUp sender)
					{ 
						InGameMessageManager.Instance.NotifyEvent(InGameEvents.LEVEL_LOCKED, null); 
					};
				}
			}
			else
			{
				if (LogManager.AllowsLog()) { Debug.LogError("Button doesn't have a level path assigned in its custom tag! "); }
			}
		}
	}
}
