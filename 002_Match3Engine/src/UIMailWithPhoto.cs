/*
 * Mail view that shows the localized letter text for a MailWithPhoto and loads its sender icon and
 * photo from asset bundles; its button closes the popup.
 */
using Mails;
using TMPro;
using UnityEngine.UI;

public class UIMailWithPhoto : UIMailObject
{
    public TMP_Text letterText;
    public Image senderImage;
    public Image mainImage;

    public override void SetOrigin(MailInfo originInfo)
    {
        // originInfo must be a MailWithPhoto, since the sprite loads below dereference this cast.
        var mwp = originInfo as MailWithPhoto;
        base.SetOrigin(mwp);
        letterText.text = Language.Get(originInfo.key + ".LetterText", "Mails");
        senderImage.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAsset<UnityEngine.Sprite>(mwp.senderIconBundle, mwp.senderIconPath, true);
        mainImage.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAsset<UnityEngine.Sprite>(mwp.photoBundle, mwp.photoPath, true);
    }

    public override void OnActionButtonClick()
    {
        CloseWindow();
    }
}
