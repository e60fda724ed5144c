/*
 * Keeps a registry of scene objects paired with action events and, on request, finds the
 * registered object whose surroundings hold the most action score. Callers register pairs with
 * AddActionObject and then call CalculateSphereWithGreaterActionScore. That queues a callback and
 * starts a coroutine that spreads the work over several frames. For each object, the coroutine
 * sums the scores of all events within a fixed radius and reports the winning center, score and
 * object through the callback. The manager is found by tag on first access and listens to game
 * events that clear the registry or re-enable the per-turn flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ActionEventManager : MonoBehaviour {
	public delegate void OnSphereCalculated(ActionEventManager pSender, Vector3 pSphereCemter, float pSphereRadius, GameObject pGreatestScoreObject, bool pWasEmpty);

	private const float TIME_WHEN_MAXIMUM_DECREMENT_OCCURS = 10;
	private const float MAXIMUM_DECREMENT_POSSIBLE = 0.7f;
	private const float RADIUS_LENGTH = 15;

	/// <summary>
	/// Multicast delegate. Each request adds to it and starts its own coroutine, so the first
	/// coroutine to finish invokes every callback queued so far and then nulls it. Later coroutines
	/// still running find it null and report nothing.
	/// </summary>
	private ActionEventManager.OnSphereCalculated _callback;
	private Dictionary<GameObject, ActionEvent> _objectToScore = new Dictionary<GameObject, ActionEvent>();
	private Vector3 _greatestScorePosition;
	private float _greatestScore;
	private GameObject _greatestScoreObject;
	private ActionEvent _greatestScoreEvent;
	private bool _shouldShowMostImportantEventsThisTurn = true;

	/// <summary>
	/// Static so it survives the manager being destroyed. While the application quits, it
	/// suppresses the missing-manager error, because tagged objects may already be gone.
	/// </summary>
	private static bool _onApplicationQuitWasCalled = false;
	private static ActionEventManager _instance;
	/// <summary>
	/// Defined by the points (0, 1) and (10, 0.7); GetTimeFactor evaluates it at the seconds
	/// elapsed since an event.
	/// </summary>
	private static readonly Function timeDecrementScoreFunction = new MinMaxLinearFunction(new Vector2(0, 1), new Vector2(TIME_WHEN_MAXIMUM_DECREMENT_OCCURS, MAXIMUM_DECREMENT_POSSIBLE));

	private void OnApplicationQuit() {
		_onApplicationQuitWasCalled = true;
	}

	public static ActionEventManager Instance {
		get {
			if (_instance == null) {
				Initialize();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The null guard lets the tag lookup, DontDestroyOnLoad and observer registration run only
	/// while no instance is held. If no tagged object exists, _instance stays null and every static
	/// entry point below becomes a no-op.
	/// </summary>
	public static void Initialize() {
		if (_instance == null) {
			GameObject actionEventObject = GameObject.FindGameObjectWithTag("ActionEventManager");
			if (actionEventObject == null) {
				if (!_onApplicationQuitWasCalled && LogManager.AllowsLog()) {
					Debug.LogError("Couldn't find action event manager!");
				}
			}
			else {
				_instance = actionEventObject.GetComponent<ActionEventManager>();
			}
			if (_instance != null) {
				GameObject.DontDestroyOnLoad(_instance.gameObject);
				GameEventObservable.Instance.AddObserver(_instance.GameEventOcurred);
			}
		}
	}

	public static float GetTimeFactor(float pSecondsSinceEvent) {
		return timeDecrementScoreFunction.Evaluate(pSecondsSinceEvent);
	}

	/// <summary>
	/// Duplicate registrations are ignored, so the first event stored for an object is kept.
	/// </summary>
	public static void AddActionObject(GameObject pObject, ActionEvent pEvent) {
		if (Instance != null && !Instance._objectToScore.ContainsKey(pObject)) {
			Instance._objectToScore.Add(pObject, pEvent);
		}
	}

	public static void RemoveActionObject(GameObject pObject) {
		if (Instance != null) {
			Instance._objectToScore.Remove(pObject);
		}
	}

	public static void CalculateSphereWithGreaterActionScore(ActionEventManager.OnSphereCalculated pCallback) {
		if (Instance != null) {
			Instance._callback += pCallback;
			Instance.StartCoroutine(Instance.CalculateSphere());
		}
	}

	public static bool ShouldShowMostImportantEventsThisTurn {
		get {
			return (Instance == null) ? false : Instance._shouldShowMostImportantEventsThisTurn;
		}
		set {
			if (Instance != null) {
				Instance._shouldShowMostImportantEventsThisTurn = value;
			}
		}
	}

	private void GameEventOcurred(GameEventObservable.GAME_EVENTS pEvent) {
		if (pEvent == GameEventObservable.GAME_EVENTS.PLAYER_QUIT_GAME || pEvent == GameEventObservable.GAME_EVENTS.GAME_DID_END) {
			ClearObjects();
		}
		else if (pEvent == GameEventObservable.GAME_EVENTS.GAME_WILL_START || pEvent == GameEventObservable.GAME_EVENTS.NEW_PLAYER_SHOOT_WILL_START) {
			ShouldShowMostImportantEventsThisTurn = true;
		}
	}

	private void ClearObjects() {
		_objectToScore.Clear();
	}

	private IEnumerator CalculateSphere() {
		// Keys and values are copied so that registrations changing during the yielded frames
		// don't break the loops below. The two copies are taken one frame apart.
		List<GameObject> objects = new List<GameObject>(_objectToScore.Keys);
		yield return null;
		List<ActionEvent> actions = new List<ActionEvent>(_objectToScore.Values);
		yield return null;
		this._greatestScorePosition = Vector3.zero;
		this._greatestScore = 0;
		// Checks the live dictionary, not the snapshot, so removals made during the first two
		// frames can still produce an empty report.
		if (_objectToScore.Count <= 0) {
			if (_callback != null) {
				_callback(this, _greatestScorePosition, _greatestScore, null, true);
			}
		}
		else {
			foreach (GameObject obj in objects) {
				if (obj != null) {
					// The object may have been removed since the snapshot, in which case its event
					// is recorded as null.
					ActionEvent eventOfObject = (_objectToScore.ContainsKey(obj)) ? _objectToScore[obj] : null;
					Vector3 newCenter = obj.transform.position;
					float newScore = 0;
					// Every event within 15 units counts, including the object's own. For example,
					// events scoring 3 at 10 units and 5 at 20 units give a score of 3.
					foreach (ActionEvent possibleNearbyAction in actions) {
						if (possibleNearbyAction != null && Vector3.Distance(newCenter, possibleNearbyAction.Position) <= RADIUS_LENGTH) {
							newScore += possibleNearbyAction.ActionScore;
						}
					}
					if (newScore >= this._greatestScore) {
						// On a tie, the current leader is replaced only if its event is missing or
						// scored zero, so otherwise the first object reaching that score wins.
						if (newScore > this._greatestScore || _greatestScoreEvent == null || _greatestScoreEvent.ActionScore == 0) {
							this._greatestScoreObject = obj;
							this._greatestScore = newScore;
							this._greatestScoreEvent = eventOfObject;
							this._greatestScorePosition = newCenter;
						}
					}
				}
				// Yields once per object, so a registry of 50 objects takes at least 50 frames to
				// report.
				yield return null;
			}
			if (_callback != null) {
				_callback(this, _greatestScorePosition, _greatestScore, _greatestScoreObject, false);
			}
		}
		// Cleared after reporting so the next request starts with only its own callback.
		_callback = null;
		yield return null;
	}
}
