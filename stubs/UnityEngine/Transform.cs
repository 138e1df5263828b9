// Stand-in for Unity's Transform and RectTransform. Every GameObject's transform is a RectTransform; local
// values only (no world space), anchoredPosition is the local x/y.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent link and its ordered child list in step, holding local position, scale and
    /// angles as plain values.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> m_Children = new List<Transform>();

        Transform m_Parent;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles { get; set; }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public int childCount { get { return m_Children.Count; } }

        /// <summary>
        /// Only the local values are kept here, unlike Unity's default SetParent, which changes
        /// them to keep the world position.
        /// </summary>
        public void SetParent(Transform parent)
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            m_Parent?.m_Children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        /// <summary>
        /// Only direct children are matched by exact name in this stub; Unity also follows
        /// slash-separated paths to deeper descendants.
        /// </summary>
        public Transform Find(string name)
        {
            return m_Children.Find(child => child.gameObject.name == name);
        }

        public void SetAsLastSibling()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.m_Children.Add(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public enum Edge { Left, Right, Top, Bottom }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// The size is stored as sizeDelta as given, whereas Unity subtracts the parent's stretch
        /// between the anchors.
        /// </summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }

        // Anchors the rect to one edge of its parent, inset from it, with the given size along that axis.
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool horizontal = edge == Edge.Left || edge == Edge.Right;
            float anchor = (edge == Edge.Right || edge == Edge.Top) ? 1 : 0;
            float pivotValue = horizontal ? pivot.x : pivot.y;
            float position = anchor == 1 ? -inset - size * (1 - pivotValue) : inset + size * pivotValue;
            SetSizeWithCurrentAnchors(horizontal ? Axis.Horizontal : Axis.Vertical, size);
            if (horizontal)
            {
                anchorMin = new Vector2(anchor, anchorMin.y);
                anchorMax = new Vector2(anchor, anchorMax.y);
                anchoredPosition = new Vector2(position, anchoredPosition.y);
            }
            else
            {
                anchorMin = new Vector2(anchorMin.x, anchor);
                anchorMax = new Vector2(anchorMax.x, anchor);
                anchoredPosition = new Vector2(anchoredPosition.x, position);
            }
        }
    }
}
