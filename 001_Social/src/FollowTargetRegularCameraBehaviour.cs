/*
 * Holds the camera on a scene object that a subclass chooses through SetUpTargetGameObject.
 * RegularCameraBehaviour supplies the rotation and the field of view. On each rotation step, the
 * helper rotates the target object and the camera copies that rotation. Position is copied
 * straight from the target with no smoothing. By default the behaviour never exits and falls back
 * to CameraBehaviourFactory.DefaultBehaviour.
 */
using UnityEngine;

public abstract class FollowTargetRegularCameraBehaviour : CameraBehaviour {

	protected GameObject _targetGameObject;
	
	protected RegularCameraBehaviour _regularCameraBehaviour = new RegularCameraBehaviour();
	protected Quaternion _initialRotation;

	public abstract CameraBehaviourDefinitions.BEHAVIOUR_ID Id
	{
		get;
	}

	public virtual CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY Priority { get; set; }
	
	public virtual bool CanWaitToBeUsed
	{
		get{return false;}
	}
	
	public virtual bool WillExitEventually
	{
		get{return false;}
	}
	
	public abstract void SetUpTargetGameObject(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState);
	
	public void InitializeBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		_regularCameraBehaviour.InitializeBehaviour(pTransform, pCameraState, pCharacterState);
		SetUpTargetGameObject(pTransform, pCameraState, pCharacterState);
		// SetUpTargetGameObject must leave _targetGameObject assigned, because this line reads its
		// transform.
		_initialRotation = _targetGameObject.transform.rotation;
	}
	
	public Transform AcceptedInitialState (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// Asks for the camera to start from the target object's transform instead of the transform
		// it is given.
		return _targetGameObject.transform;
	}
	
	public virtual void PositionCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		pTransform.position = _targetGameObject.transform.position;
	}
	
	public virtual void RotateCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// Rotation is applied to the target object rather than the camera, so the rotation carries
		// over from step to step on that object.
		_regularCameraBehaviour.HelpRotate(_targetGameObject.transform, pCameraState, pCharacterState);
		pTransform.rotation = _targetGameObject.transform.rotation;
	}
	
	public virtual float NewFieldOfViewForCamera (CameraState pCameraState, PBCharacterState pCharacterState)
	{
		return _regularCameraBehaviour.NewFieldOfViewForCamera(pCameraState, pCharacterState);
	}
	
	public virtual bool ShouldExitBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		return false;
	}
	
	public virtual CameraBehaviour RecommendedBehaviourAfterExit ()
	{
		return CameraBehaviourFactory.DefaultBehaviour;
	}

	public virtual void WillStartWorking ()
	{
		
	}

	public virtual void ExitBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		
	}
}
