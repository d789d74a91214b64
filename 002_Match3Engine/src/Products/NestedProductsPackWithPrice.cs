/*
 * Asset type for a nested pack whose children are ProductsPackWithPrice packs.
 */
using UnityEngine;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Packs/NestedProductsPackWithPrice")]
    public class NestedProductsPackWithPrice : NestedProductsPack<ProductsPackWithPrice>
    {
    }
}
