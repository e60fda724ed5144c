/*
 * Runs the store screen where the player pages through the boost list with arrow buttons, swipes
 * or the gamepad. Each change shows the boost's name and description and passes the boost id by
 * SendMessage to the other components on this GameObject, such as the 3D preview. Start wires the
 * handlers, then runs ContinueWithStart either at once or after the STORE_ENTER notification
 * returns. On the first-ever visit, ContinueWithStart shows a tutorial popup and removes the
 * buttons from gamepad navigation; Update adds them back later. Buy opens a bundles screen over a
 * disabled copy of this UI. Back waits for STORE_EXIT before leaving.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class NewPolarCaveScreen : PolarBowlerMenuScreen
{
	public NewBoostItem boostItem;
	
	public FPLUIButton leftArrow;
	public FPLUIButton rightArrow;
	public FPLUIAnimatedButton buyButton;
	public FPLUIButton backButton;
	public BELVONIAText boostNameLabel;
	public BELVONIAText boostDescriptionLabel;
	
	public CoinsCornerPanel coinsPanel;
	
	public GameObject bundlesScreenPrefab;
	public GameObject overlayPrefab;
	public FPLUIAnimatedButton buyCoinsButton;
	
	private BundlesScreen _bundlesScreen;
	private DarkOverlay _overlay;
	
	private List<BoostStoreData> _boostsInfo;
	private int _boostIndex;
	private BoostStoreData _selectedBoost;
	private InventoryManager _inventory;
	private bool _buttonsAreDisable;
	
	/// <summary>
	/// Cleared while the first-visit tutorial popup is up and set again by OnPopupHidden, so swipes
	/// cannot change the boost behind the popup.
	/// </summary>
	private bool _swipeEnabled = true;
	
	/// <summary>
	/// True while the bundles screen is open; only the gamepad B path checks it.
	/// </summary>
	private bool _bundlesEnabled;
	/// <summary>
	/// Static, so it outlives this instance: STORE_ENTER is sent once per store visit, and
	/// ReturnPreviowsScreen resets it on exit.
	/// </summary>
	private static bool _wasAlreadyInStore = false;
	/// <summary>
	/// One-shot replacement for the normal menu back step; ContinueReturningToPreviousScreen clears
	/// it after running it once.
	/// </summary>
	private static Action executeOnGotoPreviousScreen;
	
	public NewPolarCaveScreen() : base()
	{
	}
	
	public override void Enter()
	{
		base.Enter();
	}
	
	private void Awake()
	{
	}
	
	public override void Start()
	{
		base.Start();
		
		// This is a FingerGestures default, not a setting of this screen, so it applies to swipes
		// outside this screen too.
		FingerGestures.Defaults.Swipe.MinDistance = 40.0f;
		// Removed in OnDestroy and while the bundles screen is open.
		FingerGestures.OnSwipe += ChangeSelectedBoost;
		
		// The list must not be empty, because ShowBoostInfo indexes it with _boostIndex, which
		// starts at 0.
		_boostsInfo = InventoryManager.Singleton.BoostsInfo;
		
		leftArrow.OnClick 			+= PreviousBoost;
		rightArrow.OnClick 			+= NextBoost;
		
		buyButton.OnClick 			+= BuyBoost;
		backButton.OnClick 			+= GoBack;
		
		coinsPanel.buyCoinsButton.OnClick 	+= GotoCoinsScreen;
		
		// Uses the current _boostIndex, so a PreselectBoost call made before Start is kept.
		ShowBoostInfo();

		// Start finishes only in the callback, so the tutorial check and the gamepad back binding
		// wait for the message manager.
		if (_wasAlreadyInStore == false) {
			InGameMessageManager.Instance.NotifyEvent(
			 	InGameEvents.STORE_ENTER,
			 	ContinueWithStart);
			 	
			 _wasAlreadyInStore = true;
		} else {
			ContinueWithStart();
		}
	}
	
	private void ContinueWithStart() {
		// The key is the enum value's name turned into a string, so the tutorial appears once for
		// as long as that PlayerPrefs entry exists.
		if (!PlayerPrefs.HasKey("" + DebugPanel.PREF_KEY.PLAYER_HAS_ENTERED_STORE_TUBE_SCREEN))	{
			GenericPopUp popup;
			popup = new StoreTubesTutorialPopUp();
			popup.OnPopupHidden += OnPopupHidden;
			popup.Show();
			
			PlayerPrefs.SetInt("" + DebugPanel.PREF_KEY.TUTORIAL_TO_STORE_MESSAGE_WAS_SHOWN, 1);
			
			PlayerPrefs.SetInt("" + DebugPanel.PREF_KEY.PLAYER_HAS_ENTERED_STORE_TUBE_SCREEN, 1); 
		
			// While the popup is up, the gamepad cannot move the focus onto these buttons; Update
			// subscribes them again.
			SelectableComponentNavigatorManager.Instance.Unsubscribe(leftArrow);
			SelectableComponentNavigatorManager.Instance.Unsubscribe(rightArrow);
			SelectableComponentNavigatorManager.Instance.Unsubscribe(buyButton);
			SelectableComponentNavigatorManager.Instance.Unsubscribe(backButton);
			SelectableComponentNavigatorManager.Instance.Unsubscribe(buyCoinsButton);
			
			_buttonsAreDisable = true;
			
			_swipeEnabled = false;
		}
		
		// Bound whether or not the tutorial ran; OnDisable removes it.
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, GoBack);
	}
	
	private void OnPopupHidden(GenericPopUp sender)
	{
		_swipeEnabled = true;
		sender.OnPopupHidden -= OnPopupHidden;
	}
	
	private void Update()
	{
		// Polled every frame: once the tutorial has taken the buttons out and components are no
		// longer globally disabled, they are subscribed again just once.
		if (_buttonsAreDisable
		    && FPLUIComponent.AreAllComponentsDisabled == false) {
		    SelectableComponentNavigatorManager.Instance.Subscribe(leftArrow);
			SelectableComponentNavigatorManager.Instance.Subscribe(rightArrow);
			SelectableComponentNavigatorManager.Instance.Subscribe(buyButton);
			SelectableComponentNavigatorManager.Instance.Subscribe(backButton);
			SelectableComponentNavigatorManager.Instance.Subscribe(buyCoinsButton);
			
			_buttonsAreDisable = false;
		}
	}
	
	private void OnDisable()
	{
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, GoBack);
	}
	
	private void OnDestroy()
	{
		FingerGestures.OnSwipe -= ChangeSelectedBoost;
	}
	
	/// <summary>
	/// A left swipe moves forward and a right swipe moves back; up and down swipes are ignored. It
	/// passes null as the button, because the paging methods do not read it.
	/// </summary>
	private void ChangeSelectedBoost(Vector2 pStartPos, FingerGestures.SwipeDirection pDirection, float pVelocity)
	{
		if (_swipeEnabled) {
			if (pDirection == FingerGestures.SwipeDirection.LEFT) {
				NextBoost(null);
			} else if (pDirection == FingerGestures.SwipeDirection.RIGHT) {
				PreviousBoost(null);
			}
		}
	}
	
	/// <summary>
	/// Finds the position by matching iconName and takes the first match; if nothing matches,
	/// _boostIndex keeps its previous value.
	/// </summary>
	public void PreselectBoost(Character.POWERUPS_TYPE pBoostId) 
	{
		BoostStoreData boost = InventoryManager.Singleton.GetBoost(pBoostId);
		_boostsInfo = InventoryManager.Singleton.BoostsInfo;
		
		string boostIconName = boost.iconName;
		for (int i = 0; i < _boostsInfo.Count; i++)
		{
			if (boostIconName.Equals(_boostsInfo[i].iconName))
			{
				_boostIndex = i;
				break;
			}
		}
		
		ShowBoostInfo();
	}
	
	private void BuyBoost(FPLUIAnimatedButton pButton) 
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
		
		// The null check stops a second tap from stacking another bundles screen on top.
		if (_bundlesScreen == null) {
			// Swipes are detached so they cannot change the boost shown behind the bundles screen.
			FingerGestures.OnSwipe -= ChangeSelectedBoost;
			
			// The screen's own UI stays disabled until OnBundlesScreenClosed enables it again.
			UIUtils.DisableRecursive(transform);
			
			_bundlesScreen = ((GameObject) Instantiate(bundlesScreenPrefab)).GetComponent<BundlesScreen>();
			_bundlesScreen.SelectedBoost = _selectedBoost;
			_bundlesScreen.close += OnBundlesScreenClosed;
			
			// Setting transform.parent keeps the prefab's world position rather than moving it to
			// this screen's origin.
			_bundlesScreen.transform.parent = transform;
			
			_overlay = ((GameObject) Instantiate(overlayPrefab)).GetComponent<DarkOverlay>();
			_overlay.transform.parent = transform;
			
			_bundlesEnabled = true;
		}
	}
	
	/// <summary>
	/// Undoes each step of BuyBoost in turn, and its flag lets gamepad B go back again.
	/// </summary>
	private void OnBundlesScreenClosed()
	{
		FingerGestures.OnSwipe += ChangeSelectedBoost;
		
		_bundlesScreen = null;
		_overlay.Remove();
		_overlay = null;
		
		UIUtils.EnableRecursive(transform);
		
		_bundlesEnabled = false;
	}
	
	private void GoBack(FPLUIButton pButton)
	{
		ReturnPreviowsScreen();
	}
	
	/// <summary>
	/// Unlike the touch back button, B is ignored while the bundles screen is open.
	/// </summary>
	private void GoBack(JoystickButtons pButton)
	{
		if (!_bundlesEnabled) {
			ReturnPreviowsScreen();	
		}
	}
	
	/// <summary>
	/// Call this before the screen is left; the action replaces _menuController.GoBack for one exit
	/// only.
	/// </summary>
	public static void SetExecuteOnGotoPreviousScreen(Action pAction)
	{
		executeOnGotoPreviousScreen = pAction;
	}
	
	private void ReturnPreviowsScreen()
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");
		// Reset so the next store entry sends STORE_ENTER again.
		_wasAlreadyInStore = false;
		
		// Leaving happens only in the callback, after listeners have handled STORE_EXIT.
		InGameMessageManager.Instance.NotifyEvent(
		 	InGameEvents.STORE_EXIT,
		 	ContinueReturningToPreviousScreen);
	}
	
	private void ContinueReturningToPreviousScreen() {
		if (executeOnGotoPreviousScreen == null) {
			_menuController.GoBack();
		} else {
			executeOnGotoPreviousScreen();
			executeOnGotoPreviousScreen = null;
		}
		// The arrows are hidden on either exit path.
		HideArroeButtons();
	}
	
	private void ShowBoostInfo()
	{
		// _boostIndex must be in the range 0 to Count-1; the paging methods wrap it to keep it
		// there.
		_selectedBoost = _boostsInfo[_boostIndex];
		boostItem.boostData = _selectedBoost;
		
		boostNameLabel.Text = _selectedBoost.info;
		boostDescriptionLabel.Text = TextFormatter.FormatDescriptionText(_selectedBoost.description);
		// SendMessage reaches every MonoBehaviour on this GameObject;
		// NewPolarCaveScreen3DAnimations.OnTubeSelected handles it.
		SendMessage("OnTubeSelected", _selectedBoost.id);
	}
	
	private void PreviousBoost(FPLUIButton pButton)
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
		_boostIndex--;
		
		// Wraps backwards: with 10 boosts, index 0 goes to -1 and becomes 9.
		if (_boostIndex < 0)
		{
			_boostIndex = _boostsInfo.Count - 1;
		}
		
		ShowBoostInfo();
	}
	
	private void NextBoost(FPLUIButton pButton)
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
		_boostIndex++;
		
		// Wraps forwards: with 10 boosts, index 9 goes to 10 and becomes 0.
		if (_boostIndex >= _boostsInfo.Count)
		{
			_boostIndex = 0;
		}
		
		ShowBoostInfo();
	}
	
	private void GotoCoinsScreen(FPLUIAnimatedButton pButton)
	{
		HideArroeButtons();
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
		_menuController.Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_COINS, null);
	}
	
	private void HideArroeButtons() {
		leftArrow.gameObject.SetActive(false);
		rightArrow.gameObject.SetActive(false);
	}
}
