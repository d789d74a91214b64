/*
 * Plays per-level cutscenes for an event tied to a HolidayEventPart's match-3 data, at most one
 * per call. OnInit checks the stored progress once. UpdateEvent checks the level just finished,
 * but only when LevelLoadController reports it completed and its key and type match the holiday
 * data. Each cutscene is marked viewed as soon as it starts. The viewed flags are saved as indices
 * into cutScenesData, so reordering that list changes which cutscenes count as viewed. Without a
 * HolidayEventPart on the event, nothing plays.
 */
using System;
using System.Collections.Generic;
using Match3Engine;
using UnityEngine;
using Assets.Scripts.Quests;
using Assets.Scripts.Cutscene;

[Serializable]
public class CutscenesPart : EventPart
{
    [Serializable]
    public class CutSceneData
    {
        public QuestObject cutScene;
        public int level;

        [NonSerialized]
        bool m_Viewed = false;

        public bool Viewed
        {
            get { return m_Viewed; }
            set { m_Viewed = value; }
        }

    }

    [NonSerialized]
    protected HolidayEventPart holidayPart;

    public List<CutSceneData> cutScenesData = new List<CutSceneData>();

    public override void OnInit()
    {
        holidayPart = EventItem.GetPart<HolidayEventPart>();
        TryStartCutScenesOnStart();
    }

    public override void StartEvent()
    {
        base.StartEvent();
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();
        TryStartCutScenes();
    }

    public virtual void TryStartCutScenesOnStart()
    {
        
        if (holidayPart == null)
            return;
        var match3DataEventPart = holidayPart.match3Data;

        var match3Data = MonoSingleton<GameController>.Instance.GetMatch3Data(match3DataEventPart.key, match3DataEventPart.type);
        // The stored level minus one is compared, so with a stored level of 6, cutscenes set for
        // level 5 or lower qualify.
        int currentLevel = match3Data.level - 1;
        for (int i = 0; i < cutScenesData.Count; i++)
        {
            var cutSceneData = cutScenesData[i];
            // Only the first unviewed match in list order plays; later ones wait for a following
            // call.
            if (cutSceneData.level <= currentLevel && !cutSceneData.Viewed)
            {
                MonoSingleton<ActionManager>.Instance.PlayQuestObject(cutSceneData.cutScene, new Quest(), true);
                cutSceneData.Viewed = true;
                
                return;
            }
        }
    }

    public virtual void TryStartCutScenes()
    {
        if (holidayPart == null)
            return;

        bool completed = LevelLoadController.Completed;

        if (!completed)
            return;

        var match3DataEventPart = holidayPart.match3Data;
        Match3Type matchType = LevelLoadController.Match3Type;
        string lvlKey = LevelLoadController.LevelKey;
        int currentLevel = LevelLoadController.CurrentLevel;

        if (match3DataEventPart.key == lvlKey && match3DataEventPart.type == matchType)
        {
            for (int i = 0; i < cutScenesData.Count; i++)
            {
                var cutSceneData = cutScenesData[i];
                if (cutSceneData.level <= currentLevel && !cutSceneData.Viewed)
                {
                    MonoSingleton<ActionManager>.Instance.PlayQuestObject(cutSceneData.cutScene, new Quest(), true);
                    cutSceneData.Viewed = true;
                    
                    return;
                }
            }
        }
    }

    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);

        for (int i = 0; i < cutScenesData.Count; i++)
        {
            var cutSceneData = cutScenesData[i];

            // A cutscene counts as viewed when its list index appears in the saved cutscenes list.
            bool viewed = sEvent.cutscenes.FindIndex((x) => x == i) != -1;
            cutSceneData.Viewed = viewed;
        }

    }

    public override void Save(EventData.SEvent sEvent)
    {
        // The list is cleared first so repeated saves don't build up duplicate indices.
        sEvent.cutscenes.Clear();

        for (int i = 0; i < cutScenesData.Count; i++)
        {
            var cutSceneData = cutScenesData[i];

            if (cutSceneData.Viewed)
            {
                sEvent.cutscenes.Add(i);
            }
        }

        base.Save(sEvent);
    }
}
