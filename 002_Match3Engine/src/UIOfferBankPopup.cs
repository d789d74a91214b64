/*
 * Bank popup for the default offer location. It fills the product and pack containers on open and
 * adds each offer pack as a scroll tab. UpdateTabs picks which tab buttons show from the number of
 * scroll sections and whether any packs exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOfferBankPopup : UIBankPopup
{
    public UIScrollRectBank scrollRect;

    public UIProductsContainer productsContainer;

    public UIPacksContainer packsContainer;

    public Button offersTabButton;

    public Button packsTabButton;

    public Button coinsTabButton;

    public override SpecialOfferLocation Location()
    {
        return SpecialOfferLocation.Default;
    }

    public override void OpenInit()
    {
        base.OpenInit();
        productsContainer.UpdateContainer();
        packsContainer.UpdateContainer();
        scrollRect.Init();
    }

    public override void AddPack(UIBaseSpecialOfferPopup pack)
    {
        base.AddPack(pack);
        scrollRect.AddTab(pack.transform);
    }

    public void UpdateTabs()
    {
        int size = scrollRect.GetSize();
        bool hasPacks = packsContainer.Count() > 0;
        bool showCoins = size > 1;
        // When packs exist, offers need one more section: size 3 shows offers, packs and coins,
        // while size 2 shows only packs and coins.
        bool showOffers = size > 1 + ((!hasPacks) ? 0 : 1);
        offersTabButton.gameObject.SetActive(showOffers);
        packsTabButton.gameObject.SetActive(hasPacks);
        coinsTabButton.gameObject.SetActive(size > 1);
        // Active tabs are rebuilt in the order offers, packs, coins, which are tabs 2, 1 and 0.
        scrollRect.activeTabs.Clear();
        if (showOffers)
        {
            scrollRect.activeTabs.Add(scrollRect.tabs[2]);
        }
        if (hasPacks)
        {
            scrollRect.activeTabs.Add(scrollRect.tabs[1]);
        }
        if (showCoins)
        {
            scrollRect.activeTabs.Add(scrollRect.tabs[0]);
        }
    }

    public override void RemovePack(UIBaseSpecialOfferPopup pack)
    {
        pack.transform.parent.gameObject.SetActive(value: false);
        scrollRect.Init();
    }
}
