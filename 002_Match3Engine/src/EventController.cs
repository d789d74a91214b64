/*
 * Keeps the special events, keyed by id, and builds them from two sources. Init first loads them
 * from locally saved progress, then merges the server's event list; that list is requested again
 * on every server-update check. Event templates come from SpecialEventSettings, and all items
 * share one EventPrefs instance. StartEvents and UpdateEvents drive each item through start,
 * update and end, and refresh the event notifications in the "ZooScene" game UI. Query methods
 * collect match-3 task logic, reskin and UI parts from running SpecialEventItems. Clear followed
 * by Restart reruns the whole Init.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using Match3Engine;

public class EventController
{
    /// <summary>
    /// Each id maps to at most one item, and Dictionary.Add throws on a duplicate key. That is why
    /// AddEventByJson checks this dictionary before adding.
    /// </summary>
    protected System.Collections.Generic.Dictionary<string, EventItem> m_Events = new Dictionary<string, EventItem>();
    protected SpecialEventSettings m_Settings;
    /// <summary>
    /// Set by Clear and consumed by the next Restart, which then performs a full Init instead of
    /// re-initialising the existing items.
    /// </summary>
    protected bool m_ReInit;
    [NonSerialized]
    protected EventPrefs m_Prefs;
    private bool _isEventsReady;
    /// <summary>
    /// The last non-empty successful server response, kept so StartAddEvents can apply it again
    /// later.
    /// </summary>
    private string _responceData;

    public System.Collections.Generic.Dictionary<string, EventItem> Events
    {
        get { return m_Events; }
    }

    public bool IsEventsReady
    {
        get { return _isEventsReady; }
    }

    /// <summary>
    /// Settings must be fetched before Load, because Load looks up the saved ids in m_Settings.
    /// Load runs before the server request so that saved events already exist when the server dates
    /// are merged. The update handler is subscribed on every Init call, including the one Restart
    /// makes after Clear.
    /// </summary>
    public void Init()
    {
        m_Settings = AssetBundlesLoader.Instance.GetSpecialEventsSettings();

        Load();

        Assets.Scripts.Server.Server.Instance.GetEvents(OnGotSpecialEvents);

        GameServer.Instance.OnCheckServerUpdate += () =>
        {
            Assets.Scripts.Server.Server.Instance.GetEvents(OnGotSpecialEvents);
        };
    }

    /// <summary>
    /// A failed request is ignored without a log. An empty successful response is logged and leaves
    /// the previously cached response and ready flag as they were.
    /// </summary>
    public void OnGotSpecialEvents(bool success, string resp)
    {
        if (success)
        {
            if (string.IsNullOrEmpty(resp))
            {
                Debug.LogError("Server responce for event is NULL OR EMPTY: " + resp);
                return;
            }

            _isEventsReady = success;
            _responceData = resp;

            StartAddEvents();
        }
    }

    public void StartAddEvents()
    {
        if (!_isEventsReady)
            return;

        AddEventByJson(_responceData);
        StartEvents();
    }

    /// <summary>
    /// Restores events from cached user progress. Ended events are finished and purged from the
    /// save; the rest go into m_Events, and items that are available are initialised.
    /// </summary>
    void Load()
    {
        var data = GlobalStorageController.Instance.LocalStorage.CachedUserProgress.eventData;
        m_Prefs = data.GetPrefs();

        // When an ended event is removed from data.events, the next entry shifts into index i, so
        // i-- makes sure it is not skipped. For example, with [A, B, C] and A ended at i = 0, the
        // list becomes [B, C] and the next pass handles B at index 0.
        for (var i = 0; i < data.events.Count; i++)
        {
            var savedEvent = data.events[i];

            EventItem item;
            // Saved ids that have no template in the settings are skipped and stay in the saved
            // data.
            if (m_Settings.TryGetItem(savedEvent.id, out item))
            {
                item.EventPrefs = m_Prefs;
                item.Load(savedEvent);
                if (!item.IsEventEndBase())
                {
                    m_Events.Add(savedEvent.id, item);
                    if (item.IsAvailable())
                        item.Init();
                }
                else if (item.IsEventEndBase())
                {
                    // An event that has already ended is closed and dropped from the save instead
                    // of being added to m_Events.
                    item.EndEvent();
                    data.events.Remove(savedEvent);
                    i--;
                }
            }
        }
        // Starts the saved events right away, without waiting for the server reply.
        StartEvents();
    }

    /// <summary>
    /// Expects an object whose "data" array holds entries with "id", "start", "end" (millisecond
    /// numbers as strings) and "onlyForQA".
    /// </summary>
    void AddEventByJson(string resp)
    {
        const string DataFieldID = "data";

        JSONArray items = SimpleJSON.JSONNode.Parse(resp)[DataFieldID] as JSONArray;

        for (var i = 0; i < items.Count; i++)
        {
            JSONNode serverNode = items[i];
            var id = (string) serverNode["id"];

            EventItem item;

            // Если это эвент для функциональных тестов и мы не в режим тестирования - пропускаем его.
            var isForFunTestOnly = serverNode["onlyForQA"].AsBool;
            var genSetttings = ResourceManager.GetGeneralSettings();
            var isInFunTestMode = genSetttings.serverTestMode;
            if (isForFunTestOnly && !isInFunTestMode)
                continue;

            if (m_Events.TryGetValue(id, out item))
            {
                // An event that is already known only gets its dates refreshed. Milliseconds are
                // divided by 1000 and truncated to int, for example "90500" becomes 90.
                item.StartDate = (int) (double.Parse((string) serverNode["start"])/1000.0);
                item.EndDate = (int)(double.Parse((string)serverNode["end"])/1000.0);
            }
            else if (m_Settings.TryGetItem(id, out item))
            {
                var start = (int) (double.Parse((string) serverNode["start"])/1000.0);
                var end = (int) (double.Parse((string) serverNode["end"])/1000.0);

                item.StartDate = start;
                item.EndDate = end;

                // A new event that is already over according to the server dates is never added.
                if (item.IsEventEnd())
                    continue;

                m_Events.Add(id, item);
                var savedEvent = GlobalStorageController.Instance.LocalStorage.CachedUserProgress.eventData.GetEventSave(id);
                if (savedEvent != null)
                    item.Load(savedEvent);
                // The dates are assigned again after Load, so the server values are the ones left
                // in place.
                item.StartDate = start;
                item.EndDate = end;
                item.EventPrefs = m_Prefs;

                if (item.IsAvailable())
                    item.Init();
            }
        }
    }

    /// <summary>
    /// Destroys each item as a Unity object and empties the dictionary. It also flags the next
    /// Restart to rerun Init, which rebuilds everything from the save and the server.
    /// </summary>
    public void Clear()
    {
        m_ReInit = true;
        foreach (var e in m_Events)
        {
            UnityEngine.Object.Destroy(e.Value);
        }

        m_Events.Clear();
    }

    /// <summary>
    /// Without a preceding Clear, this only re-initialises the currently available items and
    /// reloads nothing.
    /// </summary>
    public void Restart()
    {
        if (m_ReInit)
        {
            m_ReInit = false;
            Init();
            return;
        }

        foreach (var e in m_Events)
        {
            if (e.Value.IsAvailable())
                e.Value.Init();
        }
    }

    /// <summary>
    /// Reassigns the shared prefs to each item, then starts only those that are available, not
    /// ended and not yet started, so calling it repeatedly does not restart running events.
    /// </summary>
    public void StartEvents()
    {
        ShowSpecialEventNotificationOnLocation();

        using (var _evs = m_Events.GetEnumerator())
        {
            while (_evs.MoveNext())
            {
                _evs.Current.Value.EventPrefs = m_Prefs;
                if (_evs.Current.Value.IsAvailable()
                    && !_evs.Current.Value.IsEventEnd()
                    && !_evs.Current.Value.Started)
                {
                    _evs.Current.Value.StartEvent();
                }
            }
        }
    }

    /// <summary>
    /// For each item: an ended item gets EndEvent and is skipped; ended items stay in the
    /// dictionary, so this happens on every call. An available item is updated if it has started
    /// and started otherwise.
    /// </summary>
    public void UpdateEvents()
    {
        ShowSpecialEventNotificationOnLocation();

        foreach (var e in m_Events)
        {
            EventItem ei = e.Value;
            if (ei.IsEventEnd())
            {
                ei.EndEvent();
                continue;
            }

            if (ei.IsAvailable())
            {
                if (ei.IsStarted())
                    ei.UpdateEvent();
                else
                    ei.StartEvent();
            }
        }
    }

    /// <summary>
    /// Only acts when the active scene is "ZooScene". It clears all notifications and then creates
    /// one per available, non-ended event. The `as` cast passes null for items that are not
    /// SpecialEventItem.
    /// </summary>
    public void ShowSpecialEventNotificationOnLocation()
    {
        if (m_Events == null)
            return;

        var currentSceneName = "ZooScene";
        var activeScene = SceneManager.GetActiveScene();

        if (!currentSceneName.Equals(activeScene.name))
            return;

        var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        gameWindow.eventNotificationController.RemoveAllNotifications();

        using (var _evs = m_Events.GetEnumerator())
        {
            while (_evs.MoveNext())
            {
                if (_evs.Current.Value.IsAvailable()
                    && !_evs.Current.Value.IsEventEnd())
                {
                    gameWindow.eventNotificationController.CreateNotification(_evs.Current.Value as SpecialEventItem);
                }
            }
        }
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException for an unknown key; TryGetByKey and HasEvent avoid
    /// that.
    /// </summary>
    public EventItem GetByKey(string key)
    {
        return m_Events[key];
    }

    /// <summary>
    /// An event counts as running when it is available and inited, started, not ended and a
    /// SpecialEventItem. Every Match3TaskLogicEventPart of each running event is cast to
    /// IMatch3TaskLogic and collected, so the result can be empty but never null.
    /// </summary>
    public List<IMatch3TaskLogic> GetMatch3TaskLogics()
    {
        var match3EventItems = new List<IMatch3TaskLogic>();

        using (var _items = this.m_Events.GetEnumerator())
        {
            while (_items.MoveNext())
            {
                if (_items.Current.Value.IsAvailableAndInited()
                    && _items.Current.Value.IsStarted()
                    && !_items.Current.Value.IsEventEnd()
                    && _items.Current.Value is SpecialEventItem)
                {
                    List<Match3TaskLogicEventPart> match3TaskLogicEventParts = (_items.Current.Value as SpecialEventItem).GetParts<Match3TaskLogicEventPart>();
                    if (match3TaskLogicEventParts != null && match3TaskLogicEventParts.Count > 0)
                        match3TaskLogicEventParts.ForEach(x => match3EventItems.Add((IMatch3TaskLogic)x));
                }
            }
        }

        return match3EventItems;
    }

    /// <summary>
    /// Returns the first running event's reskin part that is valid for the current level
    /// (LevelLoadController.Match3Type and LevelKey). The order follows dictionary enumeration.
    /// Returns null when none qualifies.
    /// </summary>
    public Match3ReskinPart GetMatch3ReskinPart()
    {
        using (var _items = this.m_Events.GetEnumerator())
        {
            while (_items.MoveNext())
            {
                if (_items.Current.Value.IsAvailableAndInited()
                    && _items.Current.Value.IsStarted()
                    && !_items.Current.Value.IsEventEnd()
                    && _items.Current.Value is SpecialEventItem)
                {
                    var result = (_items.Current.Value as SpecialEventItem).GetPart<Match3ReskinPart>();

                    if (result != null && result.IsAvailableOnLevel(LevelLoadController.Match3Type, LevelLoadController.LevelKey))
                        return result;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Unlike the match-3 queries, this only requires the event to be started and available; it
    /// does not check the inited or ended state. Each UIEventPart then adds its UI to the window
    /// with the given id.
    /// </summary>
    public void AddUIEventWindows(string windowId)
    {
        using (var _items = Events.GetEnumerator())
        {
            while (_items.MoveNext())
            {
                if (_items.Current.Value.IsStarted()
                    && _items.Current.Value.IsAvailable()
                    && _items.Current.Value is SpecialEventItem)
                {
                    var si = _items.Current.Value as SpecialEventItem;
                    var parts = si.GetParts<UIEventPart>();
                    for (var c = 0; c < parts.Count; c++)
                    {
                        parts[c].AddUIToWindows(windowId);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matches the exact runtime type, so subclasses of T are not returned. Gives the first match
    /// in enumeration order, or null.
    /// </summary>
    public T GetEvent<T>() where T : EventItem
    {
        Type requiredEventType = typeof(T);
        using (var _items = Events.GetEnumerator())
        {
            while (_items.MoveNext())
            {
                if (requiredEventType == _items.Current.Value.GetType()) return _items.Current.Value as T;
            }
        }
        return null;
    }

    public List<T> GetEvents<T>(Predicate<T> predicate = null) where T : EventItem
    {
        var result = new List<T>();

        using (var _items = Events.GetEnumerator())
        {
            while (_items.MoveNext()) { }
        }

        return result;
    }

    public bool TryGetByKey(string key, out EventItem item)
    {
        return m_Events.TryGetValue(key, out item);
    }

    public bool HasEvent(string key)
    {
        return m_Events.ContainsKey(key);
    }
}
