/*
 * Plain controller that creates a "loading_screen" GameObject with an ActivityIndicatorScreen on
 * first use, and shows, animates and hides it. Start and Stop both build the screen if needed, so
 * either may be called first. When blocking is on, starting sets the global
 * FPLUIComponent.AreAllComponentsDisabled flag and stopping with hide clears it.
 */
using UnityEngine;

public class ActivityIndicatorScreenController {

	private GameObject _screenObject;
	private ActivityIndicatorScreen _screen;
	private GameObject _parentObject;
	
	private string _loadingMessage = "Loading";
	
	public GameObject ParentObject {
		get {
			return _parentObject;
		}
		set {
			_parentObject = value;
		}
	}
	
	public GameObject ScreenObject {
		get {
			return _screenObject;
		}
	}
	
	private bool _blockUI = true;
	private bool _showLoadingIcon = true;

	public ActivityIndicatorScreenController(GameObject parentObject, bool pBlockUI = true, bool showIcon = true) {
		_parentObject = parentObject;
		_blockUI = pBlockUI;
		_showLoadingIcon = showIcon;
	}

	public void StartActivityIndicator() {
		if (_screenObject == null) {
			LoadActivityScreen();
		}
		
		// Icon disabling is reapplied only when the screen is re-shown from an inactive state,
		// because SetActiveRecursively(true) activates the icon's object again.
		if (!_screenObject.active) {		
			_screenObject.SetActiveRecursively(true);
			if (!_showLoadingIcon) {
				_screen.DisableIcon();
			}
		}
		_screen.LoadingText = _loadingMessage;
		_screen.ScreenAnimation.GotoAndPlay(0);
		DisableUI();
	}
	
	public void StopActivityIndicator(bool hide) {
		if (_screenObject == null) {
			LoadActivityScreen();
		}
		
		// Freezes the animation on its current frame; without hide the screen stays visible and
		// the UI stays blocked.
		_screen.ScreenAnimation.GotoAndStop(_screen.ScreenAnimation.CurrentFrame);
		if (hide) {
			_screenObject.SetActiveRecursively(false);
			EnableUI();			
		}
	}
	
	public void SetLoadingMessage(string message) {
		_loadingMessage = message;		
	}
	
	private void LoadActivityScreen() {
		_screenObject = new GameObject("loading_screen");
		_screen = _screenObject.AddComponent<ActivityIndicatorScreen>();
		_screen.LoadingText = _loadingMessage;
		_screen.ScreenAnimation.GotoAndStop(0);
		
		if (!_showLoadingIcon) {
			_screen.DisableIcon();
		}
		
		if (_parentObject) {		
			_screenObject.gameObject.transform.parent = _parentObject.transform;
		}
	}

	private void DisableUI() {
		if (_blockUI) {
			FPLUIComponent.AreAllComponentsDisabled = true;
		}
	}
	
	private void EnableUI() {
		if (_blockUI) {
			FPLUIComponent.AreAllComponentsDisabled = false;
		}
	}
}
