// Stand-in for SplineController and SplineInterpolator (a community spline-following script pair, in the game's variant; no source here): the members the scripts use.
using System.Collections.Generic;
using UnityEngine;

// Moves this object through the children of splineRoot (in child order) over duration seconds, once or in a loop.
[RequireComponent(typeof(SplineInterpolator))]
public class SplineController : MonoBehaviour
{
    public GameObject splineRoot;
    public float duration = 10f;
    public bool autoClose = true;

    private SplineInterpolator _interpolator;
    private Transform[] _nodes;
    private bool _loop;

    public void Start()
    {
        _interpolator = GetComponent<SplineInterpolator>();
        List<Transform> nodes = new List<Transform>();
        if (splineRoot != null)
        {
            foreach (Transform child in splineRoot.transform)
            {
                nodes.Add(child);
            }
        }
        _nodes = nodes.ToArray();
    }

    public void FollowSpline()
    {
        if (_nodes == null || _nodes.Length == 0)
        {
            return;
        }
        _interpolator.Reset();
        float step = autoClose ? duration / _nodes.Length : duration / Mathf.Max(1, _nodes.Length - 1);
        for (int i = 0; i < _nodes.Length; i++)
        {
            _interpolator.AddPoint(_nodes[i].position, _nodes[i].rotation, step * i);
        }
        if (autoClose)
        {
            _interpolator.AddPoint(_nodes[0].position, _nodes[0].rotation, step * _nodes.Length);
        }
        _interpolator.StartInterpolation(_loop, autoClose);
    }

    public void ChangeToLoopMode()
    {
        _loop = true;
        _interpolator = _interpolator ?? GetComponent<SplineInterpolator>();
        _interpolator.SetLoop(true);
    }

    public void ChangeToOnceMode()
    {
        _loop = false;
        _interpolator = _interpolator ?? GetComponent<SplineInterpolator>();
        _interpolator.SetLoop(false);
    }
}

// Interpolates position (Catmull-Rom) and rotation (slerp) between timed points.
public class SplineInterpolator : MonoBehaviour
{
    private readonly List<Vector3> _positions = new List<Vector3>();
    private readonly List<Quaternion> _rotations = new List<Quaternion>();
    private readonly List<float> _times = new List<float>();
    private bool _running;
    private bool _loop;
    private bool _closed;
    private float _time;

    public void Reset()
    {
        _positions.Clear();
        _rotations.Clear();
        _times.Clear();
        _running = false;
        _time = 0f;
    }

    internal void AddPoint(Vector3 pPosition, Quaternion pRotation, float pTime)
    {
        _positions.Add(pPosition);
        _rotations.Add(pRotation);
        _times.Add(pTime);
    }

    internal void StartInterpolation(bool pLoop, bool pClosed)
    {
        _loop = pLoop;
        _closed = pClosed;
        _time = 0f;
        _running = _times.Count > 1;
        if (_times.Count > 0)
        {
            transform.position = _positions[0];
            transform.rotation = _rotations[0];
        }
    }

    internal void SetLoop(bool pLoop)
    {
        _loop = pLoop;
    }

    private void Update()
    {
        if (!_running)
        {
            return;
        }
        float end = _times[_times.Count - 1];
        _time += Time.deltaTime;
        if (_time >= end)
        {
            _time = _loop && end > 0f ? _time % end : end;
            _running = _loop;
        }
        int last = _times.Count - 1;
        int index = 0;
        while (index < last - 1 && _time >= _times[index + 1])
        {
            index++;
        }
        float span = _times[index + 1] - _times[index];
        float u = span > 0f ? Mathf.Clamp01((_time - _times[index]) / span) : 1f;
        Vector3 a = _positions[index > 0 ? index - 1 : (_closed ? last - 1 : 0)];
        Vector3 b = _positions[index];
        Vector3 c = _positions[index + 1];
        Vector3 d = _positions[index + 2 <= last ? index + 2 : (_closed ? 1 : last)];
        transform.position = 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
        transform.rotation = Quaternion.Slerp(_rotations[index], _rotations[index + 1], u);
    }
}
