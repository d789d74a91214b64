using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Class UIFriendInfoPopup. Shows information about JournalFriend
/// </summary>
public class UIFriendInfoPopup : UIPopupWindow
{
    /// <summary>
    /// The right side content
    /// </summary>
    public RectTransform RightSideContent;

    /// <summary>
    /// The icon image
    /// </summary>
    public Image IconImage;

    /// <summary>
    /// The name of the friend
    /// </summary>
    public TextMeshProUGUI FriendName;

    /// <summary>
    /// The short information text
    /// </summary>
    public TextMeshProUGUI ShortInfo;

    /// <summary>
    /// The information description, right side
    /// </summary>
    public TextMeshProUGUI InfoDescription;

    /// <summary>
    /// The fun facts description
    /// </summary>
    public TextMeshProUGUI FunFactsDescription;

    /// <summary>
    /// Update information in the popup using friendData
    /// </summary>
    /// <param name="friendData">The friend data.</param>
    public void UpdateData(JournalFriend friendData)
    {
        // With null data the previous contents remain in place.
        if(friendData == null)
        {
            Debug.LogError("NO FRIEND DATA IN:" + gameObject.name);
            return;
        }
        IconImage.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources", "UI/QuestIcons", friendData.CurrentSpriteName, "png");
        FriendName.text = friendData.LocalizedName;
        ShortInfo.text = friendData.LocalizedShortInfo;
        InfoDescription.text = friendData.LocalizedDescription;
        FunFactsDescription.text = friendData.LocalizedFunFactsDescription;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        // Rebuilds at once so text set by UpdateData sizes the right-side layout on the first
        // visible frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(RightSideContent);
    }
}
