// Stand-in for UnityEngine.Component (engine not available here): lookups go to its GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject == null ? null : _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject == null ? base.name : _gameObject.name; }
            set { if (_gameObject != null) _gameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type pType)
        {
            return gameObject.GetComponent(pType);
        }

        public Component GetComponent(string pTypeName)
        {
            return gameObject.GetComponent(pTypeName);
        }

        public T[] GetComponents<T>() where T : Component
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool pIncludeInactive) where T : Component
        {
            return gameObject.GetComponentsInChildren<T>(pIncludeInactive);
        }

        public void SendMessage(string pMethodName)
        {
            gameObject.SendMessage(pMethodName, null);
        }

        public void SendMessage(string pMethodName, object pValue)
        {
            gameObject.SendMessage(pMethodName, pValue);
        }

        public bool CompareTag(string pTag)
        {
            return gameObject.tag == pTag;
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                bool wasRunning = IsRunning();
                _enabled = value;
                EngineHost.EnabledChanged(this, wasRunning);
            }
        }

        internal bool IsRunning()
        {
            return _enabled && !_destroyed && _gameObject != null && _gameObject.activeInHierarchy;
        }
    }
}
