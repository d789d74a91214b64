// Stand-in for UnityEngine.Bounds: an axis-aligned box given by its center and size.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Extents * 2f; set => m_Extents = value * 0.5f; }
    }
}
