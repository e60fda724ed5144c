// Stand-in for UnityEngine.MonoBehaviour (engine not available here): messages are called by
// name by EngineHost; Invoke and coroutines run on its frames.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken;
        [NonSerialized] internal bool _started;
        [NonSerialized] internal bool _enableCalled;

        public bool useGUILayout = true;

        public static void print(object pMessage)
        {
            Debug.Log(pMessage);
        }

        public void Invoke(string pMethodName, float pTime)
        {
            EngineHost.AddInvoke(this, pMethodName, pTime);
        }

        public void CancelInvoke()
        {
            EngineHost.CancelInvokes(this, null);
        }

        public void CancelInvoke(string pMethodName)
        {
            EngineHost.CancelInvokes(this, pMethodName);
        }

        public bool IsInvoking(string pMethodName)
        {
            return EngineHost.IsInvoking(this, pMethodName);
        }

        public Coroutine StartCoroutine(IEnumerator pRoutine)
        {
            return EngineHost.StartCoroutine(this, pRoutine);
        }

        public Coroutine StartCoroutine_Auto(IEnumerator pRoutine)
        {
            return StartCoroutine(pRoutine);
        }

        // Unity 4 stops by name only coroutines started by name; the scripts start theirs from an
        // IEnumerator, so this finds nothing to stop, as in the engine.
        public void StopCoroutine(string pMethodName)
        {
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal object _waitingFor;
        internal bool _finished;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;

        public WaitForSeconds(float pSeconds)
        {
            _seconds = pSeconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool _isDone;

        public bool isDone
        {
            get { return _isDone; }
        }

        public float progress
        {
            get { return _isDone ? 1f : 0f; }
        }

        public bool allowSceneActivation = true;
    }
}
