/*
 * Event node for one tournament. It mirrors the server record (id, status, end time, position,
 * scores, league), keeps a personal goal and picks rewards by league and rank. InitializeByData
 * merges server data with local scores. Save and Load round-trip the fields through an
 * STournamentEvent entry matched by type. ProcessComplete either plays the finish cutscene and
 * then finishes on the server, or finishes at once. OnInit must run after EventItem is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using DG.Tweening;
using Match3Engine;
using Products;
using Spine.Unity;
using Tournaments.Network;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[NodeGroup("Tournament")]
public class TournamentPart : EventPart
{
    public InitialCutscenePart initialCutscenePart;
    public TournamentEventItem.TournamentType type;
    public QuestObject cutScene;
    public ProductsPack firstPointsReward;
    public List<RewardEventDataWithLevel> rewards;
    public TournamentActualRank actualRank;
    
    [System.NonSerialized] public string Id;
    [System.NonSerialized] public TournamentEventItem.TournamentStatus Status;
    [System.NonSerialized] public int EndTime;
    [System.NonSerialized] public int Position;
    [System.NonSerialized] public int LastPosition;
    [System.NonSerialized] public int LastScores;
    [System.NonSerialized] public int Scores;
    [System.NonSerialized] public int PrevScores;
    [System.NonSerialized] public int League;
    [System.NonSerialized] public int NowLeague;
    [System.NonSerialized] private SettingsTournamentData settingsData;
    
    private Action<TournamentPart> m_OnSuccessGetReward;

    public TournamentGoal tournamentGoal;

    [System.NonSerialized] public TournamentEventItem tournamentItem;

    public SettingsTournamentData SettingsData => settingsData;

    public override void OnInit()
    {
        tournamentItem = EventItem as TournamentEventItem;
        initialCutscenePart.OnInit(EventItem, this);
    }

    public void GetTournamentSettings()
    {
        // Requests settings only while none are cached; if the response has no matching entry, the
        // field stays null and the next call asks again.
        if (settingsData == null)
            GameServer.Instance.TournamentServer.GetTournamentSettings(OnGetTournamentSettings);
    }

    void OnGetTournamentSettings(SettingsTournamentResponse response)
    {
        if (response != null && response.data != null)
        {
            // Takes the first settings entry whose id occurs inside this part's Id; for example,
            // entry "weekly" matches Id "weekly_2".
            int index = response.data.ToList().FindIndex(x => Id.Contains(x.id));
            if (index >= 0)
                settingsData = response.data[index];
        }
    }

    public int GetSecondsLeft()
    {
        return EndTime - DateTimeUtils.GetCurrentTime();
    }

    public virtual void InitializeByData(UserTournamentData data, TournamentEventItem.TournamentStatus status, out int unsyncScores)
    {
        GetTournamentSettings();

        unsyncScores = 0;

        // An empty status string means there is no usable record: nothing changes and unsyncScores
        // stays 0.
        if (string.IsNullOrEmpty(data.st))
            return;

        // When it is the same tournament and local scores exceed the server's, local data is kept
        // and the gain since the last sync is reported. Example: Scores 120, PrevScores 100 and
        // server 100 give unsyncScores 20, and PrevScores becomes 120.
        if (Id == data.id && Scores > data.s)
        {
            unsyncScores = Scores - PrevScores;
            PrevScores = Scores;
        }
        else
        {
            Id = data.id;
            Status = status;
            EndTime = data.et;
            // The old position is kept before it is overwritten so IsIncreasedPosition can
            // compare; it is zeroed when the status is not IN_PROGRESS.
            LastPosition = Position;
            Position = data.n;
            Scores = data.s;
            PrevScores = data.s;
            League = data.l;
            NowLeague = data.nl;

            if (status != TournamentEventItem.TournamentStatus.IN_PROGRESS)
                LastPosition = 0;
        }
    }
    
    public void ClearLastPositionByLeaderboard(int pos)
    {
        Position = pos;
        LastPosition = Position;
    }

    public override void Save(EventData.SEvent sEvent)
    {
        base.Save(sEvent);
        EventData.STournamentEvent data = sEvent as EventData.STournamentEvent;
        // sEvent must be an STournamentEvent. Each call appends a new entry to data.ps, and Load
        // reads the first entry whose t equals this part's type.
        EventData.STournamentEvent.STournamentPart part = new EventData.STournamentEvent.STournamentPart();

        part.id = Id;
        part.t = type;
        part.pos = Position;
        part.st = Status;
        part.et = EndTime;
        part.s = Scores;
        part.prevScores = PrevScores;
        part.league = League;
        part.personalProgress = GetPersonalGoalProgress();

        data.ps.Add(part);
    }

    public bool IsIncreasedPosition()
    {
        // A lower number is a better rank: Position 3 after LastPosition 5 gives true, while equal
        // values give false.
        return Position - LastPosition < 0;
    }

    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);
        EventData.STournamentEvent data = sEvent as EventData.STournamentEvent;
        var part = data.ps.Find(x => x.t == type);

        Id = part.id;
        Position = part.pos;
        // LastPosition starts equal to the loaded position, so IsIncreasedPosition is false right
        // after loading.
        LastPosition = Position;
        Status = part.st;
        EndTime = part.et;
        Scores = part.s;
        PrevScores = part.prevScores;
        LastScores = Scores;
        League = part.league;

        // Writes only the stored progress; while a goal item exists, CurrentProgress still reads
        // the item's value.
        tournamentGoal.CurrentProgress = part.personalProgress;
    }

    public override void UpdateEvent()
    {
        // Needs tournamentItem, so OnInit must have run with a TournamentEventItem; the goal is
        // set only while the player has joined.
        if (tournamentItem.Joined)
        {
            SetPersonalGoal();
        }
    }
    
    public virtual void ProcessComplete(Action<TournamentPart> OnSuccessGetReward, bool withReward = true)
    {
        m_OnSuccessGetReward = OnSuccessGetReward;

        // The cutscene path needs rewards enabled, positive scores and a reward for the current
        // League and Position; either path ends in OnSuccessComplete.
        if (withReward && Scores > 0 && GetReward() != null)
            PlayFinishCutScene();
        else
            GameServer.Instance.TournamentServer.FinishTournament(Id, OnSuccessComplete);
    }

    public virtual ProductsPack GetReward(int league, int rank)
    {
        // Only the first reward entry whose level equals the league is used. Inside it, the child
        // pack is chosen by the level that actualRank maps the rank to; with no league match, the
        // method returns null.
        for (int i = 0; i < rewards.Count; i++)
        {
            var reward = rewards[i];
            if (league == reward.level)
                return reward.pack.ChildPacks.Find(x => x.Level == GetActualGiftIndex(rank));
        }

        return null;
    }

    int GetActualGiftIndex(int value)
    {
        return actualRank.GetActualRank(value);
    }

    public virtual ProductsPack GetReward()
    {
        return GetReward(League, Position);
    }
    
    public ProductsPack GetFirstPointsReward()
    {
        return firstPointsReward;
    }
    
    public virtual void GetLeaderBoard(Action<TournamentLeaderBoardData> callback)
    {
        GameServer.Instance.TournamentServer.GetLeaderBoards(x =>
        {
            if (x.Status == GameServerResponseStatus.Ok)
            {
                for (int i = 0; i < x.data.Length; i++)
                {
                    var d = x.data[i];

                    // The entry is chosen by comparing its type string with this part's enum name;
                    // no match or a failed request passes null.
                    if (d.type == type.ToString())
                    {
                        callback.SafeCall(d);
                        return;
                    }
                }
                
                callback.SafeCall(null);

            }
            else
            {
                callback.SafeCall(null);
            }
        });
    }

    protected virtual void PlayFinishCutScene()
    {
        // Only actions in the cutscene's first stage that implement ITournamentNode receive this
        // tournament.
        List<ActionNode> actions = cutScene.stage[0].action;

        for (int i = 0; i < actions.Count; i++)
        {
            if (actions[i] is ITournamentNode)
                (actions[i] as ITournamentNode).SetTournament(this);
        }
        
        tournamentItem.ViewedStartCutscene = false;
        MonoSingleton<ActionManager>.Instance.PlayQuestObject(cutScene, new Quest(), false);
        // Two finish callbacks are registered: one replays the initial cutscene and one finishes
        // the tournament on the server.
        ActionManager.AddOnFinishCallback(() => { initialCutscenePart.PlayCutScene(); });
        ActionManager.AddOnFinishCallback(()=> { GameServer.Instance.TournamentServer.FinishTournament(Id, OnSuccessComplete);});
    }

    public virtual void OnSuccessComplete(UserTournamentResponce data)
    {
        // On success the save is written, the caller's callback runs and both positions reset to
        // 0. Code 102 only runs the callback, and any other response runs nothing.
        if (data.Status == GameServerResponseStatus.Ok)
        {
            Debug.LogFormat("Tournament {0} finish {1} ", Id, data.data.st);
            MonoSingleton<StorageController>.Instance.SaveAll(false);
            
            m_OnSuccessGetReward.SafeCall(this);
            ClearLastPositionByLeaderboard(0);
        }
        else if (data.code == 102)
        {

            Debug.LogFormat("Tournament {0} has been took {1} ", Id, data.data.st);
            m_OnSuccessGetReward.SafeCall(this);
        }
    }

    public int GetPersonalGoalProgress()
    {
        if (tournamentGoal != null)
            return tournamentGoal.CurrentProgress;

        return 0;
    }

    public void SetPersonalGoal()
    {
        tournamentGoal.SetGoal();
    }

    public void RefreshPersonalGoal()
    {
        // Acts only on a completed goal. With a live goal item this drops it; with none, SetGoal
        // does nothing because the goal is already complete.
        if (tournamentGoal.Completed)
            tournamentGoal.SetGoal();
    }

    [System.Serializable]
    public struct TournamentProcessData
    {
        public string id;

        public TournamentProcessData(string id)
        {
            this.id = id;
        }
    }

    [System.Serializable]
    public class TournamentGoal
    {
        public PersonalGoal goal;
        public ProductsPack reward;

        protected int currentProgress;
        protected BaseGoalItem goalItem;

        public bool Completed
        {
            get { return CurrentProgress >= goal.tagretValue; }
        }
        
        public bool Available
        {
            get { return goalItem != null; }
        }

        public int CurrentProgress
        {
            get { return goalItem != null ? goalItem.GoalProgressValue : currentProgress; }
            set { currentProgress = value; }
        }

        public void SetGoal()
        {
            if (goalItem == null)
            {
                // A goal item is created only for Place goals that are not yet complete; it is
                // seeded with the stored progress and given the reward.
                if (goal.goalType == PersonalGoal.GoalType.Place && !Completed)
                {
                    goalItem = new TournamentPlaceGoalItem(goal.goalId, goal.tagretValue, currentProgress );
                    goalItem.reward = reward;
                }
            }
            else
            {
                // Copies the live progress into the stored value before a completed item is
                // dropped, so Completed and CurrentProgress still report it afterwards.
                currentProgress = CurrentProgress;
                if(Completed)
                    goalItem = null;
            }
        }

        public void ResetGoal()
        {
            goalItem = null;
            CurrentProgress = 0;
        }
    }
}
