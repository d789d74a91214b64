/*
 * Hint placed over a customization element, showing the skin's localized title and either an
 * already-purchased marker or its price.
 */
using TMPro;
using UnityEngine;

public class UICustomizeBuildingHint : MonoBehaviour
{
    #region Unity

    public TMP_Text titleTextElement;
    public TMP_Text priceTextElement;

    public GameObject goAlreadyPurchased;
    public GameObject goPrice;

    #endregion
    
    public void ShowHint(UICustomizeBuildingElement customizeBuildingElement, bool freeCustomization)
    {
        // For free customization the method returns before anything changes, so the hint keeps
        // whatever visibility it had.
        if (freeCustomization)
        {
            return;
        }
        
        gameObject.SetActive(true);

        // Only x follows the element; y stays, and z becomes 0 because the two-argument Vector3
        // constructor is used.
        transform.position = new Vector3(customizeBuildingElement.transform.position.x,
                                            transform.position.y);

        var option = customizeBuildingElement.SkinOption;

        // The key joins building id and skin name, so building house with skin red looks up
        // house.red in the Buildings table.
        var title = Language.Get($"{option.BuildingId}.{option.Name}", "Buildings");
        titleTextElement.text = title;

        // Check if item was purchased
        if (freeCustomization)
        {
            goAlreadyPurchased.SetActive(false);
            goPrice.SetActive(false);
        }
        else if (option.Purchased)
        {
            goAlreadyPurchased.SetActive(true);
            goPrice.SetActive(false);
        }
        else
        {
            var price = string.Format(Language.Get("Custmoization.PriceFmt", "Common"), option.Price);
            priceTextElement.text = price;
            
            goAlreadyPurchased.SetActive(false);
            goPrice.SetActive(true);
        }
    }

    public void HideHint()
    {
        gameObject.SetActive(false);
    }
}
