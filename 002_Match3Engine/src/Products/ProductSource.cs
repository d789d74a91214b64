/*
 * Abstract ScriptableObject describing a product that can be granted: subclasses perform the grant
 * in DoAction, supply its UI and report the current balance, while the serialized id, product id
 * and name are exposed read-only.
 */
using UnityEngine;

namespace Products
{
    public abstract class ProductSource : ScriptableObject
    {
        [SerializeField]
        protected string m_Id;
        [SerializeField]
        protected int m_ProductId;
        [SerializeField]
        protected string m_ProductName;

        public abstract void DoAction(int count);
        public abstract UIBaseProduct GetUI();
        public abstract int GetProductBalance();

        public string Id
        {
            get
            {
                return m_Id;
            }
        }

        public int ProductId
        {
            get
            {
                return m_ProductId;
            }
        }

        public string ProductName
        {
            get
            {
                return m_ProductName;
            }
        }

        /// <summary>
        /// Returns true unless a subclass overrides it.
        /// </summary>
        public virtual bool CanBeDone()
        {
            return true;
        }
    }
}
