/*
 * Asset listing one pack's shop items along with the pack's key and type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Shop
{
    [CreateAssetMenu(menuName = "Shop/Shop pack")]
    public class ShopPack : ScriptableObject
    {
        public int Length
        {
            get { return this.shopItems.Count; }
        }

        public string key;

        public ShopPackType type;

        public List<ShopItem> shopItems = new List<ShopItem>();

        public ShopItem GetShopItem(string key)
        {
            // The first item with a matching key wins; with no match the result is null.
            return this.shopItems.Find(x => x.key == key);
        }
        
        public ShopItem GetShopItem(int index)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0 to Length - 1.
            return this.shopItems[index];
        }
    }
}
