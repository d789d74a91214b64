/*
 * Nested pack of weighted child packs that copies its children into a WeightedList for weighted
 * selection.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Packs/NestedProductsPackWithWeight")]
    public class NestedProductsPackWithWeight : NestedProductsPack<ProductsPackWithWeight>
    {
        protected WeightedList<ProductsPackWithWeight> m_WeightedPacks = new WeightedList<ProductsPackWithWeight>();

        public WeightedList<ProductsPackWithWeight> WeightedPacks
        {
            get
            {
                return m_WeightedPacks;
            }
        }

        /// <summary>
        /// Runs the base enable first, then clears the list and refills it from m_ChildPacks, so
        /// repeated enables never leave duplicate entries.
        /// </summary>
        void OnEnable()
        {
            base.OnEnable();
            m_WeightedPacks.Clear();
            m_WeightedPacks.AddRange(m_ChildPacks);
        }
    }
}
