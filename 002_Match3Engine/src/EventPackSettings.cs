/*
 * Editor asset of ActionIdleNode stages, one per event pack id. SetCondition copies a stage's
 * conditions onto the EventPack whose Id matches.
 */
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[CreateAssetMenu(menuName = "EventPackSettings")]
public class EventPackSettings : ScriptableObject, IStagesContainer
{
    [XmlElementAttribute("")]
    public List<ActionIdleNode> stage = new List<ActionIdleNode>();

    public void SetCondition(EventPack pack)
    {
        // Matches stageName against pack.Id, and the first match wins. A missing stage only logs
        // an error.
        ActionIdleNode node = stage.Find(x => x.stageName == pack.Id);
        if (node == null)
        {
            Debug.LogError("Not found eventPack");
            return;
        }

        List<ConditionNode> conditins = node.condition;
        // Conditions are appended, not replaced, so calling this twice for one pack adds each
        // condition twice. Null entries are skipped.
        for (int i = 0; i < conditins.Count; i++)
        {
            ConditionNode condition = conditins[i];
            if (condition != null)
            {
                pack.Conditions.Add(condition);
            }
        }
    }

    public void GetActionStages(ref List<ActionStage> stages)
    {
    }

    public ActionStage GetStageByName(string stageName)
    {
        return null;
    }
}
