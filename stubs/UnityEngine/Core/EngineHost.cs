// The stand-in's own class, not part of Unity: the host program and the tests drive the engine
// stand-in through it (step frames, set the scene table and folders, send native messages).
// It also keeps the engine's runtime state: scene objects, behaviours, coroutines, invokes and
// the destroy queue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        private class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string MethodName;
            public float DueTime;
        }

        private class DestroyEntry
        {
            public Object Target;
            public float DueTime;
        }

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        private static readonly List<DestroyEntry> _destroyQueue = new List<DestroyEntry>();
        private static readonly List<string> _sceneNames = new List<string>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static List<MonoBehaviour> _pendingAwake;
        private static int _batchDepth;
        private static string _pendingLevel;
        private static AsyncOperation _pendingLevelOperation;
        private static float _fixedTimeAccumulator;

        // What the engine prints; the console unless the host or a test sets it.
        public static Action<LogType, string> Log = WriteToConsole;
        public static float FrameTime = 1f / 30f;
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create) is string folder && folder.Length > 0 ? folder : Path.GetTempPath(), "bowling-game");
        public static string DataPath = AppContext.BaseDirectory;
        public static RuntimePlatform Platform = RuntimePlatform.Android;
        public static bool QuitRequested;

        internal static bool BuildingAsset;
        internal static bool IsLoadingLevel;

        private static void WriteToConsole(LogType pType, string pMessage)
        {
            Console.WriteLine(pType == LogType.Log ? pMessage : pType + ": " + pMessage);
        }

        internal static void Write(LogType pType, object pMessage)
        {
            Log(pType, pMessage == null ? "Null" : pMessage.ToString());
        }

        // Ends the running game, as the engine does when the application quits (every object is
        // disabled and destroyed), then forgets every prefab, pref and timer for a fresh start.
        public static void Reset()
        {
            _pendingAwake = null;
            _batchDepth = 0;
            foreach (GameObject gameObject in _objects.ToArray())
            {
                if (!gameObject._destroyed && gameObject.transform._parent == null)
                {
                    DestroyNow(gameObject);
                }
            }
            _objects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroyQueue.Clear();
            _sceneNames.Clear();
            _scenes.Clear();
            _pendingLevel = null;
            _pendingLevelOperation = null;
            _pendingAwake = null;
            _batchDepth = 0;
            _fixedTimeAccumulator = 0f;
            QuitRequested = false;
            IsLoadingLevel = false;
            Time._time = Time._deltaTime = Time._realtime = Time._levelLoadTime = 0f;
            Time._frameCount = 0;
            Time.timeScale = 1f;
            Application._loadedLevelName = "";
            Application._loadedLevel = -1;
            PlayerPrefs.Forget();
            Resources.Forget();
            ResetFrameState();
        }

        #region Scenes
        public static void AddScene(string pName, Action pCreateRootObjects)
        {
            if (!_scenes.ContainsKey(pName))
            {
                _sceneNames.Add(pName);
            }
            _scenes[pName] = pCreateRootObjects;
        }

        // Creates a scene object from lines in the prefab files' form (see Prefabs.cs).
        public static GameObject CreateObject(string pName, params string[] pLines)
        {
            return Prefabs.Build(pName, pLines, false);
        }

        internal static AsyncOperation RequestLevel(string pName)
        {
            if (!_scenes.ContainsKey(pName))
            {
                Debug.LogError("Level '" + pName + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return new AsyncOperation { _isDone = true };
            }
            _pendingLevel = pName;
            _pendingLevelOperation = new AsyncOperation();
            IsLoadingLevel = true;
            return _pendingLevelOperation;
        }

        internal static string SceneName(int pIndex)
        {
            return pIndex >= 0 && pIndex < _sceneNames.Count ? _sceneNames[pIndex] : null;
        }

        private static void LoadPendingLevel()
        {
            string level = _pendingLevel;
            AsyncOperation operation = _pendingLevelOperation;
            _pendingLevel = null;
            foreach (GameObject gameObject in _objects.ToArray())
            {
                if (!gameObject._destroyed && gameObject.transform._parent == null && !gameObject._keptOnLoad)
                {
                    DestroyNow(gameObject);
                }
            }
            BeginBatch();
            _scenes[level]();
            EndBatch();
            Application._loadedLevelName = level;
            Application._loadedLevel = _sceneNames.IndexOf(level);
            Time._levelLoadTime = Time._time;
            IsLoadingLevel = false;
            operation._isDone = true;
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (behaviour.IsRunning())
                {
                    CallMessage(behaviour, "OnLevelWasLoaded", Application._loadedLevel, false);
                }
            }
        }
        #endregion

        #region Frames
        // Loads a scene at once, as the engine does with the first scene of the build.
        public static void LoadFirstScene(string pName)
        {
            RequestLevel(pName);
            if (_pendingLevel != null)
            {
                LoadPendingLevel();
            }
        }

        public static void Step()
        {
            Step(FrameTime);
        }

        public static void Step(float pRealSeconds)
        {
            Time._frameCount++;
            Time._realtime += pRealSeconds;
            Time._deltaTime = Math.Min(pRealSeconds, Time.maximumDeltaTime) * Time.timeScale;
            Time._time += Time._deltaTime;
            BeginFrameInput();

            RunStarts();
            _fixedTimeAccumulator += Time._deltaTime;
            int fixedSteps = 0;
            // At most ten fixed steps run per frame here, and the remaining time stays in the
            // accumulator; Unity bounds them only through Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0f && _fixedTimeAccumulator >= Time.fixedDeltaTime && fixedSteps++ < 10)
            {
                _fixedTimeAccumulator -= Time.fixedDeltaTime;
                float deltaTime = Time._deltaTime;
                Time._deltaTime = Time.fixedDeltaTime;
                CallOnRunning("FixedUpdate");
                PhysicsStep();
                // As the engine does after each fixed step: what FixedUpdate created starts before the Updates.
                RunStarts();
                Time._deltaTime = deltaTime;
            }
            CallOnRunning("Update");
            RunInvokes();
            RunCoroutines();
            CallOnRunning("LateUpdate");
            GUI.Drawn.Clear();
            GUI.Fields.Clear();
            // OnGUI runs once per frame here, while Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            CallOnRunning("OnGUI");
            GUI._typed = null;
            RunDestroyQueue();
            if (_pendingLevel != null)
            {
                LoadPendingLevel();
            }
            EndFrameInput();
        }

        // Runs frames for the given seconds of real time.
        public static void Run(float pSeconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(pSeconds / FrameTime - 0.001f));
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Step();
            }
        }

        // Runs frames until the condition holds or the seconds have passed; tells whether it held.
        public static bool RunUntil(Func<bool> pCondition, float pSeconds)
        {
            for (float waited = 0f; waited <= pSeconds; waited += FrameTime)
            {
                if (pCondition())
                {
                    return true;
                }
                Step();
            }
            return pCondition();
        }

        public static void SendApplicationPause(bool pPaused)
        {
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (behaviour.IsRunning())
                {
                    CallMessage(behaviour, "OnApplicationPause", pPaused, false);
                }
            }
        }

        public static void SendApplicationQuit()
        {
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (behaviour.IsRunning())
                {
                    CallMessage(behaviour, "OnApplicationQuit", null, false);
                }
            }
        }

        // Text typed on the keyboard: it replaces the text of the GUI text field last pressed.
        public static void Type(string pText)
        {
            GUI._typed = pText;
        }

        // What the phone's platform sends a game (UnitySendMessage): a method of an object by name.
        public static bool SendNativeMessage(string pObjectName, string pMethodName, string pValue)
        {
            GameObject target = GameObject.Find(pObjectName);
            if (target == null)
            {
                Debug.LogWarning("No object named " + pObjectName + " for the native message " + pMethodName);
                return false;
            }
            target.SendMessage(pMethodName, pValue);
            return true;
        }

        static partial void BeginFrameInput();
        static partial void EndFrameInput();
        static partial void ResetFrameState();
        static partial void PhysicsStep();

        private static void RunStarts()
        {
            bool startedAny = true;
            while (startedAny)
            {
                startedAny = false;
                foreach (MonoBehaviour behaviour in _behaviours.ToArray())
                {
                    if (!behaviour._started && behaviour._awoken && behaviour.IsRunning() && !DestroyDue(behaviour))
                    {
                        behaviour._started = true;
                        startedAny = true;
                        CallMessage(behaviour, "Start", null, false);
                    }
                }
            }
        }

        private static void CallOnRunning(string pMethodName)
        {
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (behaviour._started && behaviour.IsRunning())
                {
                    CallMessage(behaviour, pMethodName, null, false);
                }
            }
        }
        #endregion

        #region Objects and lifecycle
        internal static void Register(GameObject pGameObject)
        {
            if (!pGameObject._isAsset)
            {
                _objects.Add(pGameObject);
            }
        }

        internal static GameObject[] SceneObjects()
        {
            return _objects.ToArray();
        }

        internal static List<GameObject> Subtree(GameObject pRoot)
        {
            List<GameObject> subtree = new List<GameObject>();
            AddSubtree(pRoot.transform, subtree);
            return subtree;
        }

        private static void AddSubtree(Transform pTransform, List<GameObject> pSubtree)
        {
            pSubtree.Add(pTransform.gameObject);
            foreach (Transform child in pTransform._children)
            {
                AddSubtree(child, pSubtree);
            }
        }

        internal static List<bool> ActiveStates(List<GameObject> pObjects)
        {
            List<bool> states = new List<bool>();
            foreach (GameObject gameObject in pObjects)
            {
                states.Add(gameObject.activeInHierarchy);
            }
            return states;
        }

        internal static void BeginBatch()
        {
            if (_batchDepth++ == 0)
            {
                _pendingAwake = new List<MonoBehaviour>();
            }
        }

        internal static void EndBatch()
        {
            if (--_batchDepth > 0)
            {
                return;
            }
            List<MonoBehaviour> pending = _pendingAwake;
            _pendingAwake = null;
            foreach (MonoBehaviour behaviour in pending)
            {
                if (!behaviour._destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    AwakeAndEnable(behaviour);
                }
            }
        }

        internal static void ComponentAdded(Component pComponent)
        {
            MonoBehaviour behaviour = pComponent as MonoBehaviour;
            if (behaviour == null || pComponent.gameObject._isAsset)
            {
                return;
            }
            _behaviours.Add(behaviour);
            if (_pendingAwake != null)
            {
                _pendingAwake.Add(behaviour);
            }
            else if (pComponent.gameObject.activeInHierarchy)
            {
                AwakeAndEnable(behaviour);
            }
        }

        private static void AwakeAndEnable(MonoBehaviour pBehaviour)
        {
            if (!pBehaviour._awoken)
            {
                pBehaviour._awoken = true;
                CallMessage(pBehaviour, "Awake", null, false);
            }
            if (pBehaviour.IsRunning() && !pBehaviour._enableCalled)
            {
                pBehaviour._enableCalled = true;
                CallMessage(pBehaviour, "OnEnable", null, false);
            }
        }

        private static void Disable(MonoBehaviour pBehaviour)
        {
            if (pBehaviour._enableCalled)
            {
                pBehaviour._enableCalled = false;
                CallMessage(pBehaviour, "OnDisable", null, false);
            }
        }

        internal static void ActivationChanged(List<GameObject> pObjects, List<bool> pBefore)
        {
            for (int i = 0; i < pObjects.Count; i++)
            {
                bool after = pObjects[i].activeInHierarchy;
                if (after == pBefore[i])
                {
                    continue;
                }
                foreach (Component component in pObjects[i]._components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour == null || behaviour._destroyed)
                    {
                        continue;
                    }
                    if (after)
                    {
                        AwakeAndEnable(behaviour);
                    }
                    else
                    {
                        Disable(behaviour);
                        StopCoroutines(behaviour);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour pBehaviour, bool pWasRunning)
        {
            MonoBehaviour behaviour = pBehaviour as MonoBehaviour;
            if (behaviour == null || behaviour.gameObject._isAsset)
            {
                return;
            }
            if (behaviour.IsRunning() && !pWasRunning)
            {
                AwakeAndEnable(behaviour);
            }
            else if (!behaviour.IsRunning() && pWasRunning)
            {
                Disable(behaviour);
            }
        }

        internal static void QueueDestroy(Object pTarget, float pDueTime)
        {
            _destroyQueue.Add(new DestroyEntry { Target = pTarget, DueTime = pDueTime });
        }

        // Whether a Destroy of the behaviour or of its object falls due at the end of this frame: as in
        // the engine, a behaviour destroyed before its Start is never started, nor updated.
        private static bool DestroyDue(MonoBehaviour pBehaviour)
        {
            foreach (DestroyEntry entry in _destroyQueue)
            {
                for (Transform transform = pBehaviour.transform; entry.DueTime <= Time._time && transform != null; transform = transform._parent)
                {
                    if (entry.Target == (object)pBehaviour || entry.Target == (object)transform.gameObject)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static void RunDestroyQueue()
        {
            foreach (DestroyEntry entry in _destroyQueue.ToArray())
            {
                if (entry.DueTime <= Time._time)
                {
                    _destroyQueue.Remove(entry);
                    DestroyNow(entry.Target);
                }
            }
        }

        internal static void DestroyNow(Object pTarget)
        {
            if (Object.IsNull(pTarget))
            {
                return;
            }
            GameObject gameObject = pTarget as GameObject;
            if (gameObject != null)
            {
                List<GameObject> subtree = Subtree(gameObject);
                foreach (GameObject member in subtree)
                {
                    foreach (Component component in member._components.ToArray())
                    {
                        if (component is MonoBehaviour && !component._destroyed)
                        {
                            Disable((MonoBehaviour)component);
                        }
                    }
                }
                foreach (GameObject member in subtree)
                {
                    foreach (Component component in member._components.ToArray())
                    {
                        DestroyComponent(component);
                    }
                    member._destroyed = true;
                    _objects.Remove(member);
                }
                if (gameObject.transform._parent != null)
                {
                    gameObject.transform._parent._children.Remove(gameObject.transform);
                }
                return;
            }
            Component target = pTarget as Component;
            if (target is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (target != null)
            {
                if (target is MonoBehaviour)
                {
                    Disable((MonoBehaviour)target);
                }
                DestroyComponent(target);
                target.gameObject._components.Remove(target);
                return;
            }
            pTarget._destroyed = true;
        }

        private static void DestroyComponent(Component pComponent)
        {
            if (pComponent._destroyed)
            {
                return;
            }
            MonoBehaviour behaviour = pComponent as MonoBehaviour;
            if (behaviour != null)
            {
                StopCoroutines(behaviour);
                CancelInvokes(behaviour, null);
                if (behaviour._awoken)
                {
                    CallMessage(behaviour, "OnDestroy", null, false);
                }
                _behaviours.Remove(behaviour);
            }
            pComponent._destroyed = true;
        }
        #endregion

        #region Messages
        private static MethodInfo FindMethod(Type pType, string pName, bool pWithArgument)
        {
            string key = pType.FullName + ":" + pName + ":" + pWithArgument;
            MethodInfo found;
            if (_methods.TryGetValue(key, out found))
            {
                return found;
            }
            MethodInfo other = null;
            for (Type type = pType; type != null && type != typeof(MonoBehaviour) && found == null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != pName || method.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int count = method.GetParameters().Length;
                    if (count == (pWithArgument ? 1 : 0))
                    {
                        found = method;
                        break;
                    }
                    if (other == null && count <= 1)
                    {
                        other = method;
                    }
                }
            }
            found = found ?? other;
            _methods[key] = found;
            return found;
        }

        // Calls a message by name, as the engine does for its callbacks, SendMessage and Invoke;
        // a method that returns IEnumerator starts as a coroutine. Tells whether there was one.
        internal static bool CallMessage(Component pTarget, string pMethodName, object pValue, bool pWithArgument)
        {
            MethodInfo method = FindMethod(pTarget.GetType(), pMethodName, pWithArgument || pValue != null);
            if (method == null)
            {
                return false;
            }
            object[] arguments = method.GetParameters().Length == 1 ? new object[] { pValue } : new object[0];
            try
            {
                object result = method.Invoke(pTarget, arguments);
                if (result is IEnumerator && pTarget is MonoBehaviour)
                {
                    StartCoroutine((MonoBehaviour)pTarget, (IEnumerator)result);
                }
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }
            catch (ArgumentException exception)
            {
                Debug.LogException(exception);
            }
            return true;
        }
        #endregion

        #region Invoke and coroutines
        internal static void AddInvoke(MonoBehaviour pOwner, string pMethodName, float pDelay)
        {
            _invokes.Add(new InvokeEntry { Owner = pOwner, MethodName = pMethodName, DueTime = Time._time + pDelay });
        }

        internal static void CancelInvokes(MonoBehaviour pOwner, string pMethodName)
        {
            _invokes.RemoveAll(entry => entry.Owner == pOwner && (pMethodName == null || entry.MethodName == pMethodName));
        }

        internal static bool IsInvoking(MonoBehaviour pOwner, string pMethodName)
        {
            return _invokes.Exists(entry => entry.Owner == pOwner && entry.MethodName == pMethodName);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in _invokes.ToArray())
            {
                if (entry.DueTime <= Time._time && _invokes.Remove(entry) && !entry.Owner._destroyed)
                {
                    CallMessage(entry.Owner, entry.MethodName, null, false);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour pOwner, IEnumerator pRoutine)
        {
            if (pRoutine == null)
            {
                Debug.LogError("StartCoroutine was given a null routine.");
                return null;
            }
            if (!pOwner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + pOwner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { _owner = pOwner, _routine = pRoutine };
            Advance(coroutine);
            if (!coroutine._finished)
            {
                _coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour pOwner)
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (coroutine._owner == (object)pOwner)
                {
                    coroutine._finished = true;
                    _coroutines.Remove(coroutine);
                }
            }
        }

        private static void Advance(Coroutine pCoroutine)
        {
            try
            {
                if (!pCoroutine._routine.MoveNext())
                {
                    pCoroutine._finished = true;
                    return;
                }
            }
            catch (Exception exception)
            {
                pCoroutine._finished = true;
                Debug.LogException(exception);
                return;
            }
            object current = pCoroutine._routine.Current;
            WaitForSeconds wait = current as WaitForSeconds;
            pCoroutine._waitingFor = wait != null ? (object)(Time._time + wait._seconds) : current;
        }

        private static bool IsReady(Coroutine pCoroutine)
        {
            object waitingFor = pCoroutine._waitingFor;
            if (waitingFor is float)
            {
                return Time._time >= (float)waitingFor;
            }
            if (waitingFor is Coroutine)
            {
                return ((Coroutine)waitingFor)._finished;
            }
            if (waitingFor is AsyncOperation)
            {
                return ((AsyncOperation)waitingFor).isDone;
            }
            if (waitingFor is WWW)
            {
                return ((WWW)waitingFor).isDone;
            }
            // Anything else, including WaitForEndOfFrame and WaitForFixedUpdate, resumes next
            // frame after the Updates here, whereas Unity resumes those two after rendering and
            // after FixedUpdate.
            return true;
        }

        private static void RunCoroutines()
        {
            HashSet<Coroutine> advanced = new HashSet<Coroutine>();
            bool progressed = true;
            while (progressed)
            {
                progressed = false;
                foreach (Coroutine coroutine in _coroutines.ToArray())
                {
                    if (coroutine._finished || advanced.Contains(coroutine) || !IsReady(coroutine))
                    {
                        continue;
                    }
                    bool waitedForCoroutine = coroutine._waitingFor is Coroutine;
                    if (advanced.Count > 0 && !waitedForCoroutine && progressed)
                    {
                        continue;
                    }
                    advanced.Add(coroutine);
                    Advance(coroutine);
                    if (coroutine._finished)
                    {
                        _coroutines.Remove(coroutine);
                        progressed = true;
                    }
                }
            }
        }
        #endregion
    }
}
