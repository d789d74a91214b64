/*
 * Runs the lives inbox window. On open it resets the request list, takes over the messages
 * manager's ready callback, starts the receiver and at once shows the requests the requests
 * manager already holds. Each result is appended, its clicks are routed to ItemClicked, and the
 * container and hearts badge are rebuilt. Errors show the lost-connection block and schedule a
 * retry, and the window closes once no items remain.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Products;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UILivesInboxPopup : UIPopupWindow
{
    private const int REWARDED_LIVES_COUNT = 1;

    public UILivesInboxContainer RequestsContainer;

    public List<RequestInfo> Requests;

    [SerializeField]
    private GameObject _requestsBlock;

    [SerializeField]
    private GameObject _lostConnectionBlock;

    /// <summary>
    /// Set by each OnGotRequests call; a scheduled retry restarts the receiver only while this is
    /// still true.
    /// </summary>
    private bool gotRequestsError;

    private UINotificationsPanel notificationsPanel;

    public void OpenPopupCustom(List<RequestInfo> list)
    {
        Requests = list;
        OpenPopup(delegate
        {
        }, false);
    }

    protected override void CreateWindow()
    {
        base.CreateWindow();
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        notificationsPanel = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").notificationsPanel;
        _lostConnectionBlock.SetActive(value: false);
        _requestsBlock.SetActive(value: true);
        gotRequestsError = true;
        Requests = new List<RequestInfo>();
        // The callback is assigned, not added, so it replaces any earlier handler; CloseWindow
        // sets it back to null.
        SimpleMonoSingleton<MessagesManager>.Instance.OnRequestsReady = OnGotRequests;
        SimpleMonoSingleton<MessagesManager>.Instance.StartMessagesReceiver();
        // Shows the requests manager's current list without waiting for the receiver, and sets the
        // error flag to false.
        OnGotRequests(error: false, MonoSingleton<RequestsManager>.Instance.requests);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        SimpleMonoSingleton<MessagesManager>.Instance.OnRequestsReady = null;
    }

    /// <summary>
    /// Appends to Requests instead of replacing it, so the shown list holds everything received
    /// since OpenWindow reset it.
    /// </summary>
    private void OnGotRequests(bool error, List<RequestInfo> requests)
    {
        _requestsBlock.SetActive(value: true);
        gotRequestsError = error;
        if (error)
        {
            _lostConnectionBlock.SetActive(value: true);
            // Retries after 10 seconds, but only if no later result has cleared the error by then.
            RepeatRequest(10f);
        }
        else
        {
            _lostConnectionBlock.SetActive(value: false);
        }
        Requests.AddRange(requests);
        Requests.ForEach(delegate(RequestInfo x)
        {
            // Reassigned for every request, including earlier ones, so a click on any item reaches
            // ItemClicked.
            x.OnItemClick = ItemClicked;
        });
        RequestsContainer.UpdateContainer(Requests);
        notificationsPanel.UpdateHeartsNotifications(Requests.Count);
    }

    /// <summary>
    /// Unity calls this when the application gains or loses focus; regaining focus schedules a
    /// retry after 2 seconds.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            RepeatRequest(2f);
        }
    }

    private void RepeatRequest(float delay)
    {
        global::InvokeHelper.Invoke(delegate
        {
            // Checked when the delay ends, not when it was scheduled, so a successful result in
            // between cancels the retry.
            if (gotRequestsError)
            {
                StopAllCoroutines();
                if (base.enabled)
                {
                    SimpleMonoSingleton<MessagesManager>.Instance.StartMessagesReceiver();
                }
            }
        }, delay);
    }

    /// <summary>
    /// A plain item whose request is a gift grants one life, any other plain item sends a life to
    /// its sender, and a gift item uses its product.
    /// </summary>
    private void ItemClicked(UIRequestItem info)
    {
        if (!(info is UIGiftRequestItem))
        {
            if (info.Origin.Type == RequestInfo.RequestType.Gift)
            {
                // At the hearts limit the gift stays in the list and the lives-full popup opens
                // instead.
                if (!MonoSingleton<GameController>.Instance.IsHeartsLimitReached<StandardLives>())
                {
                    SimpleMonoSingleton<MessagesManager>.Instance.AcceptGift(new List<string>
                    {
                        info.Origin.Sender.Id
                    });
                    MonoSingleton<GameController>.Instance.AddHearts<StandardLives>(1);
                    RequestsContainer.Remove(info);
                    MonoSingleton<AnalyticsController>.Instance.TrackReward("life", 1, "fb_reward", "location", "none");
                    MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.productMovementData.SetData("lives", 1, MonoSingleton<GameController>.Instance.GetLivesAmount<StandardLives>(), "received", "facebook", "none");
                    MonoSingleton<AnalyticsController>.Instance.ProductMovement();
                }
                else
                {
                    UILivesFullPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UILivesFullPopup>("LivesFullPopup");
                    window.OpenPopup(delegate
                    {
                    }, false);
                }
            }
            else
            {
                // The item is removed only inside the callback, after the send reports success, so
                // a failed send leaves the entry in place.
                SimpleMonoSingleton<MessagesManager>.Instance.SendLives(new List<string>
                {
                    info.Origin.Sender.Id
                }, emptyContainer: true, delegate(bool succes)
                {
                    if (succes)
                    {
                        MonoSingleton<AnalyticsController>.Instance.TrackSendLives(new TrackFBLivesData
                        {
                            currency = new Dictionary<int, int>(MonoSingleton<StorageController>.Instance.Progress.Currency),
                            isDepositor = MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor(),
                            totalFriendsCount = FacebookActions.GetFacebookFriendsCount(),
                            selectedFriendsCount = 1
                        });
                        // Checked after the item is removed; the check after the send call runs
                        // before the callback arrives.
                        SimpleMonoSingleton<MessagesManager>.Instance.CloseRequest(new List<string>
                        {
                            info.Origin.Sender.Id
                        });
                        RequestsContainer.Remove(info);
                        CheckForClose();
                    }
                });
            }
        }
        else
        {
            BaseProductsPack pack = MonoSingleton<GameController>.Instance.ProductsStorage.GetPack(info.Origin.Pack);
            if ((bool)pack)
            {
                BaseProduct baseProduct = pack.GetBaseProducts()[info.Origin.Index];
                if (baseProduct != null && baseProduct.CanBeUsed())
                {
                    baseProduct.Use();
                    RequestsContainer.Remove(info);
                    // Unlike the other branches, this one also removes the request from the
                    // requests manager.
                    MonoSingleton<RequestsManager>.Instance.RemoveRequest(info.Origin);
                }
            }
        }
        // Runs after every click, so removing the last item zeroes the hearts badge and closes the
        // window.
        CheckForClose();
    }

    private void CheckForClose()
    {
        if (RequestsContainer.GetAllItems().Count <= 0)
        {
            UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            window.notificationsPanel.UpdateHeartsNotifications(0);
            CloseWindow();
        }
    }

    /// <summary>
    /// Copies the items into an array first, because ItemClicked removes entries from the
    /// container's dictionary and changing a dictionary while enumerating it throws.
    /// </summary>
    public void ProcessAll()
    {
        Dictionary<string, UIRequestItem>.ValueCollection values = RequestsContainer.GetAllItems().Values;
        UIRequestItem[] array = new UIRequestItem[values.Count];
        values.CopyTo(array, 0);
        for (int i = 0; i < array.Length; i++)
        {
            ItemClicked(array[i]);
        }
    }

    public void Process()
    {
        ProcessAll();
    }

    /// <summary>
    /// With sentSomething false and the hearts limit already reached, this only opens the
    /// lives-full popup. Otherwise gift requests are accepted one life each until the limit is hit,
    /// and later gifts are not accepted; the window then closes.
    /// </summary>
    private void AcceptAllGifts(bool sentSomething)
    {
        if (!sentSomething && MonoSingleton<GameController>.Instance.IsHeartsLimitReached<StandardLives>())
        {
            UILivesFullPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UILivesFullPopup>("LivesFullPopup");
            window.OpenPopup(delegate
            {
            }, false);
        }
        else
        {
            RequestsContainer.Foreach(delegate(UIRequestItem x)
            {
                if (x.Origin.Type == RequestInfo.RequestType.Gift && !MonoSingleton<GameController>.Instance.IsHeartsLimitReached<StandardLives>())
                {
                    SimpleMonoSingleton<MessagesManager>.Instance.AcceptGift(new List<string>
                    {
                        x.Origin.Sender.Id
                    });
                    MonoSingleton<GameController>.Instance.AddHearts<StandardLives>(1);
                }
            });
            notificationsPanel.UpdateHeartsNotifications(0);
            CloseWindow();
        }
    }

    /// <summary>
    /// Passing true skips the up-front limit check, so gifts are accepted up to the limit.
    /// </summary>
    private void AcceptAllGiftsAndClose()
    {
        AcceptAllGifts(sentSomething: true);
    }
}
