// Stand-in for FingerGestures and its toolbox (third-party gesture library, no source here): the members the scripts use; gestures are raised for real from the stand-in's Input.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

// Reads the touches (or, without touches, mouse button 0 as finger 0) each frame on a hidden object made on the first subscription.
public class FingerGestures : MonoBehaviour
{
    // Both spellings name one type: the scripts qualify them all as FingerGestures.SwipeDirection.
    public enum SwipeDirection { Right, Left, Up, Down, RIGHT = Right, LEFT = Left }

    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
    public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPos);
    public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
    public delegate void FingerDragEndEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
    public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);
    public delegate void SwipeEventHandler(Vector2 startPos, SwipeDirection direction, float velocity);

    public class SwipeSettings
    {
        public float MinDistance = 50f;
    }

    public class DefaultComponents
    {
        public SwipeSettings Swipe = new SwipeSettings();
    }

    private class Finger
    {
        public Vector2 Start;
        public Vector2 Last;
        public float DownTime;
        public bool Dragging;
    }

    private const float DRAG_THRESHOLD = 5f;
    private const float PINCH_THRESHOLD = 5f;
    private const float SWIPE_MAX_DURATION = 1f;
    private const float DEFAULT_PINCH_MIN_DOT = -0.7f;

    public static readonly DefaultComponents Defaults = new DefaultComponents();

    private static FingerDownEventHandler _onFingerDown;
    private static FingerUpEventHandler _onFingerUp;
    private static FingerDragBeginEventHandler _onFingerDragBegin;
    private static FingerDragMoveEventHandler _onFingerDragMove;
    private static FingerDragEndEventHandler _onFingerDragEnd;
    private static PinchEventHandler _onPinchBegin;
    private static PinchMoveEventHandler _onPinchMove;
    private static PinchEventHandler _onPinchEnd;
    private static SwipeEventHandler _onSwipe;

    private readonly Dictionary<int, Finger> _fingers = new Dictionary<int, Finger>();
    private Finger[] _pinch;
    private float _pinchGap;

    #region Events
    public static event FingerDownEventHandler OnFingerDown { add { Ensure(); _onFingerDown += value; } remove { _onFingerDown -= value; } }
    public static event FingerUpEventHandler OnFingerUp { add { Ensure(); _onFingerUp += value; } remove { _onFingerUp -= value; } }
    public static event FingerDragBeginEventHandler OnFingerDragBegin { add { Ensure(); _onFingerDragBegin += value; } remove { _onFingerDragBegin -= value; } }
    public static event FingerDragMoveEventHandler OnFingerDragMove { add { Ensure(); _onFingerDragMove += value; } remove { _onFingerDragMove -= value; } }
    public static event FingerDragEndEventHandler OnFingerDragEnd { add { Ensure(); _onFingerDragEnd += value; } remove { _onFingerDragEnd -= value; } }
    public static event PinchEventHandler OnPinchBegin { add { Ensure(); _onPinchBegin += value; } remove { _onPinchBegin -= value; } }
    public static event PinchMoveEventHandler OnPinchMove { add { Ensure(); _onPinchMove += value; } remove { _onPinchMove -= value; } }
    public static event PinchEventHandler OnPinchEnd { add { Ensure(); _onPinchEnd += value; } remove { _onPinchEnd -= value; } }
    public static event SwipeEventHandler OnSwipe { add { Ensure(); _onSwipe += value; } remove { _onSwipe -= value; } }

    // The reader lives in the engine's scene objects; a fresh engine gets a new one, which forgets the old engine's subscribers.
    private static void Ensure()
    {
        if (FindObjectsOfType(typeof(FingerGestures)).Length == 0)
        {
            _onFingerDown = null;
            _onFingerUp = null;
            _onFingerDragBegin = null;
            _onFingerDragMove = null;
            _onFingerDragEnd = null;
            _onPinchBegin = null;
            _onPinchMove = null;
            _onPinchEnd = null;
            _onSwipe = null;
            GameObject reader = new GameObject("FingerGestures");
            DontDestroyOnLoad(reader);
            reader.AddComponent<FingerGestures>();
        }
    }
    #endregion

    #region Reading fingers
    private void Update()
    {
        Dictionary<int, Vector2> down = new Dictionary<int, Vector2>();
        Dictionary<int, Vector2> up = new Dictionary<int, Vector2>();
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                bool ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
                (ended ? up : down)[touch.fingerId] = touch.position;
            }
        }
        else if (Input.GetMouseButton(0))
        {
            down[0] = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            up[0] = Input.mousePosition;
        }

        foreach (KeyValuePair<int, Vector2> pair in down)
        {
            Finger finger;
            if (!_fingers.TryGetValue(pair.Key, out finger))
            {
                _fingers[pair.Key] = new Finger { Start = pair.Value, Last = pair.Value, DownTime = Time.time };
                if (_onFingerDown != null) _onFingerDown(pair.Key, pair.Value);
                continue;
            }
            Move(pair.Key, finger, pair.Value);
        }

        UpdatePinch(down);

        bool alone = _fingers.Count == 1 && down.Count == 0;
        foreach (int id in new List<int>(_fingers.Keys))
        {
            if (down.ContainsKey(id))
            {
                continue;
            }
            Finger finger = _fingers[id];
            Vector2 position = up.ContainsKey(id) ? up[id] : finger.Last;
            Move(id, finger, position);
            _fingers.Remove(id);
            float duration = Time.time - finger.DownTime;
            if (_onFingerUp != null) _onFingerUp(id, position, duration);
            if (finger.Dragging && _onFingerDragEnd != null) _onFingerDragEnd(id, position);
            if (alone)
            {
                RaiseSwipe(finger.Start, position, duration);
            }
        }
    }

    // A move and a lift can come in one frame: the move is raised first.
    private void Move(int pId, Finger pFinger, Vector2 pPosition)
    {
        if (!pFinger.Dragging && Vector2.Distance(pFinger.Start, pPosition) > DRAG_THRESHOLD)
        {
            pFinger.Dragging = true;
            if (_onFingerDragBegin != null) _onFingerDragBegin(pId, pPosition, pFinger.Start);
        }
        else if (pFinger.Dragging && pPosition != pFinger.Last)
        {
            if (_onFingerDragMove != null) _onFingerDragMove(pId, pPosition, pPosition - pFinger.Last);
        }
        pFinger.Last = pPosition;
    }

    // Two fingers held whose gap changes while they move apart or together (their moves' directions at most MinDOT of the scene's pinch recognizer).
    private void UpdatePinch(Dictionary<int, Vector2> pDown)
    {
        Finger[] pair = new Finger[2];
        int count = 0;
        foreach (KeyValuePair<int, Finger> entry in _fingers)
        {
            if (pDown.ContainsKey(entry.Key) && count < 2)
            {
                pair[count++] = entry.Value;
            }
        }
        if (count < 2 || pDown.Count != 2)
        {
            if (_pinch != null)
            {
                Finger[] ended = _pinch;
                _pinch = null;
                if (_onPinchEnd != null) _onPinchEnd(ended[0].Last, ended[1].Last);
            }
            return;
        }
        float gap = Vector2.Distance(pair[0].Last, pair[1].Last);
        if (_pinch == null)
        {
            Vector2 move1 = (pair[0].Last - pair[0].Start).normalized;
            Vector2 move2 = (pair[1].Last - pair[1].Start).normalized;
            if (Mathf.Abs(gap - Vector2.Distance(pair[0].Start, pair[1].Start)) > PINCH_THRESHOLD && Vector2.Dot(move1, move2) <= PinchMinDot())
            {
                _pinch = pair;
                _pinchGap = gap;
                if (_onPinchBegin != null) _onPinchBegin(pair[0].Last, pair[1].Last);
            }
            return;
        }
        if (gap != _pinchGap)
        {
            float delta = gap - _pinchGap;
            _pinchGap = gap;
            if (_onPinchMove != null) _onPinchMove(pair[0].Last, pair[1].Last, delta);
        }
    }

    private static float PinchMinDot()
    {
        Object[] recognizers = FindObjectsOfType(typeof(PinchGestureRecognizer));
        return recognizers.Length > 0 ? ((PinchGestureRecognizer)recognizers[0]).MinDOT : DEFAULT_PINCH_MIN_DOT;
    }

    private void RaiseSwipe(Vector2 pStart, Vector2 pEnd, float pDuration)
    {
        Vector2 move = pEnd - pStart;
        float distance = Vector2.Distance(pStart, pEnd);
        if (_onSwipe == null || distance < Defaults.Swipe.MinDistance || pDuration > SWIPE_MAX_DURATION)
        {
            return;
        }
        SwipeDirection direction = Mathf.Abs(move.x) >= Mathf.Abs(move.y) ? (move.x > 0f ? SwipeDirection.Right : SwipeDirection.Left) : (move.y > 0f ? SwipeDirection.Up : SwipeDirection.Down);
        _onSwipe(pStart, direction, distance / Mathf.Max(pDuration, Time.deltaTime));
    }
    #endregion
}

