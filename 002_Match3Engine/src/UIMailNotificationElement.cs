/*
 * Opens the mail popup for the first queued mail, then removes that mail from MailManager. The
 * popup window is looked up on first use and cached.
 */
using UnityEngine;

using Mails;

public class UIMailNotificationElement : MonoBehaviour
{
    private UIMailPopup mailPopup;
    public UIMailPopup MailPopup
    {
        get
        {
            if (!this.mailPopup)
            {
                this.mailPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIMailPopup>("MailPopup");
            }
            return this.mailPopup;
        }
    }

    public void OnGetMailButton()
    {
        // Always reads index 0, so the mail list must not be empty here.
        var id = MonoSingleton<MailManager>.Instance.mails[0];
        var mailInfo = ResourceManager.GetAllMails().GetMail(id);

        this.MailPopup.origin = mailInfo;
        this.MailPopup.OpenWindow();

        MonoSingleton<MailManager>.Instance.RemoveMail(id);
    }
}
