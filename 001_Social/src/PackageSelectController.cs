using UnityEngine;
using System;
using System.Collections.Generic;
 
/// <summary>
/// Builds one swipeable page per basic package; each page carries its PackageData in UserData so
/// click and image handlers can read it back.
/// </summary>
public class PackagePageLoader
{
    private const string PACKAGE_PAGE_PREFAB = "prefabs/ui/pb_single_page";
    
	public PackagePageLoader() {}
	
    /// <summary> Create the list of all the ScrollPage for every package(title of the packages), given the values on PackageInfoLoader in the framework</summary>
	/// <returns> The list of ScrollPage to add to a PageScrollController</returns>
	public List<ScrollPage> LoadAllPackagesPages()
	{
		List<ScrollPage> pagesList = new List<ScrollPage>();
		List<PackageData> packages = PackageInfoLoader.GetBasicPackages();
		
		foreach(PackageData package in packages)
		{
			// Stars is shown against a fixed maximum of 3, so a package with 2 stars reads "2/3".
			int completion = package.Stars;
			
			SpriteScrollPage basicPackage = CreateEmptyPackagePage();
			basicPackage.SetTitle( package.Name.ToUpper());
			basicPackage.SetCompletionText(completion + "/3");
       
       		// State rules: a local non-DLC package is always "normal"; a local DLC is "update"
       		// only when UpdateRequired is set; a package not stored locally is "download" when
       		// available, otherwise locked and "comingsoon".
       		if( package.StoredLocally == true)
			{
				if(package.IsDLC == true)
				{
					if(package.UpdateRequired == false)
						basicPackage.GoToAnimation("normal");
					else 
						basicPackage.GoToAnimation("update");
				}
				else
					basicPackage.GoToAnimation("normal");			
			}
            else
            {
               if( !package.isAvailable())
			   	{
				   basicPackage.SetLocked(true);
				   basicPackage.GoToAnimation("comingsoon");
				}
               else
                  basicPackage.GoToAnimation("download");
            }	
            
			// Start and OnPackageButtonClick cast UserData back to PackageData, so it must be set
			// on every page before the list is returned.
			basicPackage.UserData = package;
            pagesList.Add(basicPackage);
		}
		
		return pagesList;
	}
	
	/// <summary> Creates an empty page using the prefab</summary>
	/// <returns> The empty page</returns>
	public SpriteScrollPage CreateEmptyPackagePage()
	{
    	// The prefab must carry a SpriteScrollPage component; otherwise the caller gets null and
    	// the first SetTitle call fails.
    	GameObject pagePrefab = Resources.Load(PACKAGE_PAGE_PREFAB) as GameObject;
        GameObject pageGo = GameObject.Instantiate(pagePrefab) as GameObject;
        pageGo.name = "page";
		
		return pageGo.GetComponent<SpriteScrollPage>();
	}
}


public class PackageSelectController : PolarBowlerMenuScreen 
{
	private const float SIMPLE_MESSAGE_Z_POSITION = -0.2f;
	
	public PageScrollController _pagesController;
	public FPLUIButton _backButton;
	private ActivityIndicatorScreenController _activityIndicator;
	
	/// <summary>
	/// Public and static but not written in the shown code; the last page visited is kept in
	/// PlayerPrefs instead.
	/// </summary>
	public static int currentPage;
	
	private List<PBButton> _packageButtons = new List<PBButton>();
	
	//Private variables
	private PackageData _selectedPackage;
	private SpriteScrollPage _selectedPage;
	
	public override void Start()
	{
		// Without a pages controller no pages are built, but the activity indicator and back
		// button are still set up below.
		if(_pagesController)
		{
			PackagePageLoader pageLoader = new PackagePageLoader();
			//Loads the packages as pages
			List<ScrollPage> packagesList =	pageLoader.LoadAllPackagesPages();
			
			//Add the pages to the page scroll controller
        	_pagesController.AddPages(packagesList);
        	
			//Conects all the packages buttons with the script
			foreach(ScrollPage page in packagesList)
			{
				SpriteScrollPage package = page as SpriteScrollPage;
				if(package != null)
				{
					PBButton button = package.GetComponent<PBButton>();
					if(button != null)
					{
						// The page is stored on the button so the shared click handler can tell
						// which package was pressed.
						button.customTag = package;
						button.OnClick = OnPackageButtonClick;
						_packageButtons.Add(button);
					}
					// Assumes every page came from PackagePageLoader with PackageData in UserData;
					// any other page would throw on the IsDLC read.
					PackageData data = package.UserData as PackageData;
	               	//If the package is a DLC and has an image associated we need to request it
	               	if(data.IsDLC == true)
						LoadMessageData(package);
						
				}
			}
			
			//Sets the center page of the last visit to Package State Menu
			_pagesController.CurrentScreen = "packageState";
			// CurrentScreen is set first so MoveToPage writes later page changes under the
			// "packageState" key; restoring with an instant move uses the shorter 0.5 s tween.
			if(PlayerPrefs.HasKey("packageState"))
			{
				_pagesController.SetInstantMove(true);
				_pagesController.MoveToPage(PlayerPrefs.GetInt("packageState"));
			}
			
			// Drag events are hooked only when the controller exists, so button press cancelling
			// depends on it.
			RegisterPageScrollEvents();
		}
		else
		{
			PolarBowlerUtils.PrintWarning("The public variable _pagesController is null");
		}
		
		_activityIndicator = new ActivityIndicatorScreenController(gameObject, true, true);
		InitializeButtons();
		
		base.Start();
	}
	
