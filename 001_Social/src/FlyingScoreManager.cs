/*
 * Awards an air-time bonus for each flight of the character. IsFlying is called with the current
 * state and acts only on changes: takeoff stamps Time.time, and landing scores the elapsed time.
 * Game end and shot starts clear the flag without scoring, so a flight cut off by a new shot pays
 * nothing.
 */
using UnityEngine;

public class FlyingScoreManager 
{
	private const float BONUS_PER_SECOND = 200;
	private const float MINIMUM_FLYING_TIME_FOR_BONUS = 0.3f;
	
	private float _startFlyingTime;
	private bool _isCurrentlyFlying = false;
	
	public FlyingScoreManager ()
	{
		GameEventObservable.Instance.AddObserver (new GameEventObservable.GameEventOcurred (GameEventOcurred));
	}
	
	~FlyingScoreManager ()
	{
		GameEventObservable.Instance.RemoveObserver (new GameEventObservable.GameEventOcurred (GameEventOcurred));
	}
	
	public void IsFlying( bool pFlying )
	{
		if (pFlying)
		{
			if (!_isCurrentlyFlying)
			{
				PlayerJustStartedFlying();
			}
		}
		else if (_isCurrentlyFlying)
		{
			PlayerJustStoppedFlying();
		}	
	}
	
	public void GameEventOcurred(GameEventObservable.GAME_EVENTS pEventId)
	{
		if( pEventId == GameEventObservable.GAME_EVENTS.GAME_DID_END ||
			pEventId == GameEventObservable.GAME_EVENTS.NEW_PLAYER_SHOOT_WILL_START ||
			pEventId == GameEventObservable.GAME_EVENTS.FIRST_PLAYER_SHOOT_WILL_START )
		{
			Reset ();
		}
	}
	
	private void PlayerJustStartedFlying()
	{
		_startFlyingTime = Time.time;
		_isCurrentlyFlying = true;
	}
	
	private void PlayerJustStoppedFlying()
	{
		float flyingTime = Time.time - _startFlyingTime;
		
		if ( flyingTime > MINIMUM_FLYING_TIME_FOR_BONUS )
		{
			// 200 points per second, truncated: 1.5 s gives 300. Flights of 0.3 s or less give
			// nothing.
			int bonus = (int)Mathf.Max (1, flyingTime * BONUS_PER_SECOND);
			
			ScoreNotificationFactory.CreateScoreNotification(bonus.ToString(), 
																null,
																bonus,
																ArcadeScoreManager.Instance.UserFriendlyStringForBonus(ArcadeScoreManager.ScoreBonusType.ScoreBonusTypeFlying),
																2);
			
			// The notification has no handler, so the score is added here directly, to both
			// scores.
			ArcadeScoreManager.Instance.AddScore(bonus);
		}
		
		_isCurrentlyFlying = false;
	}
	
	private void Reset()
	{
		_isCurrentlyFlying = false;
	}
}
