// Stand-in for the Unity engine (Transform, RectTransform): the hierarchy and stored local values. World values
// compose the parent chain (position, rotation, and scale per axis); a RectTransform's anchored position is its
// local position, and its rect comes from sizeDelta, the anchors and the parent's rect.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// World values are recomputed from the parent chain on every read and never cached, and world
    /// setters turn a value back into local values through the parent's inverse. SetParent moves
    /// the object from one child list, or the scene's list of root objects, to another and then
    /// hands the object back to the engine.
    /// </summary>
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        public bool hasChanged { get; set; } = true;
        public Vector3 localPosition { get => lp; set { lp = value; hasChanged = true; } }
        public Quaternion localRotation { get => lr; set { lr = value; hasChanged = true; } }
        public Vector3 localScale { get => ls; set { ls = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent is null ? lp : m_Parent.TransformPoint(lp);
            set => localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent is null ? lr : m_Parent.rotation * lr;
            set => localRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_Parent is null ? ls : Vector3.Scale(m_Parent.lossyScale, ls);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p) => Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale);

        // A zero scale divides nothing (Unity has no inverse there either).
        static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
            if (relativeTo == Space.Self) localRotation = lr * q; else rotation = q * rotation;
        }

        /// <summary>Turns forward towards the point, keeping world up.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            var d = (worldPosition - position).normalized;
            if (d == Vector3.zero) return;
            rotation = Quaternion.Euler(new Vector3(-(float)Math.Asin(d.y) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0));
        }

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public Transform root => m_Parent is null ? this : m_Parent.root;
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public IEnumerator GetEnumerator() { for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i]; }

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>Moves under p (null: a root of the scene); activation changes send OnEnable/OnDisable.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Siblings?.Remove(this);
            Attach(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p is null ? scale : Divide(scale, p.lossyScale);
            }
            Engine.Sync(gameObject);
        }

        // Root objects of the scene are the siblings of one another; a placeholder asset's root has none.
        internal List<Transform> Siblings => m_Parent is object ? m_Parent.m_Children : gameObject.m_Asset ? null : Engine.roots;

        internal void Attach(Transform p)
        {
            m_Parent = p;
            Siblings?.Add(this);
        }

        public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? 0;

        public void SetSiblingIndex(int index)
        {
            var s = Siblings;
            if (s == null) return;
            s.Remove(this);
            s.Insert(Math.Clamp(index, 0, s.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>The descendant at the path of child names separated by '/'; on a placeholder, the missing part of
        /// the path is made of new child placeholders.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                var next = t.m_Children.FirstOrDefault(c => c.name == part);
                if (next is null)
                {
                    // Unity's Find gives null for any missing part of the path; growing new
                    // children happens only on this stub's placeholders.
                    if (!t.gameObject.m_Placeholder) return null;
                    next = new GameObject(part, t, t.gameObject.m_Asset, true) { m_Placeholder = true }.transform;
                }
                t = next;
            }
            return t;
        }

        internal virtual void CopyTo(Transform t)
        {
            t.lp = lp; t.lr = lr; t.ls = ls;
        }

        // AddComponent<RectTransform> on an object with a plain Transform.
        internal void ReplaceWithRect()
        {
            var rt = new RectTransform { m_GameObject = m_GameObject, m_Parent = m_Parent, m_Children = m_Children };
            CopyTo(rt);
            foreach (var c in m_Children) c.m_Parent = rt;
            var s = Siblings;
            if (s != null) s[s.IndexOf(this)] = rt;
            m_GameObject.m_Components[0] = rt;
            m_Destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }

        Vector2 Size => parent is RectTransform p ? sizeDelta + Scale(p.Size, anchorMax - anchorMin) : sizeDelta;
        static Vector2 Scale(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);

        public Rect rect
        {
            get { var s = Size; return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y); }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                var d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Scale(d, pivot);
            }
        }

        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            if (t is RectTransform r) { r.anchorMin = anchorMin; r.anchorMax = anchorMax; r.pivot = pivot; r.sizeDelta = sizeDelta; }
        }
    }
}
