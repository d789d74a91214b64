/*
 * Asset type for a nested pack whose children are animal training packs.
 */
using UnityEngine;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Packs/NestedAnimalTrainingProductPack")]
    public class NestedAnimalTrainingProductPack : NestedProductsPack<ProductPackAnimalTraining>
    {
    }
}
