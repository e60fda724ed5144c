/*
 * Runs a sequence of prize crates that the player taps open. Initialize connects a
 * CrateBreakHandler, which counts taps and settles the prize, to CrateWasTapped and
 * CrateWasBroken. Each break lowers the remaining count, shows and stores the prize, then moves
 * the prize container to endAnimationPoint when one is set. OnCompleteAnimation then either
 * schedules the next crate TIME_BETWEEN_CRATES later, which Update swaps in, or disables taps and
 * reports completion. Two flag-and-time pairs polled in Update carry these delays.
 */
using UnityEngine;

public class CrateBreakUIComponent : MonoBehaviour 
{
	public delegate void OnCrateBreakUIComponentFinished( CrateBreakUIComponent pSender );
	public delegate void OnPrizeDisplayed( CrateBreakUIComponent pSender, CratePrize pPrize );
	
	/// <summary>
	/// Passed to CrateBreakHandler as its tap limit, while CrateWasTapped forwards each running tap
	/// count to the crate's break state.
	/// </summary>
	private const int MAX_TAPS_BEFORE_BREAKING_CRATE = 3;
	/// <summary>
	/// Delay after a prize animation ends before Update replaces the broken crate with a new one.
	/// </summary>
	private const float TIME_BETWEEN_CRATES = 1.40f;
	/// <summary>
	/// Delay before taps come back on a crate created by Update: a crate created at Time.time 10.0
	/// becomes tappable after 10.3.
	/// </summary>
	private const float CRATE_FALLING_TIME = 0.3f;
	
	public GameObject cratePrefab;	
	public GameObject funkyBackground;
	public GameObject endAnimationPoint;
	public ParticleSystem prizeParticles;
	
	private CrateBreakHandler _logicHandler;
	private ArcadeCrate _currentCrate;
	private int _cratesRemaining;
	private bool _shouldCountTimeForNewCrate;
	private float _nextCrateCreateTime;
	private bool _shouldWaitToActivateTap;
	private float _activateTapTime;
	
	private OnCrateBreakUIComponentFinished _onComponentFinished;
	private OnPrizeDisplayed _onPrizeDisplayed;
	
	void Update()
	{		
		// The flag is cleared first so the swap runs once per scheduled crate and not again on
		// later frames.
		if( _shouldCountTimeForNewCrate &&  Time.time > _nextCrateCreateTime )
		{
			_shouldCountTimeForNewCrate = false;
			Destroy( _currentCrate.gameObject );
			InitializeCrate();
			ActivateTap( true );
		}
		
		if( _shouldWaitToActivateTap &&  Time.time > _activateTapTime )
		{
			_logicHandler.ActivateTap( true );
			_shouldWaitToActivateTap = false;
		}
	}
	
	/// <summary>
	/// When pCreateFirstCrateImmediately is true, a crate is placed at its falling position with
	/// all rigidbody motion frozen. When it is false, taps are disabled until CreateFirstCrate is
	/// called.
	/// </summary>
	public void Initialize( PrizeGiver pGiver, OnCrateBreakUIComponentFinished pCallback, OnPrizeDisplayed pPrizeDisplayedCallback, 
		bool pShowFunkyBackground, int pCratesToGive, bool pCreateFirstCrateImmediately )
	{
		_logicHandler = new CrateBreakHandler( pGiver, new CrateBreakHandler.CrateWasTapped( CrateWasTapped ), 
				new CrateBreakHandler.CrateDidBreak( CrateWasBroken ), MAX_TAPS_BEFORE_BREAKING_CRATE );
				
		_onComponentFinished = pCallback;
		_onPrizeDisplayed = pPrizeDisplayedCallback;
		
		_cratesRemaining = pCratesToGive;
		ShowBackground( pShowFunkyBackground );
					
		if( pCreateFirstCrateImmediately )
		{
			InitializeCrate();
			_currentCrate.PositionCrateAtFallingPosition();
			_currentCrate.crateRigidBody.constraints = RigidbodyConstraints.FreezeAll;
		}
		else
		{
			_logicHandler.ActivateTap( false );
		}
	}
	public void Initialize( PrizeGiver pGiver, OnCrateBreakUIComponentFinished pCallback, OnPrizeDisplayed pPrizeDisplayedCallback, 
						bool pShowFunkyBackground, int pCratesToGive )
	{
		Initialize( pGiver, pCallback, pPrizeDisplayedCallback, pShowFunkyBackground, pCratesToGive, true );
	}
	
