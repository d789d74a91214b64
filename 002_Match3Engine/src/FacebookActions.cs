/*
 * Wraps the Facebook Unity SDK in static state and methods covering SDK start-up, login and
 * logout, Graph API fetches of friends, invitable friends, permissions and the user profile, app
 * requests for lives and invites, and level-based throttling of reminder and invite prompts. Login
 * entry points check connectivity, call FB.LogInWithReadPermissions, and FacebookOnLogin then
 * refreshes the cached login flag, grants any pending reward, requests friends, notifies OnFbLogin
 * subscribers and runs one queued post-login action. Friend lists are cached in static lists that
 * ParseFriends replaces on each Graph response before firing the matching ready callback. The
 * ready callbacks are cleared after each dispatch, so callers must subscribe again before every
 * request.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;
public static class FacebookActions
{
    private const string FRIENDS_NOTIFICATION_TEXT_KEY = "InviteFriends.NotificationMessage";

#region delegates
    /// <summary>
    /// Receives the cached login flag after init or after a login attempt.
    /// </summary>
    public delegate void FbLoginCallBack(bool succes);

    /// <summary>
    /// Raised by FacebookOnInit when a session is already logged in, without clearing subscribers,
    /// and by CheckFbLoginCallBack after a login attempt, which clears every subscriber once it has
    /// invoked them.
    /// </summary>
    public static event FacebookActions.FbLoginCallBack OnFbLogin;

    public static event Action OnFbLogout;

    /// <summary>
    /// Raised only through CallFbReminderCb.
    /// </summary>
    public static event FacebookActions.FbReminderCall OnCallFbReminder;

    public delegate void FbReminderCall();

#endregion
    /// <summary>
    /// One-shot: InvokeFacebookFriendsReady sets this to null after invoking it. It receives null
    /// when a friends response has no "data" key.
    /// </summary>
    public static UnityAction<List<FacebookActions.FriendInfo>> OnFacebookFriendsReady;

    public static UnityAction<bool> OnFacebookLoginReady;

    /// <summary>
    /// One-shot like OnFacebookFriendsReady, and cleared after each dispatch from
    /// FacebookGetInvitableFriends or ParseFriends.
    /// </summary>
    public static UnityAction<List<FacebookActions.FriendInfo>> OnFacebookInvitableFriendsReady;

    [NonSerialized]
    private static Action _internalFbLoginCallBack;

    [NonSerialized]
    private static Action<bool> _checkPermissionCallBack;

    /// <summary>
    /// Receives true unless the app request dialog was cancelled, via FacebookGameRequestResult.
    /// </summary>
    public static Action<bool> FbRequestCallBack;

    /// <summary>
    /// Filled at the end of a GetFBRequestInfo chain; GetFBInviterId reads its first entry.
    /// </summary>
    private static List<string> _fbInvitersIds;

    /// <summary>
    /// Cached copy of FB.IsLoggedIn, refreshed in FacebookOnInit and FacebookOnLogin and cleared in
    /// FacebookLogout. Most public methods check this flag rather than the SDK.
    /// </summary>
    private static bool _isLoggedIn;

    private static bool _isInit;

    private static string _userId;

    /// <summary>
    /// Holds the profile response until the friends list arrives, so the profile event can include
    /// friend counts.
    /// </summary>
    private static IGraphResult _userProfile;

#region Init/Clean
    public static void InitFbSdk()
    {
        // Guards against re-initialising; FacebookOnInit runs once FB.Init completes.
        if (!FB.IsInitialized)
        {
            FB.Init(FacebookActions.FacebookOnInit, null, null);
        }
    }

    private static void FacebookOnInit()
    {
        _isInit = FB.IsInitialized;
        _isLoggedIn = FB.IsLoggedIn;
        // ActivateApp and the logged-in handling only run when init succeeded.
        if (FacebookActions._isInit)
        {
            FB.ActivateApp();
            Debug.Log("fb is logged in:" + FB.IsLoggedIn);

            // A session restored at start-up shows the invite button and notifies current
            // OnFbLogin subscribers. Here the subscribers are not cleared.
            if (FacebookActions._isLoggedIn)
            {
                Debug.Log("_isLoggedIn 1");
                AppUtils.ShowInviteButton();

                if (FacebookActions.OnFbLogin != null)
                {
                    Debug.Log("_isLoggedIn 2");
                    FacebookActions.OnFbLogin(FacebookActions._isLoggedIn);
                }
            }
        }
        else
        {
            Debug.Log("Problem starting Facebook API");
        }


    }

    public static bool IsFacebookLoggedIn()
    {
        return FacebookActions._isLoggedIn;
    }

    public static void FacebookLogout()
    {
        // If the SDK never initialised, logout does nothing, so _isLoggedIn and OnFbLogout stay
        // untouched.
        if (!FB.IsInitialized)
        {
            return;
        }
        FB.LogOut();
        FacebookActions._isLoggedIn = false;
        if (FacebookActions.OnFbLogout != null)
        {
            FacebookActions.OnFbLogout();
        }
        // Account data is refreshed after logout.
        GameServer.Instance.UpdateAccountData();
    }
#endregion

#region Login
    public enum FbLoginRewardedType
    {
        None,

        RewardedCoins
    }

    /// <summary>
    /// Kept across the asynchronous login so FacebookOnLogin can grant coins. It is assigned before
    /// the already-logged-in check, so an early return leaves the value in place for the next
    /// FacebookOnLogin.
    /// </summary>
    private static FbLoginRewardedType _rewardedType;

    public static bool IsFriendsReceived { get; private set; }

    /// <summary>
    /// True after a login attempt that ended without a session.
    /// </summary>
    public static bool UserIgnoredFBLogin { get; private set; }

    /// <summary>
    /// Silent login that opens no background window. Without a connection it shows the
    /// lost-connection popup with an empty handler.
    /// </summary>
    public static void LoginToFbWithInternetCheckingWithoutWindow(FbLoginRewardedType rewardedType = FbLoginRewardedType.None)
    {
        _rewardedType = rewardedType;
        if (FB.IsLoggedIn)
        {
            return;
        }
        NetworkUtilities.CheckInternetConnection(delegate (bool res)
        {
            if (res)
            {
                FacebookActions.LoginToFbWithoutWindow();
            }
            else
            {
                MonoSingleton<UIMainController>.Instance.GetWindow<UILostConnectionPopup>("LostConnection").OpenPopupCheckConnectionFB(delegate (PopupCallbackParameters x)
                {
                });
            }
        });
    }

    /// <summary>
    /// Windowed login: opens the FacebookBackground window and subscribes its close handler to
    /// OnFbLogin. Because CheckFbLoginCallBack clears OnFbLogin after a login result, that
    /// subscription fires only once.
    /// </summary>
    public static void LoginToFbWithInternetChecking(FbLoginRewardedType rewardedType = FbLoginRewardedType.None)
    {
        _rewardedType = rewardedType;
        if (FB.IsLoggedIn)
        {
            return;
        }
        UIFacebookBackGround fbBackground = MonoSingleton<UIMainController>.Instance.GetWindow<UIFacebookBackGround>("FacebookBackground");
        if (fbBackground != null)
        {
            fbBackground.OpenWindow();
            OnFbLogin += fbBackground.CloseFbNativeLoginWindowCallBack;
        }
        
        NetworkUtilities.CheckInternetConnection(delegate (bool res)
        {
            if (res)
            {
                FacebookActions.LoginToFb();
            }
            else
            {
                // Without a connection the handler is removed and the window closed, so neither
                // lingers until a later login result.
                if (fbBackground != null)
                {
                    OnFbLogin -= fbBackground.CloseFbNativeLoginWindowCallBack;
                    fbBackground.CloseWindow();
                }
                
                MonoSingleton<UIMainController>.Instance.GetWindow<UILostConnectionPopup>("LostConnection").OpenPopupCheckConnectionFB(delegate (PopupCallbackParameters x)
                {
                });
            }
        });
    }

    /// <summary>
    /// Requests profile, email and friends read permissions; the result goes to FacebookOnLogin.
    /// </summary>
    private static void LoginToFbWithoutWindow()
    {
        var permissions = new List<string>
        {
            "public_profile",
            "email",
            "user_friends"
        };
        FB.LogInWithReadPermissions(permissions, FacebookActions.FacebookOnLogin);
    }

    private static void LoginToFb()
    {
        Debug.Log("LoginToFb");
        LoginToFbWithoutWindow();
        // Opens the background window after the login request has started; on the
        // LoginToFbWithInternetChecking path it was already opened there.
        UIFacebookBackGround fbBackground = MonoSingleton<UIMainController>.Instance.GetWindow<UIFacebookBackGround>("FacebookBackground");
        fbBackground.OpenWindow();
    }

    /// <summary>
    /// Requests the same permissions but routes the result to OnGetPermissions, so this path does
    /// not update _isLoggedIn, grant rewards or raise OnFbLogin.
    /// </summary>
    private static void LoginWithPermissions()
    {
        var permissions = new List<string>
        {
            "public_profile",
            "email",
            "user_friends"
        };
        FB.LogInWithReadPermissions(permissions, OnGetPermissions);
    }

    /// <summary>
    /// Ignores the result contents: it refreshes friends, which does nothing unless _isLoggedIn is
    /// already true, then runs and clears the queued post-login action.
    /// </summary>
    private static void OnGetPermissions(ILoginResult result)
    {
        FacebookGetFriendsList();
        if (_internalFbLoginCallBack == null)
        {
            return;
        }
        _internalFbLoginCallBack();

        _internalFbLoginCallBack = null;
    }

#endregion

#region UserProfile

    /// <summary>
    /// Starts the profile chain: OnUserProfile stores the result, a friends fetch follows, and
    /// FriendsReady sends the profile event.
    /// </summary>
    public static void SendUserProfile()
    {
        FB.API("/me?fields=id,gender,first_name,last_name,email,hometown,picture.type(large),locale", HttpMethod.GET,
            FacebookActions.OnUserProfile, null);
    }

    private static void OnUserProfile(IGraphResult result)
    {
        _userProfile = result;

        // FriendsReady rides the one-shot friends event. FacebookGetFriendsList fires it at once
        // from the cache or after GetFbFriends returns. When not logged in it fires nothing, so
        // the profile is not sent and the subscription waits for a later friends dispatch.
        OnFacebookFriendsReady += FriendsReady;
        FacebookGetFriendsList();
    }

    private static void FriendsReady(List<FriendInfo> friends)
    {
        // Uses the stored profile and ignores the friends argument; the friend counts come from
        // the static fields.
        FacebookActions.ParseAndSendUserProfile(_userProfile);
    }

    private static void ParseAndSendUserProfile(IGraphResult result)
    {
        // Missing string fields become empty strings through the null-coalescing fallback.
        string socialId = Facebook.Unity.Utilities.GetValueOrDefault<string>(result.ResultDictionary, "id", true) ??
                          string.Empty;
        string gender = Facebook.Unity.Utilities.GetValueOrDefault<string>(result.ResultDictionary, "gender", true) ??
                        string.Empty;
        string firstName = Facebook.Unity.Utilities.GetValueOrDefault<string>(result.ResultDictionary, "first_name", true) ??
                           string.Empty;
        string lastName = Facebook.Unity.Utilities.GetValueOrDefault<string>(result.ResultDictionary, "last_name", true) ??
                          string.Empty;
        string email = Facebook.Unity.Utilities.GetValueOrDefault<string>(result.ResultDictionary, "email", true) ??
                       string.Empty;
        string locale = Facebook.Unity.Utilities.GetValueOrDefault<string>(result.ResultDictionary, "locale", true) ??
                        string.Empty;

        // The picture node is read as picture.data.url, with no null check on either level.
        var pictureNode =
            Facebook.Unity.Utilities.GetValueOrDefault<Dictionary<string, object>>(result.ResultDictionary, "picture", true);
        var datanode = pictureNode["data"] as Dictionary<string, object>;
        string urlPicture = datanode["url"] as string ?? string.Empty;

        string town = string.Empty;
        // Hometown is optional and town stays empty without it. The as cast yields null if "name"
        // is not a string.
        var hometown =
            Facebook.Unity.Utilities.GetValueOrDefault<Dictionary<string, object>>(result.ResultDictionary, "hometown", true);
        if (hometown != null)
        {
            town = hometown["name"] as string;
        }

        // ingame_friends is the size of the cached friends list; num_friends is totalFriendsCount,
        // which stays 0 until some response carries summary.total_count.
        var properties = new Dictionary<string, object>
        {
            {
                "social_id",
                socialId
            },
            {
                "gender",
                gender
            },
            {
                "first_name",
                firstName
            },
            {
                "last_name",
                lastName
            },
            {
                "email",
                email
            },
            {
                "language",
                locale
            },
            {
                "town",
                town
            },
            {
                "url_picture",
                urlPicture
            },
            {
                "ingame_friends",
                _friends.Count
            },
            {
                "num_friends",
                totalFriendsCount
            },
            {
                "social_type_id",
                1
            }
        };

        GameServer.Instance.SessionTracker.AddUserProfileEvent(properties);
    }

#endregion

    /// <summary>
    /// Login result handler for both login paths. The order of steps is: refresh state, grant
    /// reward, request friends, notify OnFbLogin, then run the queued action.
    /// </summary>
    private static void FacebookOnLogin(ILoginResult result)
    {
        _isLoggedIn = FB.IsLoggedIn;
        Debug.Log("fb on login:" + FB.IsLoggedIn);
        UserIgnoredFBLogin = !_isLoggedIn;
        // Called on both success and failure.
        WebGLUtils.AppFocus();
        if (FB.IsLoggedIn)
        {
            AppUtils.ShowInviteButton();
            Debug.Log("Facebook login ok");
            GameServer.Instance.UpdateAccountData();
            GameServer.Instance.StartUpdater();
            MonoSingleton<AnalyticsController>.Instance.TrackFacebookConnect(true);
            // The reward is granted once, and resetting to None stops a later login from granting
            // it again.
            if (FacebookActions._rewardedType == FbLoginRewardedType.RewardedCoins)
            {
                MonoSingleton<GameController>.Instance.TryAddRewardFBCoins(ResourceManager.GetGameSettings().facebook_login_reward_coins);
                FacebookActions._rewardedType = FbLoginRewardedType.None;
            }

            // The friends request is asynchronous, so its ready callback normally fires after the
            // callbacks below.
            FacebookGetFriendsList();

            // OnFbLogin subscribers, such as the background window's close handler, run before the
            // queued post-login action.
            FacebookActions.CheckFbLoginCallBack();
            
            if (_internalFbLoginCallBack == null)
            {
                return;
            }
            _internalFbLoginCallBack();

            _internalFbLoginCallBack = null;
        }
        else
        {
            // A failed login drops the queued action, so it cannot run on a later, unrelated
            // login.
            _internalFbLoginCallBack = null;
            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.Log("Problem logging in to facebook");
            }
            FacebookActions.CheckFbLoginCallBack();
        }
    }

    /// <summary>
    /// Invokes every subscriber with the cached flag, then clears the event so each subscription is
    /// one-shot.
    /// </summary>
    private static void CheckFbLoginCallBack()
    {
        if (OnFbLogin == null)
        {
            return;
        }
        OnFbLogin(_isLoggedIn);
        OnFbLogin = null;
    }
#region InviteFriends

    /// <summary>
    /// Only records the counters and does not open a window. maxDisplayAttempts 0 means no cap.
    /// Example with min 10, interval 5 and last 10: level 10 qualifies by equality, levels 11 to 14
    /// do not, and level 15 qualifies because 15 &gt;= 10 + 5.
    /// </summary>
    public static void CheckForInviteFriendsByLevelCompleted()
    {
        var gameSettings = ResourceManager.GetGameSettings();
        var storageController = MonoSingleton<StorageController>.Instance;

        var inviteFriendsMinLevel = gameSettings.inviteFriendsMinLevel;
        var savedLevel = storageController.Progress.Match3Level;
        var levelsBetweenInviteFriends = gameSettings.levels_between_invite_friends;
        var maxDisplayAttempts = gameSettings.max_display_attempts_invite_friends;
        var attemtsCount = storageController.Progress.InviteFriendsAttemtsCount;
        var lastLevelWithInviteFriends = storageController.Progress.LastLevelWithInviteFriends;
        if (maxDisplayAttempts != 0 && maxDisplayAttempts <= attemtsCount)
        {
            return;
        }
        // && binds tighter than ||, so the interval test only applies above the minimum level.
        if (savedLevel == inviteFriendsMinLevel || savedLevel > inviteFriendsMinLevel && savedLevel >= lastLevelWithInviteFriends + levelsBetweenInviteFriends)
        {
            storageController.Progress.LastLevelWithInviteFriends = savedLevel;
            storageController.Progress.InviteFriendsAttemtsCount++;
            storageController.SaveAll(false);
        }
    }

#endregion

    /// <summary>
    /// Uses the same rule as the invite check, with two extra exits: it returns false when logged
    /// in or running as WebGL, and also below the minimum level. It only decides and changes no
    /// counters.
    /// </summary>
    public static bool CheckForFacebookReminder()
    {
        if (_isLoggedIn)
        {
            return false;
        }
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
                return false;
        }
        
        var gameSettings = ResourceManager.GetGameSettings();
        var storageController = MonoSingleton<StorageController>.Instance;

        var minLevel = gameSettings.facebook_reminder_min_level;
        var currentLevel = storageController.Progress.Match3Level;
        var levelsInterval = gameSettings.levels_between_facebook_reminder;
        var maxDisplayAttempts = gameSettings.max_display_attempts_facebook_reminder;
        var attemtsCount = storageController.Progress.FacebookReminderAttemtsCount;
        var lastLevelWithFacebookReminder = storageController.Progress.LastLevelWithFacebookReminder;


        if (currentLevel < minLevel)
        {
            return false;
        }
        if (maxDisplayAttempts != 0 && maxDisplayAttempts <= attemtsCount)
        {
            return false;
        }
        return currentLevel == minLevel || currentLevel > minLevel && currentLevel >= lastLevelWithFacebookReminder + levelsInterval;
    }

    /// <summary>
    /// Records the level and bumps the attempt count before opening the sign-in window, so the next
    /// interval is measured from this level.
    /// </summary>
    public static void TryOpenFacebookReminder()
    {
        if (!FacebookActions.CheckForFacebookReminder())
        {
            return;
        }
        var storageController = MonoSingleton<StorageController>.Instance;
        storageController.Progress.LastLevelWithFacebookReminder = MonoSingleton<StorageController>.Instance.Progress.Match3Level;
        storageController.Progress.FacebookReminderAttemtsCount++;
        storageController.SaveAll(false);
        MonoSingleton<UIMainController>.Instance.GetWindow("FacebookSignIn").OpenWindow(true);
    }

    /// <summary>
    /// Sets UsedMessegesEver once accepted plus sent is above zero, and returns early once the flag
    /// is set. The flag is changed in memory only; it is persisted by a later SaveAll.
    /// </summary>
    public static void CheckForInviteFriendsAfterMessenges(int acceptedMessenges, int sendedMessenges)
    {
        var usedMessegesEver = MonoSingleton<StorageController>.Instance.Progress.UsedMessegesEver;
        if (usedMessegesEver)
        {
            return;
        }

        if ((acceptedMessenges + sendedMessenges) > 0)
        {
            MonoSingleton<StorageController>.Instance.Progress.UsedMessegesEver = true;
            return;
        }
    }

    /// <summary>
    /// When logged in it opens the invite dialog directly. Otherwise it shows the sign-in window on
    /// first use, or logs in straight away for returning users, and queues OpenFbInviteFriends for
    /// after login.
    /// </summary>
    public static void TryOpenInviteFriends()
    {
        if (_isLoggedIn)
        {
            OpenFbInviteFriends();
        }
        else
        {
            if (!MonoSingleton<StorageController>.Instance.Progress.EverLoginToFacebook)
            {
                MonoSingleton<UIMainController>.Instance.GetWindow("FacebookSignIn").OpenWindow();
            }
            else
            {
                LoginToFbWithInternetChecking();
            }

            FacebookActions._internalFbLoginCallBack = OpenFbInviteFriends;
        }
    }

#region AskLives

    /// <summary>
    /// The logged-in path checks reachability before opening the popup. The queued post-login path
    /// opens the popup directly.
    /// </summary>
    public static void TryOpenAskLives()
    {
        if (_isLoggedIn)
        {
            FacebookActions.OpenWindowWithInternetCheck(OpenAskLives);
        }
        else
        {
            if (!MonoSingleton<StorageController>.Instance.Progress.EverLoginToFacebook)
            {
                MonoSingleton<UIMainController>.Instance.GetWindow("FacebookSignIn").OpenWindow(true);
            }
            else
            {
                LoginToFbWithInternetChecking();
            }

            FacebookActions._internalFbLoginCallBack = delegate
            {
                FacebookActions.OpenAskLives();
            };
        }
    }

    /// <summary>
    /// Bool overload used as the reachability result callback: it opens the popup on true and shows
    /// the lost-connection popup otherwise.
    /// </summary>
    private static void OpenAskLives(bool result)
    {
        if (result)
        {
            OpenAskLives();
        }
        else
        {
            FacebookActions.ShowLostConnectionPopup();
        }
    }

    private static void OpenAskLives()
    {
        MonoSingleton<UIMainController>.Instance.GetWindow<UIAskLivesPopup>("AskLivesPopup").OpenPopup(delegate (PopupCallbackParameters x)
        {
        }, false);
    }

#endregion

#region SendLives

    public static void TryOpenSendLives()
    {
        if (_isLoggedIn)
        {
            FacebookActions.OpenWindowWithInternetCheck(OpenSendLives);
        }
        else
        {
            if (!MonoSingleton<StorageController>.Instance.Progress.EverLoginToFacebook)
            {
                MonoSingleton<UIMainController>.Instance.GetWindow("FacebookSignIn").OpenWindow();
            }
            else
            {
                LoginToFbWithInternetChecking();
            }

            FacebookActions._internalFbLoginCallBack = delegate
            {
                FacebookActions.OpenSendLives();
            };
        }
    }

    private static void OpenSendLives(bool result)
    {
        if (result)
        {
            OpenSendLives();
        }
        else
        {
            FacebookActions.ShowLostConnectionPopup();
        }
    }

    private static void OpenSendLives()
    {
        MonoSingleton<UIMainController>.Instance.GetWindow<UISendLivesPopup>("SendLivesPopup").OpenPopup(delegate (PopupCallbackParameters x)
        {
        }, false);
    }

#endregion

    /// <summary>
    /// If CheckReachability(true) passes, the wait window opens and SwitchWaitLoadingWindow is
    /// appended to the result callback. Delegate.Combine keeps the invocation order, so
    /// windowCallback runs first and then the wait window toggles closed.
    /// </summary>
    private static void OpenWindowWithInternetCheck(Action<bool> windowCallback)
    {
        InternetReachabilityCheck internetReachabilityCheck =
            new InternetReachabilityCheck(1f, 3f, windowCallback, "8.8.8.8");
        if (internetReachabilityCheck.CheckReachability(true))
        {
            FacebookActions.SwitchWaitLoadingWindow(true);
            internetReachabilityCheck.resultCallback = (Action<bool>) Delegate.Combine(internetReachabilityCheck.resultCallback, new Action<bool>(FacebookActions.SwitchWaitLoadingWindow));
        }
        else
        {
            FacebookActions.ShowLostConnectionPopup();
        }
    }

    /// <summary>
    /// Toggles the window and ignores its argument: it opens the window when fully closed and
    /// closes it otherwise. It is called once to open and once, from the combined callback, to
    /// close.
    /// </summary>
    private static void SwitchWaitLoadingWindow(bool callbackArgs)
    {
        var waitLoadingWindow = MonoSingleton<UIMainController>.Instance.GetWindow("WaitBackgroundWindow");
        if (waitLoadingWindow.IsWindowCompletelyClosed())
        {
            waitLoadingWindow.OpenWindow();
        }
        else
        {
            waitLoadingWindow.CloseWindow();
        }
    }

    private static void ShowLostConnectionPopup()
    {
        MonoSingleton<UIMainController>.Instance.GetWindow<UILostConnectionPopup>("LostConnection").OpenPopupWaitForIAPInitialized(delegate (PopupCallbackParameters x)
        {
        });
    }



    public static void CreateNotification()
    {
    }

    /// <summary>
    /// Counts an invite only when there is no error, it was not cancelled, and the analytics
    /// controller instance exists, using Unity's object truth test.
    /// </summary>
    public static void OpenFbInviteFriends()
    {
        var url = new Uri("https://game.example/");
        FB.Mobile.AppInvite(url, null, delegate (IAppInviteResult x)
        {
            Debug.Log(x.RawResult);

            if (string.IsNullOrEmpty(x.Error) && !x.Cancelled && MarketingAnalyticsController.Instance)
            {
                MarketingAnalyticsController.Instance.InvitedFriendsCount += 1;
            }
        });
    }

    /// <summary>
    /// Sends a localized app request to the given ids, with maxRecipients set to 100. The optional
    /// callBack runs before the raw result is logged.
    /// </summary>
    public static void InviteFriends(List<string> to, Action<IAppRequestResult> callBack = null)
    {
        string message = Language.Get("FacebookInviteFriends", "Facebook");
        FB.AppRequest(message, to, null, null, new int?(100), string.Empty, string.Empty,
            delegate (IAppRequestResult result)
            {
                if (callBack != null)
                {
                    callBack(result);
                }
                Debug.Log(result.RawResult);
            });
    }

    /// <summary>
    /// Taken from summary.total_count of the latest friends response that had one.
    /// </summary>
    private static int totalFriendsCount;

    /// <summary>
    /// Replaced wholesale on each friends response; an empty list makes FacebookGetFriendsList
    /// fetch again.
    /// </summary>
    private static List<FriendInfo> _friends = new List<FriendInfo>();

    private static List<FriendInfo> _invitableFriends = new List<FriendInfo>();

    public class FriendInfo
    {
        public string Id;

        public string Name;

        public string PictureUrl;

        public bool PictureIsSilhouette;
    }
    public enum RequestType
    {
        AskGift,
        IncomingGift
    }

    /// <summary>
    /// Returns -1 when not logged in. Otherwise it starts a new fetch but returns the count cached
    /// before that response arrives, and the fetch also fires OnFacebookFriendsReady if set.
    /// </summary>
    public static int GetFacebookFriendsCount()
    {
        if (!_isLoggedIn)
        {
            return -1;
        }
        GetFbFriends();
        return _friends.Count;
    }

    /// <summary>
    /// Serves the cache when non-empty, otherwise fetches. A user with no friends therefore
    /// triggers a fetch on every call.
    /// </summary>
    public static void FacebookGetFriendsList()
    {
        if (!_isLoggedIn)
        {
            return;
        }
        if (_friends.Count == 0)
        {
            GetFbFriends();
        }
        else
        {
            InvokeFacebookFriendsReady(_friends);
        }
    }

    /// <summary>
    /// Same cache-or-fetch rule for invitable friends, dispatching and clearing the one-shot
    /// callback on a cache hit.
    /// </summary>
    public static void FacebookGetInvitableFriends()
    {
        if (!_isLoggedIn)
        {
            return;
        }
        if (_invitableFriends.Count == 0)
        {
            GetInvitableFriends();
        }
        else
        {
            if (OnFacebookInvitableFriendsReady != null)
            {
                OnFacebookInvitableFriendsReady(_invitableFriends);
                OnFacebookInvitableFriendsReady = null;
            }
        }
    }

    private static void GetFbFriends()
    {
        FB.API("/me/friends?fields=id,name,picture.width(128).height(128)", HttpMethod.GET, FacebookActions.FriendsListCallback, null);
    }


    private static void GetInvitableFriends()
    {
        FB.API("/me/invitable_friends?limit=100&fields=id,name,picture.width(128).height(128)", HttpMethod.GET,
            FacebookActions.InvitableFriendsCallback, null);
    }

    /// <summary>
    /// The reply arrives in PermissionsCallBack, which also re-requests permissions when
    /// user_friends is not granted.
    /// </summary>
    public static void CheckPermissions(Action<bool> callBack)
    {
        _checkPermissionCallBack = callBack;
        FB.API("/me/permissions", HttpMethod.GET, FacebookActions.PermissionsCallBack, null);
    }

    /// <summary>
    /// Scans data for the first user_friends entry, and the result is true only if its status is
    /// "granted". Example: [email granted, user_friends declined] gives false, so the callback gets
    /// false and LoginWithPermissions asks again. The callback runs before that new login starts.
    /// </summary>
    private static void PermissionsCallBack(IGraphResult data)
    {
        bool result = false;
        // it should be list of dict
        var permissionsDict = JSON.Parse(data.RawResult);
        for (int i = 0; i < permissionsDict["data"].Count; i++)
        {
            var permission = permissionsDict["data"][i].AsObject;
            if (string.Compare(permission["permission"], "user_friends") == 0)
            {
                string status = permission["status"];
                if (string.Compare(status, "granted") == 0)
                {
                    result = true;
                }
                break;
            }
        }
        _checkPermissionCallBack(result);
        if (!result)
        {
            LoginWithPermissions();
        }
        
    }

    public static string GetUserId()
    {
        // Read from the current access token's UserId.
        var id = AccessToken.CurrentAccessToken.UserId;
        Debug.Log("fb id:" + id);
        return id; 
    }

    public static void FBCheckInvitee()
    {
    }

    /// <summary>
    /// Returns the first recorded inviter, or null before any chain has finished.
    /// </summary>
    public static string GetFBInviterId()
    {
        if (_fbInvitersIds != null && _fbInvitersIds.Count > 0)
        {
            return _fbInvitersIds[0];
        }
        return null;
    }

    /// <summary>
    /// Walks requestsIds one Graph call at a time by recursion from each response. A response whose
    /// data contains "inv" adds from.id once. requestsIds must hold at least one id, since
    /// requestsIds[index] is read first. Example: ids [a, b] request a, then b, and at index 2 the
    /// list is stored.
    /// </summary>
    public static void GetFBRequestInfo(string[] requestsIds, List<string> friendsIds, int index = 0)
    {
        FB.API(requestsIds[index], HttpMethod.GET, res =>
        {
            Debug.Log(res.RawResult);
            if (!string.IsNullOrEmpty(res.RawResult))
            {
                var data = JSONNode.Parse(res.RawResult) as JSONClass;
                string dataStr = data["data"];
                if (dataStr != null && dataStr.Contains("inv"))
                {
                    string friendId = data["from"]["id"];
                    if (!friendsIds.Contains(friendId))
                    {
                        Debug.Log("Add inviter " + friendId);
                        friendsIds.Add(friendId);
                    }
                }
            }

            index++;
            if (index < requestsIds.Length)
            {
                GetFBRequestInfo(requestsIds, friendsIds, index);
            }
            else
            {
                // Only the final step publishes the collected list, so GetFBInviterId sees nothing
                // from an unfinished chain.
                _fbInvitersIds = friendsIds;
            }
        });
    }

    /// <summary>
    /// Runs on every friends-ready dispatch through InvokeFacebookFriendsReady.
    /// </summary>
    private static void CheckForFriendsRequests()
    {
        GameServer.Instance.EnableAutoChecker(30);
    }

    #region Private Methods

    #region Callbacks

    /// <summary>
    /// The cache is reset before parsing. If parsing throws, _friends stays empty rather than
    /// holding the previous list.
    /// </summary>
    private static void FriendsListCallback(IGraphResult data)
    {
        _friends = new List<FriendInfo>();
        var dict = new Dictionary<string, object>(data.ResultDictionary);

        ParseFriends(dict, ref _friends);
    }

    private static void InvitableFriendsCallback(IGraphResult data)
    {
        _invitableFriends = new List<FriendInfo>();
        var dict = new Dictionary<string, object>(data.ResultDictionary);
        ParseFriends(dict, ref _invitableFriends, true);
    }

    #endregion

    /// <summary>
    /// Each item must carry id, name, picture.data.url and is_silhouette; the casts throw
    /// otherwise. The new list is assigned through ref, so the caller's static field is replaced.
    /// </summary>
    private static void ParseFriends(Dictionary<string, object> dict, ref List<FriendInfo> targetList, bool isInvitable = false)
    {
        if (dict.ContainsKey("data"))
        {
            var data = (List<object>) dict["data"];
            var newFriends = new List<FriendInfo>();

            foreach (var item in data)
            {
                var dataDict = item as Dictionary<string, object>;
                var friend = new FriendInfo();
                friend.Id = dataDict["id"].ToString();
                friend.Name = dataDict["name"].ToString();
                var picDict = (Dictionary<string, object>) ((Dictionary<string, object>) dataDict["picture"])["data"];
                friend.PictureUrl = picDict["url"].ToString();
                friend.PictureIsSilhouette = (bool) picDict["is_silhouette"];

                newFriends.Add(friend);
            }
            // For the invitable path targetList refers to _invitableFriends, so the dispatch below
            // passes the new list.
            targetList = newFriends;

            if (isInvitable)
            {
                if (OnFacebookInvitableFriendsReady != null)
                {
                    OnFacebookInvitableFriendsReady(_invitableFriends);
                    OnFacebookInvitableFriendsReady = null;
                }
                // The invitable path returns before the summary block, so it never updates
                // totalFriendsCount.
                return;
            }
            else
            {
                InvokeFacebookFriendsReady(newFriends);
            }
        }
        else
        {
            if (isInvitable)
            {
                if (OnFacebookInvitableFriendsReady != null)
                {
                    OnFacebookInvitableFriendsReady(_invitableFriends);
                    OnFacebookInvitableFriendsReady = null;
                }
                return;
            }
            else
            {
                // Subscribers receive null when the response has no "data" key.
                InvokeFacebookFriendsReady(null);
            }
                
        }

        // The summary is read after the ready callback has run, so subscribers reading
        // totalFriendsCount inside the callback see the value from the previous response.
        if (dict.ContainsKey("summary"))
        {
            var summaryDict = dict["summary"] as Dictionary<string, object>;
            if (summaryDict.ContainsKey("total_count"))
            {
                totalFriendsCount = Convert.ToInt32(summaryDict["total_count"]);
            }
        }
    }

    /// <summary>
    /// Looks up the cached friends only, and returns null when the cache is empty or the id is
    /// absent.
    /// </summary>
    public static FriendInfo GetUserDataById(string id)
    {
        if (_friends.Count > 0)
        {
            return _friends.FirstOrDefault(o => o.Id == id);
        }
        return null;
    }

    /// <summary>
    /// Does nothing when not logged in. The result reaches FbRequestCallBack through
    /// FacebookGameRequestResult.
    /// </summary>
    public static void FacebookAskLives(List<string> targets)
    {
        if (_isLoggedIn)
        {
            FB.AppRequest(Language.Get("FacebookIncomingRequest", "Facebook"), targets, null, null, null, string.Empty,
                string.Empty, FacebookActions.FacebookGameRequestResult);
        }
    }

    /// <summary>
    /// Same flow as FacebookAskLives, with the gift message.
    /// </summary>
    public static void FacebookSendLives(List<string> targets)
    {
        if (_isLoggedIn)
        {
            FB.AppRequest(Language.Get("FacebookIncomingGift", "Facebook"), targets, null, null, null, string.Empty,
                string.Empty, FacebookActions.FacebookGameRequestResult);
        }
    }

    /// <summary>
    /// Enables the friend-request checker first, then fires and clears the one-shot friends
    /// callback.
    /// </summary>
    private static void InvokeFacebookFriendsReady(List<FriendInfo> friends)
    {
        FacebookActions.CheckForFriendsRequests();
        if (FacebookActions.OnFacebookFriendsReady != null)
        {
            FacebookActions.OnFacebookFriendsReady(friends);
            FacebookActions.OnFacebookFriendsReady = null;
        }
    }

    #endregion

    static void FacebookGameRequestResult(IAppRequestResult res)
    {
        if (FbRequestCallBack != null)
        {
            FbRequestCallBack(!res.Cancelled);
        }
    }

    /// <summary>
    /// Discards the queued post-login action so a later successful login does not run it.
    /// </summary>
    public static void ClearInternalFbCallBack()
    {
        FacebookActions._internalFbLoginCallBack = null;
    }

    public static void CallFbReminderCb()
    {
        // Copying the event to a local avoids a change between the null check and the call.
        var handler = OnCallFbReminder;
        if (handler != null) handler();
    }
}
