/*
 * Popup that lets the player pick Facebook friends and ask them for lives. Opening it subscribes
 * to the friends-ready event and requests the list; a null list closes the popup, and closing or
 * destroying it unsubscribes once. Update recomputes the selection every frame for CheckAll and
 * the analytics count. AskLives runs a ping check and, if the ping started, shows a wait window
 * that the same check closes when the result arrives.
 */
using Assets.Scripts.Core;

using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class UIAskLivesPopup : UIPopupWindow
{
    public UIFriendsContainer FriendsContainer;
    public GameObject SelectAllFlag;
    public Button ButtonObject;
    private bool AllSelected = true;
    private bool _isSubscridedForFb;

    private int _selectedFriendsCount;

    protected override void CreateWindow()
    {
        base.CreateWindow();
        FriendsContainer.Init();
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        FacebookActions.OnFacebookFriendsReady += FacebookFriendsReady;
        _isSubscridedForFb = true;
        FacebookActions.FacebookGetFriendsList();
    }

    public void Close()
    {
        CloseWindow();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // The flag keeps CloseWindow and OnDestroy from removing the handler twice, or removing
        // one that was never added.
        if (FacebookActions.OnFacebookFriendsReady != null && _isSubscridedForFb)
        {
            _isSubscridedForFb = false;
            FacebookActions.OnFacebookFriendsReady -= FacebookFriendsReady;
        }
    }

    void OnDestroy()
    {
        if (FacebookActions.OnFacebookFriendsReady != null && _isSubscridedForFb)
        {
            _isSubscridedForFb = false;
            FacebookActions.OnFacebookFriendsReady -= FacebookFriendsReady;
        }
    }

    public void FacebookFriendsReady(List<FacebookActions.FriendInfo> list)
    {
        if (list == null)
        {
            Close();
            return;
        }

        FriendsContainer.UpdateContainer(list);
    }

    public void AskLives()
    {
        // The ping is given at least 1 and at most 2 seconds; AskLivesReaction is registered
        // first, so it runs before the toggle added below.
        InternetReachabilityCheck check = new InternetReachabilityCheck(1, 2, AskLivesReaction);
        bool result = check.CheckReachability(true);

        if (result == true)
        {
            SwitchWaitLoadingWindow(true);
            // Adding this after CheckReachability still works, because the ping result is reported
            // no sooner than end of frame and the field is read only then. This second toggle
            // closes the wait window opened just above.
            check.resultCallback += SwitchWaitLoadingWindow;
        }
    }

    private void AskLivesReaction(bool result)
    {
        if (result == true)
        {
            List<string> lst = new List<string>();
            // Collects the ids of friends whose toggle is on at the moment of asking.
            FriendsContainer.Foreach((UIFriend x) => { if (x.Active == true) { lst.Add(x.Origin.UserInfo.Id); } });

            MessagesManager.Instance.AskLives(lst, (succes) =>
            {
                if (succes && AnalyticsController.HasInstance)
                {
                    // The currency table is copied into a new dictionary, and the selected count
                    // is the one Update last computed.
                    TrackFBLivesData facebookRequestsData = new TrackFBLivesData()
                    {
                        currency = new Dictionary<int, int>(StorageController.Instance.Progress.Currency),
                        isDepositor = StorageController.Instance.IAPHistory.IsDepositor(),
                        totalFriendsCount = FacebookActions.GetFacebookFriendsCount(),
                        selectedFriendsCount = _selectedFriendsCount
                     };

                    AnalyticsController.Instance.TrackAskLives(GameController.Instance.GetLivesAmount<StandardLives>(), facebookRequestsData);
                }

                CloseWindow();
            });
        }
        else
        {
            ShowLostConnectionPopup();
        }
    }

    public void CheckAll()
    {
        foreach (KeyValuePair<string, UIFriend> kvp in FriendsContainer.GetAllItems())
        {
            // AllSelected comes from the last Update: when every friend is selected this unchecks
            // all of them, otherwise it checks all of them.
            kvp.Value.Check(!AllSelected);
        }
    }

    public void Update()
    {
        // state ends true only if no friend is inactive, which includes an empty list, and
        // lastState is true if at least one friend is active. For example, with 3 friends of which
        // 2 are active, the select-all flag hides, the count is 2 and the button is enabled.
        bool state = true;
        bool lastState = false;
        _selectedFriendsCount = 0;

        foreach (KeyValuePair<string, UIFriend> kvp in FriendsContainer.GetAllItems())
        {
            if (kvp.Value.Active == true)
            {
                lastState = true;
                _selectedFriendsCount++;
            }
            else
            {
                if (state == true)
                    state = false;
            }
        }

        SelectAllFlag.SetActive(state);
        AllSelected = state;
        ButtonObject.interactable = lastState;
    }

    private void ShowLostConnectionPopup()
    {
        UILostConnectionPopup window = UIMainController.Instance.GetWindow<UILostConnectionPopup>("LostConnection");

        window.OpenPopupWaitForIAPInitialized((x) =>
        {
        });
    }

    private void SwitchWaitLoadingWindow(bool callbackArg)
    {
        UIBaseWindow loadingWindow = UIMainController.Instance.GetWindow("WaitBackgroundWindow");

        // This toggles and ignores callbackArg: a fully closed window opens, and a window in any
        // other state is closed.
        if (loadingWindow.IsWindowCompletelyClosed())
        {
            loadingWindow.OpenWindow();
        }
        else
        {
            loadingWindow.CloseWindow();
        }
    }

}
