using System;
using UnityEngine;
using System.Collections.Generic;

/*
 * This class will handle pins related functionality. 
 * i.e: 
 * 1. HideDownPins will hide all pins that are down so they won't be calculated when user
 * knocks other pins down.
 * 
 * 2. StartPinsPhysics(true) will start physics on all pins that are still standing. This will allow physics calculation
 * in case that pins are hitted by the ball.
 * 
 * 3. StartPinsPhysics(false) will stop physics on all pins that are still standing. This will prevent calculating physics
 * for those pins that will remain active standing as non hitteable pins.
 * 
 * */
public class ArcadePinManager {

	/// <summary>
	/// Lazily created singleton; it is built on first access through Instance or Initialize and
	/// never released.
	/// </summary>
	protected static ArcadePinManager _instance = null;
	protected int _droppedPins = 0;
	protected int _droppedPinsOnCurrentShot = 0;
	protected int _totalPins = 0;
	protected int _pinDroppedOnIce = 0;
	protected int _pinDroppedAfterBounce = 0;
	
	protected ArcadeCharacter _arcadeCharacter = null;
	
	protected int[] pinsDroppedByProjectiles;
	protected bool _10pinsInOneShotReported = false;
	
	protected List<ArcadePin> _pins = new List<ArcadePin>();
	private float _readyToRestoreFirstCall = 0f;
	
	public static ArcadePinManager Instance {
		get {
			Initialize();
			return _instance;
		}
	}
	
	public List<ArcadePin> Pins {
		get {return _pins;}
	}
	
	public int DroppedPins {
		get {return _droppedPins;}
	}
	
	public int DroppedPinsOnCurrentShot {
		get {return _droppedPinsOnCurrentShot;}
	}
	
	public int TotalPins {
		get{return _totalPins;}
	}
	
	public int PinDroppedOnIce {
		get {return _pinDroppedOnIce;}
		set {_pinDroppedOnIce = value;}
	}
	
	private ArcadeCharacter Character {
		get 
		{
			if(!_arcadeCharacter)
            {
        	    GameObject characterGo = GameObject.FindGameObjectWithTag("Player");
                _arcadeCharacter = characterGo.GetComponent<ArcadeCharacter>();	
            }
	        return _arcadeCharacter;
	    }
	}
	
	public static void Initialize() {
		if (_instance == null) {
			_instance = new ArcadePinManager();		
			// Registering observers only once here is what keeps shots and game events from being
			// handled twice.
			ArcadeCharacterObservable.Instance.AddObserver(new ArcadeCharacterObservable.CharacterEventOcurred(_instance.CharacterEventOcurred));
			GameEventObservable.Instance.AddObserver(new GameEventObservable.GameEventOcurred(_instance.GameEventOcurred));
		}
	}
	
	void Start () {
	
	}
	
	public void AddPin(ArcadePin pPin) {
		if (pPin != null) {
			// PinId is the list position at the time of adding, so ids stay unique only until a
			// pin is removed or the list is cleared.
			int pinIndex = Pins.Count;
			pPin.PinId = pinIndex;
			Pins.Add (pPin);
		}
	}
	
	public void RemovePin(ArcadePin pPin) {
		if (pPin != null && Pins.Contains (pPin)) {
			Pins.Remove(pPin);
		}
	}
	
	public void HideDownPins () {
		ClearDestroyedPins();
		foreach (ArcadePin p in Pins) {
			if (p != null && p.IsDown) {
				// Down pins are deactivated rather than destroyed, so they stay in the list and
				// still count in DroppedPins.
				p.gameObject.SetActiveRecursively(false);
				ActionEventManager.RemoveActionObject(p.gameObject);
			}
		}
	}
	
	
	public void StopPhysicsAndHide() {
		HideDownPins();
		StartPinsPhysics(false);
	}
	
	/// <summary>
	/// Counters are incremented even for a null pin, but observers and achievements are only
	/// notified for a real pin.
	/// </summary>
	public void PinIsDown(ArcadePin pPin) {	
		_droppedPins++;
		_droppedPinsOnCurrentShot++;
		
		if(pPin != null) {
			PinObservable.Instance.NotifyObserversThatPinIsDown (pPin);
			
			// checks if tutorial mode is active
			if (!ArcadeTutorialManager.IsOnTutorialMode) {
				CheckForPinFromAboveAchievment();
				CheckForIceyOnTheIceyAchievment();
				CheckForPinsDroppedAfterBounce();
				
				CheckForCloseOnlyCountsAchievement(pPin);
			}
		}
	}
	
	/*
	 * Called when ball is launched.
	 * */
	public void StartPinsPhysics (bool pStart) {
		ClearDestroyedPins();
		
		foreach (ArcadePin p in Pins) {
			if (p != null) {
				if (!p.IsDown) {
					if (pStart) {
						p.StartsPhysics();
					}
					else {
						p.StopPhysics();
					}
				}
			}
		}
	}
	
	
	/*
	 * Called when all pins moved are standing.
	 * Also used when we're crossing game states.
	 * */
	public bool ArePinsReadyToRestore() {
		
		// Workaround to check if the pin's are down to stand
		if(_readyToRestoreFirstCall == 0)
		_readyToRestoreFirstCall = Time.time;
		else if(Time.time - _readyToRestoreFirstCall > 5f) {
			// The timer is only cleared when a new shot starts, so later calls in the same shot
			// keep returning true.
			return true;	
		}
		
		foreach (ArcadePin p in Pins) {
			if (p != null) {
				if (!p.IsReadyToRestore()) {
					return false;
				}
			}
		}
		
		return true;
	}
	
