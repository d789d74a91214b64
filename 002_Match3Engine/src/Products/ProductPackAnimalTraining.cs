/*
 * Animal training reward pack holding AnimalTrainingProduct entries and a level number.
 * AnimalTrainingProduct reads Level to build ids such as "level_2".
 */
using UnityEngine;

namespace Products
{
    [CreateAssetMenu(menuName = "Products/Packs/AnimalTrainingProductPack")]
    public class ProductPackAnimalTraining : BaseGenericProductsPack<AnimalTrainingProduct>
    {
        [SerializeField]
        protected int m_Level;

        public int Level
        {
            get
            {
                return m_Level;
            }
        }
    }
}
