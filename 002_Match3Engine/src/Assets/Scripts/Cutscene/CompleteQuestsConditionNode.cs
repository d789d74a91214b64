/*
 * Condition over several quests, each with its own expected completion flag; it holds only when
 * every listed quest matches its flag. Quests are checked in list order. The first missing or
 * mismatched quest sets the state false and stops the loop.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Cutscene
{
  [Serializable]
  [NodeGroup("Quest")]
  public class CompleteQuestsConditionNode : ConditionNode
  {
    public List<QuestConditionParams> questConditions = new List<QuestConditionParams>();

    public override void Update()
    {
      // With an empty list nothing is assigned, so the previous state is kept.
      foreach (QuestConditionParams questCondition in this.questConditions)
      {
        Quests.Quest questByName = MonoSingleton<QuestSystem>.Instance.GetQuestByName(questCondition.QuestName);
        if (questByName == null)
        {
          this._state = false;
          return;
        }
        else
        {
          bool isComplete = questByName.Status == Quests.Quest.State.Complete;
          if (questCondition.isComplete && isComplete)
            this._state = true;
          else if (questCondition.isComplete && !isComplete)
          {
            this._state = false;
            break;
          }
          else if (!questCondition.isComplete && isComplete)
          {
            this._state = false;
            break;
          }
          else
          {
            if (questCondition.isComplete || isComplete)
              continue;
            this._state = true;
          }
        }
      }
    }
  }
}
