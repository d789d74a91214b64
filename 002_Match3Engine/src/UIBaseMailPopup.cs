/*
 * Fills a mail popup from a Mail object: its sprite, localized title, body lines, button text and
 * an optional coin cost. OpenMailPopup calls SetMail before OpenPopup, so every field is filled
 * before the popup shows. On close the stored mail is dropped, and any callback is invoked with
 * Accepted and then cleared, so it fires at most once per opening.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIBaseMailPopup : UIPopupWindow
{
    public Image mailImage;
    public TMPro.TMP_Text titleTextElement;
    public TMPro.TMP_Text[] textElements;
    public TMPro.TMP_Text buttonTextElement;
    public GameObject goCost;
    public TMPro.TMP_Text costTextElement;

    protected Mail _mail;

    public override void CloseWindow()
    {
        _mail = null;

        if(_callback != null)
        {
            _callback.Invoke(new PopupCallbackParameters
            {
                CallbackType = PopupCallbackType.Accepted
            });
            _callback = null;
        }

        base.CloseWindow();
    }

    public void OpenMailPopup(Mail mail, Action<PopupCallbackParameters> callback)
    {
        SetMail(mail);
        OpenPopup(callback);
    }

    protected virtual void SetMail(Mail mail)
    {
        _mail = mail;
        // The image, title, button and cost objects are optional and are skipped when unassigned.
        // textElements must be assigned, because its Length is read without a check.
        if(mailImage != null)
        {
            mailImage.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>(
                "commonresources", "MailSprites", _mail.UISpriteName, "png");
        }

        if(titleTextElement != null)
        {
            titleTextElement.text = Language.Get(_mail.TitleTextKey, "Mails");
        }

        // Element i reads the key MailTextKey.i from the Mails table, so a key K gives K.0, K.1
        // and so on. A missing key blanks its element, so text from an earlier mail does not stay
        // on screen.
        for(int i = 0; i < textElements.Length; i++)
        {
            var key = string.Format("{0}.{1}", _mail.MailTextKey, i);
            if (Language.Has(key, "Mails"))
            {
                var value = Language.Get(key, "Mails");
                textElements[i].text = TextUtils.ReplaceDialogueTextByUserInput(value);
            }
            else
            {
                textElements[i].text = string.Empty;
            }
        }

        if(buttonTextElement != null)
        {
            buttonTextElement.text = Language.Get(_mail.ButtonTextKey, "Mails");
        }

        if (goCost != null)
        {
            // Only the first CoinsMailReward in Rewards sets the cost. When there is none, both
            // cost objects are hidden.
            var reward = _mail.Rewards.FirstOrDefault(x => x is CoinsMailReward) as CoinsMailReward;

            if (reward != null)
            {
                goCost.SetActive(true);

                costTextElement.gameObject.SetActive(true);

                costTextElement.text = reward.Coins.ToString();
            }
            else
            {
                goCost.SetActive(false);

                costTextElement.gameObject.SetActive(false);
            }

        }
    }
}
