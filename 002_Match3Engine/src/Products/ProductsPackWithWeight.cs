/*
 * Products pack carrying a float weight through IWeightObject, which lets
 * NestedProductsPackWithWeight put it into a WeightedList.
 */
using UnityEngine;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Packs/ProductsPackWithWeight")]
    public class ProductsPackWithWeight : ProductsPack, IWeightObject
    {
        [SerializeField]
        protected float m_Weight;

        public float Weight
        {
            get
            {
                return m_Weight;
            }
        }
    }
}
