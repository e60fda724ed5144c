/*
 * Keeps this object's camera matched to a target CameraController. Each frame it copies the
 * target's height, depth, rotation and in-game field of view while keeping its own x position.
 * Reset snaps the camera fully onto the target.
 */
using UnityEngine;

public class SlingshotCamera : MonoBehaviour 
{
    private CameraController _cameraTarget;
    private Camera _objectCamera;

    public CameraController CameraTarget
    {
        get { return _cameraTarget; }
        set { _cameraTarget = value; }
    }

    public Camera ObjectCamera
    {
        get { return _objectCamera; }
        set { _objectCamera = value; }
    }

	// Use this for initialization
	void Start ()
    {
        // The snap only happens if CameraTarget was set before Start; otherwise call Reset after
        // setting it.
        Reset();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (_cameraTarget && _objectCamera)
        {
            _objectCamera.transform.position = new Vector3(_objectCamera.transform.position.x, _cameraTarget.transform.position.y, _cameraTarget.transform.position.z);
            _objectCamera.transform.rotation = _cameraTarget.transform.rotation;

            _objectCamera.fieldOfView = _cameraTarget.IngameCamera.fieldOfView;
        }
	}

    public void Reset()
    {
        // The camera is always re-read from this object, replacing any value set through
        // ObjectCamera.
        _objectCamera = gameObject.GetComponent<Camera>();

        if (_cameraTarget && _objectCamera)
        {
            _objectCamera.transform.position = _cameraTarget.transform.position;
            _objectCamera.transform.rotation = _cameraTarget.transform.rotation;

            _objectCamera.fieldOfView = _cameraTarget.IngameCamera.fieldOfView;
        }
    }
}
