/*
 * Runs a daily login bonus streak as one of the items queued by EmergingHandler. When played, it
 * takes a reliable server time, or the device clock in a test build with the local flag set,
 * shifts it to a local calendar date and counts whole days since the last claim. A gap of one day
 * continues the streak, while a longer gap or a day beyond the circle size restarts it. The very
 * first bonus plays a cutscene instead of the popup. A claim from the popup calls ApplyReward,
 * which advances the day, stores the new date and saves.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class DailyBonusController : MonoSingleton<DailyBonusController>, IEmerging
{
    #region Fields

    /// <summary>
    /// Position in the streak; 0 means no bonus has been taken yet, which sends the first claim
    /// through the cutscene.
    /// </summary>
    public int day = 0;
    [ContextMenuItem("DebugLogLastTime", "DebugLogLastTime")]
    [ContextMenuItem("Skip 24 Hours", "DebugSkip24Hours")]
    public int lastTime = 0;
    public List<int> index = new List<int>();
    public Action onBonusReceived;

    private int m_newTime;
    private DailyBonusSettings m_settings;
    private UIDailyBonusPopup m_popup;

    #endregion

    #region Properties

    /// <summary>
    /// null when no day has passed since lastTime (or before any refresh), false while a bonus
    /// waits to be claimed, true once ApplyReward has run.
    /// </summary>
    public bool? Received { get; protected set; }

    public int Days { get; protected set; }

    public DailyBonusSettings Settings
    {
        get
        {
            if (!m_settings)
            {
                m_settings = LoadBonusSettings();
            }

            return m_settings;
        }
    }

    private UIDailyBonusPopup Popup
    {
        get
        {
            if (!m_popup)
            {
                m_popup = UIMainController.Instance.GetWindow<UIDailyBonusPopup>("DailyBonusPopup");
            }

            return m_popup;
        }
    }

    public int Priority => 200;

    #endregion

    #region Methods

    /// <summary>
    /// Loaded here because RefreshBonusSystem reads m_settings directly rather than through the
    /// lazy Settings property.
    /// </summary>
    protected override void Init()
    {
        if (!m_settings)
        {
            m_settings = LoadBonusSettings();
        }
        
        base.Init();
    }

    [ContextMenu("RefreshBonusSystem")]
    public bool RefreshBonusSystem()
    {
        bool serverTimeValid = GameServer.Instance.GetReliableServerTime(out var serverUnixTime);
        int currentTimeUnix = IsLocalSystemActivated() ? DateTimeUtils.GetCurrentTime() : serverUnixTime;
        // Adding the local-minus-UTC offset before .Date truncates the time makes the streak roll
        // over at local midnight.
        var serverTimeZoneOffsetToLocal = DateTime.Now - DateTime.UtcNow;
        var currentTime = DateTimeUtils.UnixTimeToDateTime(currentTimeUnix);
        DateTime newTime = currentTime.Add(serverTimeZoneOffsetToLocal).Date;

        m_newTime = DateTimeUtils.DateTimeToUnixTime(newTime);

        // The first refresh stamps the current time, so Days is measured against the present
        // rather than the Unix epoch.
        if (lastTime == 0)
            lastTime = currentTimeUnix;

        var lastDateTime = DateTimeUtils.UnixTimeToDateTime(lastTime);
        var dateDifference = newTime - lastDateTime.Date;
        Days = dateDifference.Days;

        if (serverTimeValid)
        {
            if (Days > 0)
            {
                
                // Days = 1 continues the streak; with Days = 3 and day = 4 the circle restarts at
                // day 1, as it does for any day beyond circleSize. day 0 skips this so the first
                // bonus still goes to the cutscene.
                if (day > m_settings.circleSize || (Days != 1 && day != 0))
                {
                    RestartCircle();
                }

                ReceiveBonus();
            }
            else
            {
                Received = null;
            }
        }

        // Reached even when the server time is invalid and nothing was evaluated, so the emerging
        // queue still moves on.
        PlayFinished();
        return serverTimeValid;
    }

    private void ReceiveBonus()
    {
        // The cutscene path sets day 1 and Received false itself; if the cutscene fails to start,
        // no popup is shown.
        if (day == 0)
        {
            TryShowCutscene();
            return;
        }

        Received = false;
        ShowPopup();
    }

    public void BonusPopupClosed(PopupCallbackParameters callbackParam)
    {
        PlayFinished();
    }

    [ContextMenu("ShowPopup")]
    public void ShowPopup()
    {
        if (!Popup.IsWindowCompletelyClosed())
            return;
    
        Popup.OpenWindowInQueue();
    }

    [ContextMenu("ApplyReward")]
    public void ApplyReward()
    {
        // Guarded so a second call on the same day does not advance the streak twice; the save
        // still runs either way.
        if (Received == false)
        {
            index.Add(Popup.index);

            day++;
            // Storing the local-midnight value makes the next Days count calendar days, not
            // elapsed 24-hour spans.
            lastTime = m_newTime;

            Received = true;
            onBonusReceived.SafeCall();
        }
        
        Assets.Scripts.Core.StorageController.Instance.SaveAll();
    }

    public void RestartCircle()
    {
        day = 1;
        index = new List<int>();
    }

    private bool TryShowCutscene()
    {
        var actionManager = Assets.Scripts.Cutscene.ActionManager.Instance;
        if (actionManager.ReadFromScriptableObject(Settings.cutsceneName, new Assets.Scripts.Quests.Quest(), false) &&
             actionManager.Start())
        {
            day = 1;
            Received = false;
            Popup.rewardDay = day;
            return true;
        }

        return false;
    }

    public DailyBonusSettings LoadBonusSettings()
    {
        return AssetBundlesLoader.Instance.GetSettingsAsset<DailyBonusSettings>("settings", null, "DailyBonusSettings", "asset");
    }

    protected bool IsLocalSystemActivated()
    {
        return ResourceManager.GetGameSettings().IsTest && Settings.activateLocalBonusSystem;
    }

    #region debug

    [ContextMenu("DebugLogTime")]
    private void DebugLogTime()
    {
        GameServerTimerResult timeResult = GameServer.Instance.GetServerTime();
        Debug.LogFormat("Server to local - {0}\n Server - {1}\nLocal - {2}", DateTimeUtils.UnixTimeToDateTime(timeResult.value).ToLocalTime(), DateTimeUtils.UnixTimeToDateTime(timeResult.value), DateTimeUtils.UnixTimeToDateTime(DateTimeUtils.GetCurrentTime()));
        Debug.LogFormat("Server to local - {0}\n Server - {1}\nLocal - {2}", 
            timeResult.value + (DateTime.Now - DateTime.UtcNow).TotalSeconds, timeResult.value, DateTimeUtils.GetCurrentTime());
    }

    private void DebugLogLastTime()
    {
        Debug.LogFormat("Unix - {0}\nLocal - {1}", DateTimeUtils.UnixTimeToDateTime(lastTime), DateTimeUtils.UnixTimeToDateTime(lastTime).ToLocalTime());
    }

    private void DebugSkip24Hours()
    {
        // Moves the last claim back one day, so the next refresh sees one more day passed.
        lastTime -= 86400;
    }

    #endregion

    #region Interfaces

    // IEmerging
    public void Play()
    {
        RefreshBonusSystem();
    }

    public void PlayFinished()
    {
        EmergingHandler.Instance.OnPlayFinished(this);
    }

    public void Subscribe()
    { 
        EmergingHandler.Instance.Add(this);
    }

    #endregion

    #endregion
}
