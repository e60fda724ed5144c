/*
 * Supplies pooled score and boost notifications and passes boost notifications to one shared
 * ScoreNotificationAnimator. InitializePools must run first: it loads both prefabs and creates the
 * stacks that the Get methods pop from. Returning notifications are pushed back onto those stacks.
 * Initialize, or the automatic lookup of the "ScoreNotificationsAnchor" tag, parents the animator
 * under an anchor and sets the initialized flag. Reset clears that flag and the animator
 * reference, and ResetPools drops the prefabs and stacks. CreateBoostScoreNotification is the path
 * that builds a visible notification.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


using Random = UnityEngine.Random;

public class ScoreNotificationFactory
{
	private const string SCORE_NOTIFICATION_PREFAB = "prefabs/ui/score_notification";
    private const string BOOST_SCORE_NOTIFICATION_PREFAB = "prefabs/ui/boost_bonus_notification";
	/// <summary>
	/// Number of each kind of notification created ahead of time by InitializePools.
	/// </summary>
	private const int STARTING_POOL_SIZE = 3;

	//Resource variable
	private static GameObject scoreNotificationPrefab = null;
	private static GameObject boostScoreNotificationPrefab = null;

	private static bool _initialized = false;
	/// <summary>
	/// Created on demand by GetScoreAnimator; Reset only drops the reference, and it is called from
	/// the animator's OnDestroy.
	/// </summary>
	private static ScoreNotificationAnimator _sharedAnimator = null;
    private static Stack<BoostScoreNotification> boostNotificationPool;
    private static Stack<ScoreNotification> notificationPool;
		
	/// <summary>
	/// Reuses a pooled instance by reactivating it; otherwise it instantiates the prefab. The Push
	/// subscription is added only at creation, so a recycled instance is not subscribed twice. The
	/// method group is bound to the stack that exists at that moment.
	/// </summary>
	private static ScoreNotification GetScoreNotification()
	{
		if (notificationPool.Count > 0)
		{
			var scoreNotification = notificationPool.Pop();
			scoreNotification.gameObject.SetActive(true);
			return scoreNotification;
		}

		var notification = UnityEngine.Object.Instantiate(scoreNotificationPrefab) as GameObject;
		notification.name = "score_notification";
		var scoreNotifier = notification.GetComponent<ScoreNotification>();
		scoreNotifier.NotificationDidDisappear += notificationPool.Push;

		return scoreNotifier;
	}

    private static BoostScoreNotification GetBoostScoreNotification()
    {
        if (boostNotificationPool.Count > 0)
        {
            var boostScoreNotification = boostNotificationPool.Pop();
            boostScoreNotification.gameObject.SetActive(true);
            return boostScoreNotification;
        }

        var notification = UnityEngine.Object.Instantiate(boostScoreNotificationPrefab) as GameObject;
        notification.name = "boost_bonus_score_notification";
        var scoreNotifier = notification.GetComponent<BoostScoreNotification>();
        // The lambda reads the boostNotificationPool field when the event fires and casts the
        // notification back to its boost type before pushing it.
        scoreNotifier.NotificationDidDisappear += (ScoreNotification notif) => boostNotificationPool.Push(notif as BoostScoreNotification);

        return scoreNotifier;
    }
	
	public static bool Initialized
	{
		get
		{
			return _initialized;
		}
	}
	
	/// <summary>
	/// Only the first call with a non-null parent takes effect: the animator is parented there with
	/// a local z of 0.1 and the flag is set. Later calls, or a null parent, only log a warning.
	/// </summary>
	public static void Initialize(GameObject animatorParent)
	{
		if(!_initialized)
		{
			if(animatorParent != null)
			{
				ScoreNotificationAnimator scoreAnimatorScript = GetScoreAnimator();
				
				scoreAnimatorScript.transform.parent = animatorParent.transform;
				
				Vector3 animatorPosition = Vector3.zero;
				animatorPosition.z = 0.1f;

				scoreAnimatorScript.transform.localPosition = animatorPosition;
				
				_initialized = true;
			}
			else if(LogManager.AllowsLog())
				Debug.LogWarning("Initialization with errors. Ignoring initialization");
		}
		else if(LogManager.AllowsLog())
			Debug.LogWarning("Ignoring subsequent call to initialize");
	}

	public static void InitializePools()
	{
		scoreNotificationPrefab = Resources.Load(SCORE_NOTIFICATION_PREFAB) as GameObject;
        boostScoreNotificationPrefab = Resources.Load(BOOST_SCORE_NOTIFICATION_PREFAB) as GameObject;
        
        boostNotificationPool = new Stack<BoostScoreNotification>();
        notificationPool = new Stack<ScoreNotification>();
        
        var newNotifications = new List<ScoreNotification>();
        var newBoostNotifications = new List<BoostScoreNotification>();
        
		// The pools are still empty inside this loop, so every call instantiates. New instances
		// are collected in lists and pushed afterwards, because pushing inside the loop would let
		// the next iteration pop the instance just made.
		for (int i = 0; i < STARTING_POOL_SIZE; i++)
		{
            var newNotification = GetScoreNotification();
            // Deactivated so pooled notifications stay hidden until a Get method reactivates them.
            newNotification.gameObject.SetActive(false);
            newNotifications.Add(newNotification);
            var newBoostNotification = GetBoostScoreNotification();
            newBoostNotification.gameObject.SetActive(false);
            newBoostNotifications.Add(newBoostNotification);
		}

        newNotifications.ForEach(notificationPool.Push);
        newBoostNotifications.ForEach(boostNotificationPool.Push);
	}

	public static void ResetPools()
	{
		scoreNotificationPrefab = null;
		boostScoreNotificationPrefab = null;
		notificationPool = null;
        boostNotificationPool = null;
	}

	/// <summary>
	/// Leaves the pools and prefabs untouched, so the next creation can reinitialize against a new
	/// anchor while reusing pooled objects.
	/// </summary>
	public static void Reset()
	{
		_initialized = false;
		_sharedAnimator = null;
	}

    /// <summary>
    /// If no object carries the tag, Initialize receives null and only logs a warning, leaving the
    /// factory uninitialized.
    /// </summary>
    private static void TryAutomaticInitialization()
    {
        if (!_initialized)
        {
            GameObject anchor = GameObject.FindGameObjectWithTag("ScoreNotificationsAnchor");
            Initialize(anchor);
        }
    }

    /// <summary>
    /// Adds the score and reports it as a bonus for the given frame; no notification object is
    /// created or shown.
    /// </summary>
    public static void CreateScoreNotification(string message, Action<ScoreNotification> eventHandler, int score, string userFriendlyStr, int frame = 1, bool multiplier = false, bool lastNotification = false)
    {
        ArcadeScoreManager.Instance.AddScore(score);
        ArcadeScoreManager.Instance.ReportBonus(score, frame);
    }

    public static BoostScoreNotification CreateBoostScoreNotification(string message, Action<ScoreNotification> eventHandler, int score, float timeBeforeAppearing)
    {
        BoostScoreNotification notification = null;
        // The bonus is reported for frame 3 before the initialization check, so it is recorded
        // even when no notification can be shown and null is returned.
        ArcadeScoreManager.Instance.ReportBonus(score, 3);
        TryAutomaticInitialization();

        if (_initialized)
        {
            notification = GetBoostScoreNotification();
            notification.timeBeforeAppearing = timeBeforeAppearing;
            notification.SetNotificationText(message);
            notification.AnimationFrame = 3;
            notification.PointsToAdd = score;
            if (eventHandler != null)
            {
                notification.NotificationFinishedMovingToScoreBox += eventHandler;
            }
            // Added with lastNotification left false, so the animator counts it and plays its
            // bonus notification sound.
            GetScoreAnimator().AddScoreNotification(notification);
        }
        else if (LogManager.AllowsLog())
            UnityEngine.Debug.LogWarning("Score notification factory not initialized");

        return notification;
    }

    /// <summary>
    /// Creates a root GameObject holding the animator when none exists; it stays at the root until
    /// Initialize parents it.
    /// </summary>
    private static ScoreNotificationAnimator GetScoreAnimator()
    {
        if (_sharedAnimator == null)
        {
            var animator = new GameObject("ScoreNotificationAnimator");
            _sharedAnimator = animator.AddComponent<ScoreNotificationAnimator>();
        }
        return _sharedAnimator;
    }
}
