/*
 * Base for objects that hide while the camera is inside a trigger region after the player's
 * control phase has finished. Camera trigger callbacks and game events set two flags. Every
 * assignment to either flag reruns UpdateAppearStatus, which calls the subclass's Disappear when
 * both are true and Appear otherwise. Return-screen, scorecard-exit and level-load events clear
 * both flags.
 */
using UnityEngine;

public abstract class DisappearOnCameraEnterBehavior : MonoBehaviour {

	bool _cameraIsInsideRegion;
	bool _cameraIsOnDisappearStatus;
	protected bool ShouldDisappear {
		get {
			return _cameraIsInsideRegion && _cameraIsOnDisappearStatus;
		}
	}

	protected bool CameraIsOnDisappearStatus {
		get { 
			return _cameraIsOnDisappearStatus;
		}
		private set {
			_cameraIsOnDisappearStatus = value;
			UpdateAppearStatus();
		}
	}
	protected bool CameraIsInsideRegion {
		get { 
			return _cameraIsInsideRegion;
		}
		private set{
			_cameraIsInsideRegion = value;
			UpdateAppearStatus();
		}
	}

	void Start ()
	{
		GameEventObservable.Instance.AddObserver(GameEventOcurred);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	void OnDestroy ()
	{
		GameEventObservable.Instance.RemoveObserver(GameEventOcurred);
	}

	// MARK: Trigger functions
	public void CameraDidEnterRegion(CameraTrigger pTrigger)
	{
		CameraIsInsideRegion = true;
	}

	public void CameraDidExitRegion(CameraTrigger pTrigger)
	{
		CameraIsInsideRegion = false;
	}

	/// <summary>
	/// Runs on every flag assignment, even when nothing changed, so subclasses can receive Appear
	/// or Disappear repeatedly.
	/// </summary>
	void UpdateAppearStatus()
	{
		if (ShouldDisappear) {
			Disappear();
		}
		else {
			Appear();
		}
	}

	// MARK: Events management
	private void GameEventOcurred(GameEventObservable.GAME_EVENTS pEventId)
	{

		if (pEventId == GameEventObservable.GAME_EVENTS.RETURN_SCREEN_WILL_START
			|| pEventId == GameEventObservable.GAME_EVENTS.SCORECARD_DID_EXIT 
			|| pEventId == GameEventObservable.GAME_EVENTS.LEVEL_LOAD_WILL_START) {
			CameraIsInsideRegion = false;
			// Each of these assignments triggers an update, so Appear runs twice here.
			CameraIsOnDisappearStatus = false;
		}
		else if (pEventId == GameEventObservable.GAME_EVENTS.PLAYER_CONTROL_PHASE_FINISHED) {
			CameraIsOnDisappearStatus = true;
		}

	}
	protected abstract void Appear();
	protected abstract void Disappear();
}
