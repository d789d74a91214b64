/*
 * Creatable asset type: a products pack specialised for Product items.
 */
using UnityEngine;

namespace Products
{
    [CreateAssetMenu(menuName = "Products/Packs/ProductsPack")]
    public class ProductsPack : BaseGenericProductsPack<Product>
    {
    }
}
