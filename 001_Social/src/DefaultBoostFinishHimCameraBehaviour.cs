/*
 * Wraps another camera behaviour so its movement plays as a finish-him shot. Initial state,
 * positioning, rotation and field of view are all forwarded to the wrapped behaviour. The
 * inherited timer and boost notifications decide when the shot ends, so the wrapped behaviour's
 * own exit rules are not consulted.
 */
using UnityEngine;

public class DefaultBoostFinishHimCameraBehaviour : BaseBoostFinishHimCameraBehaviour
{
	private CameraBehaviour _movementBehaviour;
	
	public DefaultBoostFinishHimCameraBehaviour (CameraBehaviour pMovementBehaviour)
	{
		_movementBehaviour = pMovementBehaviour;
	}
	
	public override CameraBehaviourDefinitions.BEHAVIOUR_ID Id
	{
		// Reports the wrapped behaviour's id unless a subclass overrides it, as the circus finish
		// behaviour does.
		get {return _movementBehaviour.Id; }
	}

	public override void InitializeBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		base.InitializeBehaviour(pTransform, pCameraState, pCharacterState);
		// The wrapped behaviour is initialized here because the wrapper forwards every per-frame
		// call to it.
		_movementBehaviour.InitializeBehaviour(pTransform, pCameraState, pCharacterState);
	}

	public override Transform AcceptedInitialState (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		return _movementBehaviour.AcceptedInitialState(pTransform, pCameraState, pCharacterState);
	}

	public override void PositionCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		_movementBehaviour.PositionCamera(pTransform, pCameraState, pCharacterState);
	}

	public override void RotateCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		_movementBehaviour.RotateCamera(pTransform, pCameraState, pCharacterState);
	}

	public override float NewFieldOfViewForCamera (CameraState pCameraState, PBCharacterState pCharacterState)
	{
		return _movementBehaviour.NewFieldOfViewForCamera(pCameraState, pCharacterState);
	}
}
