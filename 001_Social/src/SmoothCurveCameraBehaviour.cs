/*
 * Moves the camera along a Bezier curve according to how many pins are in front of the bear. The
 * goal offset is the pin count divided by a maximum, and the camera offset steps toward that goal
 * at a fixed rate, waiting briefly before it changes direction. Rotation and field of view come
 * from a RegularCameraBehaviour, and the pitch is then replaced by a value interpolated between
 * the curve's start and end angles along the shorter arc. InitializeBehaviour must run first; it
 * reads tuning values from SmoothCurveCameraBehaviourModel and sets the curve's end point.
 */
using UnityEngine;

public class SmoothCurveCameraBehaviour : CameraBehaviour
{

	#region Const

  protected const float TIME_TO_STAY_STILL_AFTER_REACHING_COAL = 0.04f;

	#endregion

	#region Members

  protected BezierCurveLocalGO _curveMovement;
  protected ArcadeCharacter _arcadeCharacter;
  protected PinChecker _pinChecker;

  protected float _increment;
  protected float _previousOffset;
  /// <summary>
  /// _currentOffset is the relative position on the curve and is kept in [0, 1]. _previousOffset is
  /// the value used for this call's position and pitch.
  /// </summary>
  protected float _currentOffset;
  /// <summary>
  /// _sign is the current direction of travel (-1, 0 or 1) and stays 0 until the first goal is
  /// seen. _futureSign is the direction toward the latest goal.
  /// </summary>
  protected float _sign;
  protected float _futureSign;

  protected float _goal;
  protected bool _stayStill;
  protected float _stayStillTime;

  protected RegularCameraBehaviour _regularCameraBehaviour = new RegularCameraBehaviour();
  protected LinearFunction _rotationFunc = new LinearFunction(new Vector2(0, 0), new Vector2(1, 1));

  protected float _incrementBoost;
  protected int _maximumPinsForEffect;

  protected GameObject _acceptedStateTemp;

	#endregion

	#region CameraBehaviour implementation

	public CameraBehaviourDefinitions.BEHAVIOUR_ID Id {
		get {
			return CameraBehaviourDefinitions.BEHAVIOUR_ID.SMOOTH_CURVE;
		}
	}
	
	public CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY Priority {
		set;
		get;
	}

	public bool CanWaitToBeUsed {
		get {
			return true;
		}
	}

	public virtual void InitializeBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
    _regularCameraBehaviour.InitializeBehaviour(pTransform, pCameraState, pCharacterState);
		SetUpTargetGameObjects();
    SetUpDebugParameters();

    // This is the step added to the offset on each PositionCamera call. For example, a speed of
    // 0.5 with a 0.02 s fixed step gives 0.01, so a full sweep of the curve takes 100 calls.
    _increment = _incrementBoost * Time.fixedDeltaTime;

