using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Scripts.Core;

/// <summary>
/// Class UIInviteFriendsPopUp, logic for invite friend popup, first page
/// </summary>
public class UIInviteFriendsPopUp : UIPopupWindow
{
    /// <summary>
    /// The friends container
    /// </summary>
    public UIFriendsContainer FriendsContainer;

    /// <summary>
    /// The select all not selected flag.
    /// </summary>
    public GameObject SelectAllFlag;

    /// <summary>
    /// The button object
    /// </summary>
    public Button ButtonObject;

    /// <summary>
    /// The no friends label
    /// </summary>
    public GameObject NoFriendsLabel;

    private bool _isSubscridedForFb = false;
    private int _permissionRequestsCounter = 0;
    private int _selectedFriendsCount = 0;

    private bool AllSelected = true;

    /// <summary>
    /// Initializes the container.
    /// </summary>
    protected override void CreateWindow()
    {
        base.CreateWindow();
        FriendsContainer.Init();
    }

    /// <summary>
    /// Subscribes for friends ready event, fires up an action to get friends and updates container.
    /// </summary>
    public override void OpenWindow()
    {
        base.OpenWindow();
        // Resets on each open so one permission retry is allowed per opening.
        _permissionRequestsCounter = 0;
        NoFriendsLabel.SetActive(false);
        FacebookActions.OnFacebookInvitableFriendsReady += FacebookFriendsReady;
        // The flag keeps unsubscription from running when no handler was added.
        _isSubscridedForFb = true;
        FacebookActions.FacebookGetInvitableFriends();
    }

    /// <summary>
    /// Unsubscribes from friends ready event.
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();
        // Unsubscribes only when this instance is subscribed and the event has handlers.
        if (FacebookActions.OnFacebookInvitableFriendsReady ==  null || !_isSubscridedForFb)
        {
            return;
        }
        _isSubscridedForFb = false;
        FacebookActions.OnFacebookInvitableFriendsReady -= FacebookFriendsReady;
    }

    /// <summary>
    /// Close popup from fb button
    /// </summary>
    public void Close()
    {
        CloseWindow();
    }

    private void OnDestroy()
    {
        if (FacebookActions.OnFacebookInvitableFriendsReady == null || !_isSubscridedForFb)
        {
            return;
        }
        _isSubscridedForFb = false;
        FacebookActions.OnFacebookInvitableFriendsReady -= FacebookFriendsReady;
    }

    /// <summary>
    /// Initialize container with list of friends. If it's empty, do not download pictures.
    /// </summary>
    public void FacebookFriendsReady(List<FacebookActions.FriendInfo> list)
    {
        if (list == null)
        {
            // Null and empty lists are both treated as a possible permission problem, and the
            // handler is re-subscribed at most once per opening; when permission is granted, the
            // list really is empty.
            FacebookActions.CheckPermissions((canUseFriends) =>
            {
                if (!canUseFriends)
                {
                    if (_permissionRequestsCounter > 0)
                    {
                        return;      // to prevent never ending permission requests
                    }

                    _permissionRequestsCounter++;

                    FacebookActions.OnFacebookInvitableFriendsReady += FacebookFriendsReady;
                    _isSubscridedForFb = true;
                }
                else
                {
                    NoFriendsAction();
                }
            });
            return;
        }

        if (list.Count == 0)
        {
            FacebookActions.CheckPermissions((canUseFriends) =>
            {
                if (!canUseFriends)
                {
                    if (_permissionRequestsCounter > 0)
                    {
                        return;      // to prevent never ending permission requests
                    }

                    _permissionRequestsCounter++;

                    FacebookActions.OnFacebookInvitableFriendsReady += FacebookFriendsReady;
                    _isSubscridedForFb = true;
                }
                else
                {
                    NoFriendsAction();
                }
            });
            return;
        }

        FriendsContainer.UpdateContainer(list);
    }

    /// <summary>
    /// Prepare a list of selected ids and opens dialog to invite.
    /// </summary>
    public void InviteFriends()
    {
        List<string> lst = new List<string>();

        // Only checked friends are collected; the analytics count comes from the last Update pass.
        FriendsContainer.Foreach(x => {
            if (x.Active)
            {
                lst.Add(x.Origin.UserInfo.Id);
            }
            ;
        });

        FacebookActions.InviteFriends(lst, (Facebook.Unity.IAppRequestResult result) =>
        {
            TrackInviteData data = new TrackInviteData()
            {
                selectedFriendsCount = _selectedFriendsCount,
                levelId = GameController.Instance.GetMatch3Level(),
                livesBalance = GameController.Instance.GetLivesAmount<StandardLives>(),
                isDepositor = StorageController.Instance.IAPHistory.IsDepositor(),
                currency = new Dictionary<int, int>(StorageController.Instance.Progress.Currency),
                triggeredBy = "user",
                screenSource = "default"
            };

            AnalyticsController.Instance.TrackInviteFriends(data);
        });
    }

    /// <summary>
    /// Check all/ uncheck all
    /// </summary>
    public void CheckAll()
    {
        foreach (var item in FriendsContainer.GetAllItems())
        {
            // Toggles everything to the opposite of the all-selected state, so one click selects
            // all unless all are already selected.
            item.Value.Check(!AllSelected);
        }
    }

    private void NoFriendsAction()
    {
        NoFriendsLabel.SetActive(true);
        ButtonObject.gameObject.SetActive(false);
        SelectAllFlag.SetActive(false);
    }

    /// <summary>
    /// Check that all friends are active and set flags.
    /// </summary>
    public void Update()
    {
        // Runs every frame: it recounts the selection, keeps the select-all flag in step, and
        // enables the invite button only when at least one friend is checked.
        bool allSelected = true;
        bool anySelected = false;
        _selectedFriendsCount = 0;

        foreach (var item in FriendsContainer.GetAllItems())
        {
            if (item.Value.Active)
            {
                anySelected = true;
                _selectedFriendsCount++;
            }

            else if(allSelected)
            {
             allSelected = false;
            }
        }

        SelectAllFlag.SetActive(allSelected);
        AllSelected = allSelected;
        ButtonObject.interactable = anySelected;
    }
}
