/*
 * Reward popup that reports Accepted through _callback when it closes, then runs the base close.
 * _callback is invoked without a null check, so it must be set before this window is closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChapterCompletedRewardPopup : UIPopupWindow
{
    public string chapter;
    public TMPro.TMP_Text cost;
    public Image contentImage;

    public override void OpenWindow()
    {
        base.OpenWindow();
    }

    public override void CloseWindow()
    {
        TrackCoinsData trackCoinsData = new TrackCoinsData("complete_chapter", "location", "none");
        
        _callback(new PopupCallbackParameters()
        {
            CallbackType = PopupCallbackType.Accepted
        });

        base.CloseWindow();
    }
}
