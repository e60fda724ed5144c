/*
 * Drives the camera at race end from a target that ActionEventManager reports through a callback.
 * Until that callback arrives, the camera holds its position and rotation. Once the target is
 * known, the camera eases to a point behind the bear on the side away from the event and looks at
 * the event. After 0.8 s the look-at point slides toward a spot past the bear. Two seconds after
 * the target arrives, the behaviour exits, destroys its guide object and tells the arcade
 * character the end animation is done. It also exits at once if events are not to be shown this
 * turn.
 */
using UnityEngine;

/**
* The behaviour for the end of the race. It lerps the camera position to the collected collectibles position.
* Tracks behind the bear, and after about 2 seconds the behaviour is finished.
**/
public class BearStoppedMovingCameraBehaviour : CameraBehaviour
{
	#region Constants
	protected const float TRANSPARENCY_SPHERE_RADIUS = 17.5f;
	protected const float LERP_SPEED_AFTER_TARGET = 3f;
	protected const float INITIAL_TARGET_Y = 10f;
	protected const float TARGET_HEIGHT = 7f;
	protected const float X_Z_PLANE_DISTANCE_TO_TARGET = 10f;
	protected const float X_Z_CAMERA_LOOK_AT_DISTANCE_FROM_BEAR = 17.5f;
	protected const float SECONDS_BEFORE_EXITING_BEHAVIOUR = 2f;
	protected const float WAIT_TIME_BEFORE_FOCUSING_BEAR = 0.8f;
	protected const float FOCUS_BEAR_LERP_SPEED = 1.5f;
	#endregion
	
	#region Fields
	protected ArcadeCharacter _arcadeCharacter;
	protected GameObject _guideGameObject;
	protected bool _hasTarget;
	protected Vector3 _currentTargetCenter;
	protected Vector3 _currentTargetPosition;
	protected GameObject _targetGameObject;
	protected float _exitTime;//Time when the camera should exit the behaviour
	protected float _bearFocusTime;//Time when the camera should start focusing on the bear and not on the colectibles
	protected bool _shouldBeginFocusingBear;
	#endregion

	#region Interface Implementation
	public CameraBehaviourDefinitions.BEHAVIOUR_ID Id
	{
		get {return CameraBehaviourDefinitions.BEHAVIOUR_ID.BEAR_STOPPED_MOVING;}
	}
	
	public CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY Priority{get;set;}
	
	public bool CanWaitToBeUsed
	{
		get{return true;}
	}
	
	public bool WillExitEventually
	{
		get { return true;}
	}

	/// <summary>
	/// Finds the bear, creates a helper object for computing look rotations, and hands
	/// OnTargetPositionCalculated to ActionEventManager as the callback that supplies the target.
	/// </summary>
	public void InitializeBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		//Gets a reference to the bear
		GameObject bearObject = GameObject.FindGameObjectWithTag("Player");
		if(bearObject && bearObject.GetComponent<ArcadeCharacter>())
		{
			_arcadeCharacter = bearObject.GetComponent<ArcadeCharacter>();
		}
		else
			if(LogManager.AllowsLog())
		{
			Debug.LogError("Couldn't find arcade character on scene");
		}
		
