/*
 * Base asset for a special event. It keeps init, started and busy flags plus start and end dates,
 * and answers availability and timing queries against DateTimeUtils.GetCurrentTime. StartEvent,
 * UpdateEvent and EndEvent each run Init first if it has not run yet. Dates and the started flag
 * round-trip through EventData.SEvent via Load and Save. Most popup and notification hooks are
 * empty virtuals for subclasses to fill.
 */
using System;
using System.Collections.Generic;
using API.Other;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(menuName = "SpecialEvent/EventItem")]
public class EventItem : Assets.Scripts.Cutscene.Node
{
    public string id;
    public string popupName;
    public string finishPopupId;
    public string UIQuestElementTemplate;

    public AssetBundleGameObject notificationObject;
    public NotificationAnchor anchor;

    /// <summary>
    /// Runtime flags and dates are kept out of serialization; Load restores the dates and Started
    /// from EventData.SEvent.
    /// </summary>
    [NonSerialized] private bool m_Inited;
    [NonSerialized] private bool m_Started;
    [NonSerialized] private bool m_Busy;
    [NonSerialized] private int m_StartDate;
    [NonSerialized] private int m_EndDate;

    [NonSerialized] private EventData.SEvent m_SaveEventData;
    [NonSerialized] private EventPrefs m_Prefs;

    public bool Inited
    {
        get { return m_Inited; }
        protected set { m_Inited = value; }
    }

    public bool Started
    {
        get { return m_Started; }
        protected set { m_Started = value; }
    }

    public bool Busy
    {
        get { return m_Busy; }
        protected set { m_Busy = value; }
    }

    public int StartDate
    {
        get { return m_StartDate; }
        set { m_StartDate = value; }
    }

    public int EndDate
    {
        get { return m_EndDate; }
        set { m_EndDate = value; }
    }

    public EventPrefs EventPrefs
    {
        get { return m_Prefs; }
        set { m_Prefs = value; }
    }

    /// <summary>
    /// Raised through OnUpdateEventCall every time UpdateEvent runs.
    /// </summary>
    public event Action OnUpdateEvent;

    public virtual void Init()
    {
        Inited = true;
    }

    protected void OnUpdateEventCall()
    {
        OnUpdateEvent.SafeCall();
    }

    public virtual void ShowNotificationItem()
    {
    }

    public virtual List<LocalNotification> GetLocalPushNotification()
    {
        return new List<LocalNotification>();
    }

    public virtual UIPopupWindow GetSpecialEventPopup()
    {
        return null;
    }

    public virtual void ShowPopup()
    {
    }

    public virtual T GetFinishPopup<T>() where T : UIBaseWindow
    {
        T window = MonoSingleton<UIMainController>.Instance.GetWindow<T>(finishPopupId);

        return window;
    }

    public virtual void StartEvent()
    {
        if (!Inited)
            Init();

        Started = true;
    }

    public virtual void UpdateEvent()
    {
        if (!Inited)
            Init();

        OnUpdateEventCall();
    }

    public virtual void EndEvent()
    {
        if (!Inited)
            Init();
    }

    public virtual bool IsStarted()
    {
        return Started;
    }

    public virtual bool IsAvailable()
    {
        return IsAvailableByStartDate();
    }

    /// <summary>
    /// Strictly later than StartDate, so at a current time equal to StartDate the event is not yet
    /// available.
    /// </summary>
    protected bool IsAvailableByStartDate()
    {
        return DateTimeUtils.GetCurrentTime() > StartDate;
    }

    public virtual bool IsConditionsEnd()
    {
        return true;
    }

    public virtual bool IsAvailableAndInited()
    {
        return Inited && IsAvailable();
    }

    /// <summary>
    /// Any positive EndDate marks a timed event; the field default of 0 means untimed.
    /// </summary>
    public virtual bool IsTimedEvent()
    {
        return EndDate > 0;
    }

    /// <summary>
    /// Example: EndDate 1000 and current time 900 give 100, and once EndDate has passed the result
    /// is negative.
    /// </summary>
    public int GetSecondsLeft()
    {
        return EndDate - DateTimeUtils.GetCurrentTime();
    }

    public bool IsEventEndBase()
    {
        return GetSecondsLeft() < 0;
    }

    /// <summary>
    /// Ends only once the difference drops below zero, so at exactly EndDate (0 left) the event
    /// still counts as running.
    /// </summary>
    public virtual bool IsEventEnd()
    {
        return GetSecondsLeft() < 0;
    }

    public virtual void NotificationTimerEnd()
    {
    }

    public virtual void OpenEventInfoPopup(Action<PopupCallbackParameters> callback = null)
    {
    }

    public virtual EventData.SEvent GetSaveData()
    {
        // Created once on the first request and cached, so later calls return the same object.
        if (m_SaveEventData == null)
            m_SaveEventData = CreateNewSaveData();

        return m_SaveEventData;
    }

    protected virtual EventData.SEvent CreateNewSaveData()
    {
        return new EventData.SEvent();
    }

    public virtual void Load(EventData.SEvent sEventData)
    {
        // Zero dates in the save data leave the current values untouched, but the started flag is
        // always overwritten.
        if (sEventData.startDate != 0)
            StartDate = sEventData.startDate;

        if (sEventData.endDate != 0)
            EndDate = sEventData.endDate;

        Started = sEventData.started;
    }

    public virtual void Save(EventData.SEvent sEventData)
    {
        sEventData.id = id;
        sEventData.startDate = StartDate;
        sEventData.endDate = EndDate;
        sEventData.started = Started;
    }
}
