using System;

/// <summary>
/// A window that reports how it was closed to the callback it was opened with. The callback is
/// dropped when the popup closes, so it is called at most once per open.
/// </summary>
public class UIPopupWindow : UIBaseWindow
{
    protected Action<PopupCallbackParameters> _callback;

    public virtual void OpenPopup(Action<PopupCallbackParameters> callback, bool queue = false)
    {
        _callback = callback;
        if (queue)
        {
            OpenWindowInQueue();
        }
        else
        {
            OpenWindow();
        }
    }

    public virtual void OpenPopup()
    {
        OpenWindow();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        _callback = null;
    }

    public void CloseWindow(PopupCallbackParameters parameters)
    {
        var callback = _callback;
        CloseWindow();
        EventHelper.SafeCall(callback, parameters);
    }

    public void ClosePopupAccepted()
    {
        CloseWindow(new PopupCallbackParameters
        {
            CallbackType = PopupCallbackType.Accepted
        });
    }

    public override void TryCloseWindowByEscapeButton()
    {
        if (!_preventEscape)
        {
            CloseWindow(new PopupCallbackParameters
            {
                CallbackType = PopupCallbackType.Denied
            });
        }
    }

    /// <summary>
    /// A child popup closes together with this one unless closeWithParent is false.
    /// </summary>
    public void AddChildPopup(UIPopupWindow popup, bool closeWithParent = true)
    {
        AddChild(popup, closeWithParent);
    }
}
