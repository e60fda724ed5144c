/*
 * Moves a trail object along with the bear in the bowling preview scene. Each physics step it
 * finds the bear, player character and trail manager by name or tag when they are missing. It ends
 * all trails when the level controller reports the bear restored, and follows the bear while the
 * manager reports drawing started.
 */
using UnityEngine;

public class PathLine : MonoBehaviour {
	
	public GameObject linePath;
	public PathManager trailManager;
	bool _finished;
	GameObject bear;
	ArcadeCharacter _mainCharacter;
	
	void Start () {
		// Overrides any Inspector value, so each clone moves itself.
		linePath= gameObject;
		DontDestroyOnLoad(gameObject);
	}
	
	void FixedUpdate () {
		if(Application.loadedLevelName == "pb_arcade_bowling_preview_scene")
		{
			if(bear == null)
			{
				bear = GameObject.Find("visual_bear");
			}

			if(_mainCharacter == null)
			{
				_mainCharacter = GameObject.FindGameObjectWithTag("Player").GetComponent<ArcadeCharacter>();
			}
			
			if(trailManager == null)
			{
				trailManager = GameObject.FindGameObjectWithTag("TrailManager").GetComponent<PathManager>();
			}
			
			if(_mainCharacter != null && _mainCharacter.LevelControler.BearRestored)
			{
				// Clearing the flag means only the first PathLine to see it calls StopFollowing,
				// which marks every trail finished through the manager.
				_mainCharacter.LevelControler.BearRestored = false;
				StopFollowing();
			}
			
			if(trailManager != null && trailManager.StartDraw)
			{
				StartFollowing();
			}
		}
	}
	
	public void StartFollowing()
	{
		// Finished trails stay put. The check also guards linePath, which NullingTrails sets to
		// null together with Finished.
		if(bear != null && !_finished)
		{
			linePath.transform.position = bear.transform.position;
		}
	}
	
	public void StopFollowing(){
		trailManager.NullingTrails();
	}

	public bool Finished {
		get {
			return _finished;
		}
		set {
			_finished = value;
		}
	}
}
