// Stand-in for the Facebook SDK for Unity (Facebook.Unity). Init succeeds and nobody is ever logged in:
// login and requests answer as cancelled, Graph API calls and invites answer an error, app events are
// recorded and logged.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }

        string RawResult { get; }

        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public class AccessToken
    {
        // Nobody is ever logged in, so there is never a token.
        public static AccessToken CurrentAccessToken { get; private set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }
    }

    internal class FacebookResult : ILoginResult, IGraphResult, IShareResult, IAppRequestResult, IAppInviteResult
    {
        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        public bool Cancelled { get; private set; }

        public static FacebookResult Cancel()
        {
            return new FacebookResult
            {
                Cancelled = true,
                RawResult = "{\"cancelled\":true}",
                ResultDictionary = new Dictionary<string, object> { { "cancelled", true } }
            };
        }

        public static FacebookResult Fail(string error)
        {
            return new FacebookResult
            {
                Error = error,
                RawResult = "{\"error\":{\"message\":\"" + error + "\"}}",
                ResultDictionary = new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", error } } } }
            };
        }
    }

    public static class FB
    {
        private const string NOT_LOGGED_IN = "Not logged in";

        /// <summary>Every app event logged, in order, as text.</summary>
        public static readonly List<string> LoggedEvents = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return false; }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // Calls onInitComplete at once, before Init returns, and ignores onHideUnity and
            // authResponse, whereas the real SDK calls onHideUnity when one of its dialogs covers
            // the game.
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Record("ActivateApp");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (callback != null)
            {
                // The login dialog answers on a later frame, as a device's does, after the game has opened its background.
                Action answer = null;
                answer = () =>
                {
                    PlayerLoop.RemoveFrameAction(answer);
                    callback(FacebookResult.Cancel());
                };
                PlayerLoop.AddFrameAction(answer);
            }
        }

        /// <summary>
        /// Empty here because no token is ever set, whereas the real LogOut clears the current
        /// access token.
        /// </summary>
        public static void LogOut()
        {
        }

        // The game passes a null form to this one (FB.API(..., null)), which would match the WWWForm one as well.
        [OverloadResolutionPriority(1)]
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            if (callback != null)
            {
                callback(FacebookResult.Fail(NOT_LOGGED_IN));
            }
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            API(query, method, callback);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            // No request dialog is shown, so the callback gets a cancelled result at once, before
            // AppRequest returns, as if the player had closed the dialog.
            if (callback != null)
            {
                callback(FacebookResult.Cancel());
            }
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Record(logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : string.Empty) + Format(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Record("Purchase " + logPurchase + " " + currency + Format(parameters));
        }

        private static string Format(Dictionary<string, object> parameters)
        {
            return parameters == null ? string.Empty : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
        }

        private static void Record(string entry)
        {
            LoggedEvents.Add(entry);
            Debug.Log("[Facebook] " + entry);
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                if (callback != null)
                {
                    callback(FacebookResult.Fail(NOT_LOGGED_IN));
                }
            }
        }
    }

    public static class Utilities
    {
        public static T GetValueOrDefault<T>(this IDictionary<string, object> dictionary, string key, bool logWarning = true)
        {
            object value;
            if (dictionary != null && dictionary.TryGetValue(key, out value) && value is T)
            {
                return (T)value;
            }
            if (logWarning)
            {
                Debug.LogWarning("Did not find expected value '" + key + "' in dictionary");
            }
            return default(T);
        }
    }
}
