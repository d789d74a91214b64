/*
 * Fills a discount badge from a SpecialOffer: the percent and the localized old and new prices.
 */
using System;
using TMPro;
using DG.Tweening;
using UnityEngine;

public class UIProductDiscount : MonoBehaviour
{
    [SerializeField]
    private TMP_Text _discountTextElement;

    [SerializeField]
    private TMP_Text _oldPriceTextElement;

    [SerializeField]
    private TMP_Text _newPriceTextElement;

    public void SetDiscount(SpecialOffer specialOffer)
    {
        // A Percent of 25 shows as "-25%".
        _discountTextElement.text = String.Format("-{0}%", specialOffer.Percent);
        
        _oldPriceTextElement.text = specialOffer.GetLocalizedOldPriceText();
        
        _newPriceTextElement.text = specialOffer.GetLocalizedNewPriceText();
    }
}
