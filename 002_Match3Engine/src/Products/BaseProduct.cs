/*
 * Abstract serializable product with a configured count and a link to the pack that owns it, which
 * BaseGenericProductsPack sets in OnEnable. Subclasses define how the product is used, whether it
 * can be used and how each kind of tracking is reported.
 */
using System;
using UnityEngine;

namespace Products
{
    [Serializable]
    public abstract class BaseProduct
    {
        [SerializeField]
        protected int m_Count;

        protected BaseProductsPack m_ParentProductsPack;

        public int Count
        {
            get { return m_Count; }
        }

        public virtual BaseProductsPack ParentProductsPack
        {
            get { return m_ParentProductsPack; }
            set { m_ParentProductsPack = value; }
        }

        public abstract void Use();
        public abstract bool CanBeUsed();
        public abstract void Track();
        public abstract void Track(int productActionId, string adsPlacement);
        public abstract void Track(int productActionId, int count);
        public abstract void Track(string category, string levelSourceTypeId = "none");
        public abstract void TrackProductMovement(string action, string triggerId, string triggerSourceId);
    }
}
