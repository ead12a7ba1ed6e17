// Stand-in for the Unity engine API: Transform and RectTransform (simple additive position model).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position and place in the scene tree; enumerates its child transforms.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_LocalPosition;

        internal Transform() { }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 position
        {
            // World position is the sum of local positions up the parent chain; unlike Unity, a
            // parent's rotation and scale are ignored.
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
            set => m_LocalPosition = m_Parent == null ? value : value - m_Parent.position;
        }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }
        /// <summary>
        /// Stored apart from localEulerAngles, so setting one leaves the other unchanged, unlike
        /// Unity, where both read and write the same rotation.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent) return;
            for (var p = parent; p != null; p = p.m_Parent) if (p == this) return;
            var world = position;
            if (m_Parent != null) m_Parent.children.Remove(this);
            else Engine.RemoveRoot(go);
            m_Parent = parent;
            if (parent != null) parent.children.Add(this);
            else if (go.inScene) Engine.AddRoot(go);
            if (worldPositionStays) position = world;
            if (go.inScene && !go.destroyed) Engine.Refresh(go);
        }

        public void SetAsLastSibling()
        {
            if (m_Parent != null) { m_Parent.children.Remove(this); m_Parent.children.Add(this); }
            else if (go.inScene) { Engine.RemoveRoot(go); Engine.AddRoot(go); }
        }
        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);
    }

    /// <summary>The transform of every GameObject here.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }
}
