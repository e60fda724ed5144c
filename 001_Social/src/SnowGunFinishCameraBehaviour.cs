/*
 * Follows the selected snow gun's bullet and then looks down on what it hit. The timer starts on
 * the first frame the bullet is found. If no crash is seen within 0.7 s, the shot ends and
 * important events are switched back on. Once a crash is seen, the shot lasts 5 s from the crash.
 * Movement happens only while the bullet has a target pin. Before the crash, the camera trails the
 * bullet and faces along its path; after the crash, it rises and pitches straight down.
 */
using UnityEngine;

public class SnowGunFinishCameraBehaviour : BaseBoostFinishHimCameraBehaviour
{
	private const float AFTER_CRASH_WAIT_TIME = 5f;
	private const float WAIT_TIME_BEFORE_CRASH = 0.7f;
	
	private SnowBallBullet _bullet;
	
	private float _crashStartTime;
	private bool _startedCountingCrashTime;
	private float _startTime;
	private bool _startedCountingTime;
	private bool _previousBulletPositionHasBeenSet;
	private Vector3 _previousBulletPosition = Vector3.zero;

	public override CameraBehaviourDefinitions.BEHAVIOUR_ID Id
	{
		get {return CameraBehaviourDefinitions.BEHAVIOUR_ID.SNOWGUN_FINISH_HIM; }
	}
	
	protected SnowBallBullet Bullet
	{
		get
		{
			// The bullet is fetched lazily from the selected boost, only when that boost is a
			// SnowGunPowerUp, and cached once found.
			if(_bullet == null && BoostManager.Singleton.SelectedBoost != null)
			{
				SnowGunPowerUp selectedBoost = BoostManager.Singleton.SelectedBoost as SnowGunPowerUp;
				if(selectedBoost)
				{
					_bullet = selectedBoost.CurrentSnowBall;
				}
			}
			
			return _bullet;
		}
	}
	
	public override void InitializeBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		base.InitializeBehaviour(pTransform, pCameraState, pCharacterState);
		// Turning this off makes the end-of-race camera exit as soon as it is checked.
		// ShouldExitBehaviour turns it back on when no crash is seen in time.
		ActionEventManager.ShouldShowMostImportantEventsThisTurn = false;
	}

	public override void PositionCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		base.PositionCamera(pTransform, pCameraState, pCharacterState);

		if(Bullet != null)
		{
			// Starts the 0.7 s no-crash timer on the first frame a bullet exists, even without a
			// target pin.
			if(!_startedCountingTime)
			{
				_startTime = Time.time;
				_startedCountingTime = true;
			}
			if(Bullet.HasTargetPin)
			{
				if(Bullet.DidCrash)
				{
					if(!_startedCountingCrashTime)
					{
						_startedCountingCrashTime = true;
						_crashStartTime = Time.time;
					}
					// After the crash, the goal is 10 units above the dropped object. If there is
					// no dropped object, the goal is 3 units above the camera, so the camera keeps
					// climbing.
					Vector3 targetPosition = pTransform.position + Vector3.up * 3f;
					if(Bullet.DroppedObjectTransform != null)
					{
						targetPosition = Bullet.DroppedObjectTransform.position + Vector3.up * 10f;
					}
					pTransform.position = Vector3.Lerp(pTransform.position, targetPosition, 10*Time.fixedDeltaTime);
				}
				else
				{
					// Before the crash, the camera aims for a point 1 unit above and 6 units
					// behind the bullet. Each step covers 10 × fixedDeltaTime of the gap, about
					// 20% at a 0.02 s step.
					pTransform.position = Vector3.Lerp(pTransform.position, Bullet.transform.position + Vector3.up - 6f * Bullet.transform.forward, 10*Time.fixedDeltaTime);
				}
			}
		}
	}

	public override void RotateCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		base.RotateCamera(pTransform, pCameraState, pCharacterState);
		if(Bullet != null && Bullet.HasTargetPin)
		{
			if(Bullet.DidCrash)
			{
				// A 90-degree pitch makes the camera look straight down.
				pTransform.rotation = Quaternion.Lerp(pTransform.rotation, Quaternion.Euler(90f, 0, 0), 3*Time.fixedDeltaTime);
			}
			else
			{
				// The first call only records the bullet's position. Later calls face along the
				// bullet's movement since the previous call.
				if(_previousBulletPositionHasBeenSet)
				{
					Quaternion desiredRotation = Quaternion.LookRotation((Bullet.transform.position-_previousBulletPosition).normalized);
					pTransform.rotation = Quaternion.Lerp(pTransform.rotation, desiredRotation, 10*Time.fixedDeltaTime);
				}
				
				_previousBulletPosition = Bullet.transform.position;
				_previousBulletPositionHasBeenSet = true;
			}
		}
	}
	
	public override bool ShouldExitBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		if(!_startedCountingCrashTime)
		{
			// With the bullet found at t=2, the shot ends after t=2.7 unless a crash was recorded
			// first. A crash at t=2.5 moves the exit to after t=7.5 and leaves the event flag off.
			bool shouldExit = _startedCountingTime && Time.time > _startTime+WAIT_TIME_BEFORE_CRASH;
			if(shouldExit)
			{
				ActionEventManager.ShouldShowMostImportantEventsThisTurn = true;
			}
			return shouldExit;
		}
		return _startedCountingCrashTime && Time.time > _crashStartTime+AFTER_CRASH_WAIT_TIME;
	}
}
