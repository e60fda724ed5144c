using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class ScoreNotificationAnimator : MonoBehaviour
{
	private const float ENQUEUED_NOTIFICATIONS_DEFAULT_TWEEN_TIME = 0.75f;
	private const float NOTIFICATIONS_SWAP_TIME = 0.25f;
	private const float FIRST_NOTIFICATION_TWEEN_TIME = 0.25f;

	private const float MAX_TWEEN_TIME_ADJUSTMENT = 0.1f;

	//Spacing between notifications
	private float _spacing = 0.02f;

	//Here we store the default bounds of the notifications.
	//We are asuming all notifications have the same dimensions
	private Bounds _defaultNotificationBounds = new Bounds();

	//These are the notifications that are currently on screen.
	private List<ScoreNotification> _displayingNotifications = new List<ScoreNotification>();

	//We store the time when each notification started
	private float _currentNotificationStartTime;

	//This will hold the notification that would be the next to sum points to the score box.
	//We need it here to compare the priority with the next notification after it arrives
	//in the score box
	private ScoreNotification _nextNotificationToSum = null;

	//Tweening variables
	private float _enqueuedNotificationsTweenStartTime = 0f;
	private Vector3 _lastNotificationPositionAfterTweening = Vector3.zero;
	private bool _tweeningEnqueuedNotifications;
	private float _enqueuedNotificationsTotalTweenTime;
	private int _counter = 0;
	private BELVONIASoundChannel _notificationChannel;


	public List<ScoreNotification> DisplayingNotifications
	{
		get {return _displayingNotifications;}
		set {_displayingNotifications = value;}
	}

	public void AddScoreNotification(ScoreNotification notification, bool lastNotification = false)
	{
		//Cache the bounds of the notifications
		//We asume all notifications have the same dimensions
		_defaultNotificationBounds = notification.GetBounds();

		if(_displayingNotifications.Count == 0)
		{
			// The clock only restarts when the queue was empty, so a new notification never resets
			// the lifetime of the one already in front.
			_currentNotificationStartTime = Time.time;
		}

		// Caps the shared shift tween so queued notifications finish moving before this one
		// expires. Example: TimeToLive 0.5 against the default 0.75 gives 0.5 - 0.1 = 0.4 seconds.
		// The cap is never raised again.
		if(_enqueuedNotificationsTotalTweenTime > notification.TimeToLive)
		{
			if( LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.J_D) && LogManager.AllowsLog())
				Debug.Log("Adjusting tween time for the notifications to move faster than the time they are visible");
			
			_enqueuedNotificationsTotalTweenTime = notification.TimeToLive - MAX_TWEEN_TIME_ADJUSTMENT;
		}

		notification.transform.parent = transform;

		//Get the next available position to set the new notification
		Vector3 newNotificationPosition = GetNextAvailablePosition();

		//Keep the same z-depth to avoid weird problems with the notifications disappearing
		newNotificationPosition.z = notification.transform.position.z;

		//Move the notification to the new position
		notification.transform.localPosition = newNotificationPosition;

		_displayingNotifications.Add(notification);
		
		//If we are currently tweening the enqueued notifications, create tweens on the fly
		//for all the notifications until all of them shift to their new position
		//The tween time is readjusted based on the current elapsed time
		if(_tweeningEnqueuedNotifications)
		{
			// A notification added during a shift gets only what remains of the shared tween, so
			// it lands in step with the others. If the shift has already run out, it stays where
			// GetNextAvailablePosition put it.
			float elapsedTime = Time.time - _enqueuedNotificationsTweenStartTime;
			float remainingTime = _enqueuedNotificationsTotalTweenTime - elapsedTime;
			
			if(remainingTime > 0)
			{
				Vector3 newEnqueuedPos = _lastNotificationPositionAfterTweening;
				// Each late arrival is placed one slot below the previous target, not below its
				// current position, which is still moving.
				newEnqueuedPos.y -= _defaultNotificationBounds.size.y + _spacing;
				_lastNotificationPositionAfterTweening = newEnqueuedPos;
				
				iTween.MoveTo(notification.gameObject, newEnqueuedPos, remainingTime);
			}
		}

        // The final notification plays no sound and does not advance the counter. The counter
        // picks one of three rising sounds and stays on the third from the third notification
        // onward. The previous sound is stopped first so sounds never overlap.
        if (!lastNotification)
        {
            this._counter++;
            if (this._notificationChannel != null)
            {
                this._notificationChannel.Stop();
            }
            if (this._counter == 1)
            {
                this._notificationChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_bonus_notification1");
            }
            else if (this._counter == 2)
            {
                this._notificationChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_bonus_notification2");
            }
            else if (this._counter >= 3)
            {
                this._notificationChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_bonus_notification3");
            }
        }
    }

	/**
	 * Position below the last displayed notification. Otherwise return zero
	 */
	private Vector3 GetNextAvailablePosition()
	{
		Vector3 position = Vector3.zero;
		
		if(_displayingNotifications.Count > 0)
		{
			ScoreNotification lastNotification = _displayingNotifications[_displayingNotifications.Count - 1];
			// Slots grow downwards from local zero. Each slot is one notification height plus
			// _spacing, based on cached bounds that assume every notification has the same size.
			position.y = lastNotification.transform.localPosition.y - (_spacing + _defaultNotificationBounds.size.y);
		}

		return position;
	}

	private void OnDestroy()
	{
		// Clears the factory's cached animator so the next request builds a new one instead of
		// pointing at a destroyed object.
		ScoreNotificationFactory.Reset();
	}
	
	//Moves the remaining notifications up one slot. Keep in mind that the notifications
	//have the pivot always at the left corner
	private void StartRemainingNotificationTweens()
	{
		// The flag is only raised when something is left to move. Otherwise no tween would exist
		// to clear it on completion.
		if(_displayingNotifications.Count > 0)
		{
			_enqueuedNotificationsTweenStartTime = Time.time;
			_tweeningEnqueuedNotifications = true;
		}

		for(int i = 0; i < _displayingNotifications.Count; i++)
		{
			Vector3 newPos = _displayingNotifications[i].transform.position;
			//Calculate it in the forward direction whit the addition
			newPos.y += _spacing + _defaultNotificationBounds.size.y;
			
			_lastNotificationPositionAfterTweening = newPos;

			//Start tweening
			//Add an oncomplete call to register the we are no longer tweening
			Hashtable tweenParams = new Hashtable();
			tweenParams.Add("position", newPos);
			tweenParams.Add("time", _enqueuedNotificationsTotalTweenTime);

			if(i == 0)
			{
				// Only the first tween reports completion. All tweens share the same time, so one
				// callback is enough.
				tweenParams.Add("oncomplete", "OnEnqueuedNotificationsTweenComplete");
				tweenParams.Add("oncompletetarget", gameObject);
			}
			
			iTween.MoveTo(_displayingNotifications[i].gameObject, tweenParams);
		}
	}

	private void OnEnqueuedNotificationsTweenComplete()
	{
		_tweeningEnqueuedNotifications = false;
	}

	private void OnCurrentNotificationTweenComplete()
	{
		// Depends on TweenCurrentNotification having set _nextNotificationToSum before this tween
		// ends.
		_nextNotificationToSum.NotifyEnteredScoreBox();
	}

	private void TweenCurrentNotification()
	{
		//Start to tween the notification to the next int score position
		if(_displayingNotifications.Count > 0)
		{
			Vector3 newPos = _displayingNotifications[0].transform.position;
			
			//Add extra height because we want it to move upwards, not to the center
			newPos.y += _spacing + _defaultNotificationBounds.size.y;
			
			Hashtable tweenParams = iTween.Hash("position", newPos, "time", FIRST_NOTIFICATION_TWEEN_TIME, "oncomplete", "OnCurrentNotificationTweenComplete", "oncompletetarget", gameObject);
			
			iTween.MoveTo(_displayingNotifications[0].gameObject, tweenParams);

			_nextNotificationToSum = _displayingNotifications[0];
		}

		// Runs after the front notification has been sent off but before it is removed, so a count
		// of 1 means the queue is about to empty. The sound sequence then starts again from the
		// first sound.
		if (_displayingNotifications.Count == 1)
		{
			this._counter = 0;
		}

		
	}
	
	//This method is called if the first notification is not the one with the highest priority to be displayed.
	//This will ensure we show the notifications in the right order, but we need to take care of the timers so they
	//keep showing for about the same time
	private void SwapNotificationPositions(ScoreNotification first, ScoreNotification second)
	{
		Hashtable firstTween = iTween.Hash("position", first.transform.position, "time", NOTIFICATIONS_SWAP_TIME);
		Hashtable secondTween = iTween.Hash("position", second.transform.position, "time", NOTIFICATIONS_SWAP_TIME);

		firstTween.Add("oncomplete", "OnSwapAnimationComplete");
		firstTween.Add("oncompletetarget", gameObject);
		
		// The tween tables are crossed on purpose: each notification moves to the other one's
		// position. Only the tween that lands in the front slot calls back.
		iTween.MoveTo(first.gameObject, secondTween);
		iTween.MoveTo(second.gameObject, firstTween);
	}

	private void OnSwapAnimationComplete()
	{
		//Fade out the notification in first position, tween the current one to the next position
		ScoreNotification firstNotification = _displayingNotifications[0];
		firstNotification.FadeNotification();

		//Start tween on the current notification
		TweenCurrentNotification();

		//Remove the first one and replace it, tween the remaining ones to their respective positions
		//, and restart the timer
		_displayingNotifications.RemoveAt(0);
		StartRemainingNotificationTweens();
		// The new front notification gets a fresh timer. This balances the time the swap took away
		// from it.
		_currentNotificationStartTime = Time.time;
	}

	private void Start()
	{
		_enqueuedNotificationsTotalTweenTime = ENQUEUED_NOTIFICATIONS_DEFAULT_TWEEN_TIME;
	}

	private void Update()
	{
		//When the first notification is visible and it's time to die,
		//start the tween to the next score position. When the tween is finished,
		//sum the value of the stored score to the running score
		//This will work only for the first notification and will wait until it finishes
		//the animation to get visible and start to animte to the next position

		if(_displayingNotifications.Count > 0)
		{
			float currentTime = Time.time - _currentNotificationStartTime;
			//We pick the front of the queue to temporaly store the dominant notification
			ScoreNotification dominantNotification = _displayingNotifications[0];
			
			// Scans from the front for the first notification flagged DestroyNotification. If none
			// is found, the last one is used. i ends one past the chosen index, so i == 1 means
			// the front one.
			int i = 1;
			//For the dominant notifications
			while (i < _displayingNotifications.Count && !dominantNotification.DestroyNotification)
			{
				dominantNotification = _displayingNotifications[i];
				i++;
			}
			
			if(currentTime >= dominantNotification.TimeToLive)
			{
				// A front notification that is not flagged stays on screen. The timer still
				// restarts below, so it is checked again after another TimeToLive.
				if(i == 1)
				{
					//If it is the dominant one, start animating and destroy
					if(dominantNotification.DestroyNotification)
					{
						dominantNotification.FadeNotification();
						TweenCurrentNotification();
						
						//Remove it from the notifications on screen and re-tween the remaining
						//ones to their respective positions
						//This will take care of all the eventual notification swaps
						_displayingNotifications.RemoveAt(0);
						StartRemainingNotificationTweens();
					}
				}
				else //If the dominant is in queue, swap both of them
				{
					//First swap their position
					SwapNotificationPositions(_displayingNotifications[0], dominantNotification);
					
					//Then swap it on the queue
					int firstPos = i - 1;
					
					ScoreNotification temp = _displayingNotifications[0];
					_displayingNotifications[0] = dominantNotification;
					_displayingNotifications[firstPos] = temp;
				}
				
				//Restart the timer for the actual in first place
				_currentNotificationStartTime = Time.time;
			}
		}
	}
}