		_guideGameObject = new GameObject("camera_guide_game_object");
		ActionEventManager.CalculateSphereWithGreaterActionScore(OnTargetPositionCalculated);
	}

	public Transform AcceptedInitialState (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// We can accept any kind of state.
		return pTransform;
	}

	public float NewFieldOfViewForCamera (CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// We are not changing the field of view.
		return pCameraState.FieldOfView;
	}

	public void PositionCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// Every step moves the camera 3 × fixedDeltaTime of the remaining distance, about 6% at a
		// 0.02 s step. Without a target, the goal is the camera's own position, so it stays put.
		float lerpSpeed = LERP_SPEED_AFTER_TARGET;
		if(_hasTarget)
		{
			if(_targetGameObject != null)
			{
				// Recomputes the goal on each step from the scoring object's live position, so the
				// camera keeps up if that object moves.
				CalculateTargetPosition(_targetGameObject.transform.position);
			}
		}
		else
		{
			_currentTargetPosition = pTransform.position;
		}
		pTransform.position = Vector3.Lerp(pTransform.position, _currentTargetPosition, lerpSpeed*Time.fixedDeltaTime);
	}

	public void RotateCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// The guide copies the camera's pose and then uses LookAt to get the rotation toward the
		// target. Before a target exists, the guide's rotation equals the camera's, so the lerp
		// changes nothing.
		_guideGameObject.transform.rotation = pTransform.rotation;
		_guideGameObject.transform.position = pTransform.position;

		float lerpSpeed = LERP_SPEED_AFTER_TARGET;
		
		if(_hasTarget)
		{
			_guideGameObject.transform.LookAt(_currentTargetCenter);
		}
		pTransform.rotation = Quaternion.Lerp(pTransform.rotation, _guideGameObject.transform.rotation, lerpSpeed*Time.fixedDeltaTime);
	}

	public bool ShouldExitBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// ShouldShowMostImportantEventsThisTurn is set false by the lab-vial and snow-gun finish
		// behaviours, which makes this behaviour exit on its first check. Otherwise it exits on
		// the first check after _exitTime, which is 2 s after the target arrived.
		return !ActionEventManager.ShouldShowMostImportantEventsThisTurn || (_hasTarget && (Time.time > _exitTime));
	}

	public CameraBehaviour RecommendedBehaviourAfterExit ()
	{
		return CameraBehaviourFactory.GetBehaviourWithDefaultPriority(CameraBehaviourDefinitions.BEHAVIOUR_ID.DO_NOTHING);
	}

	public void WillStartWorking ()
	{

	}

	public void ExitBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		//Destroy the guide object for the camera
		UnityEngine.Object.Destroy(_guideGameObject);
		//Pass back the value in arcade character
		_arcadeCharacter.SetCameraEndAnimationFinished(true);
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Both timers start when the target arrives, not when the behaviour is initialized. The target
	/// is the highest-scoring object if one exists, otherwise the reported sphere position.
	/// </summary>
	private void OnTargetPositionCalculated(ActionEventManager pManager, Vector3 pPosition, float pRadius, GameObject pGreatestScoreObject, bool pWasEmpty)
	{
		//Start timers
		StartCameraEndTimer();
		StartBearFocusTimer();
		
		if(!pWasEmpty)
		{
			_targetGameObject = pGreatestScoreObject;
			if(pGreatestScoreObject != null)
			{
				CalculateTargetPosition(pGreatestScoreObject.transform.position);
			}
			else
			{
				CalculateTargetPosition(pPosition);
			}
		}
		else//If the position was empty, then just look at the bear
		{
			// With no events, the target is a point one unit ahead of where the bear model faces.
			CalculateTargetPosition(_arcadeCharacter.transform.position + _arcadeCharacter.visualBear.transform.forward);
		}
		_hasTarget = true;
	}
	
	private void CalculateTargetPosition(Vector3 pCenterPosition)
	{
		// On the callback's own call, _bearFocusTime was just set 0.8 s ahead, so this branch
		// stores the center. Once the flag turns true it stays true, and the center is no longer
		// taken from pCenterPosition.
		if(Time.time > _bearFocusTime)
		{
			_shouldBeginFocusingBear = true;
		}
		else
		{
			_currentTargetCenter = pCenterPosition;
		}
		if(_arcadeCharacter != null)
		{
			Vector2 sphereElement = new Vector2(pCenterPosition.x, pCenterPosition.z);
			Vector2 bearElement = new Vector2(_arcadeCharacter.transform.position.x, _arcadeCharacter.transform.position.z);
			// Works in the XZ plane. With the event at x=0 and the bear at x=20, the direction is
			// (1,0), so the camera goal is x=30 at height 7, behind the bear and looking toward
			// the event.
			Vector2 eventToBearDirection = (bearElement-sphereElement).normalized;
			Vector2 offset = bearElement+eventToBearDirection*X_Z_PLANE_DISTANCE_TO_TARGET;
			_currentTargetPosition = new Vector3(offset.x, TARGET_HEIGHT, offset.y);
			
			if(_shouldBeginFocusingBear)
			{
				// In the same example, the look-at point is 17.5 units from the bear toward the
				// event, at x=2.5 and the bear's height. The center moves 1.5 × fixedDeltaTime of
				// the way there on each call.
				Vector2 lerpBack = bearElement+(-1f*eventToBearDirection*X_Z_CAMERA_LOOK_AT_DISTANCE_FROM_BEAR);
				_currentTargetCenter = Vector3.Lerp(_currentTargetCenter, new Vector3(lerpBack.x, _arcadeCharacter.transform.position.y, lerpBack.y), FOCUS_BEAR_LERP_SPEED*Time.fixedDeltaTime);
			}
		}
	}
	
	private void StartCameraEndTimer()
	{
		_exitTime = Time.time+SECONDS_BEFORE_EXITING_BEHAVIOUR;
	}
	
	private void StartBearFocusTimer()
	{
		_bearFocusTime = Time.time+WAIT_TIME_BEFORE_FOCUSING_BEAR;
	}
	#endregion
}
