// Stand-in for iTween (third-party tweening library, no source here): the members the scripts use, tweens run for real over the stand-in's Time.
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

// A tween is an iTween component on its target; it advances in Update and destroys itself when done.
public class iTween : MonoBehaviour
{
    /// <summary>
    /// This is only part of iTween's list of ease names: a name iTween has but this enum lacks,
    /// such as "spring" or "easeOutBounce", makes Enum.Parse in Launch throw ArgumentException
    /// here.
    /// </summary>
    public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeOutExpo, linear }

    public enum LoopType { none, loop, pingPong }

    private string _type;
    private Hashtable _args;
    private float _time = 1f;
    private float _delay;
    private float _elapsed;
    private EaseType _ease = EaseType.easeOutExpo;
    private LoopType _loop = LoopType.none;
    private bool _running;
    private bool _done;
    private Vector3 _from;
    private Vector3 _to;

    #region Starting tweens
    public static Hashtable Hash(params object[] pArgs)
    {
        Hashtable table = new Hashtable();
        // An odd trailing argument is dropped without notice, whereas iTween logs an error and
        // returns null for an odd count.
        for (int i = 0; i + 1 < pArgs.Length; i += 2)
        {
            table[pArgs[i]] = pArgs[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject pTarget, Vector3 pPosition, float pTime)
    {
        MoveTo(pTarget, Hash("position", pPosition, "time", pTime));
    }

    public static void MoveTo(GameObject pTarget, Hashtable pArgs)
    {
        // Only the target position and the shared keys are read; iTween's islocal, speed, path,
        // orienttopath and ignoretimescale are ignored, so such a move runs in world space over
        // "time" seconds.
        Launch(pTarget, "move", pArgs);
    }

    public static void RotateTo(GameObject pTarget, Hashtable pArgs)
    {
        Launch(pTarget, "rotateTo", pArgs);
    }

    /// <summary>
    /// The amount is added to the world Euler angles and lerped, and any "space" key is ignored;
    /// iTween rotates in the object's own space by default, so results differ once more than one
    /// axis turns.
    /// </summary>
    public static void RotateAdd(GameObject pTarget, Hashtable pArgs)
    {
        Launch(pTarget, "rotateAdd", pArgs);
    }

    public static void ValueTo(GameObject pTarget, Hashtable pArgs)
    {
        Launch(pTarget, "value", pArgs);
    }

    private static void Launch(GameObject pTarget, string pType, Hashtable pArgs)
    {
        iTween tween = pTarget.AddComponent<iTween>();
        tween._type = pType;
        tween._args = pArgs;
        if (pArgs.Contains("time"))
        {
            tween._time = Convert.ToSingle(pArgs["time"]);
        }
        if (pArgs.Contains("delay"))
        {
            tween._delay = Convert.ToSingle(pArgs["delay"]);
        }
        if (pArgs.Contains("easetype"))
        {
            tween._ease = pArgs["easetype"] is EaseType ? (EaseType)pArgs["easetype"] : (EaseType)Enum.Parse(typeof(EaseType), pArgs["easetype"].ToString(), true);
        }
        if (pArgs.Contains("looptype"))
        {
            tween._loop = pArgs["looptype"] is LoopType ? (LoopType)pArgs["looptype"] : (LoopType)Enum.Parse(typeof(LoopType), pArgs["looptype"].ToString(), true);
        }
    }
    #endregion

    #region Stopping
    public static void Stop()
    {
        foreach (Object tween in FindObjectsOfType(typeof(iTween)))
        {
            ((iTween)tween).Dispose();
        }
    }

    public static void Stop(GameObject pTarget)
    {
        foreach (iTween tween in pTarget.GetComponents<iTween>())
        {
            tween.Dispose();
        }
    }

    private void Dispose()
    {
        _done = true;
        Destroy(this);
    }
    #endregion

    #region Running
    private void Update()
    {
        if (_done)
        {
            return;
        }
        if (!_running)
        {
            _delay -= Time.deltaTime;
            if (_delay > 0f)
            {
                return;
            }
            Begin();
        }
        _elapsed += Time.deltaTime;
        float t = _time > 0f ? Mathf.Clamp01(_elapsed / _time) : 1f;
        Apply(t);
        Callback("onupdate", _type == "value" ? (object)Mathf.Lerp(_from.x, _to.x, Ease(t)) : null);
        if (t >= 1f)
        {
            Complete();
        }
    }

    // Takes the start values now, as iTween does after the delay; a running tween of the same kind on the object is replaced.
    private void Begin()
    {
        _running = true;
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other._running && !other._done && other._type == _type && _type != "value")
            {
                other.Dispose();
            }
        }
        Transform target = transform;
        switch (_type)
        {
            case "move":
                _from = target.position;
                _to = ReadVector("position", _from);
                break;
            case "rotateTo":
                _from = target.eulerAngles;
                Vector3 to = ReadVector("rotation", _from);
                _to = new Vector3(_from.x + Mathf.DeltaAngle(_from.x, to.x), _from.y + Mathf.DeltaAngle(_from.y, to.y), _from.z + Mathf.DeltaAngle(_from.z, to.z));
                break;
            case "rotateAdd":
                _from = target.eulerAngles;
                _to = _from + (Vector3)_args["amount"];
                break;
            default:
                // Only numbers work as from and to; iTween's ValueTo also takes Vector2, Vector3,
                // Color and Rect, which make Convert.ToSingle throw InvalidCastException here.
                _from = new Vector3(Convert.ToSingle(_args["from"]), 0f, 0f);
                _to = new Vector3(Convert.ToSingle(_args["to"]), 0f, 0f);
                break;
        }
    }

    // A Vector3 or a Transform under pKey, else the start value with any "x", "y", "z" given.
    private Vector3 ReadVector(string pKey, Vector3 pStart)
    {
        object value = _args[pKey];
        if (value is Transform)
        {
            return pKey == "rotation" ? ((Transform)value).eulerAngles : ((Transform)value).position;
        }
        if (value is Vector3)
        {
            return (Vector3)value;
        }
        return new Vector3(ReadAxis("x", pStart.x), ReadAxis("y", pStart.y), ReadAxis("z", pStart.z));
    }

    private float ReadAxis(string pKey, float pDefault)
    {
        return _args.Contains(pKey) ? Convert.ToSingle(_args[pKey]) : pDefault;
    }

    private void Apply(float pPercent)
    {
        Vector3 value = Vector3.Lerp(_from, _to, Ease(pPercent));
        if (_type == "move")
        {
            transform.position = value;
        }
        else if (_type != "value")
        {
            transform.eulerAngles = value;
        }
    }

    private void Complete()
    {
        Callback("oncomplete", null);
        if (_loop == LoopType.none)
        {
            Dispose();
            return;
        }
        if (_loop == LoopType.pingPong)
        {
            Vector3 from = _from;
            _from = _to;
            _to = from;
        }
        _elapsed = 0f;
    }

    private float Ease(float t)
    {
        switch (_ease)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        }
        return t;
    }

    // Sends the named callback to its target (the tweened object unless "<name>target" is given), with "<name>params" or pValue; a missing receiver is fine.
    private void Callback(string pName, object pValue)
    {
        string method = _args[pName] as string;
        GameObject target = _args[pName + "target"] as GameObject ?? gameObject;
        object value = _args.Contains(pName + "params") ? _args[pName + "params"] : pValue;
        if (method == null || target == null || !HasReceiver(target, method))
        {
            return;
        }
        if (value == null)
        {
            target.SendMessage(method);
        }
        else
        {
            target.SendMessage(method, value);
        }
    }

    private static bool HasReceiver(GameObject pTarget, string pMethod)
    {
        foreach (MonoBehaviour behaviour in pTarget.GetComponents<MonoBehaviour>())
        {
            for (Type type = behaviour.GetType(); type != null; type = type.BaseType)
            {
                if (type.GetMember(pMethod, System.Reflection.MemberTypes.Method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly).Length > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    #region Paths
    public static void PutOnPath(GameObject pTarget, Transform[] pPath, float pPercent)
    {
        pTarget.transform.position = PointOnPath(pPath, pPercent);
    }

    public static void PutOnPath(Transform pTarget, Transform[] pPath, float pPercent)
    {
        pTarget.position = PointOnPath(pPath, pPercent);
    }

    // A Catmull-Rom curve through the nodes, its ends extended by one mirrored control point each.
    public static Vector3 PointOnPath(Transform[] pPath, float pPercent)
    {
        int count = pPath.Length;
        if (count == 1)
        {
            return pPath[0].position;
        }
        Vector3[] points = new Vector3[count + 2];
        for (int i = 0; i < count; i++)
        {
            points[i + 1] = pPath[i].position;
        }
        points[0] = points[1] + (points[1] - points[2]);
        points[count + 1] = points[count] + (points[count] - points[count - 1]);
        int sections = count - 1;
        float t = Mathf.Clamp01(pPercent) * sections;
        int current = Mathf.Min(Mathf.FloorToInt(t), sections - 1);
        float u = t - current;
        Vector3 a = points[current], b = points[current + 1], c = points[current + 2], d = points[current + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }

    public static void DrawPath(Transform[] pPath, Color pColor)
    {
        Gizmos.color = pColor;
        // Twenty segments are drawn in all, whatever the node count, where iTween draws twenty per
        // node.
        for (int i = 1; i <= 20 && pPath.Length > 1; i++)
        {
            Gizmos.DrawLine(PointOnPath(pPath, (i - 1) / 20f), PointOnPath(pPath, i / 20f));
        }
    }
    #endregion
}
