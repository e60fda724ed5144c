/*
 * Holds the camera on the object tagged RampUpLookPoint for CameraTime seconds, 1 by default. The
 * timer starts in WillStartWorking. Following and rotation come from the inherited follow-target
 * logic.
 */
using UnityEngine;

public class RampEnterFollowTargetCameraBehaviour : FollowTargetRegularCameraBehaviour
{
	private float _startTime;
	private bool _startCountingTime;
	private float _cameraTime = 1f;

	public float CameraTime { 
		get {
			return _cameraTime; 
		}
		set {
			_cameraTime = value; 
		} 
	}

	public RampEnterFollowTargetCameraBehaviour()
	{
	}

	public override CameraBehaviourDefinitions.BEHAVIOUR_ID Id
	{
		get { return CameraBehaviourDefinitions.BEHAVIOUR_ID.RAMP_ENTER; }
	}

	public override void SetUpTargetGameObject (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		_targetGameObject = GameObject.FindGameObjectWithTag("RampUpLookPoint");
		if(_targetGameObject == null && LogManager.AllowsLog())
		{
			Debug.LogError("Couldn't find ramp enter look point!");
		}
	}
	
	public override void WillStartWorking ()
	{
		base.WillStartWorking ();
		
		_startTime = Time.time;
		_startCountingTime = true;
	}
	
	public override bool ShouldExitBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// False until WillStartWorking runs; with a start at t=5 and CameraTime 1, the first check
		// after t=6 returns true.
		return _startCountingTime && (_startTime+CameraTime < Time.time);
	}
}
