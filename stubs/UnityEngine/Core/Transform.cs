// Stand-in for UnityEngine.Transform: the parent/child tree, sibling order and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        #region Hierarchy

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return m_Parent == null ? this : m_Parent.root; }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent)
            {
                return;
            }
            for (Transform t = p; t != null; t = t.m_Parent)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make a transform its own descendant.");
                    return;
                }
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            gameObject.m_Scene = gameObject.scene;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                gameObject.Activate(!wasActive);
            }
        }

        static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return m_Children[index];
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.name == part)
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

        /// <summary>
        /// A root transform always reports 0 here, whereas Unity gives its place among the scene's
        /// root objects.
        /// </summary>
        public int GetSiblingIndex()
        {
            return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // Roots are left where they are, whereas Unity reorders them among the scene's root
            // objects.
            if (m_Parent == null)
            {
                return;
            }
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        /// <summary>
        /// This enumerates a snapshot of the children, so reparenting or destroying children inside
        /// a foreach doesn't change the loop, whereas Unity walks the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        #endregion

        #region Space

        public virtual Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// The lossy scale is the per-axis product of local scales with no account of rotation, so
        /// under rotated, non-uniformly scaled parents it differs from Unity's value, and
        /// SetParent's scale keeping inherits this.
        /// </summary>
        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + localPosition;
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            v = Quaternion.Inverse(m_LocalRotation) * (v - localPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Rotate(Vector3 eulers)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
        }

        #endregion

        // Instantiate: a copy of this transform's own values (not its tree).
        internal virtual void CopyTo(Transform t)
        {
            t.m_LocalPosition = m_LocalPosition;
            t.m_LocalRotation = m_LocalRotation;
            t.m_LocalScale = m_LocalScale;
        }

        // AddComponent<RectTransform>: the new transform takes this one's place in the tree.
        internal void MoveTo(Transform t)
        {
            CopyTo(t);
            t.m_Parent = m_Parent;
            if (m_Parent != null)
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = t;
            }
            t.localPosition = m_LocalPosition;
            foreach (Transform child in m_Children)
            {
                child.m_Parent = t;
                t.m_Children.Add(child);
            }
            m_Children.Clear();
            m_Parent = null;
            m_Destroyed = true;
        }
    }

    public class UnityException : System.Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }

    public class MissingReferenceException : System.Exception
    {
        public MissingReferenceException()
        {
        }

        public MissingReferenceException(string message) : base(message)
        {
        }
    }
}
