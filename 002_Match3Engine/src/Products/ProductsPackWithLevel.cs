/*
 * Products pack asset that adds a level number, set in the inspector and read-only from code.
 */
using UnityEngine;

namespace Products
{
    [CreateAssetMenu(menuName = "Products/Packs/ProductsPackWithLevel")]
    public class ProductsPackWithLevel: ProductsPack
    {
        [SerializeField] 
        protected int m_Level;

        public int Level
        {
            get { return m_Level;}
        }
    }
}
