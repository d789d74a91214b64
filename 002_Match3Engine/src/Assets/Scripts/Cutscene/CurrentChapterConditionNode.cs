/*
 * Condition that is true when ChapterName exactly equals the QuestSystem's current chapter id; it
 * is re-evaluated on every Update.
 */
using System;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup(nameof(Quest))]
    public class CurrentChapterConditionNode : ConditionNode
    {
        public string ChapterName;

        public override void Update()
        {
            this._state = this.ChapterName == MonoSingleton<QuestSystem>.Instance.CurrentChaperId;
        }
    }
}
