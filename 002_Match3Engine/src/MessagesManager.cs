/*
 * Handles lives exchanged with Facebook friends. Sending or asking lives raises a Facebook request
 * and then posts a JSON body of type and ids to the server's send endpoint. Each send reports a
 * plain success flag, and every server call is skipped when the account has neither a session nor
 * a Facebook login. StartMessagesReceiver fetches the incoming list, keeps it in
 * _allIncomingRequests and reports it through OnRequestsReady. It also pushes a combined count
 * through UpdateMessagesCount, so Init must run first for the badge to update. Accepting a gift or
 * closing a request removes the matching entries locally before telling the server.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Lives sent and asked between Facebook friends. They go through the game server's gifts
/// endpoints, which answer with the data as a JSON string, and as Facebook app requests, so a
/// friend gets the notice too.
/// </summary>
public class MessagesManager : SimpleMonoSingleton<MessagesManager>
{
    private const string GIFT_TYPE = "gift";
    private const string REQUEST_TYPE = "request";

    /// <summary>
    /// Replaced wholesale by each successful receive and trimmed by Close; it holds no entries
    /// until the first fetch.
    /// </summary>
    public List<RequestInfo> _allIncomingRequests = new List<RequestInfo>();

    /// <summary>
    /// Called with (error, requests) when a receive ends.
    /// </summary>
    public Action<bool, List<RequestInfo>> OnRequestsReady;

    /// <summary>
    /// Called with the number of waiting requests and gifts; Init points it at the lives inbox badge.
    /// </summary>
    public Action<int> UpdateMessagesCount;

    /// <summary>
    /// Clears entries from an earlier session before the next fetch.
    /// </summary>
    public void Init()
    {
        _allIncomingRequests.Clear();
        UpdateMessagesCount = UpdateHeartsNotifications;
    }

    public void SendLives(List<string> friendIds, bool emptyContainer, Action<bool> callback)
    {
        // With no friends selected, the callback receives emptyContainer instead of a server
        // result.
        if (friendIds.Count == 0)
        {
            EventHelper.SafeCall(callback, emptyContainer);
            return;
        }

        // The Facebook request goes out before the authorization check in Send, so it is sent even
        // when the server call is then skipped.
        FacebookActions.FacebookSendLives(friendIds);
        Send(ConstantsNetwork.GIFTS_SEND, GetPostData(friendIds, GIFT_TYPE), callback);
    }

    public void AskLives(List<string> friendIds, Action<bool> callback)
    {
        if (friendIds.Count == 0)
        {
            EventHelper.SafeCall(callback, false);
            return;
        }

        FacebookActions.FacebookAskLives(friendIds);
        Send(ConstantsNetwork.GIFTS_SEND, GetPostData(friendIds, REQUEST_TYPE), callback);
    }

    public void AcceptGift(List<string> senderIds)
    {
        Close(senderIds, GIFT_TYPE);
    }

    public void CloseRequest(List<string> senderIds)
    {
        Close(senderIds, REQUEST_TYPE);
    }

    public void StartMessagesReceiver()
    {
        if (!CanSend())
        {
            // The error flag is true here, and an empty list is still passed so listeners never
            // get null.
            EventHelper.SafeCall(OnRequestsReady, true, new List<RequestInfo>());
            return;
        }

        GameServer.Instance.SendFBRequest(ConstantsNetwork.GIFTS_INCOMING, new JSONObject(JSONObject.Type.OBJECT), GameServerResponseDataType.JSONArray, response =>
        {
            if (response.Status != GameServerResponseStatus.Ok)
            {
                EventHelper.SafeCall(OnRequestsReady, true, new List<RequestInfo>());
                return;
            }

            _allIncomingRequests = ParseRequests(response.data);
            // The badge count adds the pending entries held by RequestsManager to the fetched
            // ones.
            EventHelper.SafeCall(UpdateMessagesCount, _allIncomingRequests.Count + MonoSingleton<RequestsManager>.Instance.requests.Count);
            // Listeners get a copy, so changing it doesn't alter the stored list.
            EventHelper.SafeCall(OnRequestsReady, false, new List<RequestInfo>(_allIncomingRequests));
        });
    }

    private void UpdateHeartsNotifications(int count)
    {
        // Without a main controller or a GameUI window the count is dropped, not queued.
        if (MonoSingleton<UIMainController>.HasInstance && MonoSingleton<UIMainController>.Instance.HasWindow("GameUI"))
        {
            var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            if (gameWindow != null && gameWindow.notificationsPanel != null)
            {
                gameWindow.notificationsPanel.UpdateHeartsNotifications(count);
            }
        }
    }

    private void Close(List<string> senderIds, string type)
    {
        // Entries are matched by sender id and by type, so closing a gift leaves a request from
        // the same friend in place; entries with no sender are never removed.
        _allIncomingRequests.RemoveAll(x => x.Sender != null && senderIds.Contains(x.Sender.Id) && GetTypeName(x.Type) == type);
        // A null callback means the server's answer is ignored, and the local removal stands even
        // if the call fails.
        Send(ConstantsNetwork.GIFTS_ACCEPT, GetPostData(senderIds, type), null);
    }

    /// <summary>
    /// Without a session or a Facebook login GameServer drops the request, so the callback is told
    /// at once.
    /// </summary>
    private void Send(string path, JSONObject postData, Action<bool> callback)
    {
        if (!CanSend())
        {
            EventHelper.SafeCall(callback, false);
            return;
        }

        GameServer.Instance.SendFBRequest(path, postData, GameServerResponseDataType.Empty, response =>
        {
            EventHelper.SafeCall(callback, response.Status == GameServerResponseStatus.Ok);
        });
    }

    private bool CanSend()
    {
        var account = GameServer.Instance.CurrentServerAcountData;
        return account.IsAuthorized(GameServerAuthType.Session) || account.IsAuthorized(GameServerAuthType.Facebook);
    }

    /// <summary>
    /// For ids "1" and "2" with the gift type, the body is {"type":"gift","ids":["1","2"]}.
    /// </summary>
    private JSONObject GetPostData(List<string> friendIds, string type)
    {
        var ids = new JSONObject(JSONObject.Type.ARRAY);
        friendIds.ForEach(x => ids.Add(x));

        var jsonObject = new JSONObject(JSONObject.Type.OBJECT);
        jsonObject.AddField("type", type);
        jsonObject.AddField("ids", ids);
        return jsonObject;
    }

    private List<RequestInfo> ParseRequests(string data)
    {
        var result = new List<RequestInfo>();
        if (string.IsNullOrEmpty(data))
        {
            return result;
        }

        try
        {
            var items = JSONNode.Parse(data).AsArray;
            for (int i = 0; i < items.Count; i++)
            {
                string senderId = items[i]["from"];
                // A sender not found among the known Facebook users is built from the item's own
                // name and avatar fields.
                var sender = FacebookActions.GetUserDataById(senderId) ?? new FacebookActions.FriendInfo
                {
                    Id = senderId,
                    Name = items[i]["name"],
                    PictureUrl = items[i]["avatar"]
                };
                // Any type value other than "gift", including a missing one, becomes a Request.
                var type = GIFT_TYPE.Equals((string)items[i]["type"]) ? RequestInfo.RequestType.Gift : RequestInfo.RequestType.Request;
                result.Add(new RequestInfo(sender, type));
            }
        }
        catch (Exception e)
        {
            // On a parse error, the items read before it are still returned.
            Debug.LogException(e);
        }
        return result;
    }

    private string GetTypeName(RequestInfo.RequestType type)
    {
        return type == RequestInfo.RequestType.Gift ? GIFT_TYPE : REQUEST_TYPE;
    }
}