    GameObject player = GameObject.FindGameObjectWithTag("Player");
    if(player && player.GetComponent<ArcadeCharacter>())
    {
      _arcadeCharacter = player.GetComponent<ArcadeCharacter>();
      _pinChecker = _arcadeCharacter.BearPinChecker;
    }
    else if(LogManager.AllowsLog())
    {
      Debug.LogError("Couldn't find arcade character on scene");
    }
	}

  /// <summary>
  /// Returns a temporary transform posed at the curve's start. The object is created on first use
  /// and reused after that; ExitBehaviour destroys it.
  /// </summary>
  public Transform AcceptedInitialState (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
  {
    if(_acceptedStateTemp == null)
    {
      _acceptedStateTemp = new GameObject("smooth_curve_cam_behaviour_temp");
    }

    _acceptedStateTemp.transform.position = _curveMovement.initialPoint.position;
    _acceptedStateTemp.transform.rotation = _curveMovement.initialPoint.rotation;

    return _acceptedStateTemp.transform;
  }

	public virtual void PositionCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// move along curve and offset
    _previousOffset = _currentOffset;
    // The position uses the offset from before this call's update. RotateCamera reads
    // _previousOffset, so the position and the pitch always match.
    pTransform.position = _curveMovement.PositionAtRelativeTime(_currentOffset);

    int pinsForEffect = Mathf.Min(_maximumPinsForEffect, _pinChecker.PinsInFront);
    // For example, a maximum of 10 with 4 pins in front gives a goal of 0.4. Counts above the
    // maximum are capped, so the goal stays within [0, 1].
    _goal = (float)pinsForEffect / _maximumPinsForEffect;
    float distance = Mathf.Abs(_goal - _currentOffset);

    // Within 0.05 of the goal, or while a reversal is pending, no new direction is chosen and
    // travel continues. As a result the offset passes the goal until it is more than 0.05 beyond
    // it, and only then turns.
    if( distance > 0.05f && _stayStill == false) 
    {
      _futureSign = Mathf.Sign(_goal - _currentOffset);
      if(_futureSign != _sign)
      {
        if(_sign == 0)   // first pins
        {
          _sign = _futureSign;
        }
        else if(_stayStill == false)
        {
          // The reversal is delayed: _sign keeps its old value until
          // TIME_TO_STAY_STILL_AFTER_REACHING_COAL seconds of game time have passed, and the
          // offset keeps stepping in the meantime.
          _stayStill = true;
          _stayStillTime = Time.time;
        }
      }
    }

    if(_stayStill && _stayStillTime + TIME_TO_STAY_STILL_AFTER_REACHING_COAL <= Time.time)
    {
      _stayStill = false;
      _sign = _futureSign;
    }
    
    _currentOffset += _sign * _increment;

    // Clamping holds the camera at either end of the curve while _sign still points outward.
    _currentOffset = Mathf.Max(0, _currentOffset);
    _currentOffset = Mathf.Min(1, _currentOffset);
	}
	
	public virtual void RotateCamera (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// rotate using a linear function
    _regularCameraBehaviour.HelpRotate(pTransform, pCameraState, pCharacterState);

    // The pitch endpoints are re-read on every call, so changes to the curve's points take effect
    // at once.
    UpdateRotationFunction();
    float currentRotation = _rotationFunc.Evaluate(_previousOffset);
    // Both endpoints are below 720, so a single subtraction brings the angle back below 360.
    if(currentRotation >= 360)
    {
      currentRotation -= 360;
    }

    // Only the X angle is overwritten; yaw and roll from the regular behaviour are kept.
    pTransform.rotation = Quaternion.Euler(currentRotation, pTransform.eulerAngles.y, pTransform.eulerAngles.z);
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
		return null;
	}
	
	public virtual void WillStartWorking ()
	{

	}
	
	public virtual void ExitBehaviour (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		// destroy temp object
    GameObject.Destroy(_acceptedStateTemp);
	}

	#endregion

	#region Initialize


  private void SetUpTargetGameObjects()
	{
		// get GO
    GameObject smoothCurveMovement = GameObject.FindGameObjectWithTag("SmoothCurveMovement");
    if(smoothCurveMovement == null && LogManager.AllowsLog())
    {
      Debug.LogError("Couldn't find target GO!");
    }
    
    // get BezierCurveLocalGO component
    _curveMovement = smoothCurveMovement.GetComponent<BezierCurveLocalGO>();
    if(_curveMovement == null && LogManager.AllowsLog())
    {
      Debug.LogError("Couldn't find Bezier curve component!");
    }

    // Only y and z of the curve's end point are set, taken from the model; x keeps its scene
    // value.
    _curveMovement.finalPoint.localPosition = 
      new Vector3(_curveMovement.finalPoint.localPosition.x, 
                  SmoothCurveCameraBehaviourModel.PinsCameraHeight, 
                  SmoothCurveCameraBehaviourModel.PinsCameraDistance);
  }

  private void SetUpDebugParameters()
  {
    _incrementBoost = SmoothCurveCameraBehaviourModel.CameraMovementSpeed;
    _maximumPinsForEffect = SmoothCurveCameraBehaviourModel.PinsNeccesaryToReachMaximumDistance;
  }

  #endregion

  #region Rotation

  /// <summary>
  /// Maps offset 0..1 to pitch along the shorter arc. For example, a start of 350 and an end of 10
  /// differ by 340 one way and 20 the other, so the end becomes 370. Offset 0.5 then gives 360,
  /// which RotateCamera wraps to 0.
  /// </summary>
  private void UpdateRotationFunction()
  {
    float initialX = _curveMovement.initialPoint.eulerAngles.x;
    float finalX = _curveMovement.finalPoint.eulerAngles.x;

    if(initialX > finalX)
    {
      if(initialX - finalX > finalX + 360 - initialX )
      {
        finalX += 360;
      }
    }
    else if((finalX - initialX > initialX + 360 - finalX ))
    {
      initialX += 360;
    }

    _rotationFunc.firstX = 0;
    _rotationFunc.firstY = initialX;
    _rotationFunc.secondX = 1;
    _rotationFunc.secondY = finalX;
  }

  #endregion
}
