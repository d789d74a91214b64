/*
 * Popup with a title and optional accept and denied buttons; each button closes the popup and
 * passes its result type to the callback given to OpenPopup.
 */
using System;
using TMPro;
using UnityEngine;

public class UIServicePopup : UIPopupWindow
{
	[Header("ServicePopup")]
	public TMP_Text titleTextElement;
	public TMP_Text buttonAcceptedTextElement;
	public TMP_Text buttonDeniedTextElement;
	public GameObject buttonDenied;
    public GameObject buttonAccepted;

    public void OpenPopup(Action<PopupCallbackParameters> callback, string titleText, string buttonAcceptedText = null, string buttonDeniedText = null)
	{
		// The base overload opens the window with the callback before the title and buttons are
		// filled in.
		OpenPopup(callback, false);
		titleTextElement.text = titleText;
        ShowAcceptButton(buttonAcceptedText);
        ShowDeniedButton(buttonDeniedText);
    }

    public void ShowAcceptButton(string buttonAcceptedText)
    {
        // A null or empty label hides the button, so leaving a label out removes that choice from
        // the popup.
        if (string.IsNullOrEmpty(buttonAcceptedText))
        {
            buttonAccepted.SetActive(false);
        }
        else
        {
            buttonAccepted.SetActive(true);
            buttonAcceptedTextElement.text = buttonAcceptedText;
        }
    }

    public void ShowDeniedButton(string buttonDeniedText)
    {
        if (string.IsNullOrEmpty(buttonDeniedText))
        {
            buttonDenied.SetActive(false);
        }
        else
        {
            buttonDenied.SetActive(true);
            buttonDeniedTextElement.text = buttonDeniedText;
        }
    }

    public void OnAcceptButtonClick()
	{
		CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
	}

	public void OnDeniedButtonClick()
	{
		CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Denied });
	}
}
