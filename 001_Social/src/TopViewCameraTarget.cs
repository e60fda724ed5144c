/*
 * Tracks a camera target's pose for a top view. On the game-start and boost-screen events it
 * records its current position and rotation as the initial pose. When a camera starts following,
 * it saves its current pose and returns to the initial position and orientation;
 * CameraFinishedWorking later restores the saved pose. Two helper objects created in Start hold
 * reference rotations, and AngleBetweenInitialAndCurrentRotation measures how far the target has
 * turned since the initial pose.
 */
using UnityEngine;

public class TopViewCameraTarget : MonoBehaviour
{
    protected GameObject _leftMaximumRotationGameObject;
    protected GameObject _rightMaximumRotationGameObject;
    protected Vector3 _initialPosition;
    protected Quaternion _initialRotation;
    protected Vector3 _initialStatePosition;
    protected Quaternion _initialStateRotation;
    protected float _angleSign = 1;
	
    /// CONST
    private const float GOAL_PIN_LIGHT = 1F;
    
	void Start()
	{
        GameEventObservable.Instance.AddObserver(new GameEventObservable.GameEventOcurred(GameEventOcurred));

        // The helpers share this object's parent and are destroyed in OnDestroy.
        _leftMaximumRotationGameObject = new GameObject("temp_left_top_view_camera_target");
        _rightMaximumRotationGameObject = new GameObject("temp_right_top_view_camera_target");

        _leftMaximumRotationGameObject.transform.parent = transform.parent;
        _rightMaximumRotationGameObject.transform.parent = transform.parent;
	}

    protected void OnDestroy()
    {
        GameEventObservable.Instance.RemoveObserver(new GameEventObservable.GameEventOcurred(GameEventOcurred));

        if (_leftMaximumRotationGameObject != null)
        {
            Destroy(_leftMaximumRotationGameObject);
        }

        if (_rightMaximumRotationGameObject != null)
        {
            Destroy(_rightMaximumRotationGameObject);
        }
    }
	
    public void GameEventOcurred(GameEventObservable.GAME_EVENTS pEventId)
    {
        // Both events record the same pose, so the later event overwrites the earlier one.
        if (pEventId == GameEventObservable.GAME_EVENTS.GAME_WILL_START)
        {
            _initialRotation = transform.rotation;
            _initialPosition = transform.position;
        }
        else if (pEventId == GameEventObservable.GAME_EVENTS.BOOST_SCREEN_APPEARS)
        {
            _initialRotation = transform.rotation;
            _initialPosition = transform.position;
        }
    }

    public void CameraFinishedWorking()
    {
        // Restores the pose saved by CameraWillStartFollowingTarget, so that method must run
        // first.
        transform.position = _initialStatePosition;
        transform.rotation = _initialStateRotation;
    }

    public void CameraWillStartFollowingTarget()
    {
        _initialStatePosition = gameObject.transform.position;
        _initialStateRotation = gameObject.transform.rotation;

        gameObject.transform.position = _initialPosition;
        // This keeps the current yaw and takes pitch and roll from the initial rotation; the
        // branch below then sets the full rotation.
        gameObject.transform.rotation = Quaternion.Euler(_initialRotation.eulerAngles.x, gameObject.transform.eulerAngles.y, _initialRotation.eulerAngles.z);

        /// Set the left max rotation
        _leftMaximumRotationGameObject.transform.rotation = _initialRotation;
        // Adding or subtracting 360 degrees of yaw leaves the orientation unchanged. Both helpers
        // therefore hold the initial rotation, and whichever branch runs turns this object back to
        // it.
        _leftMaximumRotationGameObject.transform.rotation = Quaternion.Euler(new Vector3(_initialRotation.eulerAngles.x, _initialRotation.eulerAngles.y + 360, _initialRotation.eulerAngles.z));
        float rotatingLeftAngle = Quaternion.Angle(gameObject.transform.rotation, _leftMaximumRotationGameObject.transform.rotation);


        /// Set the right max rotation 
        _rightMaximumRotationGameObject.transform.rotation = _initialRotation;
        _rightMaximumRotationGameObject.transform.rotation = Quaternion.Euler(new Vector3(_initialRotation.eulerAngles.x, _initialRotation.eulerAngles.y - 360, _initialRotation.eulerAngles.z));
        float rotatingRightAngle = Quaternion.Angle(gameObject.transform.rotation, _rightMaximumRotationGameObject.transform.rotation);

        if (rotatingLeftAngle < rotatingRightAngle)
        {
            gameObject.transform.rotation = _leftMaximumRotationGameObject.transform.rotation;
        }    
        else
        {
            gameObject.transform.rotation = _rightMaximumRotationGameObject.transform.rotation;    
        }    
    }

    /// <summary>
    /// Signed angle from the start rotation. The sign comes from the direction of the yaw change
    /// since the start. The parameter is not read.
    /// </summary>
    public float AngleBetweenInitialAndCurrentRotation(float pYRotation)
    {
        float angleWithLeftMaximumRotation = Quaternion.Angle(transform.rotation, _leftMaximumRotationGameObject.transform.rotation);
        float angleWithRightMaximumRotation = Quaternion.Angle(gameObject.transform.rotation, _rightMaximumRotationGameObject.transform.rotation);
        // DeltaAngle gives the shortest signed yaw change: an initial yaw of 350 and a current yaw
        // of 10 give +20, so the sign is 1. An initial yaw of 10 and a current yaw of 350 give
        // -20, so the sign is -1.
        float sign = (Mathf.DeltaAngle(_initialRotation.eulerAngles.y, gameObject.transform.eulerAngles.y) < 0) ? -1 : 1;

        // Quaternion.Angle lies between 0 and 180 and counts pitch and roll as well as yaw, so the
        // result lies between -180 and 180.
        return sign*Quaternion.Angle(gameObject.transform.rotation, _initialRotation);
    }
    #region Parameters
    /// <summary>
    /// Recorded by the game-start and boost-screen events.
    /// </summary>
    public Vector3 InitialPosition
    {
        get { return _initialPosition; }
    }

    public Quaternion InitialRotation
    {
        get { return _initialRotation; }
    }
    #endregion
}
