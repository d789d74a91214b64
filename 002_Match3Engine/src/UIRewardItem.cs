/*
 * Shows a reward's UI text, and hides the text object entirely when that text is null or empty.
 */
using TMPro;
using UnityEngine;

public class UIRewardItem : MonoBehaviour
{
    public TMP_Text textElement;

    public void SetReward(MailRewardBase reward)
    {
        string uIText = reward.GetUIText();
        if (!string.IsNullOrEmpty(uIText))
        {
            textElement.gameObject.SetActive(value: true);
            textElement.text = uIText;
        }
        else
        {
            textElement.gameObject.SetActive(value: false);
        }
    }
}
