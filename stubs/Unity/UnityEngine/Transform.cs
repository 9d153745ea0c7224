// Stand-in for Unity's UnityEngine.Transform and UnityEngine.RectTransform: the place of a GameObject in the
// hierarchy (parent, children) and in space (local and world position, rotation, scale; a UI rectangle's size and
// anchored position, with anchors and pivot at the centre). Transform.Find of a missing child creates it, as the
// prefab would have held it.
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 _localPosition = Vector3.zero;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
            {
                // Unity throws a UnityException for an index out of range, while this stub throws
                // ArgumentOutOfRangeException instead.
                throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            }
            return m_Children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            for (var t = parent; t != null; t = t.m_Parent)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make a transform the child of itself or of one of its children.");
                    return;
                }
            }
            var position = this.position;
            var rotation = this.rotation;
            var scale = lossyScale;
            var oldRoot = root.gameObject;
            var before = Engine.LiveActiveSet(gameObject);

            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
            else if (oldRoot != gameObject)
            {
                // A child taken out to the root stays in the scene it was in.
                gameObject.m_DontDestroyOnLoad = oldRoot.m_DontDestroyOnLoad;
                gameObject.m_IsPrefabAsset = oldRoot.m_IsPrefabAsset;
            }

            if (worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
                var parentScale = parent != null ? parent.lossyScale : Vector3.one;
                _localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
            }
            Engine.ApplyActivation(gameObject, before);
        }

        // Attaches without keeping the world pose and without life-cycle messages (used while cloning).
        internal void AttachRaw(Transform parent)
        {
            m_Parent = parent;
            parent?.m_Children.Add(this);
        }

        // Finds a descendant by a relative path ("Child/Grandchild"), inactive ones included; missing parts are created.
        public Transform Find(string n)
        {
            // Unity's Find returns null when some part of the path has no matching child. This
            // stub instead creates each missing part as a new GameObject under the current
            // transform and carries on from it, so the result is never null.
            var t = this;
            foreach (var segment in (n ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var next = t.m_Children.FirstOrDefault(c => c.gameObject.name == segment && IsAlive(c));
                if (next == null)
                {
                    var created = new GameObject(segment);
                    created.transform.AttachRaw(t);
                    next = created.transform;
                }
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToList().GetEnumerator();
        }

        // ---- space ----

        private static float Divide(float a, float b)
        {
            return Math.Abs(b) < 1e-12f ? a : a / b;
        }

        private static Vector3 Multiply(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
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
            get { return m_Parent != null ? m_Parent.TransformPoint(_localPosition) : _localPosition; }
            set { _localPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return m_Parent != null ? m_Parent.rotation * _localRotation : _localRotation; }
            set { _localRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent != null ? Multiply(m_Parent.lossyScale, _localScale) : _localScale; }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            _localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        // Local point to world point: scale, rotate and move through every level up to the root.
        public Vector3 TransformPoint(Vector3 position)
        {
            var p = _localPosition + _localRotation * Multiply(_localScale, position);
            return m_Parent != null ? m_Parent.TransformPoint(p) : p;
        }

        internal Vector3 InverseTransformPoint(Vector3 position)
        {
            var p = m_Parent != null ? m_Parent.InverseTransformPoint(position) : position;
            p = Quaternion.Inverse(_localRotation) * (p - _localPosition);
            return new Vector3(Divide(p.x, _localScale.x), Divide(p.y, _localScale.y), Divide(p.z, _localScale.z));
        }
    }

    public sealed class RectTransform : Transform
    {
        private Vector2 _sizeDelta = new Vector2(100f, 100f);

        // Anchors and pivot sit at the centres, so the size is sizeDelta and the anchored position is the local one.
        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            // This rectangle is always centred on the local origin because the stub has no anchors
            // or pivot. In Unity, rect depends on the pivot and, with stretched anchors, on the
            // parent's size.
            get { return new Rect(-_sizeDelta.x * 0.5f, -_sizeDelta.y * 0.5f, _sizeDelta.x, _sizeDelta.y); }
        }

        // Bottom-left, top-left, top-right, bottom-right corners in world space.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }
    }
}
