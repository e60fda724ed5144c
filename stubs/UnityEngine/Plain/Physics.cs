// Stand-in for the engine's physics types (engine not available here), in its plainest form: colliders are
// axis-aligned boxes (their bounds; rotation is ignored); each physics step moves the awake, non-kinematic
// rigidbodies by velocity, gravity and drag, pushes them out of colliders along the shallowest axis (a static
// collider under them is the ground; two bodies trade their velocities along that axis, weighted by mass),
// and raises OnCollisionEnter/Stay/Exit and OnTriggerEnter/Stay/Exit for touching pairs;
// CharacterController.Move stops at static non-trigger colliders, shoves free bodies along, and raises OnControllerColliderHit; raycasts and
// OverlapSphere test collider bounds. Forces change velocity only (no torque); a body at rest on a collider sleeps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Simulates a small scene with box bounds, gathered afresh from the scene's active objects on
    /// every query. Step must run once per physics tick: it moves the awake bodies, resolves their
    /// overlaps, and then compares the touching pairs with the previous step's set in _contacts to
    /// choose Enter, Stay or Exit. A pair passed to IgnoreCollision is never removed from _ignored,
    /// which is keyed by the two instance IDs through PairKey. CharacterController.Move calls
    /// MoveOut straight after moving, to resolve its overlaps.
    /// </summary>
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
            AddForce(pForce, ForceMode.Force);
        }

        // A force acts for one physics step; an impulse at once.
        public void AddForce(Vector3 pForce, ForceMode pMode)
        {
            if (!isKinematic)
            {
                velocity += pForce * ((pMode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime) / Mathf.Max(mass, 0.0001f));
            }
            WakeUp();
        }

        /// <summary>
        /// The position is ignored here, so no torque results, unlike Unity, which also turns the
        /// body about its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 pForce, Vector3 pPosition)
        {
            AddForce(pForce, ForceMode.Force);
        }

        public void AddForceAtPosition(Vector3 pForce, Vector3 pPosition, ForceMode pMode)
        {
            AddForce(pForce, pMode);
        }

        /// <summary>
        /// The torque is dropped here and the call only wakes the body, unlike Unity, which changes
        /// its angular velocity.
        /// </summary>
        public void AddTorque(Vector3 pTorque, ForceMode pMode)
        {
            WakeUp();
        }

        public void AddExplosionForce(float pExplosionForce, Vector3 pExplosionPosition, float pExplosionRadius)
        {
            AddExplosionForce(pExplosionForce, pExplosionPosition, pExplosionRadius, 0f, ForceMode.Force);
        }

        // Pushes away from the point, weaker with distance, nothing beyond the radius.
        public void AddExplosionForce(float pExplosionForce, Vector3 pExplosionPosition, float pExplosionRadius, float pUpwardsModifier, ForceMode pMode)
        {
            Vector3 away = transform.position - pExplosionPosition + Vector3.up * pUpwardsModifier;
            float distance = away.magnitude;
            if (pExplosionRadius <= 0f || distance <= pExplosionRadius)
            {
                AddForce((distance > 0f ? away / distance : Vector3.up) * pExplosionForce * (pExplosionRadius > 0f ? 1f - distance / pExplosionRadius : 1f), pMode);
            }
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

    /// <summary>
    /// An empty class here: unlike Unity's, it has no force settings and pushes nothing.
    /// </summary>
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
            get { return new Bounds(transform.TransformPoint(Center()), Abs(Vector3.Scale(Size(), transform.lossyScale))); }
        }

        internal virtual Vector3 Center()
        {
            return Vector3.zero;
        }

        internal virtual Vector3 Size()
        {
            return Vector3.zero;
        }

        private static Vector3 Abs(Vector3 pVector)
        {
            return new Vector3(Mathf.Abs(pVector.x), Mathf.Abs(pVector.y), Mathf.Abs(pVector.z));
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center() { return center; }
        internal override Vector3 Size() { return size; }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Vector3 Center() { return center; }
        /// <summary>
        /// Each axis of the scale stretches the box on its own, unlike Unity, which scales a
        /// sphere's radius by the largest axis of the scale.
        /// </summary>
        internal override Vector3 Size() { return Vector3.one * radius * 2f; }
    }

    // Moves its transform by the motion it is given, stopping at the colliders in its way.
    public sealed class CharacterController : Collider
    {
        [NonSerialized] private Vector3 _velocity;
        [NonSerialized] private CollisionFlags _flags;

        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        public bool isGrounded
        {
            get { return (_flags & CollisionFlags.Below) != 0; }
        }

        public Vector3 velocity
        {
            get { return _velocity; }
        }

        internal override Vector3 Center() { return center; }
        internal override Vector3 Size() { return new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f); }

        public CollisionFlags Move(Vector3 pMotion)
        {
            Vector3 start = transform.position;
            transform.position = start + pMotion;
            _flags = Physics.MoveOut(this, pMotion);
            _velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            return _flags;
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

        /// <summary>
        /// Never set here, so always 0, unlike Unity, which gives -1 for a hit on any collider that
        /// is not a mesh collider.
        /// </summary>
        public int triangleIndex { get { return _triangleIndex; } }
    }

    public class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        private const float RestSpeed = 0.05f;
        private static readonly HashSet<long> _ignored = new HashSet<long>();
        private static Dictionary<long, Collider[]> _contacts = new Dictionary<long, Collider[]>();

        public static void IgnoreCollision(Collider pCollider1, Collider pCollider2)
        {
            _ignored.Add(PairKey(pCollider1, pCollider2));
        }

        public static bool Raycast(Vector3 pOrigin, Vector3 pDirection, float pDistance)
        {
            return RaycastAll(pOrigin, pDirection, pDistance, DefaultRaycastLayers).Length > 0;
        }

        public static bool Raycast(Ray pRay, out RaycastHit pHitInfo, float pDistance)
        {
            return Raycast(pRay, out pHitInfo, pDistance, DefaultRaycastLayers);
        }

        // The nearest hit along the ray.
        public static bool Raycast(Ray pRay, out RaycastHit pHitInfo, float pDistance, int pLayerMask)
        {
            pHitInfo = new RaycastHit();
            RaycastHit[] hits = RaycastAll(pRay.origin, pRay.direction, pDistance, pLayerMask);
            foreach (RaycastHit hit in hits)
            {
                if (pHitInfo.collider == null || hit.distance < pHitInfo.distance)
                {
                    pHitInfo = hit;
                }
            }
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray pRay, float pDistance)
        {
            return RaycastAll(pRay.origin, pRay.direction, pDistance, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Vector3 pOrigin, Vector3 pDirection, float pDistance, int pLayerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 direction = pDirection.normalized;
            foreach (Collider collider in Colliders())
            {
                float distance;
                Vector3 normal;
                // A ray that starts inside a box hits it here at distance 0, unlike Unity, where a
                // ray does not detect a collider its origin is inside.
                if ((pLayerMask & (1 << collider.gameObject.layer)) != 0 && EnterDistance(collider.bounds, pOrigin, direction, out distance, out normal) && distance <= pDistance)
                {
                    hits.Add(new RaycastHit { _collider = collider, _distance = distance, _normal = normal, _point = pOrigin + direction * distance });
                }
            }
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 pPosition, float pRadius)
        {
            return OverlapSphere(pPosition, pRadius, -1);
        }

        public static Collider[] OverlapSphere(Vector3 pPosition, float pRadius, int pLayerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider collider in Colliders())
            {
                Bounds bounds = collider.bounds;
                Vector3 closest = new Vector3(Mathf.Clamp(pPosition.x, bounds.min.x, bounds.max.x), Mathf.Clamp(pPosition.y, bounds.min.y, bounds.max.y), Mathf.Clamp(pPosition.z, bounds.min.z, bounds.max.z));
                if ((pLayerMask & (1 << collider.gameObject.layer)) != 0 && (closest - pPosition).sqrMagnitude <= pRadius * pRadius)
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        // One physics step: moves the bodies, then raises the collision and trigger messages of the pairs that touch.
        internal static void Step(float pDeltaTime)
        {
            List<Collider> colliders = Colliders();
            foreach (Rigidbody body in Bodies(colliders))
            {
                if (body.useGravity)
                {
                    body.velocity += gravity * pDeltaTime;
                }
                body.velocity *= Mathf.Max(0f, 1f - body.drag * pDeltaTime);
                body.angularVelocity *= Mathf.Max(0f, 1f - body.angularDrag * pDeltaTime);
                body.transform.position += body.velocity * pDeltaTime;
                body.transform.rotation = Quaternion.Euler(body.angularVelocity * (Mathf.Rad2Deg * pDeltaTime)) * body.transform.rotation;
                bool resting = false;
                foreach (Collider own in colliders)
                {
                    if (own.isTrigger || own.attachedRigidbody != body)
                    {
                        continue;
                    }
                    foreach (Collider other in colliders)
                    {
                        Vector3 push;
                        Rigidbody otherBody = other.attachedRigidbody;
                        if (other.isTrigger || otherBody == body || _ignored.Contains(PairKey(own, other)) || !Penetration(own.bounds, other.bounds, out push))
                        {
                            continue;
                        }
                        bool dynamicOther = otherBody != null && !otherBody.isKinematic;
                        float share = dynamicOther ? otherBody.mass / (body.mass + otherBody.mass) : 1f;
                        body.transform.position += push * share;
                        Vector3 axis = push.normalized;
                        float speed = Vector3.Dot(body.velocity, axis);
                        float otherSpeed = dynamicOther ? Vector3.Dot(otherBody.velocity, axis) : 0f;
                        if (speed < otherSpeed)
                        {
                            float common = dynamicOther ? (body.mass * speed + otherBody.mass * otherSpeed) / (body.mass + otherBody.mass) : 0f;
                            body.velocity += axis * ((dynamicOther ? 2f * common - speed : 0f) - speed);
                            if (dynamicOther)
                            {
                                otherBody.transform.position -= push * (1f - share);
                                otherBody.velocity += axis * (2f * common - otherSpeed - otherSpeed);
                                otherBody.WakeUp();
                            }
                        }
                        resting |= !dynamicOther && axis.y > 0.5f;
                    }
                }
                if (resting && body.velocity.magnitude < RestSpeed && body.angularVelocity.magnitude < RestSpeed)
                {
                    body.velocity = body.angularVelocity = Vector3.zero;
                    body.Sleep();
                }
            }
            RaiseContactMessages(colliders);
        }

        // Pushes a moving character controller out of the static colliders it overlaps, against its motion, and free bodies out of its way.
        internal static CollisionFlags MoveOut(CharacterController pController, Vector3 pMotion)
        {
            CollisionFlags flags = CollisionFlags.None;
            foreach (Collider other in Colliders())
            {
                Vector3 push;
                if (other == pController || other.isTrigger || other.transform.IsChildOf(pController.transform) || _ignored.Contains(PairKey(pController, other)) || !Penetration(pController.bounds, other.bounds, out push))
                {
                    continue;
                }
                Rigidbody body = other.attachedRigidbody;
                if (body != null && !body.isKinematic && Time.deltaTime > 0f)
                {
                    // A free body in the way is shoved out, taking the controller's speed; the controller goes on.
                    body.transform.position -= push;
                    body.velocity = pMotion / Time.deltaTime;
                    body.WakeUp();
                }
                else
                {
                    pController.transform.position += push;
                }
                Vector3 normal = push.normalized;
                flags |= normal.y > 0.5f ? CollisionFlags.Below : normal.y < -0.5f ? CollisionFlags.Above : CollisionFlags.Sides;
                Send(pController.gameObject, "OnControllerColliderHit", new ControllerColliderHit { _collider = other, _normal = normal, _point = pController.transform.position - normal * pController.radius });
            }
            return flags;
        }

        private static void RaiseContactMessages(List<Collider> pColliders)
        {
            Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();
            for (int i = 0; i < pColliders.Count; i++)
            {
                for (int j = i + 1; j < pColliders.Count; j++)
                {
                    Collider a = pColliders[i];
                    Collider b = pColliders[j];
                    Rigidbody bodyA = a.attachedRigidbody;
                    Rigidbody bodyB = b.attachedRigidbody;
                    bool moving = bodyA != null || bodyB != null || a is CharacterController || b is CharacterController;
                    if (bodyA != bodyB && moving && !_ignored.Contains(PairKey(a, b)) && Touch(a.bounds, b.bounds))
                    {
                        touching[PairKey(a, b)] = new Collider[] { a, b };
                    }
                }
            }
            foreach (KeyValuePair<long, Collider[]> pair in touching)
            {
                PairMessage(pair.Value, _contacts.ContainsKey(pair.Key) ? "Stay" : "Enter");
            }
            foreach (KeyValuePair<long, Collider[]> pair in _contacts)
            {
                if (!touching.ContainsKey(pair.Key) && pair.Value[0] && pair.Value[1])
                {
                    PairMessage(pair.Value, "Exit");
                }
            }
            _contacts = touching;
        }

        private static void PairMessage(Collider[] pPair, string pPhase)
        {
            Collider a = pPair[0];
            Collider b = pPair[1];
            if (a.isTrigger || b.isTrigger)
            {
                Send(a.gameObject, "OnTrigger" + pPhase, b);
                Send(b.gameObject, "OnTrigger" + pPhase, a);
                return;
            }
            Rigidbody bodyA = a.attachedRigidbody;
            Rigidbody bodyB = b.attachedRigidbody;
            if ((bodyA == null || bodyA.isKinematic) && (bodyB == null || bodyB.isKinematic))
            {
                return;
            }
            Vector3 relative = (bodyA != null ? bodyA.velocity : Vector3.zero) - (bodyB != null ? bodyB.velocity : Vector3.zero);
            Vector3 point = (a.bounds.center + b.bounds.center) * 0.5f;
            Vector3 normal = (a.bounds.center - b.bounds.center).normalized;
            Send(a.gameObject, "OnCollision" + pPhase, new Collision { _collider = b, _rigidbody = bodyB, _relativeVelocity = relative, _contacts = new ContactPoint[] { new ContactPoint { _point = point, _normal = normal } } });
            Send(b.gameObject, "OnCollision" + pPhase, new Collision { _collider = a, _rigidbody = bodyA, _relativeVelocity = -relative, _contacts = new ContactPoint[] { new ContactPoint { _point = point, _normal = -normal } } });
        }

        private static void Send(GameObject pTarget, string pMessage, object pValue)
        {
            foreach (Component component in pTarget._components.ToArray())
            {
                if (component is MonoBehaviour && ((MonoBehaviour)component).IsRunning())
                {
                    EngineHost.CallMessage(component, pMessage, pValue, true);
                }
            }
        }

        private static List<Collider> Colliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject gameObject in EngineHost.SceneObjects())
            {
                if (!gameObject._destroyed && gameObject.activeInHierarchy)
                {
                    foreach (Collider collider in gameObject.GetComponents<Collider>())
                    {
                        if (collider.enabled)
                        {
                            colliders.Add(collider);
                        }
                    }
                }
            }
            return colliders;
        }

        private static List<Rigidbody> Bodies(List<Collider> pColliders)
        {
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject gameObject in EngineHost.SceneObjects())
            {
                Rigidbody body = gameObject._destroyed || !gameObject.activeInHierarchy ? null : gameObject.GetComponent<Rigidbody>();
                if (body != null && !body.isKinematic && !body.IsSleeping() && (body.constraints & RigidbodyConstraints.FreezeAll) != RigidbodyConstraints.FreezeAll)
                {
                    bodies.Add(body);
                }
            }
            return bodies;
        }

        private static bool Touch(Bounds pA, Bounds pB)
        {
            pA.extents += Vector3.one * 0.01f;
            return pA.Intersects(pB);
        }

        // The shortest move that takes box A out of box B, if they overlap.
        private static bool Penetration(Bounds pA, Bounds pB, out Vector3 pPush)
        {
            pPush = Vector3.zero;
            float best = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                float up = pB.max[axis] - pA.min[axis];
                float down = pA.max[axis] - pB.min[axis];
                if (up <= 0.0001f || down <= 0.0001f)
                {
                    pPush = Vector3.zero;
                    return false;
                }
                float depth = Mathf.Min(up, down);
                if (depth < best)
                {
                    best = depth;
                    pPush = Vector3.zero;
                    pPush[axis] = up < down ? up : -down;
                }
            }
            return true;
        }

        // Where a ray enters a box (0 when it starts inside), and the face it enters through.
        private static bool EnterDistance(Bounds pBounds, Vector3 pOrigin, Vector3 pDirection, out float pDistance, out Vector3 pNormal)
        {
            float near = 0f;
            float far = float.MaxValue;
            pNormal = -pDirection;
            pDistance = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Mathf.Abs(pDirection[axis]) < 1e-6f)
                {
                    if (pOrigin[axis] < pBounds.min[axis] || pOrigin[axis] > pBounds.max[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (pBounds.min[axis] - pOrigin[axis]) / pDirection[axis];
                float t2 = (pBounds.max[axis] - pOrigin[axis]) / pDirection[axis];
                if (Mathf.Min(t1, t2) > near)
                {
                    near = Mathf.Min(t1, t2);
                    pNormal = Vector3.zero;
                    pNormal[axis] = pDirection[axis] > 0f ? -1f : 1f;
                }
                far = Mathf.Min(far, Mathf.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            pDistance = near;
            return true;
        }

        private static long PairKey(Object pA, Object pB)
        {
            long a = pA.GetInstanceID();
            long b = pB.GetInstanceID();
            return a < b ? (a << 32) ^ (uint)b : (b << 32) ^ (uint)a;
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
