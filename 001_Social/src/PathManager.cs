/*
 * Creates and shows coloured trail objects for the bear's moves in the bowling preview scene.
 * FixedUpdate watches BearInMovement, exposes it to PathLine as StartDraw, and creates one trail
 * at the start of each move. ManegeViews steps through the views, and ResetTrails clears
 * everything.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathManager : MonoBehaviour {

	public GameObject linePath;
	public Material[] materials;
	public List<GameObject> trailsList;
	
	ArcadeCharacter _mainCharacter;
	bool _startDraw;
	int _pathIndex;
	int _viewerIndex;
	bool _drawing = false;
	bool _enableTrailSystem;
	
	void Start () {
		DontDestroyOnLoad(gameObject);
		_pathIndex = 0;
		_viewerIndex = 0;
	}
	
	void FixedUpdate () {
		if(Application.loadedLevelName == "pb_arcade_bowling_preview_scene")
		{
			if(_mainCharacter == null)
			{
				_mainCharacter = GameObject.FindGameObjectWithTag("Player").GetComponent<ArcadeCharacter>();
			}

			if(_mainCharacter != null)
			{
				if(_mainCharacter.LevelControler.BearInMovement)
				{
					_startDraw = true;
					// _drawing makes this fire once per move: no new trail is created until
					// movement stops and starts again.
					if(_drawing == false)
					{
						_drawing = true;
						CreateTrail();
					}
				}
				else
				{
					_startDraw = false;
					_drawing = false;
				}
			}
		}
	}


	public void  CreateTrail(){
		// With the trail system off, no trail is created, although StartDraw still turns true.
		if(_enableTrailSystem)
		{
			
			GameObject mapElementGameObject = (GameObject)GameObject.Instantiate(linePath);
			mapElementGameObject.transform.parent =  gameObject.transform;
			// Materials cycle by index: with 3 materials, the fourth trail gets materials[0].
			mapElementGameObject.renderer.material = materials[_pathIndex%materials.Length];
			_pathIndex++;
			trailsList.Add(mapElementGameObject);
		}
	}
	
	/// <summary>
	/// With 2 trails, successive calls hide all, show trail 0, show trail 1, then show all and
	/// reset the index to 0. With one trail the view alternates between hidden and shown; with none
	/// it stays hidden.
	/// </summary>
	public void ManegeViews()
	{
		if(_viewerIndex==0)
		{
			HideTrails();
		}else
			if(_viewerIndex>=1 && _viewerIndex <= trailsList.Count)
		{
			for(int i=0; i < trailsList.Count;i++){
				if(i == _viewerIndex - 1){
					trailsList[i].active = true;
				}else{
					trailsList[i].active = false;
				}
			}
		}else
			if(trailsList.Count > 1)
		{
			ShowTrails();
			_viewerIndex = -1;
		}else
		{
			HideTrails();
			_viewerIndex = 0;
		}
		_viewerIndex ++;
	}
	
	
	public void ResetTrails(){
		foreach(GameObject t in trailsList){
			DestroyImmediate(t);
		}
		trailsList.Clear();
		_pathIndex = 0;
		_viewerIndex = 0;
	}
	
	public void ShowTrails(){
		foreach(GameObject t in trailsList){
			t.active = true;
		}
	}
	
	public void HideTrails(){
		foreach(GameObject t in trailsList){
			t.active = false;
		}
	}
	
	public void NullingTrails(){
		foreach (GameObject t in trailsList) {
			t.GetComponent<PathLine>().linePath = null;
			t.GetComponent<PathLine>().Finished = true;
		}
	}

	public bool StartDraw {
		get {
			return _startDraw;
		}
		set {
			_startDraw = value;
		}
	}
	
	public bool EnableTrailSystem {
		get {
			return _enableTrailSystem;
		}
		set {
			_enableTrailSystem = value;
		}
	}
	
}
