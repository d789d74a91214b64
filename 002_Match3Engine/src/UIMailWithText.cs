/*
 * A text-mail window that shows localized letter text, the mail's localized body, and the sender
 * icon. Its action button only closes it.
 */
using Mails;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMailWithText : UIMailObject
{
	public TMP_Text     letterText;
	public TMP_Text     mainText;
	public Image        senderImage;

	public override void SetOrigin(MailInfo originInfo)
	{
		MailWithText castOrigin = originInfo as MailWithText;
		base.SetOrigin(castOrigin);

		letterText.text = Language.Get(castOrigin.key + ".LetterText", "Mails");
		// Text is itself the localization key in the Mails table, so it is looked up rather than
		// shown directly.
		mainText.text = Language.Get(castOrigin.Text, "Mails");
		senderImage.sprite = AssetBundlesLoader.Instance.GetBundleAsset<Sprite>(castOrigin.senderIconBundle, castOrigin.senderIconPath, true);
	}

	public override void OnActionButtonClick()

	{
		CloseWindow();
	}
}