	/// <summary>
	/// Used on the delayed path; ActivateTap(false) enables taps right away with no falling wait.
	/// </summary>
	public void CreateFirstCrate()
	{
		InitializeCrate();
		ActivateTap(false);
	}
	
	
	/// <summary>
	/// A crate should already exist here; if none does, this only logs an error and does not stop.
	/// </summary>
	public void InitializeTap()
	{
		_logicHandler.StartTapHandling();
		
		if ( _currentCrate == null && LogManager.AllowsLog() ) 
		{
			Debug.LogError("Tap shouldn't be initialized until a crate is created!!!");	
		}
	}
	
	public void DeactivateUI()
	{
		if( _currentCrate != null )
		{
			_currentCrate.gameObject.SetActiveRecursively( false ); 
			_logicHandler.StopHandlingCrate();
		}
	}
	
	/// <summary>
	/// Raising the count before the last prize finishes animating makes OnCompleteAnimation
	/// schedule another crate instead of finishing.
	/// </summary>
	public void IncrementCrates()
	{
		_cratesRemaining++;	
	}
	
	/// <summary>
	/// Every crate, first or later, is built here, so the handler state is reset and its prize is
	/// bound to this crate's prizeAnimation.
	/// </summary>
	private void InitializeCrate()
	{
		GameObject newCrateObject = (GameObject)GameObject.Instantiate( cratePrefab );
		
		_currentCrate = newCrateObject.GetComponent<ArcadeCrate>();
		_currentCrate.gameObject.transform.parent = transform;		
		
		_logicHandler.ResetState();
		_logicHandler.PrizeForPlayer.SetPrizeTexture( _currentCrate.prizeAnimation );
	}
	
	public void ShowBackground( bool pShow )
	{
		funkyBackground.gameObject.SetActiveRecursively( pShow );
	}
	
	/// <summary>
	/// Passing true disables taps now and lets Update enable them after CRATE_FALLING_TIME; passing
	/// false enables them at once.
	/// </summary>
	private void ActivateTap( bool pWaitForTap )
	{
		_activateTapTime = Time.time + CRATE_FALLING_TIME;
		_shouldWaitToActivateTap = pWaitForTap;
		
		_logicHandler.ActivateTap( !pWaitForTap );
	}
	
	#region Delegate
	private void CrateWasTapped( CrateBreakHandler pSender, int pAmountOfTimes )
	{
		_currentCrate.EnterBreakState( pAmountOfTimes );
	}
	
	/// <summary>
	/// With two crates to give, the first break leaves 1 and schedules another crate, and the
	/// second leaves 0 and finishes.
	/// </summary>
	private void CrateWasBroken( CrateBreakHandler pSender )
	{		
		_cratesRemaining--;				
		_currentCrate.PrizeText = pSender.PrizeForPlayer.CratePrizeMessage();
		pSender.PrizeForPlayer.AddToArcadePlayerInventory();
		
		if( _onPrizeDisplayed != null )
			_onPrizeDisplayed( this, pSender.PrizeForPlayer );
		
		if( endAnimationPoint != null )
			iTween.MoveTo( _currentCrate.prizeContainer.gameObject, iTween.Hash( "position", endAnimationPoint.transform.position, "time", 1f, "oncomplete", "OnCompleteAnimation", "oncompletetarget", gameObject ) );
		
		// Called straight away only when the move animation does not run; when endAnimationPoint is
		// set, iTween calls OnCompleteAnimation when the move ends.
		if( endAnimationPoint == null )
			OnCompleteAnimation();
	}
	
	/// <summary>
	/// Once the remaining count is zero or below, taps are disabled before the finished callback
	/// runs.
	/// </summary>
	void OnCompleteAnimation()
	{			
		if( _cratesRemaining > 0 )
		{
			_nextCrateCreateTime = Time.time + TIME_BETWEEN_CRATES;
			_shouldCountTimeForNewCrate = true;
		}
		else
		{
			_logicHandler.ActivateTap( false );			
			_onComponentFinished( this );
		}
	}
	#endregion
}