	public void ResetState () {
		foreach (ArcadePin p in _pins) {
			if (p != null) {
				p.AllowedToCallPinDownEvent = false;
			}
		}
		// Pins must be hidden before Clear, because afterwards the list no longer reaches them.
		HideDownPins();
		Pins.Clear();
		_droppedPins = 0;
		_totalPins = 0;
		// Achievement counters for ice, bounce and projectiles are not reset here, so they carry
		// over between games.
		_10pinsInOneShotReported = false;
	}
	
	#region PRIVATE_METHODS
	
	
	
	/*
	 * This method will remove all pins that has been destroyed from the current pin manager
	 * */
	protected void ClearDestroyedPins () {
		Pins.RemoveAll( x => x == null);
	}
	
	
	/*
	 * Observer 
	 * */
	protected void CharacterEventOcurred(string pCharacterActionIdentifier) {
		if (pCharacterActionIdentifier == ArcadeCharacterObservable.CHARACTER_WILL_SHOOT_EVENT) {
			StartPinsPhysics(true);
		}
	}
	
	
	/*
	 * Observer
	 * */
	protected void GameEventOcurred (GameEventObservable.GAME_EVENTS pEventId) {
		if (pEventId == GameEventObservable.GAME_EVENTS.GAME_DID_END || pEventId == GameEventObservable.GAME_EVENTS.PLAYER_QUIT_GAME) {
			ResetState();
			
		} else if (pEventId == GameEventObservable.GAME_EVENTS.LEVEL_LOAD_WILL_START || pEventId == GameEventObservable.GAME_EVENTS.GAME_WILL_START) {
			// Total pins is captured when a level or game starts, after the pins have registered
			// through AddPin.
			_totalPins = _pins.Count;
			
		} else if (pEventId == GameEventObservable.GAME_EVENTS.NEW_PLAYER_SHOOT_WILL_START || pEventId == GameEventObservable.GAME_EVENTS.FIRST_PLAYER_SHOOT_WILL_START) {
			_droppedPinsOnCurrentShot = 0;
			_readyToRestoreFirstCall = 0f;
			InitializePins();
    	}
	}
	private void InitializePins() {
		foreach (ArcadePin p in _pins) {
			if (p != null) {
				p.Initialize();
			}
		}
	}
	
	private void CheckForCloseOnlyCountsAchievement(ArcadePin pPin)
	{
		// The per-shot array is sized once from the first selected boost and then kept, even if a
		// later boost has a different shot count.
		if(pinsDroppedByProjectiles == null && BoostManager.Singleton.IsBoostSelected) 
		{
			int shotsPerRound = BoostManager.Singleton.SelectedBoost.ShotsTotal;
			pinsDroppedByProjectiles = new int[shotsPerRound];
		}
		if(pinsDroppedByProjectiles != null) 
		{
			// Projectile ids start at 1; id 0 maps to -1 and is ignored by the range check.
			int shot = pPin.ProjectileCollisionId - 1;
			if(shot >= 0 && shot < pinsDroppedByProjectiles.Length)
			{
				pinsDroppedByProjectiles[shot] ++;
			}
			
			bool _10pinsInOneShot = false;
			for(int i = 0; i < pinsDroppedByProjectiles.Length; i++)
			{
				if(pinsDroppedByProjectiles[i] >= 10)
				{
					_10pinsInOneShot = true;
				}
			}
			// Reported at most once per game, for example when any projectile knocks ten pins such
			// as counts 3, 10, 2.
			if(_10pinsInOneShot && !_10pinsInOneShotReported)
			{
				AchievementManager.Instance.RegisterAchievementProgress("Close_Only_Counts", 100);
				_10pinsInOneShotReported = true;
			}
		}
	}
	
	private void CheckForPinFromAboveAchievment()
	{
		if(Character.IsOnAir) 
		{
			AchievementManager.Instance.RegisterAchievementProgress("Pin_From_Above", 100);
		}
	}
	
	private void CheckForIceyOnTheIceyAchievment()
	{
		if(Character.BearOnIce)
		{
			_pinDroppedOnIce++;
			// Equality rather than at least, so the achievement fires exactly when the tenth pin
			// drops on ice.
			if(_pinDroppedOnIce == 10) 
			{
				AchievementManager.Instance.RegisterAchievementProgress("Dicey_on_the_Icey", 100);
			}
		}
	}
	
	private void CheckForPinsDroppedAfterBounce()
	{
		if (Character.Bounces > 0) 
		{
			_pinDroppedAfterBounce ++;
			if(_pinDroppedAfterBounce == 10) 
			{
				AchievementManager.Instance.RegisterAchievementProgress("Meant_To_Do_That", 100);
			}
		}
	}
	#endregion
}
