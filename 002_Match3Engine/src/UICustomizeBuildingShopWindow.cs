/*
 * Accept/decline popup that reports the choice twice before closing: first to the callback stored
 * by the latest OpenBuildingShopWindow call, then to OnChoise subscribers. Both calls go through
 * EventHelper.SafeCall.
 */
using System;

public class UICustomizeBuildingShopWindow : UIBaseWindow
{
    public event Action<PopupCallbackType> OnChoise;

    private Action<PopupCallbackType> m_Callback;

    public void OpenBuildingShopWindow(Action<PopupCallbackType> callback)
    {
        m_Callback = callback;
    }

    public void OnAcceptButtonClick()
    {
        EventHelper.SafeCall(m_Callback, PopupCallbackType.Accepted);
        EventHelper.SafeCall(OnChoise, PopupCallbackType.Accepted);

        CloseWindow();
    }

    public void OnDeclineButtonClick()
    {
        EventHelper.SafeCall(m_Callback, PopupCallbackType.Denied);        
        EventHelper.SafeCall(OnChoise, PopupCallbackType.Denied);

        CloseWindow();
    }
}
