/*
 * A popup with settable title and button text that reports Accepted through its close callback
 * when the accept button is clicked.
 */
using System;
using TMPro;
using UnityEngine;

public class UISimplePopupWindow : UIPopupWindow
{
    public TMP_Text titleTextElement;

    public TMP_Text buttonTextElement;

    public void OpenPopup(Action<PopupCallbackParameters> callback, string titleText, string buttonText)
    {
        // Opens first, then sets the texts, so a missing text element only logs an error and the
        // popup stays open.
        OpenPopup(callback, false);
        if (titleTextElement != null)
        {
            titleTextElement.text = titleText;
        }
        else
        {
            Debug.LogError("titleTextElement not fount on" + base.gameObject.name, this);
        }
        if (buttonTextElement != null)
        {
            buttonTextElement.text = buttonText;
        }
        else
        {
            Debug.LogError("buttonTextElement not fount on" + base.gameObject.name, this);
        }
    }

    public void OnAcceptButtonClick()
    {
        CloseWindow(new PopupCallbackParameters
        {
            CallbackType = PopupCallbackType.Accepted
        });
    }
}
