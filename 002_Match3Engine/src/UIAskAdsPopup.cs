/*
 * Button handlers that close the ad prompt, passing Denied for the close button and Accepted for
 * continue as the callback type.
 */
using UnityEngine;

public class UIAskAdsPopup : UIPopupWindow
{
    public void OnCloseButtonAction()
    {
        CloseWindow(new PopupCallbackParameters()
        {
            CallbackType = PopupCallbackType.Denied
        });
    }

    public void OnContinueButtonAction()
    {
        CloseWindow(new PopupCallbackParameters()
        {
            CallbackType = PopupCallbackType.Accepted
        });
    }
}
