/*
 * Runs a step-based tutorial. At Awake, the saved "tutorialState" decides between starting at the
 * pull-back step and treating the tutorial as finished and paused. Gesture prefabs from the
 * gestures list are shown for each step. After a shot, PauseGameAfterShoot hands over the bear.
 * During the steer step, Update then freezes time and shows a gesture once the bear passes z 60.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour {
	public enum TUTORIAL_STEPS{ PULL_BACK_STEP=0, LEFT_RIGHT_STEP_01=1, LEFT_RIGHT_STEP_02=2, STEER_STEP=3, CRATE_STEP=4, BOOST_STEP=5, FISNISHED_STEP=6 };
	const string GESTURE_ANIMATION = "gesture";
	/// <summary>
	/// Index of the slide-control gesture in gestures. It is used instead of the steer step's own
	/// entry when slide controls are selected.
	/// </summary>
	const int SLIDER_GESTURE = 5;
	const float STOP_Z_POSITION = 60.0f;
	
	public List<GameObject> gestures;
	
	static TutorialManager _singleton;
	float _animationTime;
	float _timer;
	Transform _bear;
	bool _gamePaused = false;
	bool _stopBear = false;
	bool _testMode = false;
	
	TutorialManager.TUTORIAL_STEPS _currentPhase;
	GameObject _currentAnimation;
	
	public TutorialManager.TUTORIAL_STEPS CurrentPhase
	{
		get { return _currentPhase; }
		set { _currentPhase = value; }
	}
	
	public bool GamePaused
	{
		get { return _gamePaused; }
		set { _gamePaused = value; }
	}
	
	void Awake(){
		if (!PlayerPrefs.HasKey("tutorialState"))
			PlayerPrefs.SetInt("tutorialState",(int)TutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP);
		
		// When _testMode is on, every Awake resets the saved state to the first step.
		if(_testMode){
			PlayerPrefs.SetInt("tutorialState",(int)TutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP);
			_gamePaused = false;
		}
		// Only the finished step is restored; any other saved step starts again at pull-back.
		if(PlayerPrefs.GetInt("tutorialState") == (int)TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP){
			_currentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
			_gamePaused = true;
		}else{
			_currentPhase = TutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP;
		}
	}
	
	void Update(){
		
		if(_bear != null){
			// _stopBear makes this fire once for each PauseGameAfterShoot call, and timeScale 0
			// halts game time.
			if(_bear.position.z > STOP_Z_POSITION && _currentPhase == TutorialManager.TUTORIAL_STEPS.STEER_STEP && _stopBear){				
				_stopBear = false;
				_gamePaused = true;
				Time.timeScale = 0.0f;
				StartGestureAnimation();
			}
		}		
	}
	
	/// <summary>
	/// Uses the object tagged TutorialManager if one exists; otherwise it creates an untagged
	/// object with the component and caches it.
	/// </summary>
	public static TutorialManager Singleton{
		get {
			if (_singleton == null) {
				var c = GameObject.FindGameObjectWithTag("TutorialManager");
				if (c == null) {
					c = new GameObject("TutorialManager");
					_singleton = c.AddComponent<TutorialManager>();
				} else {
					_singleton = GameObject.FindGameObjectWithTag("TutorialManager").GetComponent<TutorialManager>();
				}
			 }
			return _singleton;
		}
	}
	
	/// <summary>
	/// Steps index gestures directly by their enum value, so gestures needs an entry for every step
	/// that is shown.
	/// </summary>
	public void StartGestureAnimation(){
	//if its time to show the steer slide or the steer left-right gesture
		if(_currentPhase == TutorialManager.TUTORIAL_STEPS.STEER_STEP && HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.SLIDE){
			_currentAnimation = (GameObject)Instantiate(gestures[SLIDER_GESTURE]);
		}else{
			_currentAnimation = (GameObject)Instantiate(gestures[(int)_currentPhase]);
		}
	}
	
	public void StopGestureAnimation(){
		Destroy(_currentAnimation);
	}
	
	/// <summary>
	/// Arms the one-time stop that Update checks against the bear's z position.
	/// </summary>
	public void PauseGameAfterShoot(Transform pBear){
		_bear = pBear;
		_stopBear = true;
	}
}
