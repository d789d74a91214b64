/*
 * Every public entry except UpdateSessionId and OnAppResume first calls Load, which reads the
 * stored SessionsDTO into memory once per instance. AddEvent appends to the pack of the current
 * session id and then calls SendAll. SendAll moves unassigned packs onto a real session, drops
 * stale empty packs and hands each session-authorized pack to its own SendAll. SaveSession writes
 * the non-empty packs and the pending break back to PlayerPrefs, and the pause, resume and quit
 * hooks set or clear that break around it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records the player's offline events in one pack per server session and sends them through
/// GameServer.TrackOfflineEvent. Unsent packs and a pending break (pause or quit) are kept in
/// PlayerPrefs as SessionsDTO, so events of a run that ended offline go out on the next run.
/// </summary>
public class SessionTracker
{
    /// <summary>
    /// PlayerPrefs key under which the whole SessionsDTO is stored as one serialized string.
    /// </summary>
    private const string SESSIONS_KEY = "PlayerPrefs.Sessions";
    /// <summary>
    /// The session id SendAll treats as none: while it is current, nothing is reassigned, and packs
    /// under it or under an empty id wait for a real id.
    /// </summary>
    private const string UNAUTH_SESSION = "UNAUTH";

    /// <summary>
    /// In-memory packs in creation order; GetPack returns the first with a matching id, so when two
    /// packs end up with one id, new events go to the earlier one.
    /// </summary>
    private List<GameServerOfflineEventsPack> _packs = new List<GameServerOfflineEventsPack>();
    /// <summary>
    /// Together with _breakEvent, the disconnect recorded at pause or quit and its session. It
    /// stays out of the packs and is only saved, until OnAppResume clears it or the next run's Load
    /// appends it to that session's pack.
    /// </summary>
    private string _breakSid;
    private GameServerOfflineEvent _breakEvent;
    /// <summary>
    /// Set at the start of Load, so PlayerPrefs is read at most once per instance, even when that
    /// read fails.
    /// </summary>
    private bool _isLoaded;

    public void OnReadSave()
    {
        // Stored packs are loaded before the Connect event is added, so the event joins an
        // existing pack of the current session instead of starting a second one.
        Load();
        AddEvent(GameServerOfflineEventType.Connect);
    }

    public void SaveSession()
    {
        // Loading first keeps a save made before any other call from overwriting the stored packs
        // with an empty list.
        Load();

        // The StorageController session history is updated only when the controller exists and has
        // its data; the packs are saved either way.
        if (MonoSingleton<Assets.Scripts.Core.StorageController>.HasInstance && MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.data != null)
        {
            var sessions = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SessionsHistory;
            sessions.WebGLLastSessionId = GameServer.Instance.GetCurrentSessionId();
            sessions.WebGLLastSaveTime = DateTimeUtils.GetCurrentTime();
        }

        var dto = new SessionsDTO();
        // Packs with no events are left out of the stored state.
        dto.Packs = _packs.FindAll(x => !x.IsEmpty);
        dto.BreakSid = _breakSid;
        dto.BreakEvent = _breakEvent;

        // Replaces the whole stored state; PlayerPrefs.Save writes it out now instead of waiting
        // for Unity to write PlayerPrefs on quit.
        PlayerPrefs.SetString(SESSIONS_KEY, SerializationUtils.Serialize(dto));
        PlayerPrefs.Save();
    }

    public void AddEvent(GameServerOfflineEventType type, Dictionary<string, object> rest = null)
    {
        Load();
        // Each event takes the server's online flag at the moment it is added, and every addition
        // tries to send all packs.
        GetPack(GameServer.Instance.GetCurrentSessionId()).AddEvent(type, GameServer.Instance.IsOnline(), 0L, rest);
        SendAll();
    }

    public void AddProductMovementEvent(int productId, string productName, int movementSourceId, int productActionId, int productCount, int productWorthHc, string promotionId, string packageId)
    {
        // The eight arguments become the event's extra fields under AnalyticsConstants keys; null
        // promotion or package ids are stored as null values.
        AddEvent(GameServerOfflineEventType.ProductMovements, new Dictionary<string, object>
        {
            { AnalyticsConstants.GS_PARAM_PRODUCT_ID, productId },
            { AnalyticsConstants.GS_PARAM_PRODUCT_NAME, productName },
            { AnalyticsConstants.GS_PARAM_MOVEMENT_SOURCE_ID, movementSourceId },
            { AnalyticsConstants.GS_PARAM_PRODUCT_ACTION_ID, productActionId },
            { AnalyticsConstants.GS_PARAM_PRODUCT_COUNT, productCount },
            { AnalyticsConstants.GS_PARAM_PRODUCT_WORTH_HC, productWorthHc },
            { AnalyticsConstants.GS_PARAM_PROMOTION_ID, promotionId },
            { AnalyticsConstants.GS_PARAM_PACKAGE_ID, packageId }
        });
    }

    public void AddIAPEvent(GameServerOfflineEventType type, IAPProduct product, MetaData metaData, int txnStatus)
    {
        // Offer key, price, currency and both transaction ids come from the product and its
        // metadata; a null product or metaData throws before any event is added.
        AddEvent(type, new Dictionary<string, object>
        {
            { AnalyticsConstants.GS_PARAM_OFFER_ID, product.Key },
            { AnalyticsConstants.GS_PARAM_DEPOSIT_AMOUNT, metaData.localizedPrice },
            { AnalyticsConstants.GS_PARAM_DEPOSIT_CURRENCY, metaData.currencyCode },
            { AnalyticsConstants.GS_PARAM_INTERNAL_TXN_ID, metaData.internalTxnId },
            { AnalyticsConstants.GS_PARAM_EXTERNAL_TXN_ID, metaData.externalTxnId },
            { AnalyticsConstants.GS_PARAM_TXN_STATUS_ID, txnStatus }
        });
    }

    public void AddUserProfileEvent(Dictionary<string, object> properties)
    {
        AddEvent(GameServerOfflineEventType.UserProfile, properties);
    }

    /// <summary>
    /// The server rotated the session: packs recorded under the old id now belong to the new one.
    /// </summary>
    public void UpdateSessionId(string oldSessionId, string newSessionId)
    {
        // Only in-memory state changes here: there is no Load or SaveSession. Stored packs not yet
        // loaded keep the old id, and the change reaches PlayerPrefs only at the next save.
        _packs.ForEach(x =>
        {
            if (x.SessionId == oldSessionId)
            {
                x.SessionId = newSessionId;
            }
        });

        if (_breakSid == oldSessionId)
        {
            _breakSid = newSessionId;
        }
    }

    /// <summary>
    /// The disconnect is only kept aside: a resume drops it, and a quit or the next run sends it.
    /// </summary>
    public void OnAppPause()
    {
        Load();
        // Saved at once because the process may end while paused; the session id and online flag
        // are those at pause time.
        _breakSid = GameServer.Instance.GetCurrentSessionId();
        _breakEvent = new GameServerOfflineEvent(GameServerOfflineEventType.Disconnect, GameServer.Instance.IsOnline());
        SaveSession();
    }

    public void OnAppResume()
    {
        // Dropping the break means a pause followed by a resume leaves no Disconnect, and the next
        // SaveSession stores no break.
        _breakSid = null;
        _breakEvent = null;
        AddEvent(GameServerOfflineEventType.Connect);
    }

    public void OnAppDestroy()
    {
        Load();
        // A break already set by OnAppPause is kept, so a quit after a pause records the
        // disconnect with the pause-time session id and online flag.
        if (_breakEvent == null)
        {
            _breakSid = GameServer.Instance.GetCurrentSessionId();
            _breakEvent = new GameServerOfflineEvent(GameServerOfflineEventType.Disconnect, GameServer.Instance.IsOnline());
        }
        SaveSession();
    }

    private void Load()
    {
        if (_isLoaded)
        {
            return;
        }
        _isLoaded = true;

        var json = PlayerPrefs.GetString(SESSIONS_KEY, string.Empty);
        // Nothing stored yet: the tracker starts with no packs and no break.
        if (string.IsNullOrEmpty(json))
        {
            return;
        }

        try
        {
            var dto = SerializationUtils.Deserialize<SessionsDTO>(json);
            if (dto.Packs != null)
            {
                _packs.AddRange(dto.Packs);
            }

            // A break left from the last run is that session's end.
            if (dto.BreakEvent != null)
            {
                // Appended to the pack of the stored session id, new or existing, and not put back
                // into the break fields, so the next save stores it inside that pack and not as a
                // break.
                GetPack(dto.BreakSid).List.Add(dto.BreakEvent);
            }
        }
        catch (Exception e)
        {
            // A broken stored string is logged and skipped; since _isLoaded is already set it is
            // not read again, and the next SaveSession overwrites it.
            Debug.LogException(e);
        }
    }

    private GameServerOfflineEventsPack GetPack(string sessionId)
    {
        // Linear search by id; an unknown id, null included, gets a new empty pack appended at the
        // end.
        var pack = _packs.Find(x => x.SessionId == sessionId);
        if (pack == null)
        {
            pack = new GameServerOfflineEventsPack(sessionId);
            _packs.Add(pack);
        }
        return pack;
    }

    /// <summary>
    /// Events recorded without a session go out under the first session there is.
    /// </summary>
    private void SendAll()
    {
        var currentSid = GameServer.Instance.GetCurrentSessionId();
        // While the current id is UNAUTH nothing is reassigned. Example: with current id S1, a
        // pack under UNAUTH becomes an S1 pack, besides any pack S1 already had.
        if (currentSid != UNAUTH_SESSION)
        {
            _packs.ForEach(x =>
            {
                if (string.IsNullOrEmpty(x.SessionId) || x.SessionId == UNAUTH_SESSION)
                {
                    x.SessionId = currentSid;
                }
            });
        }

        // Drops empty packs of other sessions but keeps the current session's even when empty.
        // Example: with current S2, an empty S1 pack goes and an empty S2 pack stays.
        _packs.RemoveAll(x => x.IsEmpty && x.SessionId != currentSid);
        _packs.ForEach(x =>
        {
            // Packs not authorized for session auth stay in the list and are tried again when the
            // next event is added.
            if (x.IsAuthorized(GameServerAuthType.Session))
            {
                x.SendAll();
            }
        });
    }
}
