/*
 * Keeps the arcade bowling score for a game: a running total across shots and a current score for
 * the shot in progress. A lazily created singleton subscribes to game, character and pin events. A
 * character's will-shoot event opens a new per-shot stats entry. Pin events fill that entry and
 * award boost, strike and perfection points, and the shot-finished event applies the shot's
 * velocity multiplier and a final-pin bonus. Most bonuses go out as score notifications whose
 * points reach the current score when they arrive at the score box. A bounce arms a ×2 multiplier
 * that the next pin collision, tip-it, strike, perfection or final-pin award uses and then clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ArcadeScoreManager
{
	#region Constants
	/// <summary>
	/// Bonus kinds. Several report calls pass the matching numeric value as the notification's
	/// frame, e.g. 9 for tip-it and 11 for extra shots.
	/// </summary>
	public enum ScoreBonusType
	{
		ScoreBonusTypeUnknown = 0,
		ScoreBonusTypeRotation = 1,
		ScoreBonusTypeFlying = 2,
		ScoreBonusTypeBoost = 3,
		ScoreBonusTypeDistance = 4,
		ScoreBonusTypePerfection = 5,
		ScoreBonusTypeBounce = 6,
		ScoreBonusTypeFinalPin = 7,
		ScoreBonusTypeStrike = 8,
		ScoreBonusTypeTipIt = 9,
		ScoreBonusTypeExtraShots = 11,
	}
	
	public const string BANNER_PREFAB_NAME = "prefabs/ui/pb_all_pins_animation";
	/// <summary>
	/// Signature for OnBonusAcquired: the points gained and the animation frame of the notification
	/// that shows them.
	/// </summary>
	public delegate void BonusAcquired(int pBonus,int pBonusFrame);

	private const int REMAINING_SHOTS_POINTS = 50000;
	private const int PIN_COLLISION_POINTS = 100;
	private const int BOUNCE_MULTIPLIER = 2;
	private const int ROTATION_POINTS = 3600;
	private const int TIP_IT_POINTS = 5000;
	private const int PERFECTION_POINTS = 100000;
	private const int STRIKE_POINTS = 1000;
	private const int BOOST_POINTS = 100;
	private const int FINAL_PIN_POINTS = 10;
	private const int RAMP_TO_RAMP_POINTS = 5000;
	/// <summary>
	/// A change-in-position magnitude at or above these values picks a 5× or a 3× velocity
	/// multiplier.
	/// </summary>
	private const float MAX_MULTIPLIER_THRESHOLD = 5.5f;
	private const float MID_MULTIPLIER_THRESHOLD = 3f;
	private const float MIN_MULTIPLIER_THRESHOLD = 1f;
	private const float TIP_IT_TIME = 1.2f; // in seconds
	#endregion
	
	#region Publics
	public BonusAcquired OnBonusAcquired;
	#endregion
		
	#region Properties
	/// <summary>
	/// Each access runs Initialize, so the first use creates the instance and hooks its observers.
	/// </summary>
	public static ArcadeScoreManager Instance {
		get 
		{ 
			Initialize ();
			return ArcadeScoreManager._instance;
		}
	}
	
	public bool IsPerfectShot
	{
		get
		{
			return _isPerfectShot;
		}
	}
	
	/// <summary>
	/// Built on first read. UserFriendlyStringForBonus returns the same "Other bonus" text for any
	/// value that is not listed here, such as an int cast to the enum.
	/// </summary>
	private Dictionary<ScoreBonusType, string> BonusTypeToUserFriendlyString
	{
		get
		{
			if (this._bonusTypeToUserFriendlyString == null)
			{
				this._bonusTypeToUserFriendlyString = new Dictionary<ScoreBonusType, string>();
				this._bonusTypeToUserFriendlyString.Add(ScoreBonusType.ScoreBonusTypeBoost, "Boost");
				this._bonusTypeToUserFriendlyString.Add(ScoreBonusType.ScoreBonusTypeBounce, "Bounce");
				this._bonusTypeToUserFriendlyString.Add(ScoreBonusType.ScoreBonusTypeDistance, "Distance");
				this._bonusTypeToUserFriendlyString.Add(ScoreBonusType.ScoreBonusTypeExtraShots, "Extra shots");
				this._bonusTypeToUserFriendlyString.Add(ScoreBonusType.ScoreBonusTypeFinalPin, "Final pin");
				this._bonusTypeToUserFriendlyString.Add(ScoreBonusType.ScoreBonusTypeFlying, "Air time");
				this._bonusTypeToUserFriendlyString.Add(ScoreBonusType.ScoreBonusTypePerfection, "Perfection");
				this._bonusTypeToUserFriendlyString.Add(ScoreBonusType.ScoreBonusTypeRotation, "Rotation");
				this._bonusTypeToUserFriendlyString.Add(ScoreBonusType.ScoreBonusTypeStrike, "Strike");
				this._bonusTypeToUserFriendlyString.Add(ScoreBonusType.ScoreBonusTypeTipIt, "Tip it!");
				this._bonusTypeToUserFriendlyString.Add(ScoreBonusType.ScoreBonusTypeUnknown, "Other bonus");
			}
			return this._bonusTypeToUserFriendlyString;
		}
	}
	
	#endregion
	
	#region Privates
	protected static ArcadeScoreManager _instance;
	/// <summary>
	/// The total sums every shot of the game. The current score covers only the shot in progress
	/// and is zeroed when the character is about to shoot.
	/// </summary>
	private int _totalScore;
	protected int _currentScore;
	protected float _currentShotVelocity;
	protected int _currentShot;
	protected ArcadePin _lastPinDropped;
	/// <summary>
	/// ReportBounce sets this to 2, and each award that uses it resets it to 1.
	/// </summary>
	protected int _nextPinBonusMultiplier = 1;
	/// <summary>
	/// Set when a boost ends before its notification exists, so that the control-phase-finished
	/// event removes the notification later.
	/// </summary>
	protected bool _waitForShootingFinish;
	/// <summary>
	/// One entry per shot, appended on the will-shoot event. Shot N's entry is at index N-1, and
	/// most accessors check that index against the list bounds.
	/// </summary>
	private List<PlayerShotStats> _perShotValues = new List<PlayerShotStats>();
	/// <summary>
	/// The boost score notification for the current shot. Its disappear event clears this field.
	/// </summary>
	private BoostScoreNotification _currentBoostScoreNotification;
	private bool _isPerfectShot;
	private Dictionary<ScoreBonusType, string> _bonusTypeToUserFriendlyString;
	#endregion
	
	#region Scoring calculation

	public string UserFriendlyStringForBonus(ScoreBonusType pBonusType)
	{
		if (this.BonusTypeToUserFriendlyString.ContainsKey(pBonusType))
		{
			return this.BonusTypeToUserFriendlyString[pBonusType];
		}
		else
		{
			return "Other bonus";
		}
	}
	
	/// <summary>
	/// Creates the singleton once and registers its handlers with the game, character and pin
	/// observables. Later calls do nothing.
	/// </summary>
	public static void Initialize()
	{
		if (_instance == null)
		{
			_instance = new ArcadeScoreManager();
			GameEventObservable.Instance.AddObserver (new GameEventObservable.GameEventOcurred (_instance.GameEventOcurred));
			ArcadeCharacterObservable.Instance.AddObserver(new ArcadeCharacterObservable.CharacterEventOcurred(_instance.CharacterEventOcurred));
			PinObservable.Instance.AddObserver (new PinObservable.PinIsDown (_instance.PinIsDown));
		}
	}

	/// <summary>
	/// Adds to both scores and notifies the score observers with the new values.
	/// </summary>
	public void AddScore(int pScore)
	{
	    _totalScore += pScore;
		_currentScore += pScore;
		ArcadeScoreObservable.Instance.NotifyObserversThatScoreIncrementedToValue(_currentScore, _totalScore);
	}
	
	/// <summary>
	/// Used when a notification arrives at the score box, so only the current score grows and the
	/// total is left as it is.
	/// </summary>
	private void AddScoreToCurrentOnly(int pScore)
	{
		_currentScore += pScore;
		ArcadeScoreObservable.Instance.NotifyObserversThatScoreIncrementedToValue(_currentScore, _totalScore);	
	}
	
	/// <summary>
	/// Scores 100 per collision, or 200 right after a bounce, then clears the multiplier.
	/// </summary>
	public void ReportPinCollision()
    {
		AddScore(PIN_COLLISION_POINTS * _nextPinBonusMultiplier);

        _nextPinBonusMultiplier = 1;
    }

    /// <summary>
    /// Each unused shot is worth 50000, e.g. 2 shots give 100000, shown as an extra-shots
    /// notification. Zero or negative counts award nothing.
    /// </summary>
    public void ReportRemainingShots(int shots)
    {
        if (shots > 0)
        {
            var score = REMAINING_SHOTS_POINTS * shots;
            CreateScoreNotification(score.ToString(), OnNotificationEnteredScoreBox, score, UserFriendlyStringForBonus(ScoreBonusType.ScoreBonusTypeExtraShots), 11);
        }
    }

    public void ReportDistanceTraveled(float distance)
    {
        // Feet are truncated to an int, so a distance under one foot yields 0 and
        // CreateScoreNotification then shows nothing.
        var distanceFeet = PolarBowlerUtils.ConvertMetersToFeet(distance);
        int score = (int)distanceFeet;

        CreateScoreNotification(score.ToString(), OnNotificationEnteredScoreBox, score, UserFriendlyStringForBonus(ScoreBonusType.ScoreBonusTypeDistance), 4);
    }

    /// <summary>
    /// Only arms the multiplier. No points come until the next award uses it.
    /// </summary>
    public void ReportBounce()
    {
        _nextPinBonusMultiplier = BOUNCE_MULTIPLIER;
    }

    /// <summary>
    /// A fixed 5000 points, labeled with the unknown-bonus text "Other bonus".
    /// </summary>
    public void ReportLanding()
    {
        var score = RAMP_TO_RAMP_POINTS;

        CreateScoreNotification(score.ToString(), OnNotificationEnteredScoreBox, score, UserFriendlyStringForBonus(ScoreBonusType.ScoreBonusTypeUnknown), 1);
    }

    /// <summary>
    /// Counts at most two full turns: 400 degrees gives 1 rotation and 3600 points, 750 gives 2 and
    /// 7200, and anything past 720 still gives 2.
    /// </summary>
    public void ReportAngles(float rotatedAngles)
    {
        int rotations = 0;
        if (rotatedAngles >= 360)
            rotations++;

        if (rotatedAngles >= 720)
            rotations++;

        if (rotations > 0)
        {
            var score = ROTATION_POINTS * rotations;
            CreateScoreNotification(score.ToString(), OnNotificationEnteredScoreBox, score, UserFriendlyStringForBonus(ScoreBonusType.ScoreBonusTypeRotation), 1);
        }
    }

    /// <summary>
    /// The timer must be strictly above 1.2 s. The award is 5000 times the pending multiplier, e.g.
    /// 10000 after a bounce, while the text shows 5000 and the multiplier flag marks the boosted
    /// value.
    /// </summary>
    public void ReportTipIt(float pTimer)
    {
        if (pTimer > TIP_IT_TIME)
        {
            var score = TIP_IT_POINTS * _nextPinBonusMultiplier;
            string scoreStr = GetPointsStringWithCurrentMultiplier(TIP_IT_POINTS);
            CreateScoreNotification(scoreStr, OnNotificationEnteredScoreBox, score, UserFriendlyStringForBonus(ScoreBonusType.ScoreBonusTypeTipIt), 9, _nextPinBonusMultiplier > 1);
            _nextPinBonusMultiplier = 1;
        }
    }

		
	//-------------------------------------------------------
	//-------------------- BONUS ----------------------------
	//-------------------------------------------------------
	public void ReportBonus(int pPoints,int pFrame)
	{		
		// Raises OnBonusAcquired only when something has subscribed.
		if (this.OnBonusAcquired != null)
			this.OnBonusAcquired(pPoints,pFrame);
	}
	
	/// <summary>
	/// Drops zero and negative points, so no notification appears for them.
	/// </summary>
	public void CreateScoreNotification(string pointsString, Action<ScoreNotification> eventHandler, int points, string userFriendlyStr, int frame = 1, bool multiplier = false, bool lastNotification=false)
	{
		if (points > 0)
		{
			ScoreNotificationFactory.CreateScoreNotification(pointsString,eventHandler, points, userFriendlyStr, frame, multiplier, false);
		}			
	}
	
	public int TotalArcadeScore()
	{
		return _totalScore;
    }

	public int CurrentArcadeScore()
    {
        return _currentScore;
    }

    /// <summary>
    /// Zeroes both scores and the perfect-shot flag. The per-shot stats, the shot counter and the
    /// multiplier keep their values.
    /// </summary>
    public void Reset()
    {
        _currentScore = 0;
        _totalScore = 0;
		
		_isPerfectShot = false;
    }

    /// <summary>
    /// Writes into the current shot's entry. An out-of-range index, e.g. -1 before the first shot,
    /// is only logged.
    /// </summary>
    public void SetMaxVelocityForShot(float velocity)
    {
        var shotIndex = _currentShot - 1;
        if(shotIndex < _perShotValues.Count && shotIndex >= 0)
        {
            _perShotValues[shotIndex].MaxVelocity = velocity;
        }
        else if (LogManager.AllowsLog())
        {
			UnityEngine.Debug.LogWarning("Invalid shot index: " + shotIndex);
        }
    }

    public void SetCurrentShotVelocity(float shotVelocity)
    {
        _currentShotVelocity = shotVelocity;
    }

    /// <summary>
    /// Picks 5 at a magnitude of 5.5 or more, 3 at 3 or more, and 1 otherwise; e.g. 4.0 gives 3.
    /// The value is applied to the shot's score when the shot finishes.
    /// </summary>
    void CalculateAndAddVelocityBonus(float changeInPositionMagnitude)
    {
        var shotIndex = _currentShot - 1;
        if(shotIndex < _perShotValues.Count && shotIndex >= 0)
        {
            var velocityMultiplier = 1;

            if (changeInPositionMagnitude >= MAX_MULTIPLIER_THRESHOLD)
                velocityMultiplier = 5;
            else if (changeInPositionMagnitude >= MID_MULTIPLIER_THRESHOLD)
                velocityMultiplier = 3;

            _perShotValues[shotIndex].VelocityMultiplier = velocityMultiplier;
        }
        else if (LogManager.AllowsLog())
        {
			UnityEngine.Debug.LogWarning("Invalid shot index: " + shotIndex);
        }
    }
	
	/// <summary>
	/// Returns the base points unchanged, as text.
	/// </summary>
	string GetPointsStringWithCurrentMultiplier(int points)
	{
		string str = points.ToString();
		return str;
	}
	#endregion
	
	#region Scoring event handlers
	 /// <summary>
	 /// Unsubscribes itself so the notification's points are counted once, then adds them to the
	 /// current score.
	 /// </summary>
	 void OnNotificationEnteredScoreBox(ScoreNotification notification)
	{
		notification.NotificationFinishedMovingToScoreBox -= OnNotificationEnteredScoreBox;
		AddScoreToCurrentOnly(notification.PointsToAdd);
	}
	 #endregion

    #region Collisions and Boosts

    /// <summary>
    /// The boost selected in BoostManager, read fresh on each access.
    /// </summary>
    Boost RegisteredBoost
	{
		get{ return BoostManager.Singleton.SelectedBoost;}
	}
	
	/// <summary>
	/// If a boost notification already exists, its text is refreshed with this shot's boost score.
	/// Otherwise, when a boost is selected, a notification starting at 0 is created now, unless the
	/// boost shows after the first pin; in that case PinIsDown creates it. Either way
	/// OnBoostFinished is hooked.
	/// </summary>
	public void DisplayBoostBonusScore()
	{
        if(_currentBoostScoreNotification)        
        {
			var shotIndex = _currentShot - 1;
			_currentBoostScoreNotification.SetNotificationText(string.Empty + _perShotValues[shotIndex].BoostScore);
		} 
        else if ( RegisteredBoost )
        {
			if (!RegisteredBoost.displayOptions.ShowAfterFirstPin)
			{
				_currentBoostScoreNotification = ScoreNotificationFactory.CreateBoostScoreNotification("0", OnNotificationEnteredScoreBox, 0, RegisteredBoost.displayOptions.Delay);
				_currentBoostScoreNotification.NotificationWillDisappear += BeforeNotificationDestroyed;
			}
			
			RegisteredBoost.OnBoostFinished += OnBoostFinished;
        }
	}
	
	/// <summary>
	/// Works only while a boost notification exists. The points go into the shot's boost score and
	/// the total at once. The notification's PointsToAdd becomes the cumulative boost score, which
	/// reaches the current score when the notification arrives.
	/// </summary>
	public void AddExtraScoreToCurrentBoostScore(int score)
	{
		if (_currentBoostScoreNotification)        
        {
			int shotIndex = _currentShot - 1;
			if(shotIndex >= 0 && shotIndex < _perShotValues.Count )
			{
				_perShotValues[shotIndex].BoostScore += score;
				_totalScore += score;
				_currentBoostScoreNotification.PointsToAdd = _perShotValues[shotIndex].BoostScore;
				_currentBoostScoreNotification.SetNotificationText(_perShotValues[shotIndex].BoostScore.ToString());

				Debug.LogWarning("ADDING: " + score);
				ReportBonus(score,_currentBoostScoreNotification.AnimationFrame);
			}
		}
	}

    private void BeforeNotificationDestroyed(ScoreNotification notification)
    {
        _currentBoostScoreNotification = null;
    }
	
	/// <summary>
	/// Unsubscribes, then either schedules the notification's removal or, when none exists yet,
	/// sets _waitForShootingFinish so that the control-phase event removes it.
	/// </summary>
	private void OnBoostFinished(Boost boost)
	{
		boost.OnBoostFinished -= OnBoostFinished;
		
		if(_currentBoostScoreNotification != null)
		{
			_currentBoostScoreNotification.DestroyAfterDelay(boost.displayOptions.TimeBeforeDestroying);
		}
		else
		{
			_waitForShootingFinish = true;
			if (LogManager.AllowsLog( LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.J_D ) && LogManager.AllowsLog())
						UnityEngine.Debug.Log("Warning: a boost has been used but there is no reference to a notification object");
		}
	}
	#endregion

    #region Observer update methods

    /// <summary>
    /// On game end or quit, observers hear the final scores before Reset zeroes them.
    /// </summary>
    public void GameEventOcurred(GameEventObservable.GAME_EVENTS pEventId)
    {
        if (pEventId == GameEventObservable.GAME_EVENTS.GAME_DID_END ||
            pEventId == GameEventObservable.GAME_EVENTS.PLAYER_QUIT_GAME)
        {
            ArcadeScoreObservable.Instance.NotifyObserversThatScoreWillBeReset(_currentScore, _totalScore);
            Reset();
        }

        if (pEventId.Equals(GameEventObservable.GAME_EVENTS.PLAYER_SHOOT_JUST_FINISHED))
        {
            // The velocity bonus multiplies the shot's score, and the total gains only the
            // difference: a current score of 2000 with multiplier 3 becomes 6000, and the total
            // rises by 4000.
            int shotIndex = _currentShot - 1;
            if(shotIndex >= 0 && shotIndex < _perShotValues.Count)
            {
                int velocityMultiplier = _perShotValues[shotIndex].VelocityMultiplier;
                int velocityBonus = _currentScore * velocityMultiplier;
                _totalScore += velocityBonus - _currentScore;
                _currentScore = velocityBonus;
                ArcadeScoreObservable.Instance.NotifyObserversThatScoreIncrementedToValue(_currentScore, _totalScore);

                //add score for bowling final pin 
                int fpScore = (int)(_perShotValues[shotIndex].LastPinVelocity * FINAL_PIN_POINTS) * _nextPinBonusMultiplier;
                string fpScoreStr = GetPointsStringWithCurrentMultiplier(FINAL_PIN_POINTS);
                // Final-pin points are the last pin's recorded character speed times 10,
                // truncated, then times the pending multiplier. A speed of 12.34 gives 123, or 246
                // after a bounce, while the text shows 10.
                CreateScoreNotification(fpScoreStr, OnNotificationEnteredScoreBox, fpScore, UserFriendlyStringForBonus(ScoreBonusType.ScoreBonusTypeFinalPin), 7,_nextPinBonusMultiplier > 1, true);
                _nextPinBonusMultiplier = 1;
            }
            else if (LogManager.AllowsLog())
            {
                UnityEngine.Debug.LogWarning("Invalid shot index: " + shotIndex);
            }
        }

        if (pEventId.Equals(GameEventObservable.GAME_EVENTS.PLAYER_CONTROL_PHASE_FINISHED))
        {
			// Completes a removal that OnBoostFinished deferred.
			if (_waitForShootingFinish && _currentBoostScoreNotification != null && RegisteredBoost != null)
			{				
				_currentBoostScoreNotification.DestroyAfterDelay(RegisteredBoost.displayOptions.TimeBeforeDestroying);				
				_waitForShootingFinish = false;
			}
			
            if (LogManager.AllowsLog())
            {
				UnityEngine.Debug.Log("Check for the remaining shots");
            }
            // Counts the current shot as used, so with 5 shots allowed and 2 made, 2 remain.
            var remainingShot = HudControlsScreen.numberShoots - ArcadeBowlingLevelController.GetInstance().CurrentPlayer.CurrentPlayerStats.NumberOfShotsMade - 1;

            // Extra-shot points are paid only once every pin is down.
            if (ArcadePinManager.Instance.DroppedPins == ArcadePinManager.Instance.TotalPins)
            {
                Instance.ReportRemainingShots(remainingShot);				
            }

        }
    }

    public void CharacterEventOcurred(string pCharacterActionIdentifier)
    {
		// Each shot gets a fresh stats entry and score, and the counter advances so that shot-1
		// indexes it.
		if (pCharacterActionIdentifier == "characterWillShootEvent")
        {
			_perShotValues.Add(new PlayerShotStats());
			_currentShot++;
			_currentScore = 0;
		}
	}

	/// <summary>
	/// Records the pin against the current shot: the drop count, the character's speed at that
	/// moment (later used for the final-pin bonus), and boost points if a power hit the pin.
	/// </summary>
	public void PinIsDown(ArcadePin pPin)
    {
        _lastPinDropped = pPin;

        int shotIndex = _currentShot - 1;
        if(shotIndex >= 0 && shotIndex < _perShotValues.Count)
        {
            _perShotValues[shotIndex].TotalDroppedPins = _perShotValues[shotIndex].TotalDroppedPins + 1;

            _perShotValues[shotIndex].LastPinVelocity = ArcadeBowlingLevelController.GetInstance().character.GetVelocity().magnitude;

            if(pPin.AffectedByPower)
            {
                _perShotValues[shotIndex].AffectedPinsCount = _perShotValues[shotIndex].AffectedPinsCount + 1;
		
				// Each power-affected pin is worth 100 times its position in the sequence, so
				// three pins add 100, 200 and 300, 600 in all. The total gets these points at
				// once.
				_perShotValues[shotIndex].BoostScore += (_perShotValues[shotIndex].AffectedPinsCount * BOOST_POINTS);
				_totalScore += (_perShotValues[shotIndex].AffectedPinsCount * BOOST_POINTS);
				
				// For boosts shown after the first pin, the notification is created here with
				// PointsToAdd at 0.
				if (_currentBoostScoreNotification == null && RegisteredBoost != null && RegisteredBoost.displayOptions != null && RegisteredBoost.displayOptions.ShowAfterFirstPin)
				{
					_currentBoostScoreNotification = ScoreNotificationFactory.CreateBoostScoreNotification(string.Empty + _perShotValues[shotIndex].BoostScore, OnNotificationEnteredScoreBox, 0, RegisteredBoost.displayOptions.Delay);
				}
				
				if (_currentBoostScoreNotification != null)
				{
					_currentBoostScoreNotification.NotificationWillDisappear += BeforeNotificationDestroyed;
					// The reported bonus is the growth since PointsToAdd was last set: a boost
					// score of 600 against a previous 300 reports 300, and a fresh notification at
					// 0 reports the whole boost score.
					var previousScore = Mathf.Max(0, _perShotValues[shotIndex].BoostScore - _currentBoostScoreNotification.PointsToAdd);
                    _currentBoostScoreNotification.PointsToAdd = _perShotValues[shotIndex].BoostScore;
                    _currentBoostScoreNotification.SetNotificationText(string.Empty + _perShotValues[shotIndex].BoostScore);
					ReportBonus(previousScore, _currentBoostScoreNotification.AnimationFrame);
				}
			} 
			
			// The strike pays 1000 times the pending multiplier, once per shot, when that shot's
			// drops reach 10.
			if(!_perShotValues[shotIndex].HasStrikeBonus && _perShotValues[shotIndex].TotalDroppedPins >= FINAL_PIN_POINTS)
			{
                _perShotValues[shotIndex].HasStrikeBonus = true;
                var score = STRIKE_POINTS * _nextPinBonusMultiplier;
				string scoreStr = GetPointsStringWithCurrentMultiplier(STRIKE_POINTS);
                CreateScoreNotification(scoreStr, OnNotificationEnteredScoreBox, score , UserFriendlyStringForBonus(ScoreBonusType.ScoreBonusTypeStrike), 8, _nextPinBonusMultiplier > 1);
                _nextPinBonusMultiplier = 1;
            }
        }

        // Perfection checks the pin manager's all-pins count rather than this shot's drops.
        // _isPerfectShot keeps it from repeating until Reset.
        if (!_isPerfectShot
			&& ArcadePinManager.Instance.DroppedPins == ArcadePinManager.Instance.TotalPins)
		{
			//First perfect shot
			if (!ArcadeTutorialManager.IsOnTutorialMode &&
				ArcadeBowlingLevelController.GetInstance().CurrentPlayerStats.NumberOfShotsMade == 0)
			{
				// The achievement counts only a clear made on the first shot, outside the
				// tutorial.
				AchievementManager.Instance.RegisterAchievementProgress("Perfect_Shot",100);
			}
			
            var score = PERFECTION_POINTS * _nextPinBonusMultiplier;
			string scoreStr = GetPointsStringWithCurrentMultiplier(PERFECTION_POINTS);
            CreateScoreNotification(scoreStr, OnNotificationEnteredScoreBox, score, UserFriendlyStringForBonus(ScoreBonusType.ScoreBonusTypePerfection), 5, _nextPinBonusMultiplier > 1);
            _nextPinBonusMultiplier = 1;
			_isPerfectShot = true;
        }
    }
	#endregion	
}
