/*
 * Condition that is true when a quest whose Id equals NextQuestName is among the available quests
 * of the current chapter's current day. The state is reset to false for each quest, and the loop
 * stops at a match. When no quests are available, the previous state is kept.
 */
using System;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup(nameof(Quest))]
    public class NextQuestConditionNode : ConditionNode
    {
        public string NextQuestName;

        public override void Update()
        {
            foreach (Assets.Scripts.Quests.Quest availableQuest in MonoSingleton<QuestSystem>.Instance.GetCurrentChapter().GetCurrentDay().GetAvailableQuests())
            {
                this._state = false;
                if (availableQuest.Id == this.NextQuestName)
                {
                    this._state = true;
                    break;
                }
            }
        }
    }
}
