/*
 * Reuses the default finish-him wrapper, which delegates movement to the given behaviour, but
 * reports the circus finish id and uses a shorter timer.
 */
using UnityEngine;

public class CircusFinishHimCameraBehaviour : DefaultBoostFinishHimCameraBehaviour
{
	public CircusFinishHimCameraBehaviour (CameraBehaviour pBehaviour) : base (pBehaviour)
	{
	}
	
	public override CameraBehaviourDefinitions.BEHAVIOUR_ID Id
	{
		get {return CameraBehaviourDefinitions.BEHAVIOUR_ID.CIRCUS_FINISH_HIM; }
	}

	public override void InitializeBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterStat)
	{
		base.InitializeBehaviour (pTransform, pCameraState, pCharacterStat);
		// Set after base initialization, so the inherited timed exit fires 1 s after
		// WillStartWorking instead of 3 s.
		_waitTime = 1f;
	}
}
