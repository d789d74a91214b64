using System.Collections;
using System.Collections.Generic;
using System;
using Assets.Scripts.Core;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIRequestItem displays friend name in "Buy" button for turbo boost (green rect inside we will see friend name),
/// also it contains SendGift method <see cref="SendGift"/> for it
/// Sprites for <see cref="Image"/> gift or <see cref="Image"/> request is set in <see cref="Set"/> using as a argument a type of <see cref="RequestInfo"/> that was set in constructor,
/// Internet downloading is regulated by <see cref="AvatarIcon"/>
/// Clicking on item you will set it to <see cref="Image"/> check
/// </summary>
[Serializable]
public partial class UIRequestItem
{
    public Button RequestItemButton;
    /// <summary>
    /// Friend pict avatar
    /// </summary>
    public AvatarIcon Avatar;
    /// <summary>
    /// Small icon what kind of icon we should display (gift or request)
    /// </summary>
    public Image Icon;
    public Image checkIcon;
    public TextMeshProUGUI nameText;
    public AssetBundleSprite giftSprite;
    public AssetBundleSprite requestSprite;
    public static event Action<UIRequestItem> OnUIRequestItemClickAction;
    public RequestInfo.RequestType Type { get; private set; }

    public RequestInfo Info;

    private void Awake()
    {
        // A click only ever turns the check on; Set is what clears it.
        this.RequestItemButton.onClick.AddListener(SetCheck);
    }

    /// <summary>
    /// Send gift to friend
    /// </summary>
    public void SendGift()
    {
        // Dispatches on the Type copied in Set, so Set must run first.
        switch (Type)
        {
            case RequestInfo.RequestType.Gift:
                MonoSingleton<FriendRequestsManager>.Instance.SendGiftToFriend(this.Info);
                break;
            case RequestInfo.RequestType.Request:
                MonoSingleton<FriendRequestsManager>.Instance.SendHeartRequestToFriend(this.Info);
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Set check icon to "On"
    /// </summary>
    public void SetCheck()
    {
        this.checkIcon.gameObject.SetActive(true);
        // The static event reaches subscribers of every item and fires before this item's own
        // callback; Info must already be set.
        OnUIRequestItemClickAction.SafeCall(this);
        Info.OnItemClick.SafeCall(this);
    }
    
    /// <summary>
    /// Set Avatar by URL of it
    /// </summary>
    /// <param name="url">URL String</param>
    /// <returns></returns>
    public IEnumerator SetAvatar(string url)
    {
        Avatar.RemoteImageUrl = url;
        // The URL is set first, then the coroutine waits on WaitAvatar.
        yield return new WaitAvatar(Avatar);
    }
    
    /// <summary>
    /// Set request item by setting icon and AvatarIcon, set type <see cref="RequestInfo.RequestType"/> and set friend name
    /// </summary>
    /// <param name="info"><see cref="RequestInfo"/></param>
    public void Set(RequestInfo info)
    {
        // Clears the check left from a previous use of this item.
        checkIcon.gameObject.SetActive(false);

        Info = info;

        Type = info.Type;

        switch (info.Type)
        {
            case RequestInfo.RequestType.Gift:
                Icon.sprite = giftSprite.GetSprite();
                break;
            case RequestInfo.RequestType.Request:
                Icon.sprite = requestSprite.GetSprite();
                break;
            default:
                break;
        }
        // StartCoroutine needs this GameObject active.
        StartCoroutine(SetAvatar(info.Sender.PictureUrl));
        nameText.text = info.Sender.Name;
    }
}
