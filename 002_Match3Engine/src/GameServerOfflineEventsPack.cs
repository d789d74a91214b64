/*
 * A queue of offline events under one session id, sent to the server as a batch. AddEvent
 * snapshots state into a new event; SendAll marks every queued event Sent and hands the pack to
 * GameServer.TrackOfflineEvent. The reply decides what happens next: a server error returns Sent
 * events to Waiting for a later retry, while Ok or a game error drops them. The session id also
 * serves as the credential for session auth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class GameServerOfflineEventsPack : IGameServerCredentials
{
    /// <summary>
    /// Serialized as "sid"; the events go out as "list".
    /// </summary>
    [DataMember(Name = "sid")]
    private string _sessionId;

    [DataMember(Name = "list")]
    private List<GameServerOfflineEvent> _list = new List<GameServerOfflineEvent>();

    public string SessionId
    {
        get
        {
            return this._sessionId;
        }
        set
        {
            this._sessionId = value;
        }
    }

    public List<GameServerOfflineEvent> List
    {
        get
        {
            return this._list;
        }
    }

    public bool IsEmpty
    {
        get
        {
            return this._list.Count == 0;
        }
    }

    public GameServerOfflineEventsPack()
    {
    }

    public GameServerOfflineEventsPack(string sessionId)
    {
        this._sessionId = sessionId;
    }

    public void AddEvent(GameServerOfflineEventType type, bool isOnlineEvent, long customTime = 0L, Dictionary<string, object> rest = null)
    {
        GameServerOfflineEvent item = new GameServerOfflineEvent(type, isOnlineEvent, customTime, rest);
        this._list.Add(item);
    }

    /// <summary>
    /// Puts events from a failed send back in the queue so the next SendAll includes them.
    /// </summary>
    public void ResetSentEvents()
    {
        this._list.ForEach(delegate(GameServerOfflineEvent x)
        {
            if (x.Status == GameServerOfflineEventStatus.Sent)
            {
                x.Status = GameServerOfflineEventStatus.Waiting;
            }
        });
    }

    /// <summary>
    /// Only Sent events are removed, so events added while a request was pending stay queued.
    /// </summary>
    public void RemoveSentEvents()
    {
        this._list.RemoveAll((GameServerOfflineEvent x) => x.Status == GameServerOfflineEventStatus.Sent);
    }

    public void SendAll()
    {
        if (this._list.Count == 0)
        {
            return;
        }
        // Any Sent event means a send is already pending, so no second request starts.
        if (this._list.Any((GameServerOfflineEvent x) => x.Status == GameServerOfflineEventStatus.Sent))
        {
            return;
        }
        // Every event is marked before the request, so the reply handler knows exactly which ones
        // it covers.
        this._list.ForEach(delegate(GameServerOfflineEvent x)
        {
            x.Status = GameServerOfflineEventStatus.Sent;
        });
        GameServer.Instance.TrackOfflineEvent(this, delegate(GameServerResponseStatus status)
        {
            switch (status)
            {
            // Server errors keep the events; game errors drop them just like success.
            case GameServerResponseStatus.ServerError:
                this.ResetSentEvents();
                break;
            case GameServerResponseStatus.GameError:
            case GameServerResponseStatus.Ok:
                this.RemoveSentEvents();
                break;
            }
        });
    }

    public bool IsAuthorized(GameServerAuthType authType)
    {
        if (authType == GameServerAuthType.Session)
        {
            // A null, empty or "UNAUTH" session counts as not authorized; other auth types throw.
            return !string.IsNullOrEmpty(this._sessionId) && !"UNAUTH".Equals(this._sessionId);
        }
        throw new NotImplementedException("Auth not implemented");
    }

    public string GetAuthorizationString(GameServerAuthType authType)
    {
        if (authType == GameServerAuthType.Session)
        {
            return "Session " + this._sessionId;
        }
        throw new NotImplementedException("Auth not implemented");
    }
}
