/*
 * Save data for quest progress: Update copies the current chapter, day and each Complete or
 * Building quest from QuestSystem. Apply writes them back, unlocking follow-up quests and
 * restarting timers.
 */
using System;
using Assets.Scripts.Quests;
using UnityEngine.UI;
using UnityEngine;

[Serializable()]
public class QuestData : BaseData
{
    public string currentChapter = "training";
    public int currentDay = 1;

    /// <summary>
    /// Holds only quests that were Complete or Building when Update ran.
    /// </summary>
    public System.Collections.Generic.List<SQuest> quests = new System.Collections.Generic.List<SQuest>();

    [Serializable()]
    public struct SQuest
    {
        public string Name;
        public Quest.State State;
        public int EndTime;
        public string TimedBuilding;
        public int DurationTotal;
    }

    public override void Update()
    {
        currentChapter = QuestSystem.Instance.CurrentChaperId;
        currentDay = QuestSystem.Instance.GetCurrentChapter().CurrentDayId;
        // Cleared first so each Update is a full snapshot, not appended to the last one.
        quests.Clear();
        foreach (System.Collections.Generic.KeyValuePair<string, Quest> entry in QuestSystem.Instance.AllQuests)
        {
            if (entry.Value.Status != Quest.State.Complete && entry.Value.Status != Quest.State.Building)
            {
                continue;
            }
            SQuest value;
            value.Name = entry.Value.Id;
            value.State = entry.Value.Status;
            value.TimedBuilding = entry.Value.TimedBuilding;
            value.EndTime = entry.Value.GetEndTime();
            value.DurationTotal = entry.Value.DurationTotal;
            quests.Add(value);
        }
    }

    public override void Apply()
    {
        System.Collections.Generic.Dictionary<string, Quest> questsToApplyOn = QuestSystem.Instance.AllQuests;
        // Runs before any saved status is restored.
        QuestSystem.Instance.UpdateQuestsRelations();

        for (int i = 0; i < quests.Count; ++i)
        {
            SQuest note = quests[i];
            Quest q = QuestSystem.Instance.GetQuestByName(note.Name);
            // Saved quests no longer known by name are skipped.
            if (q == null)
            {
                continue;
            }

            q.Status = note.State;
            q.TimedBuilding = note.TimedBuilding;
            if (note.State == Quest.State.Building || note.State == Quest.State.Complete)
            {
                // Example: a saved Complete quest with QuestsOnStart [B] and QuestsOnFinish [C]
                // makes both B and C available, while a Building one makes only B available. Keys
                // missing from AllQuests are skipped.
                foreach (string questKey in q.QuestsOnStart)
                {
                    if (questsToApplyOn.ContainsKey(questKey))
                    {
                        questsToApplyOn[questKey].MakeAvailable(false);
                    }
                }
            }
            if (note.State == Quest.State.Complete)
            {
                foreach (string questKey in q.QuestsOnFinish)
                {
                    if (questsToApplyOn.ContainsKey(questKey))
                    {
                        questsToApplyOn[questKey].MakeAvailable(false);
                    }
                }
            }
            // Since only Complete and Building are saved, only Building quests with a positive
            // duration get their timer restarted at the stored end time.
            if (note.DurationTotal > 0 && q.Status != Quest.State.Complete && q.Status != Quest.State.Available)
            {
                q.DurationTotal = note.DurationTotal;
                q.RestartTimer(note.EndTime);
            }
        }
        // Chapter and day are set after all quests are restored.
        QuestSystem.Instance.CurrentChaperId = currentChapter;
        QuestSystem.Instance.GetCurrentChapter().CurrentDayId = currentDay;
    }
}
