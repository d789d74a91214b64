/*
 * Shows one journal friend entry: a photo loaded by sprite name, a name text, a greyscale look
 * while locked, and a detail popup. The sprite and name come from Origin, but Init also stores
 * _friendData, which drives the material choice and the detail button. A locked friend shows
 * UnavailableName and gets the blackWhite material on every child Image.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIJournalFriend : UIObject<JournalFriend>
{
    public Image photoImage;
    
    public TMP_Text textElement;
    
    [SerializeField]
    private Material blackWhite;

    /// <summary>
    /// Set only by Init; the detail button reads it, so Init must run before that button is used.
    /// </summary>
    private JournalFriend _friendData;

    protected override void OnOriginSet()
    {
        UpdateImage();
    }

    public void UpdateImage()
    {
        photoImage.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources","UI/QuestIcons",this.Origin.CurrentSpriteName, "png", true);
        this.textElement.text = !this.Origin.Unlocked ? this.Origin.UnavailableName : this.Origin.LocalizedName;
    }

    public void OnDetailButtonClick()
    {
        if (!this._friendData.Unlocked)
            return;
        UIFriendInfoPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UIFriendInfoPopup>("FriendInfoPopup");
        window.UpdateData(this._friendData);
        window.OpenWindow();
    }

    public void Init(JournalFriend friend)
    {
        this._friendData = friend;
        this.textElement.text = !this.Origin.Unlocked ? this.Origin.UnavailableName : this.Origin.LocalizedName;
        foreach (Graphic componentsInChild in this.GetComponentsInChildren<Image>(true))
        {
            componentsInChild.material = !friend.Unlocked ? this.blackWhite : (Material) null;
        }
    }
}
