using UnityEngine;

/// <summary>
/// Enables the handling of the BrandBoost banner state and state changes
/// within the Polar Bowler game.
/// 
/// The class provides properties for setting the gameobject that is to be
/// considered the home for the banner.  Through the use of
/// ArcadeCharacterObservable and GameEventObservable, the class determines
/// when to start displaying the BrandBoost banner and when to hide it again.
/// </summary>
public class BrandBoostGameStateChecker : MonoBehaviour
{
	#region member data

	/// <summary>
	/// flag indicating if the BrandBoost banner has been displayed
	/// </summary>
	private bool _brandBoostBannerShown = false;

	/// <summary>
	/// flag to ignore the next restore event.
	/// This will prevent the banner from flickering when a BrandBoost session
	/// ends, but we do not want to hide it in this instance.
	/// </summary>
	private bool _ignoreNextRestore = false;

	/// <summary>
	/// Game object that represents where the BrandBoost banner is to appear.
	/// </summary>
	private Transform _preferredBannerGuide = null;

	/// <summary>
	/// vector that represents the default position of the BrandBoost banner location
	/// </summary>
	[SerializeField]
	private Vector3 _defaultBannerPosition = Vector3.zero;

	/// <summary>
	/// Reference to the game's menu manager instance
	/// </summary>
	private MenuManager _menuManager;

	#endregion

	#region Properties
	/// <summary>
	/// The game object that represents where the BrandBoost banner should appear.
	/// </summary>
	public Transform PreferredBannerGuide
	{
		get
		{
			return _preferredBannerGuide;
		}
		set
		{
			_preferredBannerGuide = value;
		}
	}
	#endregion


	#region MonoBehaviour implementation

	/// <summary>
	/// Called when the object is instantiated.  We need to register interest
	/// with the ArcadeCharacterObservable and the game GameEventObservable.
	/// </summary>
	private void Awake()
	{
		// Observers are registered only outside tutorial mode; OnDestroy checks the same flag, so
		// the mode must not change while this object lives or the add and remove calls stop
		// matching.
		if (!ArcadeTutorialManager.IsOnTutorialMode)
		{
			ArcadeCharacterObservable.Instance.AddObserver(CharacterEventOcurred);
			GameEventObservable.Instance.AddObserver(GameEventOcurred);
		}
		else
		{
			if (LogManager.AllowsLog())
			{
				Debug.LogWarning("Tutorial mode, events are not being registered");
			}
		}

		// stash a reference to the menu manager instance
		GameObject menuControllerObject = GameObject.FindGameObjectWithTag("MenuController");
		// With no object tagged MenuController the manager stays null; OnBrandBoostFinished checks
		// for that, but CrateFromHudFinished uses it without a check.
		if (menuControllerObject != null)
		{
			_menuManager = menuControllerObject.GetComponent<MenuManager>();
		}
	}
	
	/// <summary>
	/// Called when the object is destroyed.  Deregisters the observers.
	/// </summary>
	private void OnDestroy()
	{
		if (!ArcadeTutorialManager.IsOnTutorialMode)
		{
			ArcadeCharacterObservable.Instance.RemoveObserver(CharacterEventOcurred);
			GameEventObservable.Instance.RemoveObserver(GameEventOcurred);

			if (LogManager.AllowsLog())
			{
				Debug.Log("BrandBoost checker observers removed");
			}
		}
	}

	#endregion

	#region Observer methods

	/// <summary>
	/// Called by ArcadeCharacterObservable when a character event occurs.
	/// </summary>
	private void CharacterEventOcurred(string eventId)
	{
		// Only the restore-start event matters here; every other character event id is ignored.
		if (eventId.Equals("restoreWillStartEvent"))
		{
			// if the ignore flag is not set, then we assume that
			// the BrandBoost application has just returned to the HUD
			if (!_ignoreNextRestore)
			{
				HideBrandBoostBannerImmediate();
			}

			// reset the flag state
			_ignoreNextRestore = false;
		}
	}

