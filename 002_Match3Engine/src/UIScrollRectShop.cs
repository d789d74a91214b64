/*
 * Splits shop items across scroll pages. Each page is a container clone holding up to pageSize
 * items, paired with a page dot whose click jumps to it. CreateContainers clears old pages and
 * dots, returns to page 0, builds the pages and then enables the canvas. ClearContainers disables
 * the canvas again.
 */
using System.Collections.Generic;
using UnityEngine;
using Shop;
using System;

public class UIScrollRectShop : UIScrollRect
{
    public UIShopItemContainer templateContainer;
    public UIScrollRectPageDot templateDot;
    public Transform dotHolder;
    public Canvas canvas;

    public int pageSize = 3;

    public List<UIShopItemContainer> containers = new List<UIShopItemContainer>();

    public override void Init()
    {
        base.Init();
        for (int i = 0; i < this.size; i++)
        {
            this.dots[i].SetActive(true);
        }
    }

    public void CreateContainers(List<ShopItem> items)
    {
        ClearContainers();
        SetCurrent(0);

        // With pageSize 3, 7 items give 2.73, rounded to 3 pages, and 4 items give 1.73, rounded
        // to 2.
        this.size = Mathf.RoundToInt((float)items.Count / this.pageSize + 0.4f);
        
        for (int i = 0; i < this.size; i++)
        {
            var shopItems = new List<ShopItem>();

            int j;
            for (j = (i * pageSize); j < (i + 1) * pageSize; j++)
            {
                if (j < items.Count)
                {
                    shopItems.Add(items[j]);
                }
            }

            UIShopItemContainer container = this.InstantiateClone(this.templateContainer, this.transform);
            container.Init();
            container.pageSize = this.pageSize;
            container.UpdateContainer(shopItems);
            this.pages.Add(container.rectTransform);

            // Copies i so each dot's listener captures its own page index rather than the shared
            // loop variable.
            int index = i;

            UIScrollRectPageDot dot = this.InstantiateClone(this.templateDot, this.dotHolder);
            dot.button.onClick.AddListener(() => SetCurrent(index));
            this.dots.Add(dot);

            containers.Add(container);
        }
        canvas.enabled = true;
    }

    public void ClearContainers()
    {
        for (int i = 0; i < containers.Count; i++)
        {
            containers[i].UpdateContainer();
            this.pages.Remove(containers[i].rectTransform);
            Destroy(containers[i].gameObject);
        }

        for (int i = 0; i < this.dots.Count; i++)
        {
            var d = this.dots[i];
            Destroy(d.gameObject);
        }

        this.dots.Clear();
        containers.Clear();

        canvas.enabled = false;
    }
}
