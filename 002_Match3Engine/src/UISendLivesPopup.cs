/*
 * Popup for choosing Facebook friends and sending them lives. The friend list arrives through an
 * event that is subscribed on open and removed on close or destroy. Update keeps the select-all
 * flag, the send button and the selected count in step with the toggles. SendLives checks
 * connectivity by ping and, once the ping has started, toggles a loading window open now and
 * closed again when the result arrives.
 */
using Assets.Scripts.Core;

using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class UISendLivesPopup : UIPopupWindow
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
        // Removal happens only while this popup's subscription is still recorded, so a close
        // followed by destruction detaches the handler just once.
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

    public void SendLives()
    {
        // The ping limits are 1 and 2 seconds; SendLivesButtonReaction is registered first, so it
        // runs before the loading-window toggle.
        InternetReachabilityCheck check = new InternetReachabilityCheck(1, 2, SendLivesButtonReaction);
        bool result = check.CheckReachability(true);

        if (result == true)
        {
            SwitchWaitLoadingWindow(true);
            // This is appended after the check has started, which is still in time because the
            // ping result is reported no sooner than end of frame.
            check.resultCallback += SwitchWaitLoadingWindow;
        }
        else
        {
            ShowLostConnectionPopup();
        }
    }

    private void SendLivesButtonReaction(bool result)
    {
        if (result == true)
        {
            List<string> lst = new List<string>();
            // Collects the ids of friends whose toggle is on when sending.
            FriendsContainer.Foreach((UIFriend x) => { if (x.Active == true) { lst.Add(x.Origin.UserInfo.Id); } });

            MessagesManager.Instance.SendLives(lst, false, (succes) =>
            {
               
                if (succes && AnalyticsController.HasInstance)
                {
                    // Analytics run only on success and only when a controller exists; they take a
                    // copy of the currency table and the count from the last Update.
                    TrackFBLivesData facebookRequestsData = new TrackFBLivesData()
                    {
                        currency = new Dictionary<int, int>(StorageController.Instance.Progress.Currency),
                        isDepositor = StorageController.Instance.IAPHistory.IsDepositor(),
                        totalFriendsCount = FacebookActions.GetFacebookFriendsCount(),
                        selectedFriendsCount = _selectedFriendsCount
                    };

                    AnalyticsController.Instance.TrackSendLives(facebookRequestsData);
                }

                // The popup closes whether or not sending succeeded.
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
            // When the last Update found every friend selected this clears all toggles; otherwise
            // it sets all of them.
            kvp.Value.Check(!AllSelected);
        }
    }

    public void Update()
    {
        // With no toggles on, state stays true and lastState false, so the select-all flag shows
        // but the send button stays disabled; a single unchecked friend hides the flag.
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
