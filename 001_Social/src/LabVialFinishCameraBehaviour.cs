/*
 * Follows the selected lab vial to its crash and then frames the spreading acid from above. Before
 * the crash, the camera eases toward the vial and faces along its path. After the crash, it rises
 * to height 45, 12 units back in z from the acid center, then drops to height 8 while tilting to
 * look down at the center. The exit comes 6 s after initialization, or 4 s after the crash once a
 * crash happens. This class replaces the inherited exit timer with its own.
 */
using UnityEngine;

public class LabVialFinishCameraBehaviour : BaseBoostFinishHimCameraBehaviour
{
	private const float MAXIMUM_CAMERA_TIME = 6f;
	private const float TIME_TO_WAIT = 4f;
	private const float CAMERA_HEIGHT_AFTER_MAX = 8f;
	private const float CAMERA_HEIGHT_TO_GROUND = 45f;
	private const float CAMERA_HORIZONTAL_DISTANCE_TO_EXPLOSION_CENTER = 12f;

	protected LabVial _vial;
	
	private float _startTime;
	private bool _startedCountingTime;
	private bool _startedCountingMaximumTime;
	private float _maximumCameraEndTime;
	private bool _previousLabVialPositionHasBeenSet;
	private Vector3 _previousLabVialPosition = Vector3.zero;
	private bool _shouldGoDown;
	private float _xAngleOfCamera;
	
	public override CameraBehaviourDefinitions.BEHAVIOUR_ID Id
	{
		get {return CameraBehaviourDefinitions.BEHAVIOUR_ID.VIALS_FINISH_HIM; }
	}

	protected LabVial Vial
	{
		get
		{
			// The vial is fetched lazily from the selected boost, only when that boost is a
			// LabVialsBoost, and cached once found.
			if(_vial == null && BoostManager.Singleton.SelectedBoost != null)
			{
				LabVialsBoost selectedBoost = BoostManager.Singleton.SelectedBoost as LabVialsBoost;
				if(selectedBoost)
				{
					_vial = selectedBoost.CurrentLabVial;
				}
			}

			return _vial;
		}
	}

	public override void InitializeBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		base.InitializeBehaviour(pTransform, pCameraState, pCharacterState);
		_xAngleOfCamera = Mathf.Atan(3.75f);
		_startedCountingMaximumTime = true;
		_maximumCameraEndTime = Time.time + MAXIMUM_CAMERA_TIME;
		// Turning this off makes the end-of-race camera exit as soon as it is checked.
		ActionEventManager.ShouldShowMostImportantEventsThisTurn = false;
	}

	public override void PositionCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		base.PositionCamera(pTransform, pCameraState, pCharacterState);
		
		if(Vial != null)
		{
			if(Vial.DidCrash)
			{
				// On the first crashed frame, the 6 s cap is dropped and the 4 s post-crash timer
				// starts. A crash at 3 s therefore ends the shot at 7 s instead of 6 s.
				if(!_startedCountingTime)
				{
					_startedCountingMaximumTime = false;
					_startedCountingTime = true;
					_startTime = Time.time;
				}
				Vector3 targetPosition = Vial.GrowingAcidCenter;
				if(_shouldGoDown)
				{
					targetPosition.y = CAMERA_HEIGHT_AFTER_MAX;
				}
				else
				{
					// The climb ends once the camera is within 0.5 units of height 45. From then
					// on, the goal height stays at 8.
					_shouldGoDown = Mathf.Abs(pTransform.position.y - CAMERA_HEIGHT_TO_GROUND) <= 0.5f;
					targetPosition.y = CAMERA_HEIGHT_TO_GROUND; 
				}
				targetPosition.z-=CAMERA_HORIZONTAL_DISTANCE_TO_EXPLOSION_CENTER;
				// Moves 3 × fixedDeltaTime of the remaining distance each step, about 6% at a 0.02
				// s step.
				pTransform.position = Vector3.Lerp(pTransform.position, targetPosition, 3f*Time.fixedDeltaTime);
			}
			else
			{
				pTransform.position = Vector3.Lerp(pTransform.position, Vial.transform.position, 3f*Time.fixedDeltaTime);
			}
		}
	}

	public override void RotateCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		base.RotateCamera(pTransform, pCameraState, pCharacterState);
		if(_vial != null)
		{
			if(Vial.DidCrash)
			{
				// The pitch is the angle whose tangent is height over 12. At height 45 that is
				// about 75 degrees; at height 8, about 34 degrees.
				_xAngleOfCamera = Mathf.Rad2Deg*Mathf.Atan(pTransform.position.y/CAMERA_HORIZONTAL_DISTANCE_TO_EXPLOSION_CENTER);
				pTransform.rotation = Quaternion.Lerp(pTransform.rotation, Quaternion.Euler(_xAngleOfCamera, 0, 0), 2f*Time.fixedDeltaTime);
			}
			else
			{
				// The first call only records the vial's position. Later calls face along the
				// direction the vial moved since the previous call.
				if(_previousLabVialPositionHasBeenSet)
				{
					Quaternion desiredRotation = Quaternion.LookRotation((Vial.transform.position-_previousLabVialPosition).normalized);
					pTransform.rotation = Quaternion.Lerp(pTransform.rotation, desiredRotation, 5*Time.fixedDeltaTime);
				}
				
				_previousLabVialPosition = Vial.transform.position;
				_previousLabVialPositionHasBeenSet = true;
			}
		}
	}

	public override bool ShouldExitBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// Both timers can be pending before the crash; PositionCamera clears the cap flag as soon
		// as the crash is seen.
		return (_startedCountingMaximumTime && Time.time > _maximumCameraEndTime) || (_startedCountingTime && Time.time > _startTime + TIME_TO_WAIT);
	}
}
