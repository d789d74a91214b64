/*
 * Price button showing a Price's currency icon and value. Refresh stores the price and hides the
 * button for a null price or a value of -1. Otherwise it shows the button and takes the icon from
 * the currency settings entry with the price's currency type.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPrice : MonoBehaviour
{
    public Price price;
    public Image icon;
    public TMP_Text priceText;
    public Button button;

    /// <summary>
    /// Called when Origin has been set.
    /// </summary>
    public void OnOriginSet(Price price)
    {
        Refresh(price);
    }

    public void Refresh(Price price)
    {
        this.price = price;
        if (price == null || price.value == -1)
        {
            button.gameObject.SetActive(false);
            return;
        }
        
        button.gameObject.SetActive(true);

        // The currency settings must list the price's currency type for this lookup to give a
        // usable entry.
        CurrencySettings.CurrencySettingsItem currencyItem = ResourceManager.GetCurrencySettings().availableCurrency
            .Find(x => x.type == price.currencyType);
        icon.sprite = currencyItem.sprite.GetSource();
        priceText.text = price.value.ToString();
    }
}
