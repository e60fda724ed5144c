// Stand-in for UnityEngine.Object (engine not available here): fake null after Destroy, deferred
// and delayed Destroy, DontDestroyOnLoad and Instantiate cloning the whole hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextInstanceId;

        [NonSerialized] internal int _instanceId = ++_nextInstanceId;
        [NonSerialized] internal bool _destroyed;
        [NonSerialized] private string _name = "";

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        internal static bool IsNull(Object pObject)
        {
            return ReferenceEquals(pObject, null) || pObject._destroyed;
        }

        public static bool operator ==(Object pFirst, Object pSecond)
        {
            bool firstNull = IsNull(pFirst);
            bool secondNull = IsNull(pSecond);
            if (firstNull || secondNull)
            {
                return firstNull && secondNull;
            }
            return ReferenceEquals(pFirst, pSecond);
        }

        public static bool operator !=(Object pFirst, Object pSecond)
        {
            return !(pFirst == pSecond);
        }

        public static implicit operator bool(Object pObject)
        {
            return !IsNull(pObject);
        }

        public override bool Equals(object pOther)
        {
            if (pOther == null)
            {
                return IsNull(this);
            }
            return ReferenceEquals(this, pOther);
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object pObject)
        {
            Destroy(pObject, 0f);
        }

        public static void Destroy(Object pObject, float pDelay)
        {
            if (!IsNull(pObject))
            {
                EngineHost.QueueDestroy(pObject, Time.time + pDelay);
            }
        }

        public static void DestroyObject(Object pObject)
        {
            Destroy(pObject, 0f);
        }

        public static void DestroyObject(Object pObject, float pDelay)
        {
            Destroy(pObject, pDelay);
        }

        public static void DestroyImmediate(Object pObject)
        {
            DestroyImmediate(pObject, false);
        }

        public static void DestroyImmediate(Object pObject, bool pAllowDestroyingAssets)
        {
            if (!IsNull(pObject))
            {
                EngineHost.DestroyNow(pObject);
            }
        }

        public static void DontDestroyOnLoad(Object pTarget)
        {
            GameObject gameObject = pTarget as GameObject;
            if (pTarget is Component)
            {
                gameObject = ((Component)pTarget).gameObject;
            }
            if (gameObject != null)
            {
                gameObject.transform.root.gameObject._keptOnLoad = true;
            }
        }

        public static Object Instantiate(Object pOriginal)
        {
            return Cloner.Instantiate(pOriginal, null, null);
        }

        public static Object Instantiate(Object pOriginal, Vector3 pPosition, Quaternion pRotation)
        {
            return Cloner.Instantiate(pOriginal, pPosition, pRotation);
        }

        public static Object[] FindObjectsOfType(Type pType)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject gameObject in EngineHost.SceneObjects())
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (pType.IsInstanceOfType(gameObject))
                {
                    found.Add(gameObject);
                }
                foreach (Component component in gameObject._components)
                {
                    if (pType.IsInstanceOfType(component))
                    {
                        found.Add(component);
                    }
                }
            }
            foreach (Object asset in Resources.LoadedAssets())
            {
                if (pType.IsInstanceOfType(asset) && !found.Contains(asset))
                {
                    found.Add(asset);
                }
            }
            return found.ToArray();
        }

        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy._instanceId = ++_nextInstanceId;
            copy._destroyed = false;
            return copy;
        }
    }
}