public class GestureRecognizer : MonoBehaviour
{
    public delegate void StateChangedEventHandler(GestureRecognizer source);

    // Nothing raises it: the stand-in keeps no recognizer states.
    public event StateChangedEventHandler OnStateChanged;
}

public class TapGestureRecognizer : GestureRecognizer
{
    public int RequiredTaps = 1;
    public bool RaiseEventOnEachTap = true;
}

public class PinchGestureRecognizer : GestureRecognizer
{
    public float MinDOT = -0.7f;
}

// Toolbox base: its subclasses name EventHandler<T> and Message unqualified, so both are nested here.
public class TBComponent : MonoBehaviour
{
    public delegate void EventHandler<T>(T sender) where T : TBComponent;

    [Serializable]
    public class Message
    {
        public string methodName;

        public Message(string pMethodName)
        {
            methodName = pMethodName;
        }
    }

    public int FingerIndex;
    public Vector2 FingerPos;

    // Sends the message to this object with this component as its argument; a missing receiver is fine.
    protected bool Send(Message pMessage)
    {
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
        {
            for (Type type = behaviour.GetType(); type != null; type = type.BaseType)
            {
                if (type.GetMember(pMessage.methodName, System.Reflection.MemberTypes.Method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly).Length > 0)
                {
                    gameObject.SendMessage(pMessage.methodName, this);
                    return true;
                }
            }
        }
        return false;
    }
}
