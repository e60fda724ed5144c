/*
 * Drives a separate bar sprite that shows how much of the selected boost's power time has been
 * used. The bar is instantiated in Start and follows game events. It is enabled on launch, hidden
 * after a shot, and this component is destroyed when the game ends or is quit. OnDestroy removes
 * the bar object and the observer.
 */
using UnityEngine;

public class PowerupSmallBar : MonoBehaviour {
	public GameObject barPrefab;
	private BELVONIAAnimatedSprite bar;
	private Camera _camera3D;
	private Camera _camera2D;

	private Camera Camera2D {
		get {
			if (_camera2D == null)
				_camera2D = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
			return _camera2D;
		}
	}

	private Camera Camera3D {
		get {
			if (_camera3D == null)
				_camera3D = GameObject.FindGameObjectWithTag("Main Camera").GetComponent<Camera>();
			return _camera3D;
		}
	}
	
	// Use this for initialization
	void Start () {
		bar = ((GameObject)GameObject.Instantiate(barPrefab)).GetComponent<BELVONIAAnimatedSprite>();
		GameEventObservable.Instance.AddObserver(OnGameEvent);
		DisableBar();
	}

	private void DisableBar() {
		disable = true;
		bar.GotoAndStop("hide");
	}

	private void OnGameEvent(GameEventObservable.GAME_EVENTS pEventId) {
		switch(pEventId) {
			case GameEventObservable.GAME_EVENTS.PLAYER_WILL_LAUNCH:
				disable = false;
				break;
			case GameEventObservable.GAME_EVENTS.PLAYER_SHOOT_JUST_FINISHED:
				DisableBar();
				break;
			case GameEventObservable.GAME_EVENTS.PLAYER_QUIT_GAME:
			case GameEventObservable.GAME_EVENTS.GAME_DID_END:
				Destroy(this);
				break;
		}
	}

	void OnDestroy() {
		if(bar) {
			Destroy(bar.gameObject);
		}
		GameEventObservable.Instance.RemoveObserver(OnGameEvent);
	}
	
	void OnRenderObject () 
	{
		Boost boost = BoostManager.Singleton.SelectedBoost;
		if (boost != null) {
			// Projects a point just below and behind this object through the 3D camera and back
			// through the 2D camera, so the bar follows the object on screen.
			Vector3 barPos3D = Camera3D.WorldToScreenPoint(transform.position + transform.up * -0.25f + transform.forward * -0.5f);
			Vector3 newBarPos = Camera2D.ScreenToWorldPoint(new Vector3(barPos3D.x, barPos3D.y, barPos3D.z));	
			bar.transform.position = newBarPos;
		}
	}

	private bool disable;
	void Update () {
		Boost boost = BoostManager.Singleton.SelectedBoost;
		if(!disable && boost != null) {
			// Example: powerTime 4 and fuel 1 give 0.75; with 20 frames that is floor(16) = frame
			// 16.
			float percentage = (boost.powerTime - boost.GetPowerFuel()) / boost.powerTime;
			if(percentage > 0) {
				float frame = percentage * (float)bar.TotalFrames + 1;
				bar.GotoFrame(Mathf.FloorToInt(frame), true);
			}
		}
	}
}
