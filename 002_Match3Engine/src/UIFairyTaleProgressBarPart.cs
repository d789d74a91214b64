/*
 * A progress-bar marker that knows its reward index and passes itself to a click handler set by
 * Init.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class UIFairyTaleProgressBarPart : UIProgressBarPart
{
    public int index;
    System.Action<UIFairyTaleProgressBarPart> _action;

    public void Init(System.Action<UIFairyTaleProgressBarPart> action)
    {
        _action = action;
    }

    /// <summary>
    /// Must only be called after Init. Passing itself lets the handler read index and the marker's
    /// position.
    /// </summary>
    public void BunttonClick()
    {
        _action.Invoke(this);
    }
}
