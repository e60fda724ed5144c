using UnityEngine;

/// <summary>
/// Provides a simple interface to interact with the Camera gameObject.
/// </summary>
public class CameraParent : MonoBehaviour
{
    /// <summary>
    /// Scene references assigned in the inspector; this component has no logic of its own.
    /// </summary>
    public CameraController followBallCamera;
    public Transform pullDragArea;
}
