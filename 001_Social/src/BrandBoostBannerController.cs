/*
 * Owns a single, lazily created controller that finds or spawns the banner, shows and hides it,
 * and raises four events around each transition. Showing and a non-immediate hide only start
 * animations and set a pending flag. Update then polls the banner each frame and fires Shown or
 * Hidden once the sprite reaches its end label. Hidden banners are not destroyed but moved five
 * units down, and ShowBanner puts them back at the position recorded when the banner was first
 * found.
 */
using System;
using UnityEngine;

public class BrandBoostBannerController : MonoBehaviour {
    
    private const string BRANDBOOST_BANNER_PREFAB = "prefabs/ui/popups/pb_brandboost_slide_bottom_animation";
    private const string BRANDBOOST_BANNER_TAG = "BrandBoostBanner";

	private static BrandBoostBannerController _instance;

    private BrandBoostBanner _banner;
    private Vector3 _originalBannerPosition;
    private bool _shouldNotifyShown;
	private bool _shouldNotifyHidden;
    private Vector3 _preferredBannerPosition = Vector3.zero;

    public event Action<BrandBoostBannerController> OnBannerWillShow;
	public event Action<BrandBoostBannerController> OnBannerShown;
	public event Action<BrandBoostBannerController> OnBannerWillHide;
	public event Action<BrandBoostBannerController> OnBannerHidden;

    /// <summary>
    /// Unity's overloaded null check also treats a destroyed controller as missing, so in that case
    /// a new host GameObject is made.
    /// </summary>
    public static BrandBoostBannerController Instance {
        
        get {
            if(_instance == null) {
                
                GameObject gameObject = new GameObject("BrandBoostBannerController");
                _instance = gameObject.AddComponent<BrandBoostBannerController>();
            }
            return _instance;
        }
    }
    
    /// <summary>
    /// This value is only stored and returned; ShowBanner places the banner at the recorded
    /// original position instead.
    /// </summary>
    public Vector3 PreferredBannerPosition {
        get {
            return _preferredBannerPosition;
        }

        set {
            _preferredBannerPosition = value;
        }
    }

    void Start()
	{
	}

    void Update() {
        
		CheckPendingShownEvent ();
		CheckPendingHiddenEvent ();
	}

    public BrandBoostBanner GetActiveBanner() {
        
        return _banner;
    }

    /// <summary>
    /// Handlers must come as exactly four, in the order will-show, shown, will-hide, hidden; any
    /// other count is ignored without error.
    /// </summary>
    public void RegisterEvents(params Action<BrandBoostBannerController>[] events) {

        if(events.Length == 4) {
            
            OnBannerWillShow += events[0];
			OnBannerShown += events[1];
			OnBannerWillHide += events[2];
			OnBannerHidden += events[3];
        }
    }

    /// <summary>
    /// Takes the same four handlers in the same order as RegisterEvents; any other count removes
    /// nothing.
    /// </summary>
    public void DeregisterEvents(params Action<BrandBoostBannerController>[] events) {
        
        if(events.Length == 4) {
            
            OnBannerWillShow -= events[0];
			OnBannerShown -= events[1];
			OnBannerWillHide -= events[2];
			OnBannerHidden -= events[3];
        }
    }

    public void ShowBanner() {
        
        BrandBoostBanner banner = GetBanner();
        banner.BannerButton.IsDisable = false;
        // The flag is set before the will-show event, so the next Update can report Shown as soon
        // as the sprite reaches "intro_ended".
        _shouldNotifyShown = true;
        NotifyBannerWillShow ();

        banner.transform.position = _originalBannerPosition;

        banner.Display();
    }

    public void HideBanner(bool immediate = false) {

        BrandBoostBanner banner = GetBanner();

		// An immediate hide clears any pending hidden flag, so an earlier animated hide does not
		// raise Hidden a second time. It then raises will-hide and hidden back to back within this
		// call.
		if (immediate) {

            _shouldNotifyHidden = false;
        	NotifyBannerWillHide();
		
			banner.Hide(true);
	        NotifyBannerHidden();
        
            //move out of camera instead of destroying it
            banner.transform.Translate(Vector3.down * 5);
		
        } else {

            _shouldNotifyHidden = true;
			NotifyBannerWillHide();
            banner.Hide();
        }
    }

    private void CheckPendingShownEvent() {

        if (_shouldNotifyShown && _banner != null && _banner.IsIdle () == true) {
            _shouldNotifyShown = false;
            NotifyBannerShown();
        }
    }

	private void CheckPendingHiddenEvent()
	{
		if (_shouldNotifyHidden && _banner != null && _banner.HasFinishedHiding ()) {

		    _shouldNotifyHidden = false;
            //move out of camera instead of destroying it
            _banner.transform.Translate(Vector3.down * 5);
			NotifyBannerHidden ();
		}
	}

    /// <summary>
    /// Looks first for a scene object tagged "BrandBoostBanner" and loads the prefab from Resources
    /// only when none exists; the start position is captured once, on that first lookup.
    /// </summary>
    private BrandBoostBanner GetBanner() {

        if(_banner == null) {
            
            GameObject banner = GameObject.FindGameObjectWithTag(BRANDBOOST_BANNER_TAG);
            
            if(banner == null) {
                banner = Instantiate(Resources.Load(BRANDBOOST_BANNER_PREFAB)) as GameObject;
            }
            
            _banner = banner.GetComponent<BrandBoostBanner>();
            _originalBannerPosition = _banner.transform.position;
        }
        
        return _banner;
    }

    private void NotifyBannerWillShow() {
        
        if (OnBannerWillShow != null) {
            OnBannerWillShow(this);
        }
    }

    private void NotifyBannerShown() {
        
        if (OnBannerShown != null) {
            OnBannerShown (this);
        }
    }

    private void NotifyBannerWillHide()
    {
        if (OnBannerWillHide != null)
        {
            OnBannerWillHide(this);
        }
    }

    private void NotifyBannerHidden()
    {
        if (OnBannerHidden != null)
        {
            OnBannerHidden (this);
        }
    }
}
