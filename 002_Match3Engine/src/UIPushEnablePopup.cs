/*
 * Popup with accept and deny actions for push notifications. Each action updates GameController,
 * closes the popup with an Accepted or Denied callback, then sends analytics the choice, the
 * current match-3 level and the IAP history's IsDepositor flag.
 */
using UnityEngine;
using Assets.Scripts.Core;

public class UIPushEnablePopup : UIPopupWindow
{
    public void EnablePushNotifications()
    {
        MonoSingleton<GameController>.Instance.EnablePushNotifications();
        this.CloseWindow(new PopupCallbackParameters() {CallbackType = PopupCallbackType.Accepted});
        MonoSingleton<AnalyticsController>.Instance.TrackPushPopup(true, MonoSingleton<GameController>.Instance.GetMatch3Level(), MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor());
    }

    public void DisablePushNotifications()
    {
        MonoSingleton<GameController>.Instance.DisablePushNotifications();
        this.CloseWindow(new PopupCallbackParameters() { CallbackType = PopupCallbackType.Denied });
        MonoSingleton<AnalyticsController>.Instance.TrackPushPopup(false, MonoSingleton<GameController>.Instance.GetMatch3Level(), MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor());
    }
}
