/*
 * Popup window holding three text references, with no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIValentineIntervalPopup : UIPopupWindow
{
    public TMP_Text titleText;
    public TMP_Text additionalText;
    public TMP_Text descriptionText;
}
