/*
 * Contract for a camera mode. Every per-frame call receives the camera Transform, the CameraState
 * and the PBCharacterState, so a controller can position and rotate the camera, set its field of
 * view, ask whether to exit, and get a recommended successor.
 */
using UnityEngine;

public interface CameraBehaviour
{
	CameraBehaviourDefinitions.BEHAVIOUR_ID Id {get;}
	/// <summary>
	/// Priority is settable, unlike Id, so it can change after creation.
	/// </summary>
	CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY Priority {get;set;}
	bool CanWaitToBeUsed {get;}
	void InitializeBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState);
	void WillStartWorking();
	void ExitBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState);
	Transform AcceptedInitialState( Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState);
	void PositionCamera(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState);
	void RotateCamera(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState);
	float NewFieldOfViewForCamera( CameraState pCameraState, PBCharacterState pCharacterState );
	bool ShouldExitBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState );
	CameraBehaviour RecommendedBehaviourAfterExit();
}
