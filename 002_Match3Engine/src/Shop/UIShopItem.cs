/*
 * Shop cell showing one ShopItem as locked, unlocked or bought. Setting Origin reads the item's
 * status and clones its icon prefab into the matching UIShopStatus panel. It also picks a side or
 * middle background from the cell's position on a page of three. For unlocked items it wires the
 * price buttons to Buy, and for bought items it wires the bought button to BoughtAction. SetBack,
 * called by the container with the cell's page position, redraws only the background for the
 * status cached at the last Origin set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Shop
{
    /// <summary>
    /// UI shop item. 
    /// </summary>
    public class UIShopItem : UIObject<ShopItem>
    {
        /// <summary>
        /// Receives OnChoise; UIShopItemContainer assigns it while laying out its cells.
        /// </summary>
        public UIShopItemContainer parentContainer;
    
        /// <summary>
        /// Price slots are filled in order from Origin.prices; slots beyond the item's price count
        /// are hidden.
        /// </summary>
        public UIPrice[] prices;
        /// <summary>
        /// Cached when Origin is set, so SetBack can switch on it later.
        /// </summary>
        private Status status;
        
        public UIShopStatus lockedStatus;
        public UIShopStatus unlockedStatus;
        public UIShopStatus boughtStatus;
        
        public Button boughtButton;
        public TMP_Text boughtButtonText;

        public Sprite sideUnlocked;
        public Sprite sideLocked;
        public Sprite middleUnlocked;
        public Sprite middleLocked;

        /// <summary>
        /// Position of this cell on its page, from 0 to PAGE_SIZE - 1; it stays 0 until SetBack
        /// sets it.
        /// </summary>
        private int num;
        private int PAGE_SIZE = 3;

        protected override void OnOriginSet()
        {
            status = Origin.status;
            Transform icon = (Origin.GetIconPrefab() as GameObject).transform;
            switch (status)
            {
                case Status.unlocked:
                    unlockedStatus.SetStatus(status, icon);
                    // With PAGE_SIZE 3, num 0 gets the side sprite at normal scale and num 1 the
                    // middle sprite. num 2 gets the side sprite mirrored horizontally by an x
                    // scale of -1.
                    unlockedStatus.back.sprite = (num != 0 && num != PAGE_SIZE - 1) ? middleLocked : sideLocked;
                    unlockedStatus.back.rectTransform.localScale = num != PAGE_SIZE - 1
                        ? Vector3.one
                        : new Vector3(-1, 1, 1);
                    // Only unlocked items get live price buttons.
                    SetPrices();
                    break;
                case Status.locked:
                    lockedStatus.SetStatus(status, icon);
                    lockedStatus.back.sprite = (num != 0 && num != PAGE_SIZE - 1) ? middleLocked : sideLocked;
                    lockedStatus.back.rectTransform.localScale = num != PAGE_SIZE - 1
                        ? Vector3.one
                        : new Vector3(-1, 1, 1);
                    break;
                case Status.bought:
                    boughtStatus.SetStatus(status, icon);
                    boughtStatus.back.sprite = (num != 0 && num != PAGE_SIZE - 1) ? middleUnlocked : sideUnlocked;
                    boughtStatus.back.rectTransform.localScale = num != PAGE_SIZE - 1
                        ? Vector3.one
                        : new Vector3(-1, 1, 1);
                    // Bought items show the bought button instead of prices.
                    SetBoughtButton();
                    break;
            }
        }

        private void SetBoughtButton()
        {
            boughtButtonText.text = Origin.LocalizedBoughtText;
            
            // Register this button with the bought action
            boughtButton.onClick.RemoveAllListeners();
            // Listeners were cleared just before this, so a reused cell calls BoughtAction once
            // per click; the delegate reads Origin at click time, not at registration.
            boughtButton.onClick.AddListener(delegate
            {
                Origin.BoughtAction();
            });
        }

        private void SetPrices()
        {
            for (int pos = 0; pos < prices.Length; pos++)
            {
                // This is necessary (instead of using variable in loop) because of "capturing loop variable" in lambda method
                int prevPos = pos;
                UIPrice currentPriceObject = prices[prevPos];
                
                // Example: three slots and two prices fill slots 0 and 1 and hide slot 2.
                if (pos < Origin.prices.Count)
                {
                    Price origin = Origin.prices[prevPos];

                    // Cleared before the new listener is added, so repeated SetPrices calls on a
                    // reused cell leave one Buy listener per button.
                    currentPriceObject.button.onClick.RemoveAllListeners();

                    currentPriceObject.gameObject.SetActive(true);
                    currentPriceObject.price = origin;
                    currentPriceObject.icon.sprite = origin.GetIcon();
                    currentPriceObject.priceText.text = origin.value.ToString();
                
                    // Register this button with the buy action
                    currentPriceObject.button.onClick.AddListener(delegate 
                    {
                        // Buys with the price captured for this slot, on whichever item is Origin
                        // when the button is clicked.
                        Origin.Buy(origin);
                    });
                }
                else
                {
                    currentPriceObject.gameObject.SetActive(false);   
                }
            }
        }

        public void OnChoise()
        {
            // The container shows this item's description in response.
            parentContainer.OnChoise(Origin.key, this);
        }

        /// <summary>
        /// Called with the cell's index modulo the container's page size; it updates only the
        /// background of the panel for the cached status and leaves icons and buttons as they are.
        /// </summary>
        public void SetBack(int number)
        {
            num = number;
            switch (status)
            {
                case Status.unlocked:
                    unlockedStatus.back.sprite = (num != 0 && num != PAGE_SIZE - 1) ? middleLocked : sideLocked;
                    unlockedStatus.back.rectTransform.localScale = num != PAGE_SIZE - 1
                        ? Vector3.one
                        : new Vector3(-1, 1, 1);
                    break;
                case Status.locked:
                    lockedStatus.back.sprite = (num != 0 && num != PAGE_SIZE - 1) ? middleLocked : sideLocked;
                    lockedStatus.back.rectTransform.localScale = num != PAGE_SIZE - 1
                        ? Vector3.one
                        : new Vector3(-1, 1, 1);
                    break;
                case Status.bought:
                    boughtStatus.back.sprite = (num != 0 && num != PAGE_SIZE - 1) ? middleUnlocked : sideUnlocked;
                    boughtStatus.back.rectTransform.localScale = num != PAGE_SIZE - 1
                        ? Vector3.one
                        : new Vector3(-1, 1, 1);
                    break;
            }
        }
        
        
    }
}
