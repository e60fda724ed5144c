/*
 * Pans the 3D editor camera while the left button is held, moving it opposite to the mouse motion.
 * The pivot is read from LevelEditor._camera3d at construction, so that camera must exist first.
 */
using UnityEngine;

public class PanTool : Tool
{
    public Transform pivotTransform = LevelEditor._camera3d.transform;

    public static int PAN_VELOCITY = 30;

    private float _horizontalSpeed;
    private float _verticalSpeed;
    private float _cameraOSize;

    private bool _windowOpen;

    public override void Update()
    {
        _cameraOSize = LevelEditor._camera3d.orthographicSize;
        // Speed scales with zoom: an orthographic size of 15 gives 15 / 30 = 0.5 units per unit of
        // mouse axis.
        _horizontalSpeed = _cameraOSize / PAN_VELOCITY;
        _verticalSpeed = _cameraOSize / PAN_VELOCITY;

        if (Input.GetMouseButton(0) && !_windowOpen)
        {

            float h = _horizontalSpeed * -Input.GetAxis("Mouse X");
            float v = _verticalSpeed * -Input.GetAxis("Mouse Y");

            pivotTransform.Translate(h, v, 0);
        }
    }

    public void DisableTool(bool pOpen)
    {
        _windowOpen = pOpen;
    }
}
