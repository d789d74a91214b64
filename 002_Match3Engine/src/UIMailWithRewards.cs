/*
 * A reward-mail window that shows localized letter text and the sender icon from an asset bundle.
 * Its action button only closes it.
 */
using Mails;
using Products;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMailWithRewards : UIMailObject
{
	public TMP_Text     letterText;
	public Image        senderImage;
	public Transform    layout;
	public TMP_Text plus;

	private ProductsPack pack;

	public override void SetOrigin(MailInfo originInfo)
	{
		// A mail of any other type casts to null, and reading castOrigin.key below throws.
		MailWithRewards castOrigin = originInfo as MailWithRewards;
		base.SetOrigin(castOrigin);

		letterText.text = Language.Get(castOrigin.key + ".LetterText", "Mails");
		senderImage.sprite = AssetBundlesLoader.Instance.GetBundleAsset<Sprite>(castOrigin.senderIconBundle, castOrigin.senderIconPath, true);
	}

	public override void OnActionButtonClick()

	{
		CloseWindow();
	}
}
