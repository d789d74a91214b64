using UnityEngine;

/// <summary>
/// Notifications on the side of the game screen: the lives inbox badge, the sale offers and the mail waiting to be read.
/// </summary>
public class UINotificationsPanel : MonoBehaviour
{
    public UIHeartsNotificationElement heartsNotificationElement;
    public UISaleNotificationContainer saleNotificationContainer;
    public UIMailNotificationElement mailNotificationElement;

    public void UpdateHeartsNotifications(int count)
    {
        heartsNotificationElement.UpdateElement(count);
    }

    // The mail badge follows MailManager's queue, which a cutscene fills and the badge's button empties.
    private void OnEnable()
    {
        MonoSingleton<MailManager>.Instance.OnAddMail += UpdateMailNotification;
        MonoSingleton<MailManager>.Instance.OnRemoveMail += UpdateMailNotification;
        UpdateMailNotification();
    }

    private void OnDisable()
    {
        if (MonoSingleton<MailManager>.HasInstance)
        {
            MonoSingleton<MailManager>.Instance.OnAddMail -= UpdateMailNotification;
            MonoSingleton<MailManager>.Instance.OnRemoveMail -= UpdateMailNotification;
        }
    }

    public void UpdateMailNotification()
    {
        mailNotificationElement.gameObject.SetActive(MonoSingleton<MailManager>.Instance.mails.Count > 0);
    }
}
