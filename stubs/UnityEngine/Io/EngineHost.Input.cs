// Part of the stand-in's own driver class, not Unity: the host and the tests set the input, the
// device and the screen through it. Presses, releases and touches are queued and take effect at
// the start of the next frame; one that would undo a change made in that frame waits for the
// frame after, so "begin a touch, end it" queued together is a tap over two frames.
namespace UnityEngine
{
    public static partial class EngineHost
    {
        #region Screen and device
        public static void SetScreenSize(int pWidth, int pHeight)
        {
            Screen._width = pWidth;
            Screen._height = pHeight;
        }

        public static void SetAcceleration(Vector3 pAcceleration)
        {
            Input._acceleration = pAcceleration;
        }

        public static void SetDeviceOrientation(DeviceOrientation pOrientation)
        {
            Input._deviceOrientation = pOrientation;
        }

        public static void SetJoystickNames(params string[] pNames)
        {
            Input._joystickNames = pNames == null ? new string[0] : (string[])pNames.Clone();
        }
        #endregion

        #region Touches and mouse
        public static void BeginTouch(int pFingerId, float pX, float pY)
        {
            Vector2 point = new Vector2(pX, pY);
            Input.Queue("finger " + pFingerId, () => Input.ApplyTouch(pFingerId, point, TouchPhase.Began));
        }

        public static void MoveTouch(int pFingerId, float pX, float pY)
        {
            Vector2 point = new Vector2(pX, pY);
            Input.Queue("finger " + pFingerId, () => Input.ApplyTouch(pFingerId, point, TouchPhase.Moved));
        }

        public static void EndTouch(int pFingerId, float pX, float pY)
        {
            Vector2 point = new Vector2(pX, pY);
            Input.Queue("finger " + pFingerId, () => Input.ApplyTouch(pFingerId, point, TouchPhase.Ended));
        }

        // Finger 0 (and so mouse button 0) goes down at the point in the next frame and up in the
        // frame after.
        public static void Tap(float pX, float pY)
        {
            BeginTouch(0, pX, pY);
            EndTouch(0, pX, pY);
        }

        public static void MoveMouse(float pX, float pY)
        {
            Vector2 point = new Vector2(pX, pY);
            Input.Queue("mouse", () => Input.ApplyMouseMove(point));
        }

        public static void PressMouseButton(int pButton, float pX, float pY)
        {
            Vector2 point = new Vector2(pX, pY);
            Input.Queue("mouse", () => Input.ApplyMouseButton(pButton, point, true));
        }

        public static void ReleaseMouseButton(int pButton, float pX, float pY)
        {
            Vector2 point = new Vector2(pX, pY);
            Input.Queue("mouse", () => Input.ApplyMouseButton(pButton, point, false));
        }
        #endregion

        #region Keys, buttons and axes
        public static void PressKey(KeyCode pKey)
        {
            Input.Queue(pKey >= KeyCode.Mouse0 && pKey <= KeyCode.Mouse6 ? "mouse" : "key " + pKey, () => Input.ApplyKey(pKey, true));
        }

        public static void ReleaseKey(KeyCode pKey)
        {
            Input.Queue(pKey >= KeyCode.Mouse0 && pKey <= KeyCode.Mouse6 ? "mouse" : "key " + pKey, () => Input.ApplyKey(pKey, false));
        }

        // By Unity's key name: "space", "escape", "a", "up", "left ctrl" …
        public static void PressKey(string pKeyName)
        {
            PressKey(Input.KeyFromName(pKeyName));
        }

        public static void ReleaseKey(string pKeyName)
        {
            ReleaseKey(Input.KeyFromName(pKeyName));
        }

        // A virtual button of the input manager (GetButton, GetButtonDown, GetButtonUp).
        public static void SetButton(string pButtonName, bool pPressed)
        {
            Input.Queue("button " + pButtonName, () => Input.ApplyButton(pButtonName, pPressed));
        }

        // Holds until set again; "Horizontal", "Vertical", "Mouse X" and "Mouse Y" otherwise follow
        // the arrow/WASD keys and the mouse.
        public static void SetAxis(string pAxisName, float pValue)
        {
            Input.SetAxis(pAxisName, pValue);
        }
        #endregion

        #region Frames
        static partial void BeginFrameInput()
        {
            Input.BeginFrame();
        }

        static partial void EndFrameInput()
        {
            Input.EndFrame();
        }

        // Also forgets the cameras, the loaded bundles and the bundle cache, which a fresh start
        // of the game does not have either.
        static partial void ResetFrameState()
        {
            Input.Forget();
            Screen.Forget();
            Camera.Forget();
            AssetBundle.Forget();
            Caching.Forget();
        }
        #endregion
    }
}
