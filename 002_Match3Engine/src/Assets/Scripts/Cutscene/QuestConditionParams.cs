/*
 * One entry for CompleteQuestsConditionNode: a quest name and whether that quest is expected to be
 * complete.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class QuestConditionParams
    {
        public string QuestName;
        public bool isComplete;
    }
}
