/*
 * Hosts a loading animation built from a prefab under Resources and keeps its message text in
 * sync. The prefab is instantiated lazily, either in Start or on first access to ScreenAnimation,
 * and parented under this object. LoadingText can be set before that; it is copied onto the
 * message once the instance exists.
 */
using UnityEngine;

public class ActivityIndicatorScreen : MonoBehaviour
{
	private const string ANIMATION_PREFAB_LOCATION = "prefabs/ui/pb_loading_animation";
	
	private LoadingAnimation _loadingAnimation;
	private string _loadingText;
	
	public string LoadingText {
		get {
			return _loadingText;
		}
		set {
			_loadingText = value;
			if (_loadingAnimation != null) {
				_loadingAnimation.message.Text = _loadingText;
			}
		}
	}
	
	public BELVONIAAnimatedSprite ScreenAnimation {
		get {
			// Loads on demand so callers can drive the animation in the same frame the component
			// is added, before Start has run.
			if(_loadingAnimation == null)
			{
				LoadAnimation();
			}
			return _loadingAnimation.GetComponent<BELVONIAAnimatedSprite>();
		}
	}
	
	public void DisableIcon() {
		_loadingAnimation.icon.ResetWhenBecameVisible = false;
		_loadingAnimation.icon.gameObject.SetActiveRecursively(false);
	}
	
	// Use this for initialization
	void Start ()
	{
		if(_loadingAnimation == null)
		{
			LoadAnimation();
		}		
	}
	
	private void LoadAnimation()
	{
		GameObject loadingAnimationPrefab = Resources.Load(ANIMATION_PREFAB_LOCATION) as GameObject;
		if(!loadingAnimationPrefab) {
			if (LogManager.AllowsLog()) {				
				Debug.LogError("Error on the loading activity indicator prefab");	
			}	
			return;
		}
		_loadingAnimation = (Instantiate(loadingAnimationPrefab) as GameObject).GetComponent<LoadingAnimation>();
		if (!_loadingAnimation) {
			if (LogManager.AllowsLog()) {				
				Debug.LogError("Error on the creating activity indicator prefab");
			}	
			return;	
		}
		_loadingAnimation.gameObject.name = "loading_animation";
		_loadingAnimation.transform.parent = this.transform;
		_loadingAnimation.message.Text = _loadingText;
	}
}
