/*
 * Builds the shop's item catalogue at startup from the shop settings asset and restores each
 * item's status from saved data. Callers can then look items up by pack type or change an item's
 * status by key. Init must load the storage before the items, because building items reads
 * shopPacksStorage. CheckShopItemsConditions unlocks locked items whose conditions all hold. None
 * of the status setters save.
 */
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;


namespace Shop
{
    public class ShopController : MonoSingleton<ShopController>
    {
        #region Variables

        public ShopPacksStorage shopPacksStorage;
        public List<ShopItem> shopItems = new List<ShopItem>();
        /// <summary>
        /// Keyed by the pack type cast to int; each list is a copy of the pack's item list, holding
        /// the same items that shopItems holds.
        /// </summary>
        public Dictionary<int, List<ShopItem>> shopItemsDictionary = new Dictionary<int, List<ShopItem>>();

        [Header("Status")]
        public bool isAvailable;
        public bool isOn;

        [Header("FTE")]
        public bool isShopFUEWatched;

        #endregion

        #region Methods

        protected override void Init()
        {
            base.Init();

            InitStorage();
            InitShopItems();
        }

        public List<ShopItem> GetShopItems(int shopType)
        {
            if (shopItemsDictionary.ContainsKey(shopType))
            {
                return shopItemsDictionary[shopType];
            }

            // An unknown shop type gives null, not an empty list.
            return null;
        }

        void InitStorage()
        {
            shopPacksStorage = AssetBundlesLoader.Instance.GetShopSettings(null, "ShopSettings");

            isOn = shopPacksStorage.isOn;
        }

        void InitShopItems()
        {
            List<ShopPack> shopPacks = shopPacksStorage.GetAllShopPacks();
            for (int i = 0; i < shopPacks.Count; i++) {
                ShopPack pack = shopPacks[i];
                List<ShopItem> items = new List<ShopItem>(pack.shopItems);

                for (int j = 0; j < items.Count; j++)
                {
                    ShopItem item = items[j];

                    ShopData.ShopItemData savedItem = StorageController.Instance.data.shopData.shopItems.Find(x => x.key == item.key);
                    // A saved status, matched by key, takes priority; items with no saved entry
                    // fall back to their serialized default.
                    item.status = savedItem == null ? item.serializedStatus : savedItem.status;
                }

                //save in Dictionary
                shopItems.AddRange(items);
                // A second pack of the same type makes Dictionary.Add throw ArgumentException,
                // after its items were already added to shopItems.
                shopItemsDictionary.Add((int)pack.type, items);
            }
        }

        public void BuyShopItem(string key)
        {
            ShopItem item = shopItems.Find(x => x.key == key);
            // A key that is not in the catalogue is ignored.
            if (item)
            {
                item.status = Status.bought;
            }
        }

        public void UnlockShopItem(string key)
        {
            ShopItem item = shopItems.Find(x => x.key == key);
            if (item)
            {
                item.status = Status.unlocked;
            }
        }

        public void SetShopItemStatus(string key, Status status)
        {
            ShopItem item = shopItems.Find(x => x.key == key);
            if (item)
            {
                item.status = status;
            }
        }

        public void CheckShopItemsConditions()
        {
            for (int i = 0; i < shopItems.Count; i++)
            {
                ShopItem item = shopItems[i];
                bool unlock = true;

                if (item.status == Status.locked)
                {
                    //if has conditions
                    for (int j = 0; j < item.conditions.Count; j++) {
                        Assets.Scripts.Cutscene.ConditionNode condition = item.conditions[j];
                        condition.Update(); 
                        // Update runs for every condition even after one fails, because && only
                        // skips GetState; an item with no conditions unlocks at once.
                        unlock = unlock && condition.GetState(); 
                    }

                    if (unlock)
                    {
                        item.status = Status.unlocked;
                    }
                }
            }
        }

        #endregion
    }
}
