/*
 * Opens the social page and marks the player as having followed; the window stays open.
 */
using Assets.Scripts.Core;
using MTools;

public class UIFollowUsPopup : UIPopupWindow
{
    public void FollowButtonAction()
    {
        AppUtils.OpenLinkInNewTab("https://www.facebook.com/example-game-page/", false);
        MonoSingleton<StorageController>.Instance.Progress.EverFollowUs = true;
    }
}
