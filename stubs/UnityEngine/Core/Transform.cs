// Stand-in for UnityEngine.Transform (engine not available here): the hierarchy with local and
// world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> _children = new List<Transform>();
        [NonSerialized] private Vector3 _localPosition = Vector3.zero;
        [NonSerialized] private Quaternion _localRotation = Quaternion.identity;
        [NonSerialized] private Vector3 _localScale = Vector3.one;

        internal Transform()
        {
        }

        internal void CopyLocal(Transform pSource)
        {
            _localPosition = pSource._localPosition;
            _localRotation = pSource._localRotation;
            _localScale = pSource._localScale;
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { _localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        /// <summary>
        /// Read-only here; in Unity, right and up can also be set to turn the transform.
        /// </summary>
        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        /// <summary>
        /// Read-only here, unlike Unity, where setting up rotates the transform to match.
        /// </summary>
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        internal void SetParent(Transform pParent, bool pKeepWorld)
        {
            if (pParent == _parent)
            {
                return;
            }
            if (pParent != null && pParent.IsChildOf(this))
            {
                // The engine refuses a parent that is the transform itself or one of its children.
                Debug.LogError("Cannot set the parent of " + name + " to itself or one of its children");
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            List<GameObject> subtree = EngineHost.Subtree(gameObject);
            List<bool> before = EngineHost.ActiveStates(subtree);
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = pParent;
            if (_parent != null)
            {
                _parent._children.Add(this);
            }
            if (pKeepWorld)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                _localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            EngineHost.ActivationChanged(subtree, before);
        }

        private static float Divide(float pValue, float pBy)
        {
            return pBy == 0f ? pValue : pValue / pBy;
        }

        public Transform GetChild(int pIndex)
        {
            return _children[pIndex];
        }

        public int GetChildCount()
        {
            return _children.Count;
        }

        public void DetachChildren()
        {
            foreach (Transform child in _children.ToArray())
            {
                child.parent = null;
            }
        }

        public Transform Find(string pPath)
        {
            Transform current = this;
            foreach (string part in pPath.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current._children)
                {
                    if (child.name == part && !child._destroyed)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string pPath)
        {
            return Find(pPath);
        }

        public bool IsChildOf(Transform pParent)
        {
            for (Transform current = this; current != null; current = current._parent)
            {
                if (current == pParent)
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        public Vector3 TransformPoint(Vector3 pPoint)
        {
            Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, pPoint);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 TransformPoint(float pX, float pY, float pZ)
        {
            return TransformPoint(new Vector3(pX, pY, pZ));
        }

        public Vector3 InverseTransformPoint(Vector3 pPoint)
        {
            Vector3 inParent = _parent == null ? pPoint : _parent.InverseTransformPoint(pPoint);
            Vector3 unrotated = Quaternion.Inverse(_localRotation) * (inParent - _localPosition);
            return new Vector3(Divide(unrotated.x, _localScale.x), Divide(unrotated.y, _localScale.y), Divide(unrotated.z, _localScale.z));
        }

        public Vector3 TransformDirection(Vector3 pDirection)
        {
            return rotation * pDirection;
        }

        public Vector3 InverseTransformDirection(Vector3 pDirection)
        {
            return Quaternion.Inverse(rotation) * pDirection;
        }

        public void Translate(Vector3 pTranslation)
        {
            Translate(pTranslation, Space.Self);
        }

        public void Translate(Vector3 pTranslation, Space pRelativeTo)
        {
            position += pRelativeTo == Space.Self ? TransformDirection(pTranslation) : pTranslation;
        }

        public void Translate(float pX, float pY, float pZ)
        {
            Translate(new Vector3(pX, pY, pZ), Space.Self);
        }

        public void Translate(float pX, float pY, float pZ, Space pRelativeTo)
        {
            Translate(new Vector3(pX, pY, pZ), pRelativeTo);
        }

        public void Rotate(Vector3 pEulerAngles)
        {
            Rotate(pEulerAngles, Space.Self);
        }

        public void Rotate(Vector3 pEulerAngles, Space pRelativeTo)
        {
            Quaternion delta = Quaternion.Euler(pEulerAngles);
            if (pRelativeTo == Space.Self)
            {
                _localRotation = _localRotation * delta;
            }
            else
            {
                rotation = delta * rotation;
            }
        }

        public void Rotate(float pX, float pY, float pZ)
        {
            Rotate(new Vector3(pX, pY, pZ), Space.Self);
        }

        public void Rotate(float pX, float pY, float pZ, Space pRelativeTo)
        {
            Rotate(new Vector3(pX, pY, pZ), pRelativeTo);
        }

        public void Rotate(Vector3 pAxis, float pAngle)
        {
            Rotate(pAxis, pAngle, Space.Self);
        }

        public void Rotate(Vector3 pAxis, float pAngle, Space pRelativeTo)
        {
            Quaternion delta = Quaternion.AngleAxis(pAngle, pAxis);
            if (pRelativeTo == Space.Self)
            {
                _localRotation = _localRotation * delta;
            }
            else
            {
                rotation = delta * rotation;
            }
        }

        public void LookAt(Transform pTarget)
        {
            LookAt(pTarget.position, Vector3.up);
        }

        public void LookAt(Transform pTarget, Vector3 pWorldUp)
        {
            LookAt(pTarget.position, pWorldUp);
        }

        public void LookAt(Vector3 pWorldPosition)
        {
            LookAt(pWorldPosition, Vector3.up);
        }

        public void LookAt(Vector3 pWorldPosition, Vector3 pWorldUp)
        {
            Vector3 direction = pWorldPosition - position;
            if (direction.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(direction, pWorldUp);
            }
        }
    }
}
