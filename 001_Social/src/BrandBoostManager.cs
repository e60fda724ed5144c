using System;
using UnityEngine;

/// <summary>
/// Manage any HUD interactions with the BrandBoost system.  This includes
/// the HUD button, the configuration for BrandBoost and the main banner.
/// 
/// NOTE: There are several users of the BrandBoost banner view that need to be owned by some
/// single entity.  The first is the banner display that shows when an item is rewarded and the
/// second is the BrandBoost HUD button.  Because these users can overlap in some cases,
/// notably in the case of the BB HUD button
/// and displaying a reward, there needs to be some prescribed method to grant and relinquish
/// usage of the banner.  The solution is a singleton manager for the BrandBoost banner
/// and implemented in this class.
/// </summary>
public class BrandBoostManager : MonoBehaviour 
{
	/// <summary>
	/// Results compare as strings from native code: "0" means accepted and "1" means dismissed.
	/// </summary>
	public const string BRAND_BOOST_DISMISSED = "1";
	public const string BRAND_BOOST_ACCEPTED = "0";

	private const string BRAND_BOOST_GAME_OBJECT_NAME = "BrandBoostManagerObject_pf";

	/// <summary>
	/// Seconds of real game time after ResumeGame before muting is lifted, so sound stays off while
	/// the game settles back.
	/// </summary>
	private const float TIME_TO_RETURN_AUDIO = 1f;

	#region Members
	private static BrandBoostManager _singleton = null;
	
	private bool _isLoadedBoostScreen = false;
	private bool _isLoadedFromHud = false;

	private bool _returnAudio = false;
	private bool _stopDrag = false;
    private float _currentTime = 0;

	private string _lastBrandBoostResult;
	#endregion

	#region Properties

	/// <summary>
	/// The result of the last BrandBoost session.  Will either be BRAND_BOOST_ACCEPTED or
	/// BRAND_BOOST_DISMISSED
	/// </summary>
	public string LastBrandBoostResult
	{
		get { return _lastBrandBoostResult; }
		set { _lastBrandBoostResult = value; }
	}

	/// <summary>
	/// Check if we cand drag the balls
	/// </summary>
	public bool StopDrag
	{
		get { return _stopDrag; }
	}

	/// <summary>
	/// delegate that handles the callback after the BrandBoost application dismisses.
	/// </summary>
	public OnBrandBoostFinished BrandBoostFinishedDelegate
	{
		get { return _brandBoostFinished; }
		set { _brandBoostFinished = value; }
	}

	/// <summary>
	/// Flag indicating whether or not BrandBoost is being triggered from the HUD
	/// </summary>
	public bool IsLoadedFromHud
	{
		get { return _isLoadedFromHud; }
		set { _isLoadedFromHud = value; }
	}

	/// <summary>
	/// Flag indicating whether the BrandBoost has been invoked from the offer screen
	/// </summary>
	public bool IsLoadedFromBoostScreen
	{
		get { return _isLoadedBoostScreen; }
		set { _isLoadedBoostScreen = value; }
	}
	#endregion
	
	#region MonoBehaviour Interface

	/// <summary>
	/// called after Awake and is used for initialization.  We start
	/// the BrandBoost application after initialization.
	/// </summary>
	private void Start()
	{
		if (BrandBoostDefinitions.Active)
		{
			StartBrandBoost();
		}
	}

	/// <summary>
	/// Update every frame.  Since we need to manaually handle things
	/// when we put the game on pause, we need an update method.
	/// </summary>
	private void Update()
	{
        // Time.time stops growing while timeScale is 0, and ResumeGame sets it back to 1 first;
        // for example, resuming at Time.time 10 restores sound on the first frame after 11.
        if (_returnAudio && BrandBoostDefinitions.Active && (_currentTime + TIME_TO_RETURN_AUDIO < Time.time))
		{
			BELVONIASoundManager.Instance.IsMuted = false;
			BELVONIASoundManager.Instance.IsMusicMuted = false;
			BELVONIASoundManager.Instance.ResumeMusicBackground ();
			_returnAudio = false;
		}
	}

	#endregion

	#region Interface implementation

	/// <summary>
	/// Singleton access method.  Will create and dynamically attach
	/// a BrandBoostManager if one does not already exist.
	/// </summary>
	public static BrandBoostManager Instance
	{
		get
		{
			if (_singleton == null)
			{
				// A tagged object in the scene is used first; otherwise a new object is created at
				// run time and the component is added to it.
				GameObject managerObject = GameObject.FindGameObjectWithTag("BrandBoostManager");
				if (managerObject == null)
				{
					managerObject = new GameObject(BRAND_BOOST_GAME_OBJECT_NAME);
					_singleton = managerObject.AddComponent<BrandBoostManager>();
				}
				else
				{
					// If the tagged object has no BrandBoostManager, the result is null and the
					// lookup runs again on the next access.
					_singleton = managerObject.GetComponent<BrandBoostManager>();
				}
			}
			return _singleton;
		}
	}

