/*
 * A hearts-message badge. UpdateElement shows the element with the count when the count is
 * positive and hides it for zero or negative. A click opens the lives inbox popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIHeartsNotificationElement : MonoBehaviour
{
    #region Fields  
    public TMP_Text heartsMessagesTextElement;
    #endregion

    #region Public Methods

    public void UpdateElement(int MessagesCount)
    {
        if (MessagesCount > 0)
        {
            gameObject.SetActive(true);
            heartsMessagesTextElement.text = MessagesCount.ToString();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void OnButtonClick()
    {
        var UILivesInboxPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UILivesInboxPopup>("LivesInboxPopup");
        UILivesInboxPopup.OpenPopup(null, false);
    }
    #endregion
}
