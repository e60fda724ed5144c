// Stand-in for UnityEngine.GameObject (engine not available here): components, activation, tags,
// lookups by name and tag, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> _components = new List<Component>();
        [NonSerialized] internal Transform _transform;
        [NonSerialized] internal bool _activeSelf = true;
        [NonSerialized] internal bool _isAsset;
        [NonSerialized] internal bool _keptOnLoad;
        [NonSerialized] private string _tag = "Untagged";
        [NonSerialized] private int _layer;

        public bool isStatic;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string pName)
        {
            name = pName;
            _isAsset = EngineHost.BuildingAsset;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            EngineHost.Register(this);
        }

        public GameObject(string pName, params Type[] pComponents) : this(pName)
        {
            foreach (Type type in pComponents)
            {
                AddComponent(type);
            }
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return _transform; } }

        /// <summary>
        /// Any string is taken as a tag in this stub; Unity throws for a tag that is not defined in
        /// its tag manager.
        /// </summary>
        public string tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// Any value is stored in this stub; Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer
        {
            get { return _layer; }
            set { _layer = value; }
        }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || _isAsset || !_activeSelf)
                {
                    return false;
                }
                Transform parent = _transform._parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public void SetActive(bool pValue)
        {
            if (_activeSelf == pValue)
            {
                return;
            }
            List<GameObject> subtree = EngineHost.Subtree(this);
            List<bool> before = EngineHost.ActiveStates(subtree);
            _activeSelf = pValue;
            EngineHost.ActivationChanged(subtree, before);
        }

        public void SetActiveRecursively(bool pValue)
        {
            List<GameObject> subtree = EngineHost.Subtree(this);
            List<bool> before = EngineHost.ActiveStates(subtree);
            foreach (GameObject gameObject in subtree)
            {
                gameObject._activeSelf = pValue;
            }
            EngineHost.ActivationChanged(subtree, before);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type pType)
        {
            foreach (RequireComponent required in pType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type requiredType in new Type[] { required.m_Type0, required.m_Type1, required.m_Type2 })
                {
                    if (requiredType != null && GetComponent(requiredType) == null)
                    {
                        AddComponent(requiredType);
                    }
                }
            }
            Component component = (Component)Activator.CreateInstance(pType, true);
            component._gameObject = this;
            _components.Add(component);
            EngineHost.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type pType)
        {
            foreach (Component component in _components)
            {
                if (!component._destroyed && pType.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public Component GetComponent(string pTypeName)
        {
            foreach (Component component in _components)
            {
                if (!component._destroyed && component.GetType().Name == pTypeName)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component component in _components)
            {
                if (!component._destroyed && component is T)
                {
                    found.Add((T)component);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            foreach (GameObject gameObject in EngineHost.Subtree(this))
            {
                if (gameObject.activeInHierarchy)
                {
                    T component = gameObject.GetComponent<T>();
                    if (component != null)
                    {
                        return component;
                    }
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool pIncludeInactive) where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in EngineHost.Subtree(this))
            {
                if (pIncludeInactive || gameObject.activeInHierarchy)
                {
                    found.AddRange(gameObject.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        public void SendMessage(string pMethodName)
        {
            SendMessage(pMethodName, null);
        }

        public void SendMessage(string pMethodName, object pValue)
        {
            bool received = false;
            foreach (Component component in _components.ToArray())
            {
                if (component is MonoBehaviour && !component._destroyed)
                {
                    received |= EngineHost.CallMessage(component, pMethodName, pValue, true);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + pMethodName + " has no receiver!");
            }
        }

        public bool CompareTag(string pTag)
        {
            return _tag == pTag;
        }

        public static GameObject Find(string pName)
        {
            string path = pName.TrimStart('/');
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject gameObject in EngineHost.SceneObjects())
            {
                if (!gameObject.activeInHierarchy || gameObject.name != rootName)
                {
                    continue;
                }
                if (slash < 0)
                {
                    return gameObject;
                }
                Transform child = gameObject.transform.Find(path.Substring(slash + 1));
                if (child != null && child.gameObject.activeInHierarchy)
                {
                    return child.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string pTag)
        {
            GameObject[] found = FindGameObjectsWithTag(pTag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject FindWithTag(string pTag)
        {
            return FindGameObjectWithTag(pTag);
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string pTag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject gameObject in EngineHost.SceneObjects())
            {
                if (gameObject.activeInHierarchy && gameObject._tag == pTag)
                {
                    found.Add(gameObject);
                }
            }
            return found.ToArray();
        }
    }
}
