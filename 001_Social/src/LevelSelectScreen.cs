using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValdeFen.Analytics;

/// <summary>
/// Level select screen.
/// </summary>
public class LevelSelectScreen : PolarBowlerMenuScreen
{
	#region Serialized Members
	
	/// <summary>
	/// The back button.
	/// </summary>
	[SerializeField]
	private FPLUIButton _backButton;
	/// <summary>
	/// The store button.
	/// </summary>
	[SerializeField]
	private FPLUIButton _storeButton;
	/// <summary>
	/// The test mode.
	/// </summary>
	[SerializeField]
	private FPLUICheckBox _testMode;

	/// <summary>
	/// The left button.
	/// </summary>
	[SerializeField]
	private FPLUIButton _leftButton;
	/// <summary>
	/// The right button.
	/// </summary>
	[SerializeField]
	private FPLUIButton _rightButton;
	/// <summary>
	/// The stars earned text.
	/// </summary>
	[SerializeField]
	private BELVONIAText _starsEarnedText;

	/// <summary>
	/// The weekly levels button icon animation.
	/// </summary>
	[SerializeField]
	private BELVONIAAnimatedSprite _weeklyLevelsButtonAnimatedSprite;
	/// <summary>
	/// The weekly levels button.
	/// </summary>
	[SerializeField]
	private FPLUIButton _weeklyLevelsButton;
	/// <summary>
	/// The notification checker.
	/// </summary>
	[SerializeField] 
	private WeeklyLevelsNotificationChecker _notificationChecker;
	
	#endregion
	
	#region Private Members
	
	/// <summary>
	/// The buttons disabled.
	/// </summary>
	private bool _buttonsDisabled;
	
	#endregion
	
	#region Public Methods
	
	/// <summary>
	/// Determines whether this instance is test mode checked.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is test mode checked; otherwise, <c>false</c>.
	/// </returns>
	public bool IsTestModeChecked()
	{
		return _testMode.IsChecked;
	}
	
	#endregion
	
	#region Properties
	
	/// <summary>
	/// Gets the stars earned text.
	/// </summary>
	/// <value>The stars earned text.</value>
	public string StarsEarnedText
	{
		get { return _starsEarnedText.Text; }
		set { _starsEarnedText.Text = value; }
	}

	#endregion
	
	#region Unity Methods
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start()
	{
		if (_backButton == null && LogManager.AllowsLog()) {
			Debug.LogWarning("Back button is not assigned");
		}
		
		if(_starsEarnedText == null && LogManager.AllowsLog()) {
			Debug.LogWarning("Stars earned text is not assigned");
		}
		
		if (_storeButton == null && LogManager.AllowsLog()) {
			Debug.LogWarning("Store button is not assigned");
		}
		
		CreateButtons();

		if(_testMode) {
			// The test-mode checkbox is always destroyed, so IsTestModeChecked must not be called
			// after Start.
			Destroy(_testMode.gameObject);
		}
		
		// Removed again in Exit; without that the B button would keep calling GoBack on a screen
		// that is gone.
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, GoBack);
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// Runs only when the global disabled state changes, so the buttons are added to or removed
		// from gamepad navigation once per change, not every frame.
		if(!_buttonsDisabled && FPLUIComponent.AreAllComponentsDisabled)
		{
			SelectableComponentNavigatorManager.Instance.Unsubscribe(_storeButton);
			SelectableComponentNavigatorManager.Instance.Unsubscribe(_backButton);
			SelectableComponentNavigatorManager.Instance.Unsubscribe(_leftButton);
			SelectableComponentNavigatorManager.Instance.Unsubscribe(_rightButton);
			SelectableComponentNavigatorManager.Instance.Unsubscribe(_weeklyLevelsButton);

			_buttonsDisabled = true;
		}
		else if(_buttonsDisabled && !FPLUIComponent.AreAllComponentsDisabled)
		{
			SelectableComponentNavigatorManager.Instance.Subscribe(_storeButton);
			SelectableComponentNavigatorManager.Instance.Subscribe(_backButton);
			SelectableComponentNavigatorManager.Instance.Subscribe(_leftButton);
			SelectableComponentNavigatorManager.Instance.Subscribe(_rightButton);
			SelectableComponentNavigatorManager.Instance.Subscribe(_weeklyLevelsButton);
			_buttonsDisabled = false;
		}
	}
	
	#endregion
	
	#region Event Handlers
	
	/// <summary>
	/// Raises the gamepad back button down event.
	/// </summary>
	/// <param name='pButton'>
	/// P button.
	/// </param>
	private void GoBack(JoystickButtons pButton)
	{
		// Stops the B button from leaving while a popup or other overlay has disabled all UI
		// components.
		if(!FPLUIComponent.AreAllComponentsDisabled) { // Only go back if one of the buttons isn't disabled
			BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");
			StartCoroutine(UnloadAssetsAndExit());
		}
	}
	
	/// <summary>
	/// Exit this instance.
	/// </summary>
	public override void Exit()
	{
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, GoBack);
		base.Exit();
	}
	
	#endregion
	
	#region Private Methods
	
	/// <summary>
	/// Creates the buttons.
	/// </summary>
	private void CreateButtons()
	{
		// Assigned with =, so this replaces any handler set on these buttons earlier. Unassigned
		// buttons throw here despite the warnings in Start.
		_backButton.OnClick = LoadEpisodesScreen;
		_storeButton.OnClick = GotoStore;
		
		// The weekly levels button starts disabled and its icon hidden and frozen;
		// GotoWeeklyLevels is never bound to it here.
		_weeklyLevelsButton.IsDisable = true;
			
		_weeklyLevelsButtonAnimatedSprite.IsTimelineUpdateDisabled = true;
		_weeklyLevelsButtonAnimatedSprite.IsVisible = false;
	}
	
	/// <summary>
	/// Loads the episodes screen.
	/// </summary>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	private void LoadEpisodesScreen(FPLUIButton sender)
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");
		StartCoroutine(UnloadAssetsAndExit());
	}

	/// <summary>
	/// Gotoes the store.
	/// </summary>
	/// <param name="sender">Sender.</param>
	private void GotoStore(FPLUIButton sender)
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_cart_button");
		PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.STORE_LOAD_FROM_LEVEL_SELECT;
		_menuController.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN, null);
	}

	/// <summary>
	/// Gotoes the weekly levels.
	/// </summary>
	/// <param name="sender">Sender.</param>
	private void GotoWeeklyLevels(FPLUIButton sender)
	{
		WeeklyLevelsScreen.LoadedFromLevelSelect = true;
		PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.WEEKLY_LEVELS_LOAD;
		_menuController.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN, null);
	}
	
	/// <summary>
	/// Unloads the assets and exit.
	/// </summary>
	/// <returns>The assets and exit.</returns>
	private IEnumerator UnloadAssetsAndExit()
	{
		// Unused assets are freed before moving to the loading screen back to the main menu.
		yield return Resources.UnloadUnusedAssets();
		
		PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.INGAME_TO_MAIN_MENU_LOAD;
		_menuController.Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN, null);
	}
	
	#endregion
}
