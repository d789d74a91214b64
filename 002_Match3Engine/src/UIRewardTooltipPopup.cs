/*
 * Shows a tooltip listing the products of a reward at a given screen position. Item views come
 * from a pool created in CreateWindow, so CreateWindow must run before SetData. Each SetData call
 * returns the previous items to the pool and then takes one item per product, pairing it with a
 * prefab chosen by the product's source id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;


public class UIRewardTooltipPopup : UIPopupWindow
{
    [SerializeField, Header("UIRewardTooltipPopup")]
    private GameObjectArraySO prefabs;
    [SerializeField]
    private UITooltipProduct giftTemplate;
    [SerializeField]
    private Transform container;
    [SerializeField]
    private Transform window_base;

    private ObjectsPool<UITooltipProduct> uiGiftsPool;
    private List<UITooltipProduct> activeUiGifts = new List<UITooltipProduct>();

    /// <summary>
    /// All active items are pushed back and hidden first, so the list only ever holds the current
    /// set. The window base is then moved to the given position.
    /// </summary>
    public void SetData<T>(List<T> gifts, UnityEngine.Vector3 position) where T : Products.Product
    {
        for (int i = activeUiGifts.Count()-1; i >= 0; i--)
        {
            uiGiftsPool.Push(activeUiGifts[i]);
            activeUiGifts[i].gameObject.SetActive(false);
        }

        activeUiGifts.Clear();
        window_base.position = position;

        for (int a = 0; a < gifts.Count; a++)
        {
            UITooltipProduct instantiatedGiftPacket = uiGiftsPool.Pop();
            activeUiGifts.Add(instantiatedGiftPacket);
            instantiatedGiftPacket.SetOrigin(gifts[a], GiftPrefab(gifts[a]));
            instantiatedGiftPacket.gameObject.SetActive(true);
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    /// <summary>
    /// The pool is built from the template before the base window setup, and the template itself is
    /// hidden so it never shows as an item.
    /// </summary>
    protected override void CreateWindow()
    {
        uiGiftsPool = new ObjectsPool<UITooltipProduct>(giftTemplate, container);
        giftTemplate.gameObject.SetActive(false);
        base.CreateWindow();
    }

    /// <summary>
    /// Picks the first prefab whose name appears inside the product's Source.Id. For example, an id
    /// of "coins_big" matches a prefab named "coins". If nothing matches, the first prefab is used,
    /// so the array must not be empty.
    /// </summary>
    public GameObject GiftPrefab(Products.Product giftNode)
    {
        GameObject result = prefabs.array.FirstOrDefault(x => giftNode.Source.Id.Contains(x.name));

        if (result == null)
        {
            result = prefabs.array[0];
        }

        return result;
    }
}
