/*
 * Saves shop state from ShopController: Update copies the availability and first-use flags and
 * rebuilds the item list, while Apply restores only the two flags.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ShopData : BaseData
{
	public bool isAvailable;
	public bool isShopFUEWatched;
    public List<ShopItemData> shopItems = new List<ShopItemData>();
    
    public override void Apply()
    {
        MonoSingleton<Shop.ShopController>.Instance.isAvailable = this.isAvailable;
		MonoSingleton<Shop.ShopController>.Instance.isShopFUEWatched = this.isShopFUEWatched;
    }

    public override void Update()
    {
        this.isAvailable = MonoSingleton<Shop.ShopController>.Instance.isAvailable;
		this.isShopFUEWatched = MonoSingleton<Shop.ShopController>.Instance.isShopFUEWatched;

        // Cleared and refilled on each Update with the key and status of every item that is not
        // locked, so locked items are never written.
        this.shopItems.Clear();
        foreach (var item in MonoSingleton<Shop.ShopController>.Instance.shopItems)
        {
            if (item.status != Shop.Status.locked)
            {
                ShopItemData shopItemData = new ShopItemData();
                shopItemData.key = item.key;
                shopItemData.status = item.status;
                this.shopItems.Add(shopItemData);
            }
        }
    }

    /// <summary>
    /// Per-item record of key and status.
    /// </summary>
    [Serializable]
    public class ShopItemData
    {
        public string key;
        public Shop.Status status;
    }
}
