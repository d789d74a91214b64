/*
 * Base for mail UI views: it stores the MailInfo it shows and closes the MailPopup window when a
 * subclass finishes its action.
 */
using Mails;
using UnityEngine;

public abstract class UIMailObject:MonoBehaviour
{
    private MailInfo origin;

    public virtual void SetOrigin(MailInfo originInfo)
    {
        origin = originInfo;
    }

    public virtual MailInfo GetOrigin()
    {
        return origin;
    }

    public abstract void OnActionButtonClick();

    protected virtual void CloseWindow()
    {
        var win = MonoSingleton<UIMainController>.Instance.GetWindow<UIMailPopup>("MailPopup");
        win.CloseWindow();
    }
}
