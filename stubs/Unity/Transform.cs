// Stand-in for Unity's Transform and RectTransform: a real hierarchy with position, rotation and
// scale through parents. A RectTransform's anchors meet at its parent's pivot, so anchoredPosition
// is the local position's x and y.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => m_Parent;

        public int childCount => m_Children.Count;

        public Transform GetChild(int index) => m_Children[index];

        public void SetAsFirstSibling()
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent?.m_Children.Insert(0, this);
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var position = this.position;
            var rotation = this.rotation;
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            // Only position and rotation are kept here; Unity also changes localScale so that the
            // world scale stays as it was.
            if (worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
            }
            if (gameObject.activeInHierarchy)
            {
                Runtime.Wake(gameObject);
            }
        }

        public Vector3 position
        {
            get => m_Parent != null ? m_Parent.TransformPoint(localPosition) : localPosition;
            set => localPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => m_Parent != null ? m_Parent.rotation * localRotation : localRotation;
            set => localRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return m_Parent != null ? m_Parent.TransformPoint(local) : local;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = m_Parent != null ? m_Parent.InverseTransformPoint(point) : point;
            return Vector3.Scale(Inverse(localScale), Quaternion.Inverse(localRotation) * (local - localPosition));
        }

        public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));

        public Vector3 TransformVector(Vector3 vector)
        {
            var local = localRotation * Vector3.Scale(localScale, vector);
            return m_Parent != null ? m_Parent.TransformVector(local) : local;
        }

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            var local = m_Parent != null ? m_Parent.InverseTransformVector(vector) : vector;
            return Vector3.Scale(Inverse(localScale), Quaternion.Inverse(localRotation) * local);
        }

        internal virtual void CopyFrom(Transform source)
        {
            localPosition = source.localPosition;
            localRotation = source.localRotation;
            localScale = source.localScale;
            m_GameObject = source.m_GameObject;
            m_Parent = source.m_Parent;
            m_Children.AddRange(source.m_Children);
            if (m_Parent != null)
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(source)] = this;
            }
            foreach (var child in m_Children)
            {
                child.m_Parent = this;
            }
        }

        static Vector3 Inverse(Vector3 scale) => new Vector3(1f / scale.x, 1f / scale.y, 1f / scale.z);
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>The rect in local space: its corner lies at minus the pivot times the size.</summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            if (source is RectTransform rectTransform)
            {
                sizeDelta = rectTransform.sizeDelta;
                pivot = rectTransform.pivot;
            }
        }
    }
}
