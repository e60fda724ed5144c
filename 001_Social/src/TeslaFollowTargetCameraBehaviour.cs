/*
 * Moves the camera toward the object tagged TeslaLookPoint. While the selected Tesla boost has a
 * target pin, the camera aims at a point 35% of the way from the character to that pin; otherwise
 * it copies the look point's rotation. A scratch GameObject made in InitializeBehaviour computes
 * the look-at rotation without disturbing the camera, and ExitBehaviour destroys it.
 */
using UnityEngine;

public class TeslaFollowTargetCameraBehaviour : DoNothingCameraBehaviour
{
    /// <summary>
    /// Lerp factor per second; with a 0.02 s fixed step, 10% of the remaining gap closes per call.
    /// </summary>
    private const float CAMERA_LERP = 5f;
    /// <summary>
    /// Fraction of the way from the character to the pin; character at (0,0,0) and pin at (0,0,20)
    /// gives an aim point of (0,0,7).
    /// </summary>
    private const float LERP_BETWEEN_CHARACTER_AND_PIN = 0.35f;

    private GameObject _targetGameObject;
    private GameObject _tempGameObject;
    private ArcadeCharacter _character;
    private TeslaBoost _boost;

    public override CameraBehaviourDefinitions.BEHAVIOUR_ID Id
    {
        get
        {
            return CameraBehaviourDefinitions.BEHAVIOUR_ID.TESLA_NORMAL;
        }
    }

    public override void InitializeBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterStat)
    {
        base.InitializeBehaviour(pTransform, pCameraState, pCharacterStat);

        SetUpTargetGameObject(pTransform, pCameraState, pCharacterStat);

        // Null when the selected boost is not a TeslaBoost, which makes RotateCamera fall back to
        // the look point's rotation.
        _boost = BoostManager.Singleton.SelectedBoost as TeslaBoost;

        var sceneCharacter = GameObject.FindGameObjectWithTag("Player");

        if (sceneCharacter)
        {
            _character = sceneCharacter.GetComponent<ArcadeCharacter>();
        }

        // A new scratch object is made on every initialization and destroyed only in
        // ExitBehaviour, so each initialization needs a matching exit.
        _tempGameObject = new GameObject("temp_tesla_camera_object");
    }

    private void SetUpTargetGameObject(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        _targetGameObject = GameObject.FindGameObjectWithTag("TeslaLookPoint");

        if (_targetGameObject == null && LogManager.AllowsLog())
        {
            Debug.LogError("Couldn't find tesla look point!");
        }
    }

    public override void PositionCamera(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        pTransform.position = Vector3.Lerp(pTransform.position, _targetGameObject.transform.position, CAMERA_LERP * Time.fixedDeltaTime);
    }

    public override void RotateCamera(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        if (_boost == null)
        {
            pTransform.rotation = Quaternion.Lerp(pTransform.rotation, _targetGameObject.transform.rotation, CAMERA_LERP * Time.fixedDeltaTime);
            return;
        }

        var pin = _boost.TargetPin;

        if (pin != null)
        {
            // Placing the scratch object at the camera makes its LookAt rotation the one the
            // camera would need from where it stands.
            _tempGameObject.transform.position = pTransform.position;
            _tempGameObject.transform.LookAt(Vector3.Lerp(_character.transform.position, pin.transform.position, LERP_BETWEEN_CHARACTER_AND_PIN));
            pTransform.rotation = Quaternion.Lerp(pTransform.rotation, _tempGameObject.transform.rotation, CAMERA_LERP * Time.fixedDeltaTime);
        }
        else
        {
            // With no pin, rotation falls back to the look point's orientation.
            pTransform.rotation = Quaternion.Lerp(pTransform.rotation, _targetGameObject.transform.rotation, CAMERA_LERP * Time.fixedDeltaTime);
        }
    }

    public override void ExitBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        base.ExitBehaviour(pTransform, pCameraState, pCharacterState);

        GameObject.Destroy(_tempGameObject);
    }
}
