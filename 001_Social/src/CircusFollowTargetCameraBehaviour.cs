/*
 * Makes the camera follow the scene object tagged CircusLookPoint. Positioning, rotation and field
 * of view come from the inherited follow-target logic.
 */
using UnityEngine;

public class CircusFollowTargetCameraBehaviour : FollowTargetRegularCameraBehaviour
{
	public CircusFollowTargetCameraBehaviour () : base()
	{
	}
	
	public override CameraBehaviourDefinitions.BEHAVIOUR_ID Id
	{
		get {return CameraBehaviourDefinitions.BEHAVIOUR_ID.CIRCUS_NORMAL;}
	}
	
	public override void SetUpTargetGameObject (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// If no object has this tag, the error is logged, and the inherited InitializeBehaviour
		// then reads the null target's transform.
		_targetGameObject = GameObject.FindGameObjectWithTag("CircusLookPoint");
		
		if(_targetGameObject == null && LogManager.AllowsLog())
		{
			Debug.LogError("Couldn't find circus look point!");
		}
	}
}
