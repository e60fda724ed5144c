/*
 * Runs a finish-him camera shot on a timer and keeps the selected boost informed. WillStartWorking
 * records the start time and tells the selected boost the effect began. ShouldExitBehaviour turns
 * true once _waitTime seconds have passed. ExitBehaviour tells the boost the camera effect
 * finished.
 */
using UnityEngine;

public abstract class BaseBoostFinishHimCameraBehaviour : DoNothingCameraBehaviour
{
	protected float _waitTime = 3f;
	
	private float _startTime;
	private bool _startedCountingTime;
	private CameraBehaviour _movementBehaviour;

	public override abstract CameraBehaviourDefinitions.BEHAVIOUR_ID Id{get;}

	public override bool ShouldExitBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// Stays false until WillStartWorking has run; with the default 3 s and a start at t=10,
		// the first check after t=13 returns true.
		return _startedCountingTime && (_startTime + _waitTime < Time.time);
	}

	public override void WillStartWorking ()
	{
		_startTime = Time.time;
		_startedCountingTime = true;
		
		if(BoostManager.Singleton.SelectedBoost != null)
		{
			BoostManager.Singleton.SelectedBoost.FinishHimCameraEffectStarted(this);
		}
	}

	public override void ExitBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		if(BoostManager.Singleton.SelectedBoost != null)
		{
			BoostManager.Singleton.SelectedBoost.CameraEffectFinished(this);
		}
	}
}
