// Stand-in for UnityEngine.Camera (engine not available here): nothing is drawn, but the
// projections between world, viewport and screen are real, for perspective and orthographic
// cameras (the camera looks along its transform's +Z; screen origin bottom-left, z = depth).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each camera adds itself to a shared list when it is built. The main property searches that
    /// list and Forget empties it. Every conversion between screen and world passes through
    /// viewport coordinates, using pixelRect for the pixel step and HalfExtents for the size of the
    /// view at a given depth.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> _cameras = new List<Camera>();

        private CameraClearFlags _clearFlags = (CameraClearFlags)1; // Skybox, Unity's default; the enum is in Plain/Rendering.cs
        private int _cullingMask = -1;
        private float _fieldOfView = 60f;
        private bool _orthographic;
        private float _orthographicSize = 5f;
        private float _nearClipPlane = 0.3f;
        private float _farClipPlane = 1000f;
        private float _depth;
        private Color _backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
        private Rect _rect = new Rect(0f, 0f, 1f, 1f);

        public Camera()
        {
            _cameras.Add(this);
        }

        // The first enabled camera tagged "MainCamera" that is active in the hierarchy.
        public static Camera main
        {
            get
            {
                _cameras.RemoveAll(camera => camera._destroyed);
                foreach (Camera camera in _cameras)
                {
                    if (camera.IsRunning() && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        internal static void Forget()
        {
            _cameras.Clear();
        }

        public CameraClearFlags clearFlags { get { return _clearFlags; } set { _clearFlags = value; } }
        public int cullingMask { get { return _cullingMask; } set { _cullingMask = value; } }
        public float fieldOfView { get { return _fieldOfView; } set { _fieldOfView = value; } }
        public bool orthographic { get { return _orthographic; } set { _orthographic = value; } }
        public bool isOrthoGraphic { get { return _orthographic; } set { _orthographic = value; } }
        public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }
        public float nearClipPlane { get { return _nearClipPlane; } set { _nearClipPlane = value; } }
        public float farClipPlane { get { return _farClipPlane; } set { _farClipPlane = value; } }
        public float depth { get { return _depth; } set { _depth = value; } }
        public Color backgroundColor { get { return _backgroundColor; } set { _backgroundColor = value; } }
        public Rect rect { get { return _rect; } set { _rect = value; } }

        // The normalized viewport rectangle clipped to the screen, in pixels.
        public Rect pixelRect
        {
            get
            {
                float xMin = Mathf.Clamp01(_rect.x);
                float yMin = Mathf.Clamp01(_rect.y);
                float xMax = Mathf.Clamp01(_rect.x + _rect.width);
                float yMax = Mathf.Clamp01(_rect.y + _rect.height);
                return new Rect(xMin * Screen.width, yMin * Screen.height, (xMax - xMin) * Screen.width, (yMax - yMin) * Screen.height);
            }
        }

        /// <summary>
        /// This is read-only here and always follows pixelRect, falling back to 1 when the rect has
        /// no height; in Unity, aspect can also be set.
        /// </summary>
        public float aspect
        {
            get
            {
                Rect pixels = pixelRect;
                return pixels.height > 0f ? pixels.width / pixels.height : 1f;
            }
        }

        #region Projections
        public Vector3 WorldToViewportPoint(Vector3 pPosition)
        {
            Vector3 view = Quaternion.Inverse(transform.rotation) * (pPosition - transform.position);
            Vector2 half = HalfExtents(view.z);
            return new Vector3(0.5f + 0.5f * view.x / half.x, 0.5f + 0.5f * view.y / half.y, view.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 pPosition)
        {
            Vector2 half = HalfExtents(pPosition.z);
            Vector3 view = new Vector3((2f * pPosition.x - 1f) * half.x, (2f * pPosition.y - 1f) * half.y, pPosition.z);
            return transform.position + transform.rotation * view;
        }

        public Vector3 ScreenToViewportPoint(Vector3 pPosition)
        {
            Rect pixels = pixelRect;
            return new Vector3((pPosition.x - pixels.x) / pixels.width, (pPosition.y - pixels.y) / pixels.height, pPosition.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 pPosition)
        {
            Vector3 viewport = WorldToViewportPoint(pPosition);
            Rect pixels = pixelRect;
            return new Vector3(pixels.x + viewport.x * pixels.width, pixels.y + viewport.y * pixels.height, viewport.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 pPosition)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(pPosition));
        }

        // Starts on the near plane; perspective rays leave the camera's position, orthographic
        // ones run along its forward.
        public Ray ScreenPointToRay(Vector3 pPosition)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(pPosition.x, pPosition.y, _nearClipPlane));
            return new Ray(origin, _orthographic ? transform.forward : origin - transform.position);
        }

        // Half the width and height of the view at a depth in front of the camera.
        private Vector2 HalfExtents(float pDepth)
        {
            float halfHeight = _orthographic ? _orthographicSize : pDepth * Mathf.Tan(_fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(halfHeight * aspect, halfHeight);
        }
        #endregion
    }
}
