/*
 * Condition that compares whether a named quest is in the Complete state with the isComplete flag.
 * The state is true when the two agree and false when they differ.
 */
using System;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup(nameof(Quest))]
    public class CompleteQuestConditionNode : ConditionNode
    {
        public string QuestName;
        public bool isComplete;

        public override void Update()
        {
            Assets.Scripts.Quests.Quest questByName = MonoSingleton<QuestSystem>.Instance.GetQuestByName(this.QuestName);
            // If QuestSystem can't find the quest, the condition is false whatever isComplete
            // says.
            if (questByName == null)
            {
                this._state = false;
            }
            else
            {
                bool isComplete = questByName.Status == Quest.State.Complete;
                if (this.isComplete && isComplete)
                {
                    this._state = true;
                }
                else if (this.isComplete && !isComplete)
                {
                    this._state = false;
                }
                else if (!this.isComplete && isComplete)
                {
                    this._state = false;
                }
                else
                {
                    // Reached only when isComplete is false and the quest is not complete. For
                    // example, a quest still in progress with isComplete false makes the state
                    // true.
                    if (this.isComplete || isComplete)
                        return;
                    this._state = true;
                }
            }
        }
    }
}