	public delegate void OnBrandBoostFinished(BrandBoostManager sender);
	private OnBrandBoostFinished _brandBoostFinished;

	#endregion

	#region BrandBoost method implementations

	/// <summary>
	/// Called by the native Objective C code when the user reveals a hover item.
	/// Does nothing.
	/// </summary>
	/// <param name="info"></param>
	public void BrandBoostHoverTapped(string info)
	{
		if (LogManager.AllowsLog())
		{
			Debug.Log("Brand boost hover tapped callback");
		}
	}

	/// <summary>
	/// Called by the native Objective C code when the user finishes showing off
	/// a successfully guessed item.  Does nothing.
	/// </summary>
	/// <param name="item"></param>
	public void BrandBoostItemReady(string item)
	{
		if (LogManager.AllowsLog())
		{
			Debug.Log("Brand boost item ready callback, item: " + item);
		}
	}

	/// <summary>
	/// Called when a BrandBoost session ends.  The parameter to this method will
	/// be either BRAND_BOOST_ACCEPTED or BRAND_BOOST_DISMISSED.  After this
	/// point, the natively registered callback in the BrandBoostGameStateChecker
	/// class will be called.
	/// 
	/// NOTE: This method will be called from native Objective C code.
	/// </summary>
	/// <param name="pReason">String value that represents form of dismissal</param>
	public void BrandBoostFinished(string pReason)
	{

		// Resume first so time and input are running again before the finished delegate may open a
		// menu screen.
		ResumeGame();

		//store the result and notify any observers that the BrandBoost session has finished.
		_lastBrandBoostResult = pReason;
		if (_brandBoostFinished != null)
		{
			_brandBoostFinished(this);
		}

	}
	#endregion

	#region BrandBoostManager/Observer interface
	/// <summary>
	/// Called by observer.  The observer must determine who is to own the
	/// BrandBoost banner and release it accordingly.  Shows or starts the
	/// BrandBoost application.
	/// </summary>
	public void ShowBrandBoost()
	{
		if (BrandBoostDefinitions.Active)
		{
			// Without a connection nothing happens: the game is not paused and no analytics are
			// tracked.
			if(PolarBowlerUtils.InternetConnectionAvailable())
			{
				StopGame();
				BrandBoostBinding.ShowBrandBoost();
				
				ArcadeAnalyticsTracking.Singleton.TrackEnteredBrandBoostScreen();
			}
		}
	}

	/// <summary>
	/// Called by observer.  The observer must determine who is to own the
	/// BrandBoost banner and release it accordingly.  Determines if we
	/// have a campaign to work with.
	/// </summary>
	public bool CheckForCampaign()
	{
		if (BrandBoostDefinitions.Active) 
		{
			return BrandBoostBinding.CheckForCampaign();
		}
		return false;
	}

	/// <summary>
	/// Starts the BrandBoost application.  The BrandBoost application requires
	/// three strings.  The strings signify the partner, the site and the game
	/// name.  These correspond to UIDs on the brand boost server (WT).
	/// </summary>
	public void StartBrandBoost()
	{
		if (BrandBoostDefinitions.Active) 
		{
			BrandBoostBinding.StartBrandBoost(BrandBoostDefinitions.PartnerName, 
			                                  BrandBoostDefinitions.SiteName, 
			                                  BrandBoostDefinitions.GameName);
		}
	}

	/// <summary>
	/// Hides the BrandBoost banner.
	/// </summary>
	public void HideBrandBoost()
	{
		if (BrandBoostDefinitions.Active) 
		{
			BrandBoostBinding.HideBrandBoost();
		}
	}

    private void ResumeGame()
    {
        _returnAudio = true;
		// Undoes StopGame; sound comes back later in Update, not here.
		Time.timeScale = 1.0f;
		_currentTime = Time.time;
		_stopDrag = false;
    }

	private void StopGame()
    {
		_stopDrag = true;
		BELVONIASoundManager.Instance.IsMusicMuted = true;
		BELVONIASoundManager.Instance.IsMuted = true;
		BELVONIASoundManager.Instance.PauseMusicBackground();
		// Freezes all scaled time; Update keeps running but anything driven by Time.deltaTime
		// stays still until ResumeGame.
		Time.timeScale = 0.0f;
    }
	#endregion
}
