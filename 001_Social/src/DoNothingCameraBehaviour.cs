/*
 * Implements CameraBehaviour as a behaviour that never moves the camera. It accepts any initial
 * state, keeps the current field of view and never asks to exit. Every method is virtual, so the
 * finish-him classes here start from it and override only what they need.
 */
using UnityEngine;

public class DoNothingCameraBehaviour : CameraBehaviour
{
	public virtual CameraBehaviourDefinitions.BEHAVIOUR_ID Id
	{
		get {return CameraBehaviourDefinitions.BEHAVIOUR_ID.DO_NOTHING;}
	}

	public CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY Priority { get; set; }
	
	public bool CanWaitToBeUsed
	{
		get{return true;}
	}
	
	public bool WillExitEventually
	{
		get { return true;}
	}
	
	public virtual Transform AcceptedInitialState (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// We can accept any kind of state.
		return pTransform;
	}

	public virtual void InitializeBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterStat)
	{

	}

	public virtual void PositionCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{

	}

	public virtual void RotateCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{

	}

	public virtual float NewFieldOfViewForCamera (CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// We are not changing the field of view.
		return pCameraState.FieldOfView;
	}

	public virtual bool ShouldExitBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// Never exits by itself; something else must replace it.
		return false;
	}
	
	public virtual CameraBehaviour RecommendedBehaviourAfterExit ()
	{
		// Suggests no follow-up behaviour when it exits.
		return null;
	}

	public virtual void WillStartWorking ()
	{

	}
	
	public virtual void ExitBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		
	}
}
