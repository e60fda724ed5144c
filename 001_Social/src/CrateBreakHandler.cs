using UnityEngine;

public class CrateBreakHandler
{
	public delegate void CrateDidBreak(CrateBreakHandler pSender);

	public delegate void CrateWasTapped(CrateBreakHandler pSender, int pTapTimes);

	private const int TAPS_REQUIRED_TO_BREAK_CRATE = 3;

	private CrateDidBreak _crateDidBreakCallback;
	private CrateWasTapped _crateWasTappedCallback;

	private int _amountOfTapsReported;
	private CratePrize _prizeForPlayer;

	private bool _shouldListenForTaps;
	private PrizeGiver _prizeGiver;
	private int _maxTapsAllowed;
	
	public CrateBreakHandler (PrizeGiver pGiver, CrateWasTapped pWasTappedCallback, CrateDidBreak pDidBreakCallback, int pMaxTapTimes)
	{
		_prizeGiver = pGiver;
		_maxTapsAllowed = pMaxTapTimes;
		_crateWasTappedCallback = pWasTappedCallback;
		_crateDidBreakCallback = pDidBreakCallback;
		
		ResetState();
		_shouldListenForTaps = false;
		
		// Subscriptions are removed in StopHandlingCrate, once the crate has been handled.
		FingerGestures.OnFingerDown += HandleCrateTap;
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_A, new GamepadController.ButtonDelegate(DoButtonwork));
	}

	public CratePrize PrizeForPlayer {
		get { return _prizeForPlayer; }
	}
	
	public void DoButtonwork(JoystickButtons pButton) {
		// A gamepad A press counts as a tap with finger 0 at the origin.
		HandleCrateTap(0, new Vector2(0.0f, 0.0f));
	}
	
	~CrateBreakHandler ()
	{
		FingerGestures.OnFingerDown -= HandleCrateTap;
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_A, new GamepadController.ButtonDelegate(DoButtonwork));
	}
	
	/// <summary>
	/// Starts handling taps on crates.
	/// </summary>
	public void StartTapHandling ()
	{
		ActivateTap(true);
	}
	
	/// <summary>
	/// Resets the state to it's initial state:
	/// - Resets the amount of taps that have been reported
	/// - Picks a new random prize for the player
	/// </summary>
	public void ResetState ()
	{
		_amountOfTapsReported = 0;
		if (_prizeGiver != null) {
			_prizeForPlayer = _prizeGiver.GetRandomPrize();
		}
	}
	
	/// <summary>
	/// Activates / deactivates crate tap gesture recognition
	/// </summary>
	public void ActivateTap (bool pActivate)
	{
		_shouldListenForTaps = pActivate;
	}
	
	/// <summary>
	/// Stops handling crates
	/// </summary>
	public void StopHandlingCrate ()
	{
		// Callbacks are cleared and input subscriptions are removed.
		FingerGestures.OnFingerDown -= HandleCrateTap;
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_A, new GamepadController.ButtonDelegate(DoButtonwork));
		_prizeGiver = null;
		_crateDidBreakCallback = null;
		_crateWasTappedCallback = null;
	}
	
	#region PRIVATE_METHODS
	
	/// <summary>
	/// Hanldes crate gesture tap recognition from FingerGestures
	/// </summary>	
	private void HandleCrateTap (int pFingerIndex, Vector2 pTapPosition)
	{
		// Taps past the maximum are ignored, so the break callback fires exactly once per
		// ResetState.
		if (_shouldListenForTaps && _amountOfTapsReported < _maxTapsAllowed) {
			_amountOfTapsReported++;
			NotifyCrateWasTapped();
			
			if (_amountOfTapsReported == _maxTapsAllowed) {
				HandleCrateBreak();
			}
		}
	}
	
	private void HandleCrateBreak ()
	{
		NotifyCrateDidBreak();
	}
	
	private void NotifyCrateWasTapped ()
	{
		if (_crateWasTappedCallback != null) {
			_crateWasTappedCallback(this, _amountOfTapsReported);
		}	
	}
	
	private void NotifyCrateDidBreak ()
	{
		if (_crateDidBreakCallback != null) {
			_crateDidBreakCallback(this);
		}
	}
	#endregion
}
