/*
 * Generic base for a pack that holds a serialized list of products of one type. On enable it
 * points every non-null product back at this pack, and Use and both Track overloads forward to
 * each product in list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Products
{
    public abstract class BaseGenericProductsPack <T>: BaseProductsPack where T: BaseProduct
    {
        [SerializeField]
        protected List<T> m_Products = new List<T>();

        public List<T> Products
        {
            get { return m_Products; }
        }

        protected virtual void OnEnable()
        {
            for (var i = 0; i < m_Products.Count; ++i)
            {
                var product = m_Products[i];
                
                if (product != null)
                {
                    product.ParentProductsPack = this;
                }
            }
        }
        
        
        public override void Use()
        {
            for (var i = 0; i < m_Products.Count; ++i)
            {
                var product = m_Products[i];

                product.Use();
            }
        }

        /// <summary>
        /// productActionId is not passed on; each product gets its parameterless Track.
        /// </summary>
        public override void Track(int productActionId)
        {
            for (var i = 0; i < m_Products.Count; ++i)
            {
                var product = m_Products[i];
                product.Track();
            }
        }

        public override void Track(int productActionId, string adsPlacement)
        {
            for (var i = 0; i < m_Products.Count; ++i)
            {
                var product = m_Products[i];
                product.Track(productActionId, adsPlacement);
            }
        }

        public override List<BaseProduct> GetBaseProducts()
        {
            // Returns a new list with each item upcast, so adding to it leaves m_Products
            // unchanged.
            return this.Products.ConvertAll(x => (BaseProduct) x);
        }

        /// <summary>
        /// Reports the item type T of this pack.
        /// </summary>
        public virtual Type GetProductType()
        {
            return typeof(T);
        }
    }
}
