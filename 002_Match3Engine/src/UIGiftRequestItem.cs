/*
 * Shows an inbox entry for a gift defined by a weighted products pack. Setting the origin looks up
 * the product by the origin's pack and index, fills the labels and places a scaled clone of the
 * product's UI inside the icon. If the lookup fails, the request is dropped and the entry hidden.
 */
using Products;
using UnityEngine;
using UnityEngine.UI;

public class UIGiftRequestItem : UIRequestItem
{
    public Image giftIcon;

    private GameObject giftObject;

    public float sideDelta = 0.9f;

    protected override void OnOriginSet()
    {
        WeightedProductsPack weightedProductsPack = MonoSingleton<GameController>.Instance.ProductsStorage.GetPack<WeightedProductsPack>(Origin.Pack);
        if ((bool)weightedProductsPack)
        {
            WeightedProduct weightedProduct = weightedProductsPack.Products[Origin.Index];
            if (weightedProduct != null)
            {
                NameTextElement.text = string.Format(LocalizationUtils.GetPluralized("Gift." + weightedProduct.Source.Id, "Match3", weightedProduct.Count), weightedProduct.Count);
                OperationTextElement.text = Language.Get("LivesInbox.ItemAcceptLabel", "Facebook");
                UIBaseProduct uIBaseProduct = base.gameObject.InstantiateClone(weightedProduct.Source.GetUI(), giftIcon.transform, Sibling.SetAsLastSibling);
                giftObject = uIBaseProduct.gameObject;
                uIBaseProduct.text.gameObject.SetActive(value: false);
                // Scales x and y by sideDelta, so with the default 0.9 the clone is drawn at 90%
                // of its prefab size.
                uIBaseProduct.transform.localScale = Vector2.one * sideDelta;
                uIBaseProduct.transform.localPosition = Vector3.zero;
                return;
            }
        }
        // Reached when the pack or the product is missing, so a request that cannot be shown is
        // removed from the manager instead of kept.
        MonoSingleton<RequestsManager>.Instance.RemoveRequest(Origin);
        base.gameObject.SetActive(value: false);
    }

    public override GameObject GetGiftPrefabForMove()
    {
        return giftObject;
    }

    public override void OnButtonClick()
    {
        Origin.OnItemClick(this);
    }
}
