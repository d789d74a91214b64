/*
 * A products pack made of child packs that forwards Use and both Track calls to each child in list
 * order. Children take this pack's SourceId and SourceTypeId, copied in OnEnable and again every
 * time ChildPacks is read, so ids set after loading reach the children through the getter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Products
{
    public abstract class NestedProductsPack<T> : BaseProductsPack where T : BaseProductsPack
    {
        [SerializeField]
        protected List<T> m_ChildPacks = new List<T>();

        public List<T> ChildPacks
        {
            get
            {
                for (int i = 0; i < m_ChildPacks.Count; i++)
                {
                    T v = m_ChildPacks[i];
                    // Null entries in the serialized list are skipped when copying ids.
                    if (v != null)
                    {
                        v.SourceId = SourceId;
                        v.SourceTypeId = SourceTypeId;
                    }
                }
                return m_ChildPacks;
            }
        }

        protected virtual void OnEnable()
        {
            for (int i = 0; i < m_ChildPacks.Count; i++)
            {
                T v = m_ChildPacks[i];
                if (v != null)
                {
                    v.SourceId = SourceId;
                    v.SourceTypeId = SourceTypeId;
                }
            }
        }

        /// <summary>
        /// Works on the raw list, so each child carries only the ids copied in OnEnable or at the
        /// last ChildPacks read.
        /// </summary>
        public override void Use()
        {
            for (int i = 0; i < m_ChildPacks.Count; i++)
            {
                T v = m_ChildPacks[i];
                v.Use();
            }
        }

        public override void Track()
        {
            for (int i = 0; i < m_ChildPacks.Count; i++)
            {
                T v = m_ChildPacks[i];
                v.Track();
            }
        }

        public override void Track(int productActionId, string adsPlacement)
        {
            for (int i = 0; i < m_ChildPacks.Count; i++)
            {
                T v = m_ChildPacks[i];
                v.Track(productActionId, adsPlacement);
            }
        }
    }
}
