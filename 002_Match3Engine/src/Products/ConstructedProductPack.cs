/*
 * Pack made of weighted child packs that draws one random weighted product from each child and
 * uses only that drawn set; both of its tracking overrides do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Products
{
    [CreateAssetMenu(menuName = "Products/Packs/ConstructedProductPack")]
    public class ConstructedProductPack: NestedProductsPack<WeightedProductsPack>
    {
        List<Product> _randomWeightedPack = new List<Product>();

        public List<Product> RandomWeightedPack
        {
            get
            {
                // Each read clears and redraws, so it gives a new random set, and that set
                // replaces the one Use applies; Use applies nothing until a draw has happened.
                _randomWeightedPack.Clear();
                SetRandomWeightedPack();
                return _randomWeightedPack;
            }
        }

        /// <summary>
        /// Appends without clearing, so a direct call adds to the previous draw.
        /// </summary>
        public void SetRandomWeightedPack()
        {
            foreach (var childPack in m_ChildPacks)
            {
                _randomWeightedPack.Add(childPack.WeightedProducts.GetRandomWeightedItem());
            }
        }

        public override void Use()
        {
            for (int i = 0; i < _randomWeightedPack.Count; i++)
            {
                _randomWeightedPack[i].Use();
            }
        }
        
        public override void Track(int productActionId)
        {
        }

        public override void Track(int productActionId, string adsPlacement)
        {
        }
    }
}
