/*
 * Pooled container of UIShopItem cells keyed by ShopItem.key. UpdateContainer clears the cells and
 * then adds one per item in list order. It gives each cell a link back to this container and its
 * position on a page. When a cell reports a choice, the container shows that item's description.
 */
using System.Collections.Generic;
using Shop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIShopItemContainer : UIContainerWithPool<UIShopItem, ShopItem, string>
{
    public int pageSize;
    public TMP_Text descriptionText;
    public RectTransform rectTransform;

    protected override string GetKey(ShopItem origin)
    {
        return origin.key;
    }
    
    public void OnChoise(string key, UIShopItem uiShopItemObject)
    {
        descriptionText.text = uiShopItemObject.Origin.LocalizedShopItemDescription;
    }

    public void UpdateContainer()
    {
        Clear();            
    }

    public void UpdateContainer(ShopPackType packType)
    {
        // Items come from ShopController's dictionary, indexed by the pack type's integer value.
        List<ShopItem> listInPack = ShopController.Instance.shopItemsDictionary[(int)packType];
        UpdateContainer(listInPack);
    }

    public void UpdateContainer(List<ShopItem> items)
    {
        Clear();
        for (int i = 0; i < items.Count; i++)
        {
            // An item already present, such as a repeat in the list, is not added again, but its
            // cell still gets the later index's background.
            if (!Contains(items[i]))
            {
                Add(items[i]);
            }

            UIShopItem uiShopItem = GetByOrigin(items[i]);
            uiShopItem.parentContainer = this;
            // Example: with pageSize 3, items 0 to 5 get positions 0, 1, 2, 0, 1, 2.
            uiShopItem.SetBack(i % pageSize);
        }
    }
}