	/// <summary>
	/// Called  by GameEventObservable when a game event occurs.
	/// The messages received here are from the GameEventObservable.
	/// </summary>
	private void GameEventOcurred(GameEventObservable.GAME_EVENTS eventId)
	{
		// check the event to see if it is the boost screen appearance
		// and a BrandBoost campaign is available.
		if (eventId == GameEventObservable.GAME_EVENTS.BOOST_SCREEN_APPEARS)
		{
			// Set even when no campaign is found, so the next restore event is always skipped once
			// after the boost screen appears.
			_ignoreNextRestore = true;
			if (BrandBoostManager.Instance.CheckForCampaign())
			{
				ShowBrandBoostBanner();
				// Read by CrateFromHudFinished to return to the boost arcade screen instead of the
				// editor screen.
				BrandBoostManager.Instance.IsLoadedFromBoostScreen = true;
			}
		}
		// check to see if we should turn off the BrandBoost banner
		else if (eventId == GameEventObservable.GAME_EVENTS.PLAY_BUTTON_PRESSED)
		{
			// Pressing play always hides the banner; the hide call does nothing if the banner is
			// not shown.
			HideBrandBoostBannerImmediate();
		}
	}
	
	#endregion

	#region BrandBoostManager Callbacks

	/// <summary>
	/// BrandBoost actions have been completed.  The flag state will determine
	/// what to do before showing a crate.
	/// </summary>
	private void OnBrandBoostFinished(BrandBoostManager manager)
	{
		// let the BrandBoostManager know that the crate screen
		// came from hitting the BrandBoost button on the HUD
		BrandBoostManager.Instance.IsLoadedFromHud = true;

		// show the crate screen if the user accepted the offer
		if (manager.LastBrandBoostResult == BrandBoostManager.BRAND_BOOST_ACCEPTED)
		{
			// The delegate is cleared only on acceptance; after a dismissal it stays set and fires
			// again on the next session end.
			BrandBoostManager.Instance.BrandBoostFinishedDelegate = null;

			if(_menuManager)
            {
				// The cast assumes the crate screen is always an ArcadeIngameCrateBreakScreen; any
				// other screen type throws here.
				_menuManager.Goto(MenuManager.Screens.ARCADE_CRATES_SCREEN,
					(PolarBowlerMenuScreen screen) =>
					{
						// make sure we know when the crate screen is dismissed
						((ArcadeIngameCrateBreakScreen)screen).SetFinishedHandler(CrateFromHudFinished);
					}
				);
            }

		}
	}

	#endregion

	#region Brand Boost Banner display and hide methods

	/// <summary>
	/// The user has tapped the BrandBoost banner.  This callback will
	/// hide the banner and start the BrandBoost app.
	/// </summary>
	/// <param name="sender"></param>
	private void OnBannerClick(FPLUIButton sender)
	{
		// hide the BrandBoost banner
		HideBrandBoostBanner(false);

		// tell the BrandBoostManager to start the app
		BrandBoostManager.Instance.ShowBrandBoost();
	}

	#region BrandBoost Banner Callbacks

	/// <summary>
	/// BrandBoost banner callback since the PolarBowler Objective C code already
	/// registers.
	/// </summary>
	/// <param name="bc"></param>
	private void BBBannerWillShow(BrandBoostBannerController bc)
	{
	}

	/// <summary>
	/// BrandBoost banner callback since the PolarBowler Objective C code already
	/// registers.
	/// </summary>
	/// <param name="bc"></param>
	private void BBBannerShown(BrandBoostBannerController bc)
	{
	}

	/// <summary>
	/// BrandBoost banner callback since the PolarBowler Objective C code already
	/// registers.
	/// </summary>
	/// <param name="bc"></param>
	private void BBBannerWillHide(BrandBoostBannerController bc)
	{
	}

	/// <summary>
	/// The BrandBoost banner was hidden, so getting rid of the event handlers.
	/// We do not need them until the banner is displayed again.
	/// </summary>
	/// <param name="bc"></param>
	private void BBBannerHidden(BrandBoostBannerController bc)
	{
		// Handlers are removed from inside one of the handlers being removed, so after this the
		// banner sends no further events until ShowBrandBoostBanner registers them again.
		BrandBoostBannerController.Instance.DeregisterEvents(
			new System.Action<BrandBoostBannerController>[4]
			{
				BBBannerWillShow, BBBannerShown, BBBannerWillHide, BBBannerHidden
			});
	}
	#endregion

