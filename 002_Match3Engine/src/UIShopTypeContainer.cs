/*
 * Lists one tab per shop pack type from ShopController's item dictionary, and shows the items and
 * description of the chosen type. UpdateContainer clears the tabs, pages and description, then
 * adds each type keyed by its enum name. It links each tab back to this container and selects the
 * first entry by default. Choosing a type rebuilds the shop scroll pages from that type's items.
 */
using UnityEngine;
using System.Linq;
using Shop;
using UnityEngine.UI;
using TMPro;

public class UIShopTypeContainer : UIContainerWithPool<UIShopTypeObject, ShopType, string>
{
    public UIShopItemContainer itemContainer;
    public UIScrollRectShop shopItemsPanel;
    public GameObject description;
    public TMP_Text descriptionText; 

    #region Public

    protected override string GetKey(ShopType origin)
    {
        return origin.shopType.ToString();
    }

    public void OnChoiseShopType(ShopPackType type, UIShopTypeObject uiShopTypeObject)
    {
        this.shopItemsPanel.gameObject.SetActive(true);
        this.shopItemsPanel.CreateContainers(MonoSingleton<ShopController>.Instance.GetShopItems((int)type));
        this.descriptionText.text = uiShopTypeObject.Origin.LocalizedShopTypeDescription;
        this.description.SetActive(true);
    }

    public void UpdateContainer()
    {
        this.Clear();
        this.shopItemsPanel.ClearContainers();
        this.description.SetActive(false);

        var dictionary = MonoSingleton<ShopController>.Instance.shopItemsDictionary;
        foreach (var kpv in dictionary)
        {
            ShopType shopType = new ShopType();
            // Dictionary keys are integers cast to ShopPackType; they are cast back to int when
            // items are fetched.
            shopType.shopType = (ShopPackType)kpv.Key;
            
            if (!Contains(shopType))
            {
                this.Add(shopType);
            }
            
            var shopTypeObject = GetByOrigin(shopType);
            shopTypeObject.parentContainer = this;
        }
        UpdateContainerByDefault();
    }

    public void UpdateContainerByDefault()
    {
        var kvp = this.FirstOrDefault();
        var shopTypeObject = kvp.Value;
        // Unity's bool conversion skips the default selection when there are no entries.
        if (shopTypeObject)
        {
            OnChoiseShopType(kvp.Value.Origin.shopType, kvp.Value);
        }
    }

    #endregion
}
