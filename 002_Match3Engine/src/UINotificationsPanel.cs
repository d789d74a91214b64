using UnityEngine;

/// <summary>
/// Notifications on the side of the game screen: the lives inbox badge and the sale offers.
/// </summary>
public class UINotificationsPanel : MonoBehaviour
{
    public UIHeartsNotificationElement heartsNotificationElement;
    public UISaleNotificationContainer saleNotificationContainer;

    public void UpdateHeartsNotifications(int count)
    {
        heartsNotificationElement.UpdateElement(count);
    }
}