	/// <summary>
	/// Callback for brand boost manager when we are loading the crate from the
	/// BrandBoost banner
	/// </summary>
	private void CrateFromHudFinished()
	{
		// remove the flag state indicating the user came from the BrandBoost banner
		BrandBoostManager.Instance.IsLoadedFromHud = false;

		// continue on in the normal loop, going to the editor screen
		if (!BrandBoostManager.Instance.IsLoadedFromBoostScreen)
		{
			_menuManager.Goto(MenuManager.Screens.INGAME_EDITOR_SCREEN);
		}
		// if the user first visited the crate offer from the front end
		// tell the processing to return there
		else
		{
			// Return to the boost screen first, then clear the flag so the next crate visit takes
			// the editor path.
			_menuManager.Goto(MenuManager.Screens.CHOOSE_BOOST_ARCADE_SCREEN);
			// clear the flag flip-flop
			BrandBoostManager.Instance.IsLoadedFromBoostScreen = false;
		}
	}

	/// <summary>
	/// Show the BrandBoost banner
	/// </summary>
	protected void ShowBrandBoostBanner()
	{
		// set the position of the banner
		if (_preferredBannerGuide)
		{
			// The guide position wins over the serialized default whenever a guide transform is
			// assigned.
			BrandBoostBannerController.Instance.PreferredBannerPosition = _preferredBannerGuide.position;
		}
		else
		{
			BrandBoostBannerController.Instance.PreferredBannerPosition = _defaultBannerPosition;
		}
		// set the BrandBoostManager callback
		BrandBoostManager.Instance.BrandBoostFinishedDelegate = OnBrandBoostFinished;

		// are we already displaying the singleton brand boost banner?
		if (!_brandBoostBannerShown)
		{
			// register the event handler callbacks
			BrandBoostBannerController.Instance.RegisterEvents(
				new System.Action<BrandBoostBannerController>[4]
				{
					BBBannerWillShow, BBBannerShown, BBBannerWillHide, BBBannerHidden
				});

			// show it
			BrandBoostBannerController.Instance.ShowBanner();
			// set the event handler to our method
			BrandBoostBannerController.Instance.GetActiveBanner().BannerButton.OnClick = OnBannerClick;

			// flag it as shown
			_brandBoostBannerShown = true;
		}
	}

	/// <summary>
	/// Hide the BrandBoost banner
	/// </summary>
	protected void HideBrandBoostBannerImmediate()
	{
		// are we currently displaying the BrandBoost banner?
		if (_brandBoostBannerShown)
		{
			// remove the event handlers from the banner object
			BrandBoostBannerController.Instance.DeregisterEvents(
				new System.Action<BrandBoostBannerController>[4]
				{
					BBBannerWillShow, BBBannerShown, BBBannerWillHide, BBBannerHidden
				});
			// ask the banner to hide itself
			BrandBoostBannerController.Instance.HideBanner(true);
			// flag it as hidden
			_brandBoostBannerShown = false;
		}
	}

	protected void HideBrandBoostBanner(bool clearEvents=true)
    {
		// are we currently displaying the BrandBoost banner?
		if (_brandBoostBannerShown)
		{
			// OnBannerClick passes false here, so the handlers stay registered and BBBannerHidden
			// removes them once the banner reports that it is hidden.
			if(clearEvents)
            {
				// remove the event handlers from the banner object
				BrandBoostBannerController.Instance.DeregisterEvents(
					new System.Action<BrandBoostBannerController>[4]
					{
						BBBannerWillShow, BBBannerShown, BBBannerWillHide, BBBannerHidden
					});
			}

			// ask the banner to hide itself
			BrandBoostBannerController.Instance.HideBanner(false);
			// flag it as hidden
			_brandBoostBannerShown = false;
		}
	}
	#endregion
}
