/*
 * Pack of weighted child packs that returns one product per child. It either replays stored
 * indexes or draws new ones and hands them back to the caller through the ref array.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Products
{
    [CreateAssetMenu(menuName = "Products/Packs/NestedWeightedPack")]
    public class NestedWeightedProductsPack : NestedProductsPack<WeightedProductsPack>
    {        
        protected void GetProductsByIndexes(List<Product> outProducts, int[] indexes)
        {
            for (int i = 0; i < m_ChildPacks.Count; i++)
            {
                WeightedProductsPack packsItem = m_ChildPacks[i];
                int currentProductIndex = indexes[i];
                packsItem.RandomIndex = indexes[i];

                // Out-of-range indexes are skipped, so fewer products than children can come back,
                // although RandomIndex is still set.
                if (currentProductIndex < packsItem.Products.Count)
                {
                    WeightedProduct wProduct = packsItem.Products[currentProductIndex];
                    outProducts.Add(wProduct);
                }
            }
        }

        protected void GetRandomProductsByIndexes(List<Product> outProducts, ref int[] indexes)
        {
            // Replaces the caller's array, so the drawn indexes can be stored and passed back
            // later to reproduce the same products.
            indexes = new int[m_ChildPacks.Count];
            for (int i = 0; i < m_ChildPacks.Count; i++)
            {
                WeightedProductsPack packsItem = m_ChildPacks[i];
                WeightedProduct wProduct = packsItem.WeightedProducts.GetRandomWeightedItem(out indexes[i]);
                packsItem.RandomIndex = indexes[i];
                outProducts.Add(wProduct);
            }
        }

        public virtual List<Product> GetWeightedProducts(ref int[] randomIndexes)
        {
            List<Product> products = new List<Product>();

            // Stored indexes are reused only when their count matches the child count; null or a
            // mismatched length triggers a fresh draw.
            if (randomIndexes != null && randomIndexes.Length == m_ChildPacks.Count)
            {
                GetProductsByIndexes(products, randomIndexes);
            }
            else
            {
                GetRandomProductsByIndexes(products, ref randomIndexes);
            }

            return products;
        }   
    }
}
