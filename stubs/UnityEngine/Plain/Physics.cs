// Stand-in for the engine's physics types (engine not available here); plain for now: nothing is simulated, nothing is hit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    public enum RigidbodyConstraints
    {
        FreezeAll = 126
    }

    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public sealed class Rigidbody : Component
    {
        [NonSerialized] private bool _sleeping;

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 pForce)
        {
            WakeUp();
        }

        public void AddForce(Vector3 pForce, ForceMode pMode)
        {
            WakeUp();
        }

        public void AddForceAtPosition(Vector3 pForce, Vector3 pPosition)
        {
            WakeUp();
        }

        public void AddForceAtPosition(Vector3 pForce, Vector3 pPosition, ForceMode pMode)
        {
            WakeUp();
        }

        public void AddTorque(Vector3 pTorque, ForceMode pMode)
        {
            WakeUp();
        }

        public void AddExplosionForce(float pExplosionForce, Vector3 pExplosionPosition, float pExplosionRadius)
        {
            WakeUp();
        }

        public void AddExplosionForce(float pExplosionForce, Vector3 pExplosionPosition, float pExplosionRadius, float pUpwardsModifier, ForceMode pMode)
        {
            WakeUp();
        }

        public bool IsSleeping()
        {
            return _sleeping;
        }

        public void Sleep()
        {
            _sleeping = true;
        }

        public void WakeUp()
        {
            _sleeping = false;
        }
    }

    public sealed class ConstantForce : Behaviour
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform current = transform; current != null; current = current.parent)
                {
                    Rigidbody body = current.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
    }

    // Moves its transform by the motion it is given.
    public sealed class CharacterController : Collider
    {
        [NonSerialized] private Vector3 _velocity;

        public bool isGrounded
        {
            get { return false; }
        }

        public Vector3 velocity
        {
            get { return _velocity; }
        }

        // Moves by the whole motion: nothing here is there to collide with.
        public CollisionFlags Move(Vector3 pMotion)
        {
            transform.position += pMotion;
            _velocity = Time.deltaTime > 0f ? pMotion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.None;
        }
    }

    public struct ContactPoint
    {
        internal Vector3 _point;
        internal Vector3 _normal;

        public Vector3 point { get { return _point; } }
        public Vector3 normal { get { return _normal; } }
    }

    public class Collision
    {
        internal Vector3 _relativeVelocity;
        internal Rigidbody _rigidbody;
        internal Collider _collider;
        internal ContactPoint[] _contacts = new ContactPoint[0];

        public Vector3 relativeVelocity { get { return _relativeVelocity; } }
        public Rigidbody rigidbody { get { return _rigidbody; } }
        public Collider collider { get { return _collider; } }
        public ContactPoint[] contacts { get { return _contacts; } }

        public Transform transform
        {
            get { return _rigidbody != null ? _rigidbody.transform : _collider != null ? _collider.transform : null; }
        }

        public GameObject gameObject
        {
            get { return _rigidbody != null ? _rigidbody.gameObject : _collider != null ? _collider.gameObject : null; }
        }
    }

    public class ControllerColliderHit
    {
        internal Collider _collider;
        internal Vector3 _point;
        internal Vector3 _normal;

        public Collider collider { get { return _collider; } }
        public GameObject gameObject { get { return _collider == null ? null : _collider.gameObject; } }
        public Vector3 point { get { return _point; } }
        public Vector3 normal { get { return _normal; } }
    }

    public struct RaycastHit
    {
        internal Collider _collider;
        internal Vector3 _point;
        internal Vector3 _normal;
        internal float _distance;
        internal int _triangleIndex;

        public Collider collider { get { return _collider; } }
        public Rigidbody rigidbody { get { return _collider == null ? null : _collider.attachedRigidbody; } }

        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                return body != null ? body.transform : _collider != null ? _collider.transform : null;
            }
        }

        public Vector3 point
        {
            get { return _point; }
            set { _point = value; }
        }

        public Vector3 normal
        {
            get { return _normal; }
            set { _normal = value; }
        }

        public float distance
        {
            get { return _distance; }
            set { _distance = value; }
        }

        public int triangleIndex { get { return _triangleIndex; } }
    }

    public class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static void IgnoreCollision(Collider pCollider1, Collider pCollider2)
        {
        }

        public static bool Raycast(Vector3 pOrigin, Vector3 pDirection, float pDistance)
        {
            return false;
        }

        public static bool Raycast(Ray pRay, out RaycastHit pHitInfo, float pDistance)
        {
            pHitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray pRay, out RaycastHit pHitInfo, float pDistance, int pLayerMask)
        {
            pHitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] RaycastAll(Ray pRay, float pDistance)
        {
            return new RaycastHit[0];
        }

        public static RaycastHit[] RaycastAll(Vector3 pOrigin, Vector3 pDirection, float pDistance, int pLayerMask)
        {
            return new RaycastHit[0];
        }

        public static Collider[] OverlapSphere(Vector3 pPosition, float pRadius)
        {
            return new Collider[0];
        }

        public static Collider[] OverlapSphere(Vector3 pPosition, float pRadius, int pLayerMask)
        {
            return new Collider[0];
        }
    }

    public struct LayerMask
    {
        // The project's layers, from the names the scripts ask for. Layer 19 is the one the UI
        // camera draws (LevelEditor's culling mask 1 << 19), so it is "UI".
        private static readonly Dictionary<string, int> _layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "Terrain", 8 },
            { "Pins", 9 },
            { "PinsPlayerCollider", 10 },
            { "Blocks", 11 },
            { "Structures", 12 },
            { "LookPoint", 29 },
            { "Spotlight", 14 },
            { "EditorMapElement", 15 },
            { "EditorGroupItem", 16 },
            { "DragLayer", 17 },
            { "ActivateDragArea", 18 },
            { "UI", 19 }
        };

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask pMask)
        {
            return pMask.m_Mask;
        }

        public static implicit operator LayerMask(int pIntVal)
        {
            LayerMask mask = new LayerMask();
            mask.m_Mask = pIntVal;
            return mask;
        }

        public static int NameToLayer(string pLayerName)
        {
            int layer;
            return pLayerName != null && _layers.TryGetValue(pLayerName, out layer) ? layer : -1;
        }

        public static string LayerToName(int pLayer)
        {
            foreach (KeyValuePair<string, int> pair in _layers)
            {
                if (pair.Value == pLayer)
                {
                    return pair.Key;
                }
            }
            return "";
        }
    }
}
