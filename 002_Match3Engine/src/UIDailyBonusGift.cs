/*
 * Daily bonus gift that, on every enable, writes the localized day label for ElementDayIndex into
 * both the taken and the available text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UIDailyBonusGift : UIAnimatedProduct
{
    [Header("DailyBonusGift")]
    public int ElementDayIndex;

    [Space(10)]
    public TMP_Text TakedText;
    public TMP_Text AviableText;
    
    void OnEnable()
    {
        TakedText.text = string.Format(Language.Get("MissingForNDaysPopup.DayFmt", "Common"), ElementDayIndex);
        AviableText.text = string.Format(Language.Get("MissingForNDaysPopup.DayFmt", "Common"), ElementDayIndex);
    }
}
