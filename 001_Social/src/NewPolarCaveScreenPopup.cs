/*
 * Offers the same boost browsing as the store screen, as a popup that removes itself. It has no
 * coins panel, sends no store enter or exit messages and shows no tutorial. Back plays a sound and
 * destroys this GameObject, and OnDestroy raises Closed. Buy places a bundles screen and a dark
 * overlay at this popup's origin, pushed along z so that they stack in front of it. Selection
 * changes go to the other components on this GameObject by SendMessage, as in the full screen.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class NewPolarCaveScreenPopup : PolarBowlerMenuScreen
{
	/// <summary>
	/// Raised from OnDestroy, so subscribers hear about the close however the object is destroyed.
	/// </summary>
	public event Action Closed;
	
	public NewBoostItem boostItem;
	
	public FPLUIButton leftArrow;
	public FPLUIButton rightArrow;
	public FPLUIAnimatedButton buyButton;
	public FPLUIButton backButton;
	public BELVONIAText boostNameLabel;
	public BELVONIAText boostDescriptionLabel;
	
	
	public GameObject bundlesScreenPrefab;
	public GameObject overlayPrefab;
	
	private BundlesScreen _bundlesScreen;
	private DarkOverlay _overlay;
	
	private List<BoostStoreData> _boostsInfo;
	private int _boostIndex;
	private BoostStoreData _selectedBoost;
	private InventoryManager _inventory;
	private bool _buttonsAreDisable;
	
	private bool _swipeEnabled = true;
	
	private bool _bundlesEnabled;
	
	private static bool _wasAlreadyInStore = false;
	
	public NewPolarCaveScreenPopup() : base()
	{
	}
	
	public override void Enter()
	{
		base.Enter();
	}
	
	public override void Start()
	{
		base.Start();
		
		if (_wasAlreadyInStore == false) {
			_wasAlreadyInStore = true;
		}
		
		// A FingerGestures default, so it also affects swipes outside this popup.
		FingerGestures.Defaults.Swipe.MinDistance = 40.0f;
		FingerGestures.OnSwipe += ChangeSelectedBoost;
		
		_boostsInfo = InventoryManager.Singleton.BoostsInfo;
		
		leftArrow.OnClick 			+= PreviousBoost;
		rightArrow.OnClick 			+= NextBoost;
		
		buyButton.OnClick 			+= BuyBoost;
		backButton.OnClick 			+= GoBack;

		ShowBoostInfo();
		
		
		// OnDisable removes this binding, which also happens when Destroy tears the popup down.
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, GoBack);
	}
	
	private void OnPopupHidden(GenericPopUp sender)
	{
		_swipeEnabled = true;
		sender.OnPopupHidden -= OnPopupHidden;
	}
	
	private void Update()
	{
		if (_buttonsAreDisable
		    && FPLUIComponent.AreAllComponentsDisabled == false) {
		    SelectableComponentNavigatorManager.Instance.Subscribe(leftArrow);
			SelectableComponentNavigatorManager.Instance.Subscribe(rightArrow);
			SelectableComponentNavigatorManager.Instance.Subscribe(buyButton);
			SelectableComponentNavigatorManager.Instance.Subscribe(backButton);
			
			_buttonsAreDisable = false;
		}
	}
	
	private void OnDisable()
	{
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, GoBack);
	}
	
	private void OnDestroy()
	{
		// Closed fires before the swipe handler is removed.
		if (Closed != null)
		{
			Closed();
		}
		
		FingerGestures.OnSwipe -= ChangeSelectedBoost;
	}
	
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
	/// Uses the first boost whose iconName matches; if none does, the previous index is kept.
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
		
		// The null check stops a second tap from opening another bundles screen.
		if (_bundlesScreen == null) {
			FingerGestures.OnSwipe -= ChangeSelectedBoost;
			
			UIUtils.DisableRecursive(transform);
			
			_bundlesScreen = ((GameObject) Instantiate(bundlesScreenPrefab)).GetComponent<BundlesScreen>();
			_bundlesScreen.SelectedBoost = _selectedBoost;
			_bundlesScreen.close += OnBundlesScreenClosed;
			
			// Placed at the popup's origin and then moved 2 units toward negative z; the overlay
			// moves only 1, so it lies between the popup and the bundles screen.
			UIUtils.AddChildAtOrigin(transform, _bundlesScreen.transform);
			_bundlesScreen.transform.position += new Vector3(0f, 0f, -2f);
			
			_overlay = ((GameObject) Instantiate(overlayPrefab)).GetComponent<DarkOverlay>();
			UIUtils.AddChildAtOrigin(transform, _overlay.transform);
			_overlay.transform.position += new Vector3(0f, 0f, -1f);
			
			_bundlesEnabled = true;
		}
	}
	
	/// <summary>
	/// Undoes BuyBoost, enabling the UI again and giving swipes and gamepad B back.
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
	/// B is ignored while the bundles screen is open.
	/// </summary>
	private void GoBack(JoystickButtons pButton)
	{
		if (!_bundlesEnabled) {
			ReturnPreviowsScreen();	
		}
	}

	private void ReturnPreviowsScreen()
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");
		
		// Destroy fires OnDestroy, which raises Closed and removes the swipe handler.
		Destroy(gameObject);
	}
	
	private void ShowBoostInfo()
	{
		// _boostIndex must be in the range 0 to Count-1; an empty list throws here.
		_selectedBoost = _boostsInfo[_boostIndex];
		boostItem.boostData = _selectedBoost;
		
		boostNameLabel.Text = _selectedBoost.info;
		boostDescriptionLabel.Text = TextFormatter.FormatDescriptionText(_selectedBoost.description);
		// Reaches every MonoBehaviour on this GameObject, such as the 3D preview's OnTubeSelected.
		SendMessage("OnTubeSelected", _selectedBoost.id);
	}
	
	private void PreviousBoost(FPLUIButton pButton)
	{
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
		_boostIndex--;
		
		// Wraps backwards, for example from 0 to Count-1.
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
		
		// Wraps forwards, for example from Count-1 to 0.
		if (_boostIndex >= _boostsInfo.Count)
		{
			_boostIndex = 0;
		}
		
		ShowBoostInfo();
	}
}
