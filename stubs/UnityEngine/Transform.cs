// Stand-in for the Unity engine (UnityEngine): the Transform / RectTransform hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_Children = new List<Transform>();
        Transform m_Parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // World position is the parents' positions summed, ignoring their rotation and scale,
            // and rotation below ignores the parents' rotation; Unity's world values account for
            // all three.
            get => m_Parent == null ? localPosition : m_Parent.position + localPosition;
            set => localPosition = m_Parent == null ? value : value - m_Parent.position;
        }

        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Vector3 eulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }

        public Transform root => m_Parent == null ? this : m_Parent.root;

        public int childCount => m_Children.Count;

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>Moves the transform under the parent, last among its children (under the same parent it stays in place).</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent && !ReferenceEquals(p, null)) return;
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            m_Parent?.m_Children.Remove(this);
            if (m_Parent == null && p != null) gameObject.m_Scene = null;
            if (p == null) gameObject.m_Scene = m_Parent?.root.gameObject.m_Scene ?? gameObject.m_Scene;
            m_Parent = p;
            p?.m_Children.Add(this);
            if (worldPositionStays) position = world;
            bool isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive) StandInPlayer.Awaken(gameObject);
            else if (wasActive && !isActive) StandInPlayer.Disable(gameObject);
        }

        /// <summary>A child past the end is made blank, as an unwritten scene would hold it.</summary>
        public Transform GetChild(int index)
        {
            // Unity throws for any index at or past childCount; here only a negative index throws.
            if (index < 0) throw new UnityException("Transform child out of bounds");
            while (m_Children.Count <= index)
                new GameObject("Blank" + m_Children.Count).transform.SetParent(this, false);
            return m_Children[index];
        }

        /// <summary>
        /// Matches direct children by name only, so a path such as "a/b" finds nothing, unlike
        /// Unity's Find.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform c in m_Children)
                if (c.name == n || c.gameObject.name == n) return c;
            return null;
        }

        public bool IsChildOf(Transform p) => this == p || (m_Parent != null && m_Parent.IsChildOf(p));

        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        internal virtual void CopyTo(Transform t)
        {
            t.localPosition = localPosition;
            t.localScale = localScale;
            t.localRotation = localRotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Stored apart from sizeDelta and anchoredPosition, while Unity derives offsetMin and
        /// offsetMax from them.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }

        /// <summary>The rectangle: sizeDelta plus the stretch the anchors give inside the parent.</summary>
        public Rect rect
        {
            get
            {
                Vector2 parentSize = parent is RectTransform p ? p.rect.size : new Vector2(Screen.width, Screen.height);
                float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * parentSize.x;
                float h = sizeDelta.y + (anchorMax.y - anchorMin.y) * parentSize.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            var r = (RectTransform)t;
            r.sizeDelta = sizeDelta; r.anchorMin = anchorMin; r.anchorMax = anchorMax; r.pivot = pivot;
            r.offsetMin = offsetMin; r.offsetMax = offsetMax;
        }
    }

    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
