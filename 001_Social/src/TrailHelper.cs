/*
 * Keeps two trail renderers on this object and alternates between them shot by shot. A
 * "characterWillShootEvent" schedules PrepareNewTrail after TIME_AFTER_SHOOT_TO_START_TRAIL
 * seconds. That method recreates the idle trail, hides it and makes it current under this
 * transform. When a shot finishes, both trails are detached from the transform; when the next shot
 * starts, the current one is shown and the other hidden. Game end or quit rebuilds both.
 * Visibility is switched by layer: Default shows a trail, "LookPoint" hides it.
 */
using UnityEngine;

public class TrailHelper : MonoBehaviour
{
	public GameObject trailGameObject;
	public CallbackWithTime callback;

	private int _currentTrail;
	private int _trailsCreated;
	private bool _setUp;

	/// <summary>
	/// _currentTrail indexes this pair, and NextTrail toggles between 0 and 1.
	/// </summary>
	private TrailRenderer[] _trails = new TrailRenderer[2];

    public static float TIME_AFTER_SHOOT_TO_START_TRAIL = 0.3f;

	void Awake()
	{
		// Observers are added in Awake and removed in OnDestroy so the singletons stop calling
		// this object after it is destroyed.
		GameEventObservable.Instance.AddObserver(GameEventOcurred);
		ArcadeCharacterObservable.Instance.AddObserver(CharacterEventOcurred);
	}

	void OnDestroy()
	{
		GameEventObservable.Instance.RemoveObserver(GameEventOcurred);
		ArcadeCharacterObservable.Instance.RemoveObserver(CharacterEventOcurred);
	}

	public void GameEventOcurred(GameEventObservable.GAME_EVENTS pEventId)
	{
		if(pEventId == GameEventObservable.GAME_EVENTS.GAME_DID_END || pEventId == GameEventObservable.GAME_EVENTS.PLAYER_QUIT_GAME)
		{
			_setUp = false;
			SetUp();
		}
		else if(pEventId == GameEventObservable.GAME_EVENTS.PLAYER_SHOOT_JUST_FINISHED)
		{
			// Unparenting both trails stops them following this transform once the shot is over.
			_trails[_currentTrail].transform.parent = null;
			_trails[NextTrail()].transform.parent = null;
		}
		else if(pEventId == GameEventObservable.GAME_EVENTS.NEW_PLAYER_SHOOT_WILL_START)
		{
			ShowTrail(_currentTrail, true);
			ShowTrail(NextTrail(), false);
		}
	}

	public void CharacterEventOcurred(string pCharacterActionIdentifier)
	{
		if(pCharacterActionIdentifier == "characterWillShootEvent")
		{
            this.callback.CallbackAfterSeconds(TIME_AFTER_SHOOT_TO_START_TRAIL, PrepareNewTrail);
		}
	}

	private void PrepareNewTrail(CallbackWithTime pSender)
	{
		// Setup is deferred until the first shot, or redone after a game end or quit.
		if(!_setUp)
		{
			SetUp();
		}

		ReplaceTrailRenderer(NextTrail());
		ShowTrail(NextTrail(), false);

		_trails[NextTrail()].transform.parent = transform;
		// With current 0, trail 1 is recreated, hidden, parented and becomes current, while trail
		// 0 keeps its old path until the next round.
		_currentTrail = NextTrail();
	}


	private void SetUp()
	{
		ReplaceTrailRenderer(0);
		ReplaceTrailRenderer(1);

		_trails[0].enabled = true;
		_trails[1].enabled = true;

		ShowTrail(0, false);
		ShowTrail(1, false);
		
		_setUp = true;
	}
	
	private void ShowTrail(int pIndex, bool pShow)
	{
		if(_trails[pIndex] != null)
		{	if(pShow)
			{
				_trails[pIndex].gameObject.layer = (int) LayerConstants.LayerNames.Default;
			}
			else
			{
				_trails[pIndex].gameObject.layer = LayerMask.NameToLayer("LookPoint");
			}
		}
	}

	private int NextTrail()
	{
		return (_currentTrail + 1) % 2;
	} 

	private void ReplaceTrailRenderer(int pIndex)
	{
		if(_trails[pIndex] != null)
		{
			// Destroying the old object discards its trail before a fresh renderer takes its slot.
			Destroy(_trails[pIndex].gameObject);
		}

		_trails[pIndex] = GetNewTrailRenderer();
	}

	private TrailRenderer GetNewTrailRenderer()
	{
		// Each new trail spawns 0.35 units above this object and is named with a running count
		// from _trailsCreated.
		GameObject trail = Instantiate(trailGameObject, transform.position + Vector3.up * 0.35f, transform.rotation) as GameObject;

		trail.transform.parent = transform;

		trail.name = "trail_" + _trailsCreated;
		_trailsCreated++;

		TrailRenderer trailRenderer = trail.GetComponent<TrailRenderer>();

		return trailRenderer;
	}
}
