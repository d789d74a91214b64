/*
 * Info popup whose close button, and Escape, reopen the named event popup when a name is set, then
 * close this one.
 */
using UnityEngine;

public class UITripleHamsterEventInfoPopup : UIPopupWindow
{
    public string closePopupName = "TripleHamsterEventPopup";

    public void CloseButton()
    {
        if (closePopupName != null)
        {
            UIPopupWindow popupGift = MonoSingleton<UIMainController>.Instance.GetWindow<UIPopupWindow>(closePopupName);
            popupGift.OpenPopup();
        }

        CloseWindow();
    }

    public override void TryCloseWindowByEscapeButton()
    {
        CloseButton();
    }
}
