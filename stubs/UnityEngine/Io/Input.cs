// Stand-in for UnityEngine.Input and its touch types (engine not available here): the state is set
// by the host through EngineHost (EngineHost.Input.cs); Down, Up and Began last exactly one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The host queues changes, and BeginFrame applies them through the Apply methods, which update
    /// the States sets, the touch list and the mouse fields. The Get methods only read that state.
    /// EndFrame then clears the Down and Up sets, drops ended or canceled touches and marks the
    /// remaining touches Stationary. All of this state is static and shared, and Forget resets it
    /// to a landscape phone with nothing pressed and no controller.
    /// </summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum DeviceOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        FaceUp = 5,
        FaceDown = 6
    }

    /// <summary>
    /// Unlike Unity's Touch, this one carries no deltaTime.
    /// </summary>
    public struct Touch
    {
        internal int _fingerId;
        internal Vector2 _position;
        internal Vector2 _framePosition;
        internal int _tapCount;
        internal TouchPhase _phase;

        public int fingerId { get { return _fingerId; } }
        public Vector2 position { get { return _position; } }
        public Vector2 deltaPosition { get { return _phase == TouchPhase.Began ? Vector2.zero : _position - _framePosition; } }
        public int tapCount { get { return _tapCount; } }
        public TouchPhase phase { get { return _phase; } }
    }

    public sealed class Input
    {
        // Held, pressed-this-frame and released-this-frame states of keys, buttons or mouse buttons.
        private class States<T>
        {
            public readonly HashSet<T> Held = new HashSet<T>();
            public readonly HashSet<T> Down = new HashSet<T>();
            public readonly HashSet<T> Up = new HashSet<T>();

            // False when the opposite change already happened this frame: it waits for the next.
            public bool Set(T pId, bool pPressed)
            {
                if ((pPressed ? Up : Down).Contains(pId))
                {
                    return false;
                }
                if (pPressed ? Held.Add(pId) : Held.Remove(pId))
                {
                    (pPressed ? Down : Up).Add(pId);
                }
                return true;
            }

            public void EndFrame()
            {
                Down.Clear();
                Up.Clear();
            }

            public void Clear()
            {
                Held.Clear();
                EndFrame();
            }
        }

        // A change the host queued; it is applied at the start of a frame, in order per channel.
        private class QueuedChange
        {
            public string Channel;
            public Func<bool> Apply;
        }

        private const float MULTI_TAP_SECONDS = 0.5f;
        private const float MULTI_TAP_PIXELS = 50f;
        private const float MOUSE_AXIS_SENSITIVITY = 0.1f;

        private static readonly object _queueLock = new object();
        private static List<QueuedChange> _queue = new List<QueuedChange>();
        private static readonly States<KeyCode> _keys = new States<KeyCode>();
        private static readonly States<string> _buttons = new States<string>();
        private static readonly States<int> _mouseButtons = new States<int>();
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private static readonly List<Touch> _touches = new List<Touch>();
        private static Dictionary<string, KeyCode> _keyNames;
        private static Vector3 _mousePosition;
        private static Vector3 _mouseFrameStart;
        private static Vector3 _mouseDelta;
        private static bool _mouseChanged;
        private static int _lastTapFinger = -1;
        private static Vector2 _lastTapPoint;
        private static float _lastTapTime;
        private static int _lastTapCount;
        internal static Vector3 _acceleration;
        internal static DeviceOrientation _deviceOrientation;
        internal static string[] _joystickNames;

        static Input()
        {
            Forget();
        }

        public static Vector3 acceleration { get { return _acceleration; } }
        public static DeviceOrientation deviceOrientation { get { return _deviceOrientation; } }
        public static Vector3 mousePosition { get { return _mousePosition; } }
        public static int touchCount { get { return _touches.Count; } }
        public static Touch[] touches { get { return _touches.ToArray(); } }

        public static Touch GetTouch(int pIndex)
        {
            return _touches[pIndex];
        }

        public static string[] GetJoystickNames()
        {
            return (string[])_joystickNames.Clone();
        }

        #region Axes and buttons
        /// <summary>
        /// Horizontal and Vertical jump straight to -1, 0 or 1 from the keys without smoothing,
        /// unlike Unity, where GetAxis by default eases toward the raw value. An axis name not
        /// handled here gives 0, while Unity throws an ArgumentException for an axis that is not
        /// set up in the input manager.
        /// </summary>
        public static float GetAxis(string pAxisName)
        {
            float value;
            if (_axes.TryGetValue(pAxisName, out value))
            {
                return value;
            }
            switch (pAxisName)
            {
                case "Mouse X":
                    return _mouseDelta.x * MOUSE_AXIS_SENSITIVITY;
                case "Mouse Y":
                    return _mouseDelta.y * MOUSE_AXIS_SENSITIVITY;
                case "Horizontal":
                    return KeyAxis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return KeyAxis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
            }
            return 0f;
        }

        /// <summary>
        /// This always equals GetAxis here, because GetAxis applies no smoothing.
        /// </summary>
        public static float GetAxisRaw(string pAxisName)
        {
            return GetAxis(pAxisName);
        }

        private static float KeyAxis(KeyCode pPositive, KeyCode pAltPositive, KeyCode pNegative, KeyCode pAltNegative)
        {
            float value = GetKey(pPositive) || GetKey(pAltPositive) ? 1f : 0f;
            return value - (GetKey(pNegative) || GetKey(pAltNegative) ? 1f : 0f);
        }

        /// <summary>
        /// Here any name is accepted and an unknown one is simply false, as in GetButtonDown and
        /// GetButtonUp. Unity throws an ArgumentException for a button that is not set up in the
        /// input manager.
        /// </summary>
        public static bool GetButton(string pButtonName)
        {
            return _buttons.Held.Contains(pButtonName);
        }

        public static bool GetButtonDown(string pButtonName)
        {
            return _buttons.Down.Contains(pButtonName);
        }

        public static bool GetButtonUp(string pButtonName)
        {
            return _buttons.Up.Contains(pButtonName);
        }
        #endregion

        #region Keys and mouse buttons
        public static bool GetKey(KeyCode pKey)
        {
            return IsMouseKey(pKey) ? _mouseButtons.Held.Contains(pKey - KeyCode.Mouse0) : _keys.Held.Contains(pKey);
        }

        public static bool GetKeyDown(KeyCode pKey)
        {
            return IsMouseKey(pKey) ? _mouseButtons.Down.Contains(pKey - KeyCode.Mouse0) : _keys.Down.Contains(pKey);
        }

        public static bool GetKeyUp(KeyCode pKey)
        {
            return IsMouseKey(pKey) ? _mouseButtons.Up.Contains(pKey - KeyCode.Mouse0) : _keys.Up.Contains(pKey);
        }

        public static bool GetKey(string pName)
        {
            return GetKey(KeyFromName(pName));
        }

        public static bool GetKeyDown(string pName)
        {
            return GetKeyDown(KeyFromName(pName));
        }

        public static bool GetKeyUp(string pName)
        {
            return GetKeyUp(KeyFromName(pName));
        }

        public static bool GetMouseButton(int pButton)
        {
            return _mouseButtons.Held.Contains(pButton);
        }

        public static bool GetMouseButtonDown(int pButton)
        {
            return _mouseButtons.Down.Contains(pButton);
        }

        public static bool GetMouseButtonUp(int pButton)
        {
            return _mouseButtons.Up.Contains(pButton);
        }

        private static bool IsMouseKey(KeyCode pKey)
        {
            return pKey >= KeyCode.Mouse0 && pKey <= KeyCode.Mouse6;
        }

        // Unity's key names: "a", "1", "up", "space", "left ctrl", "[1]", "f1", "joystick 1 button 0" …
        internal static KeyCode KeyFromName(string pName)
        {
            if (_keyNames == null)
            {
                Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase);
                foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
                {
                    string name = KeyName(key);
                    if (name != null && !names.ContainsKey(name))
                    {
                        names[name] = key;
                    }
                }
                _keyNames = names;
            }
            KeyCode found;
            if (pName == null || !_keyNames.TryGetValue(pName, out found))
            {
                throw new ArgumentException("Input Key named: " + pName + " is unknown");
            }
            return found;
        }

        private static string KeyName(KeyCode pKey)
        {
            int code = (int)pKey;
            if ((code >= 33 && code <= 64) || (code >= 91 && code <= 122))
            {
                return ((char)code).ToString();
            }
            if (pKey >= KeyCode.Keypad0 && pKey <= KeyCode.Keypad9)
            {
                return "[" + (pKey - KeyCode.Keypad0) + "]";
            }
            if (pKey >= KeyCode.F1 && pKey <= KeyCode.F15)
            {
                return "f" + (pKey - KeyCode.F1 + 1);
            }
            if (pKey >= KeyCode.Mouse0 && pKey <= KeyCode.Mouse6)
            {
                return "mouse " + (pKey - KeyCode.Mouse0);
            }
            if (pKey >= KeyCode.JoystickButton0 && pKey <= KeyCode.JoystickButton19)
            {
                return "joystick button " + (pKey - KeyCode.JoystickButton0);
            }
            if (pKey >= KeyCode.Joystick1Button0 && pKey <= KeyCode.Joystick4Button19)
            {
                int index = pKey - KeyCode.Joystick1Button0;
                return "joystick " + (index / 20 + 1) + " button " + (index % 20);
            }
            switch (pKey)
            {
                case KeyCode.Backspace: return "backspace";
                case KeyCode.Tab: return "tab";
                case KeyCode.Clear: return "clear";
                case KeyCode.Return: return "return";
                case KeyCode.Pause: return "pause";
                case KeyCode.Escape: return "escape";
                case KeyCode.Space: return "space";
                case KeyCode.Delete: return "delete";
                case KeyCode.KeypadPeriod: return "[.]";
                case KeyCode.KeypadDivide: return "[/]";
                case KeyCode.KeypadMultiply: return "[*]";
                case KeyCode.KeypadMinus: return "[-]";
                case KeyCode.KeypadPlus: return "[+]";
                case KeyCode.KeypadEnter: return "enter";
                case KeyCode.KeypadEquals: return "equals";
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.RightArrow: return "right";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.Insert: return "insert";
                case KeyCode.Home: return "home";
                case KeyCode.End: return "end";
                case KeyCode.PageUp: return "page up";
                case KeyCode.PageDown: return "page down";
                case KeyCode.Numlock: return "numlock";
                case KeyCode.CapsLock: return "caps lock";
                case KeyCode.ScrollLock: return "scroll lock";
                case KeyCode.RightShift: return "right shift";
                case KeyCode.LeftShift: return "left shift";
                case KeyCode.RightControl: return "right ctrl";
                case KeyCode.LeftControl: return "left ctrl";
                case KeyCode.RightAlt: return "right alt";
                case KeyCode.LeftAlt: return "left alt";
                case KeyCode.RightCommand: return "right cmd";
                case KeyCode.LeftCommand: return "left cmd";
                case KeyCode.LeftWindows: return "left super";
                case KeyCode.RightWindows: return "right super";
                case KeyCode.AltGr: return "alt gr";
                case KeyCode.Help: return "help";
                case KeyCode.Print: return "print screen";
                case KeyCode.SysReq: return "sys req";
                case KeyCode.Break: return "break";
                case KeyCode.Menu: return "menu";
            }
            return null;
        }
        #endregion

        #region Changes queued by the host
        internal static void Queue(string pChannel, Func<bool> pApply)
        {
            lock (_queueLock)
            {
                _queue.Add(new QueuedChange { Channel = pChannel, Apply = pApply });
            }
        }

        internal static void SetAxis(string pAxisName, float pValue)
        {
            lock (_queueLock)
            {
                _axes[pAxisName] = pValue;
            }
        }

        internal static bool ApplyKey(KeyCode pKey, bool pPressed)
        {
            return IsMouseKey(pKey) ? ApplyMouseButton(pKey - KeyCode.Mouse0, _mousePosition, pPressed) : _keys.Set(pKey, pPressed);
        }

        internal static bool ApplyButton(string pButtonName, bool pPressed)
        {
            return _buttons.Set(pButtonName, pPressed);
        }

        // One mouse button change a frame; moves queued after it wait for the next frame as well.
        internal static bool ApplyMouseButton(int pButton, Vector2 pPoint, bool pPressed)
        {
            if (_mouseChanged || (pPressed ? _mouseButtons.Up : _mouseButtons.Down).Contains(pButton))
            {
                return false;
            }
            _mousePosition = pPoint;
            _mouseButtons.Set(pButton, pPressed);
            _mouseChanged = true;
            return true;
        }

        internal static bool ApplyMouseMove(Vector2 pPoint)
        {
            if (_mouseChanged)
            {
                return false;
            }
            _mousePosition = pPoint;
            return true;
        }

        // A touch begins in one frame and moves or ends in a later one; finger 0 drives the mouse
        // as Unity's mouse simulation does on a phone.
        internal static bool ApplyTouch(int pFingerId, Vector2 pPoint, TouchPhase pPhase)
        {
            int index = _touches.FindIndex(touch => touch._fingerId == pFingerId);
            if (index < 0)
            {
                if (pPhase == TouchPhase.Began)
                {
                    _touches.Add(new Touch { _fingerId = pFingerId, _position = pPoint, _framePosition = pPoint, _phase = TouchPhase.Began, _tapCount = TapCount(pFingerId, pPoint) });
                    SimulateMouse(pFingerId, pPoint, true);
                }
                return true;
            }
            Touch current = _touches[index];
            if (current._phase == TouchPhase.Began || current._phase == TouchPhase.Ended)
            {
                return false;
            }
            if (pPhase == TouchPhase.Ended)
            {
                current._phase = TouchPhase.Ended;
                _lastTapFinger = pFingerId;
                _lastTapPoint = pPoint;
                _lastTapTime = Time.realtimeSinceStartup;
                _lastTapCount = current._tapCount;
                SimulateMouse(pFingerId, pPoint, false);
            }
            else
            {
                if (pPoint != current._position)
                {
                    current._phase = TouchPhase.Moved;
                }
                if (pFingerId == 0)
                {
                    _mousePosition = pPoint;
                }
            }
            current._position = pPoint;
            _touches[index] = current;
            return true;
        }

        private static void SimulateMouse(int pFingerId, Vector2 pPoint, bool pPressed)
        {
            if (pFingerId != 0)
            {
                return;
            }
            _mousePosition = pPoint;
            if (pPressed ? _mouseButtons.Held.Add(0) : _mouseButtons.Held.Remove(0))
            {
                (pPressed ? _mouseButtons.Down : _mouseButtons.Up).Add(0);
            }
        }

        private static int TapCount(int pFingerId, Vector2 pPoint)
        {
            bool again = pFingerId == _lastTapFinger && Time.realtimeSinceStartup - _lastTapTime <= MULTI_TAP_SECONDS && Vector2.Distance(pPoint, _lastTapPoint) <= MULTI_TAP_PIXELS;
            return again ? _lastTapCount + 1 : 1;
        }
        #endregion

        #region Frames
        // Applies what the host queued since the last frame; a change that would undo one already
        // applied this frame on its channel waits, with the rest of that channel, for the next.
        internal static void BeginFrame()
        {
            _mouseFrameStart = _mousePosition;
            lock (_queueLock)
            {
                List<QueuedChange> waiting = new List<QueuedChange>();
                HashSet<string> blocked = new HashSet<string>();
                foreach (QueuedChange change in _queue)
                {
                    if (blocked.Contains(change.Channel) || !change.Apply())
                    {
                        blocked.Add(change.Channel);
                        waiting.Add(change);
                    }
                }
                _queue = waiting;
            }
            _mouseDelta = _mousePosition - _mouseFrameStart;
        }

        internal static void EndFrame()
        {
            _keys.EndFrame();
            _buttons.EndFrame();
            _mouseButtons.EndFrame();
            _mouseChanged = false;
            _mouseDelta = Vector3.zero;
            _touches.RemoveAll(touch => touch._phase == TouchPhase.Ended || touch._phase == TouchPhase.Canceled);
            for (int i = 0; i < _touches.Count; i++)
            {
                Touch touch = _touches[i];
                touch._phase = TouchPhase.Stationary;
                touch._framePosition = touch._position;
                _touches[i] = touch;
            }
        }

        // A phone held in landscape, nothing pressed, no controller.
        internal static void Forget()
        {
            lock (_queueLock)
            {
                _queue.Clear();
                _axes.Clear();
            }
            _keys.Clear();
            _buttons.Clear();
            _mouseButtons.Clear();
            _touches.Clear();
            _mousePosition = _mouseFrameStart = _mouseDelta = Vector3.zero;
            _mouseChanged = false;
            _lastTapFinger = -1;
            _acceleration = new Vector3(-1f, 0f, 0f);
            _deviceOrientation = DeviceOrientation.LandscapeLeft;
            _joystickNames = new string[0];
        }
        #endregion
    }
}
