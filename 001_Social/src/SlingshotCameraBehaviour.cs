/*
 * Holds the camera still at the slingshot view. InitializeBehaviour locates the player's
 * ArcadeCharacter and its main-camera start reference, and AcceptedInitialState hands that
 * reference's transform back as the starting pose. The per-step position and rotation methods
 * change nothing. WillStartWorking tells the character and its in-game camera controller that the
 * view has been reached. The behaviour exits once the character reports it is shooting, and the
 * factory default follows. The other members read fields filled by InitializeBehaviour, so it must
 * run first.
 */
using UnityEngine;

public class SlingshotCameraBehaviour : CameraBehaviour
{
    protected GameObject _targetGameObject;
    protected ArcadeCharacter _arcadeCharacter;

    public CameraBehaviourDefinitions.BEHAVIOUR_ID Id
    {
        get
        {
            return CameraBehaviourDefinitions.BEHAVIOUR_ID.SLINGSHOT;
        }
    }

    public CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY Priority
    {
        get;
        set;
    }

    public bool CanWaitToBeUsed
    {
        get
        {
            return true;
        }
    }

    public bool WillExitEventually
    {
        get
        {
            return false;
        }
    }

    public void InitializeBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Despite its name, this local holds the Player-tagged GameObject, not the component.
        var arcadeCharacter = GameObject.FindGameObjectWithTag("Player");

        if (arcadeCharacter && arcadeCharacter.GetComponent<ArcadeCharacter>())
        {
            _arcadeCharacter = arcadeCharacter.GetComponent<ArcadeCharacter>();
        }
        else if (LogManager.AllowsLog())
        {
            Debug.LogError("Couldn't find arcade character on scene");
        }

        // The character's camera start reference is the target whose transform
        // AcceptedInitialState returns.
        _targetGameObject = _arcadeCharacter.mainCameraStartLocalReference.gameObject;

        if (!_targetGameObject && LogManager.AllowsLog())
        {
            Debug.LogError("Couldn't find target game object!");
        }
    }
    

    public Transform AcceptedInitialState(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // The camera starts at the character's slingshot camera reference.
        return _targetGameObject.transform;
    }

    public void PositionCamera(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Nothing is done - the positions remain the same
    }

    public void RotateCamera(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Nothing is done - the angles remain the same
    }

    public float NewFieldOfViewForCamera(CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Keeps whatever field of view the camera state already has.
        return pCameraState.FieldOfView;
    }

    public bool ShouldExitBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Exit is driven solely by the character's shooting flag.
        return _arcadeCharacter.IsShoting;
    }

    public CameraBehaviour RecommendedBehaviourAfterExit()
    {
        return CameraBehaviourFactory.DefaultBehaviour;
    }

    public void WillStartWorking()
    {
        // Notifies the character first, then switches its camera controller into slingshot
        // stand-by.
        _arcadeCharacter.CameraGotToSlingshotView();
        _arcadeCharacter.IngameCameraController.EnterCameraSlingshotStandByMode();
    }

    public void ExitBehaviour(Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
    {
        // Nothing should happen
    }
}
