/*
 * Runs one or more server-backed tournaments as TournamentPart entries in the event's parts list.
 * UpdateTournaments requests tournament data from the server, and m_Busy allows only one request
 * at a time. OnGotTournaments then updates active parts, queues copies of ended ones in a static
 * list, uploads any unsynced scores, and processes the queue one part at a time. AddScores adds
 * points to every tournament part and uploads them, and any upload response marks the player as
 * joined. Save and Load keep the join flag, the start cutscene flag and the records of parts being
 * processed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using API.Other;
using Assets.Scripts.Cutscene;
using Match3Engine;
using Tournaments;
using Tournaments.Network;
using UnityEngine;

[CreateAssetMenu(menuName = "SpecialEvent/TournamentItem")]
public class TournamentEventItem : SpecialEventItem
{
    public enum TournamentStatus
    {
        active,
        /// <summary>
        /// IN_PROGRESS has the same value as active, so parsing either name gives the same status.
        /// </summary>
        IN_PROGRESS = active,
        end,
        taken,
        next
    }

    public enum TournamentType
    {
        day,
        week,
        month,
        _snail
    }

    /// <summary>
    /// Set while a server request is pending and cleared when OnGotTournaments runs, so
    /// UpdateTournaments does not send overlapping requests.
    /// </summary>
    [NonSerialized] protected bool m_Busy = false;
    [NonSerialized] public bool ViewedStartCutscene;

    public string scoreId;

    public string notJoinedPopupName;
    public string rewardPopupId;

    public bool showPopupWhenUpPosition;

    public bool dontShowPopupOnStart;

    public List<TypedLocalNotification> notificationsData = new List<TypedLocalNotification>();
    public List<Match3EventData> match3Data = new List<Match3EventData>();

    [NonSerialized] protected List<TournamentPart.TournamentProcessData> m_ProcessedPartsSaveData = new List<TournamentPart.TournamentProcessData>();
    [NonSerialized] protected List<TournamentScoreData> m_ScoreData = new List<TournamentScoreData>();
    /// <summary>
    /// This field is static, so the queue of ended tournaments is shared by every
    /// TournamentEventItem instance.
    /// </summary>
    [NonSerialized] protected static List<TournamentPart> m_ProcessedParts = new List<TournamentPart>();
    /// <summary>
    /// When false, UpdateTournaments marks the player as joined without waiting for a score upload.
    /// </summary>
    public bool isJoinByScore = true;

    public bool Joined
    {
        get => m_Joined;
        protected set => m_Joined = value;
    }

    private Action<int, int> OnScoreChange;

    private bool m_Joined;

    /// <summary>
    /// True only when the last loaded scene is named Match3Scene.
    /// </summary>
    public virtual bool SceneCondition => MonoSingleton<SceneLoader>.Instance.LastSceneName.Equals("Match3Scene");

    public override void Init()
    {
        base.Init();
        // The first-points handler unsubscribes itself after it fires once.
        OnScoreChange += FirstPointsReward;
        if (reskinData != null)
            reskinData.SetupReskinParts(id);
        UpdateTournaments();
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();
        UpdateTournaments();
        // The position popup needs all of these: the option is on, the player has joined, the
        // Match3 scene is loaded, the current level is listed in match3Data, and some part reports
        // a higher position.
        if (showPopupWhenUpPosition && Joined && SceneCondition && IsLogicActive && IsIncreasedPosition())
        {
            ShowPopup();
        }
    }

    public override void StartEvent()
    {
        if (IsCondition())
        {
            base.StartEvent();
        }
    }

    public override void Play()
    {
        base.Play();
        // This needs at least one TournamentPart in parts, because GetFirstTournament returns null
        // otherwise.
        GetFirstTournament().initialCutscenePart.PlayCutScene();
    }

    public override void NotificationTimerEnd()
    {
        base.NotificationTimerEnd();
        UpdateTournaments();
    }

    protected bool IsIncreasedPosition()
    {
        foreach (var eventPart in parts)
        {
            var tournamentPart = eventPart as TournamentPart;
            if (tournamentPart == null) continue;
            if (tournamentPart.IsIncreasedPosition()) return true;
        }

        return false;
    }

    public override bool IsAvailable()
    {
        return IsAvailableByStartDate();
    }

    public bool CanJoinTournament()
    {
        // With no conditions the player can always join; otherwise every condition is refreshed
        // and all of them must pass.
        if (Conditions.Count == 0) return true;

        Conditions.ForEach(x => x.Update());
        return Conditions.All(x => x.GetState());
    }
    
    /// <summary>
    /// True when the current level's match-3 type and key match an entry in match3Data.
    /// </summary>
    public bool IsLogicActive => match3Data.FindIndex(x => x.type == LevelLoadController.Match3Type && x.key == LevelLoadController.LevelKey) != -1;

    public virtual void UpdateTournaments()
    {
        if (IsEventEnd())
            return;
        if ( !isJoinByScore )
        {
            Joined = true;
        }
        if ( !m_Busy )
        {
            m_Busy = true;
            GameServer.Instance.TournamentServer.UpdateTournaments(OnGotTournaments, isJoinByScore);
        }
    }

    /// <summary>
    /// Fires on the first score change that goes from zero to a positive value, then unsubscribes
    /// and queues the reward popup with the first tournament's first-points reward. Example: scores
    /// 0 plus 50 gives (0, 50), the popup opens, and later changes no longer reach this handler.
    /// </summary>
    private void FirstPointsReward(int lastPts, int currentPts)
    {
        if ( lastPts == 0 && currentPts > lastPts )
        {
            OnScoreChange -= FirstPointsReward;
            UIRewardPopup window =
                MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardPopup>(rewardPopupId);
            if ( window != null )
            {
                window.GiftsPack = GetFirstTournament().GetFirstPointsReward();
                window.OpenWindowInQueue();
            }
        }
    }

    public void OnGotTournaments(UserTournamentData[] tournaments)
    {
        m_Busy = false;
        // A null or empty response only clears the busy flag.
        if (tournaments != null && tournaments.Length > 0)
        {
            UpdateTournamentsByData(tournaments);
            ProcessParts();
            OnUpdateEventCall();
        }
    }

    /// <summary>
    /// Clears the pending score list and lets each server record update or queue its part. Any
    /// positive unsynced score is collected per tournament type, and all of them go up in one
    /// upload call.
    /// </summary>
    protected void UpdateTournamentsByData(UserTournamentData[] tournaments)
    {
        m_ScoreData.Clear();
        foreach (UserTournamentData userTournamentData in tournaments)
        {
            int s;
            AddOrUpdateProcessPart(userTournamentData, out s);
            if (s > 0)
            {
                m_ScoreData.Add(new TournamentScoreData()
                {
                    type = userTournamentData.type,
                    value = s
                });
            }
        }
        UploadScores();
    }

    public void AddOrUpdateProcessPart(UserTournamentData tournamentData, out int unsyncScores)
    {
        unsyncScores = 0;
        // Records whose type string is not a TournamentType name are ignored.
        if (!Enum.IsDefined(typeof(TournamentType), tournamentData.type)) return;
        TournamentType type = (TournamentType)Enum.Parse(typeof(TournamentType), tournamentData.type);
        TournamentStatus st = (TournamentStatus)Enum.Parse(typeof(TournamentStatus), tournamentData.st);

        TournamentPart tournamentPart = null;
        // An active record updates the matching live part. An ended record resets the live part's
        // goal and applies the data to a queued copy. Taken and next records choose no part.
        switch (st)
        {
            case TournamentStatus.active:
                tournamentPart = GetTournamentPartByType(type);
                break;
            case TournamentStatus.end:
                TournamentPart replacedPart = GetTournamentPartByType(type);
                if (replacedPart != null && replacedPart.tournamentGoal != null)
                {
                    replacedPart.tournamentGoal.ResetGoal();
                }
                tournamentPart = m_ProcessedParts.Find(x => x.Id == tournamentData.id);
                // A copy is created only when the queue is empty, so an ended record whose id is
                // not already queued is not added while another part is waiting.
                if (tournamentPart == null && m_ProcessedParts.Count == 0)
                {
                    tournamentPart = GetTournamentCopyPartByType(type);
                    if (tournamentPart != null)
                    {
                        m_ProcessedParts.Add(tournamentPart);
                    }
                }
                break;
            case TournamentStatus.taken:
                break;
        }

        if (tournamentPart != null)
        {
            // unsyncScores is set by the part and stays 0 when no part was chosen.
            tournamentPart.InitializeByData(tournamentData, st, out unsyncScores);
        }
    }

    /// <summary>
    /// Only the head of the queue is handled. A part whose id is already in
    /// m_ProcessedPartsSaveData counts as in progress and is not started again. When it completes,
    /// NextProcessPart removes it and calls back here for the next part.
    /// </summary>
    public virtual void ProcessParts()
    {
        if (m_ProcessedParts.Count == 0) return;
        var tournamentPart = m_ProcessedParts[0];
        if ( HasPartInProcess(tournamentPart.Id) )
        {
            return;
        }
        // The record is added before processing starts, so calls made during processing return
        // early at the check above.
        m_ProcessedPartsSaveData.Add(new TournamentPart.TournamentProcessData(tournamentPart.Id));
        tournamentPart.ProcessComplete(NextProcessPart, true);
    }

    protected bool HasPartInProcess(string id)
    {
        int index = m_ProcessedPartsSaveData.FindIndex(x => x.id == id);
        return index != -1;
    }

    protected void RemoveSavePart(string id)
    {
        m_ProcessedPartsSaveData.Remove(new TournamentPart.TournamentProcessData(id));
    }

    protected void NextProcessPart(TournamentPart previousPart)
    {
        Destroy(previousPart);
        RemoveSavePart(previousPart.Id);
        m_ProcessedParts.Remove(previousPart);
        // The recursion moves through the queue until the queue is empty or its head is already in
        // progress.
        ProcessParts();
    }

    public override void ShowPopup()
    {
        if ( !dontShowPopupOnStart )
        {
            base.ShowPopup();
        }
        // Tournaments are refreshed on every popup request, even when the start popup is
        // suppressed.
        UpdateTournaments();
    }

    public override T GetFinishPopup<T>()
    {
        var window = base.GetFinishPopup<T>();
        (window as UIEventWindow).Init(this);
        return window;
    }

    public override UIPopupWindow GetSpecialEventPopup()
    {
        // The not-joined popup is used only when a name is set and the player has not joined.
        // Otherwise, or when no such window is found, the base popup is returned.
        if (string.IsNullOrEmpty(notJoinedPopupName)) return base.GetSpecialEventPopup();
        if (Joined) return base.GetSpecialEventPopup();
        var popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIPopupWindow>(notJoinedPopupName);
        if (popup != null)
        {
            var window = popup as UITournamentStartPopup;
            window.Init(this);
            return popup;
        }

        return base.GetSpecialEventPopup();
    }
    
    /// <summary>
    /// Adds the same amount to every tournament part and reports each old and new total to
    /// OnScoreChange. It uploads one entry per part holding the added amount, not the total.
    /// Example: parts at 10 and 0 with scores 5 become 15 and 5, and both upload entries carry 5.
    /// </summary>
    public void AddScores(int scores)
    {
        m_ScoreData.Clear();
        for (int i = 0; i < parts.Count; i++)
        {
            TournamentPart tournamentPart = parts[i] as TournamentPart;
            if (tournamentPart != null)
            {
                tournamentPart.LastScores = tournamentPart.Scores;
                tournamentPart.Scores += scores;
                EventHelper.SafeCall<int, int>(OnScoreChange, tournamentPart.LastScores, tournamentPart.Scores);
                m_ScoreData.Add(new TournamentScoreData()
                {
                    type = tournamentPart.type.ToString(), value = scores
                });
            }
        }
        UploadScores();
    }
    
    protected void UploadScores()
    {
        GameServer.Instance.TournamentServer.AddTournamentScore(m_ScoreData, OnUploadScore);
    }

    protected void OnUploadScore(TournamentsResponce responce)
    {
        // Any response marks the player as joined, whatever it contains.
        Joined = true;
    }

    public override EventData.SEvent GetSaveData()
    {
        // Returns an empty tournament record, which Save then fills.
        return new EventData.STournamentEvent();
    }

    public TournamentPart GetTournamentPartByType(TournamentType type)
    {
        foreach (var eventPart in parts)
        {
            var tournamentPart = eventPart as TournamentPart;
            if (tournamentPart != null && tournamentPart.type == type) return tournamentPart;
        }

        return null;
    }

	public TournamentPart GetFirstTournament()
    {
        foreach (var eventPart in parts)
        {
            var tournamentPart = eventPart as TournamentPart;
            if (tournamentPart != null) return tournamentPart;
        }

        return null;
    }

    public TournamentPart GetFirstTournamentProcessed()
    {
        foreach (var tournamentPart in m_ProcessedParts)
        {
            if (tournamentPart != null) return tournamentPart;
        }

        return null;
    }
    
    public TournamentPart GetTournamentCopyPartByType(TournamentType type)
    {
        foreach (var eventPart in parts)
        {
            var tournamentPart = eventPart as TournamentPart;
            if (tournamentPart != null && tournamentPart.type == type)
            {
                // After Clone, the item and initial cutscene references are copied onto the copy
                // explicitly.
                TournamentPart copyTournamentPart = tournamentPart.Clone() as TournamentPart;
                copyTournamentPart.tournamentItem = tournamentPart.tournamentItem;
                copyTournamentPart.initialCutscenePart = tournamentPart.initialCutscenePart;
                return copyTournamentPart;
            }
        }

        return null;
    }

    public override void Save(EventData.SEvent sEventData)
    {
        EventData.STournamentEvent temp = sEventData as EventData.STournamentEvent;
        // ps is always emptied, and tpd shares the live processing list rather than a copy, so
        // later changes to that list also show in the saved record.
        temp.ps.Clear();
        temp.tpd = m_ProcessedPartsSaveData;
        // Joined is stored as 1 or 0, and Load treats only 1 as joined.
        temp.j = !Joined ? 0 : 1;
        sEventData.viewedStartCutscene = ViewedStartCutscene;
        base.Save(sEventData);
    }

    public override void Load(EventData.SEvent sEventData)
    {
        EventData.STournamentEvent temp = sEventData as EventData.STournamentEvent;
        // The saved list itself becomes the live processing list.
        m_ProcessedPartsSaveData = temp.tpd;
        Joined = temp.j == 1;
        ViewedStartCutscene = sEventData.viewedStartCutscene;
        base.Load(sEventData);
    }
    
    public override List<LocalNotification> GetLocalPushNotification()
    {
        var local = new List<LocalNotification>();
        for (int i = 0; i < notificationsData.Count; i++)
        {
            LocalNotification not = new LocalNotification();
            // A notification with no text or no title is skipped.
            if (string.IsNullOrEmpty(notificationsData[i].notificationText) ||
                string.IsNullOrEmpty(notificationsData[i].notificationTitle))
            {
                continue;
            }
            not.notificationText = Language.Get(notificationsData[i].notificationText, "Notifications");
            not.notificationTitle = Language.Get(notificationsData[i].notificationTitle, "Notifications");
            // Start notifications are scheduled that many units after StartDate, and end
            // notifications that many units before EndDate. Other types keep the default time.
            // Example: StartDate 1000 with offset 3600 gives 4600.
            switch (notificationsData[i].type)
            {
                case Notificationtype.StartEvent:
                    not.scheduledTime = StartDate + notificationsData[i].scheduledTime;
                    break;
                case Notificationtype.EndEvent:
                    not.scheduledTime = EndDate - notificationsData[i].scheduledTime;
                    break;
            }
            local.Add(not);
        }
        return local;
    }
}