	private void RegisterPageScrollEvents()
	{
		if (_pagesController != null) {

			_pagesController.OnPageDragMoved += OnPageDragMoved;
		}

	}
	
	//Cancel button presses when the page scroller starts moving, the buttons should be cancelable
	private void OnPageDragMoved()
	{
		// A drag that started on a page button would otherwise fire that button's click when the
		// finger is released.
		foreach (PBButton button in _packageButtons) {
			button.CancelButtonPress();
		}
	}
	
	//Method called when a page is selected
	private void OnPackageButtonClick (FPLUIAnimatedButton button)
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
		SpriteScrollPage package = button.customTag as SpriteScrollPage;
		_selectedPage = package;
		
		PackageData data = package.UserData as PackageData;
		_selectedPackage = data;
		
		// This title is matched against the upper-cased name set by the loader, so the package
		// name must upper-case to exactly this text to open the game-type screen.
		if(package.GetTitle().Equals("10 PIN ALLEY"))
			_menuController.Goto(MenuManager.Screens.CHOOSE_GAMETYPE_SCREEN);

		else if(_selectedPackage.IsDLC == false)
		{
			LevelSelectProcessUtils.SelectPackage(_selectedPackage);
			_menuController.Goto(MenuManager.Screens.LEVEL_SELECT);
		}
		else if( _selectedPackage.isAvailable())
		{
			// A DLC that needs an update does nothing when pressed; an unavailable DLC does
			// nothing either.
			if(_selectedPackage.UpdateRequired == true)
			{
			}
			else if(_selectedPackage.StoredLocally == false)
			{
				_activityIndicator.StartActivityIndicator();
				DownloadablePackagesManager.Instance.DownloadBundleWithURL(_selectedPackage.LevelsBundleURL, _selectedPackage.LevelsVersion, OnLevelsDownloadComplete, OnDownloadProgressChanged);
			}
			else
			{
				LevelSelectProcessUtils.SelectPackage(_selectedPackage);
				_menuController.Goto(MenuManager.Screens.LEVEL_SELECT);
			}
		}
		
	}
	
	//Following Methods are just to try the download manager
	private void OnDownloadProgressChanged(float newProgress)
	{
		if(_selectedPage != null)
		{
			// Progress arrives on a 0-100 scale and is mapped to 0-1, so 50 becomes 0.5.
			_selectedPage._downloadProgressBar.Progress = Mathf.InverseLerp(0,100, newProgress);
		}
	}
	
	//There are 2 bundles, assets and levels, so there will be 2 OnDownloadComplete calls
	private void OnDownloadComplete(AssetBundle bundle)
	{
		//enable the pages controller again
		_pagesController.Enabled = true;
		
		// A non-null assets bundle chains the levels bundle download; the activity indicator keeps
		// running until that second callback.
		if(bundle != null)
		{
			DownloadablePackagesManager.Instance.DownloadBundleWithURL(_selectedPackage.LevelsBundleURL, _selectedPackage.LevelsVersion, OnLevelsDownloadComplete, null);
		}
		else 
		{
			_activityIndicator.StopActivityIndicator(true);
			
            AlertPopup alert = new AlertPopup(BELVONIALocalizer.LocalizeText("Txt_157"), BELVONIALocalizer.LocalizeText("Txt_158")+ ", " + BELVONIALocalizer.LocalizeText("Txt_156"));
            alert.Show();
			
			if( LogManager.AllowsLog())
				Debug.LogError("The download of an asset bundle (assets) failed");
			
			// Assumes a page was selected before the download began; _selectedPage is only set by
			// a package click.
			_selectedPage._downloadProgressBar.Progress = 0;
		}
	}
	
	//There are 2 bundles, assets and levels, so there will be 2 OnDownloadComplete calls
	private void OnLevelsDownloadComplete(AssetBundle bundle)
	{
		_activityIndicator.StopActivityIndicator(true);
		
		if(bundle != null)
		{	
			// The levels bundle must be attached before SelectPackage and before the DLC state is
			// saved, so the level screen and saved state both see it.
			_selectedPackage.LevelsBundle = bundle;
			
			LevelSelectProcessUtils.SelectPackage(_selectedPackage);
			
			PackageInfoLoader.SaveCurrentDLCPackagesState();
			
			_menuController.Goto(MenuManager.Screens.LEVEL_SELECT);
		}
		else 
		{
			
            AlertPopup alert = new AlertPopup(BELVONIALocalizer.LocalizeText("Txt_157"), BELVONIALocalizer.LocalizeText("Txt_158")+ ", " + BELVONIALocalizer.LocalizeText("Txt_156"));
            alert.Show();
		
			if( LogManager.AllowsLog())
				Debug.LogError("The download of an asset bundle (levels) failed");			
			
			_selectedPage._downloadProgressBar.Progress = 0;
		}
	}
	
    #region InitializeButtons
    //Initializes the buttons.
    private void InitializeButtons()
    {
        //Back button.
        if (_backButton)
        {
            _backButton.OnClick = OnBackButtonClick;
        }

    }
     
    //When pressed the back button, only return to the main menu.
    private void OnBackButtonClick(FPLUIButton sender)
    {
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");
        _menuController.GoBack();
    }
	#endregion
	
    private void LoadMessageData(SpriteScrollPage pageToUpdate)
    {
    	PackageData packageData = pageToUpdate.UserData as PackageData;
    	
    	// The cache key is the package Id plus "Material"; the same key is used when storing and
    	// when naming the created material.
    	if(MessageImageCache.Instance.isStored(packageData.Id + "Material"))
    	{
    		//If the image with the same name is stored, load that page
			MessageImageCache.Instance.loadPageTexture(packageData.Id + "Material", pageToUpdate, OnImageLoadComplete );
    	}
        else if( packageData.ImageUrl != null)
        {
        	// The page is passed as the request tag so the callback knows which page to fill with
        	// the image.
        	BELVONIAWebRequestManager.Instance.StartWebResquest(packageData.ImageUrl, pageToUpdate, OnImageRequestComplete);
        }
    }
    
    //If the image was previously stored, we can create the sprite with it
    private void OnImageLoadComplete(Texture2D texture, SpriteScrollPage page)
    {
    	PolarBowlerUtils.PrintMessage("Load complete!");
    	PackageData pack = page.UserData as PackageData;
    	
    	if(texture != null)
		{
			// Every image container on the page gets its own sprite built from the same texture.
			foreach( BELVONIASprite imageContainer in page.imageContainers)
        	{
        		CreatePackageSpriteFromTexture(texture, imageContainer, pack.Id + "Material");
        	}
		}
		else
		{
			PolarBowlerUtils.PrintWarning("The texture returned is null, could not load the message sprite");
		}
    }
    
    private void OnImageRequestComplete(BELVONIAWebRequest sender)
    {
        if (sender.IsSuccessful)
        {
            SpriteScrollPage page = sender.customTag as SpriteScrollPage;
                        
            WWW www = sender.WWWRequest;
            
            // A 1x1 texture is only a placeholder; LoadImageIntoTexture resizes it to the
            // downloaded image.
            Texture2D texture = new Texture2D(1, 1);
            www.LoadImageIntoTexture(texture);
            
            //We store the textures in a Cache to prevent the web request being generated in every change screen
            PackageData pack = page.UserData as PackageData;
            // The texture is cached before Apply marks it no longer readable, so anything reading
            // pixels from the cached copy must do so before this frame ends.
            MessageImageCache.Instance.storeImage(pack.Id + "Material", texture );
            
            // makeNoLongerReadable frees the CPU copy of the pixels after upload; later pixel
            // reads on this texture are not possible.
            texture.Apply(false, true);
            www.Dispose();
			
			//We should have all the image containers that exist in that message and update them
			foreach(BELVONIASprite imageContainer in page.imageContainers)
			{
				CreatePackageSpriteFromTexture(texture, imageContainer, pack.Id + "Material");
			}
        }
        else
        {
            PolarBowlerUtils.PrintWarning("The image of the message could not be loaded. Error: " + sender.WWWRequest.error);
        }
    }
    
    //Creates a new sprite in the container with messageTexture and stores that in the material named materialName
	private void CreatePackageSpriteFromTexture(Texture2D messageTexture, BELVONIASprite container, string materialName)
	{
		//Create a new material to show everything at the same time
		Material createdMaterial = new Material(Shader.Find("tk2d/BlendVertexColor"));
		createdMaterial.mainTexture = messageTexture;
		createdMaterial.name = materialName;
		
		//Create the BELVONIATexture of the createdMaterial
		BELVONIATexture spriteTexture = FPLTextureManager.Instance.GetTextureFromMaterial(createdMaterial, false);
		
		BELVONIASprite backgroundSprite = FPLUIUtils.NewBELVONIASprite();
		backgroundSprite.transform.parent = container.transform;
		backgroundSprite.transform.position = container.transform.position;
		backgroundSprite.gameObject.name = "package_sprite";
		backgroundSprite.Texture = spriteTexture;
		backgroundSprite.gameObject.layer = LayerMask.NameToLayer("UI");

		// The new sprite copies the container's visibility at creation time only; later visibility
		// changes on the container are not followed.
		if( container.IsVisible )
			backgroundSprite.IsVisible = true;
		else
			backgroundSprite.IsVisible = false;

	}
   	
}
