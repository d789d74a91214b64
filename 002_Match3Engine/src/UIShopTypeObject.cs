/*
 * Tab for one shop type. It shows the localized type name and, when chosen, asks parentContainer
 * to show that type's items.
 */
using UnityEngine;
using UnityEngine.UI;
using Shop;
using TMPro;

public class UIShopTypeObject : UIObject<ShopType>
{
    public UIShopTypeContainer parentContainer;

    public Image panelImage;
    public TMP_Text text;
    public Button button;

    #region Public

    public void OnChoise()
    {
        this.parentContainer.OnChoiseShopType(this.Origin.shopType, this);    
    }

    #endregion

    #region Protected

    protected override void OnOriginSet()
    {
        this.text.text = this.Origin.LocalizedShopTypeName;
    }

    #endregion
}
