/*
 * Asset type for a nested pack whose children are packs that carry a level.
 */
using UnityEngine;

namespace Products
{
    [CreateAssetMenu(menuName = "Products/Packs/NestedProductsPackWithLevel")]
    public class NestedProductsPackWithLevel: NestedProductsPack<ProductsPackWithLevel>
    {        
    }
}
