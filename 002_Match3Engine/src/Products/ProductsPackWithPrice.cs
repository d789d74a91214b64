/*
 * Products pack with an integer price set in the inspector; NestedProductsPackWithPrice groups
 * packs of this type.
 */
using UnityEngine;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Packs/ProductsPackWithPrice")]
    public class ProductsPackWithPrice : ProductsPack
    {
        [SerializeField]
        protected int m_Price;

        public int Price
        {
            get
            {
                return m_Price;
            }
        }
    }
}
