/*
 * An XML "stage" element with a weight, a name that defaults to "idle", and lists of condition and
 * action nodes. SetActions moves both lists into a runtime ActionStage in their original order.
 */
using System.Xml.Serialization;

namespace Assets.Scripts.Cutscene
{
    [XmlRoot("stage")]
    public class ActionIdleNode : Node, IActionsContainer
    {
        [XmlAttribute("weight")]
        public int weight;

        [XmlAttribute("name")]
        public string stageName = "idle";

        [XmlElement("")]
        public System.Collections.Generic.List<ConditionNode> condition = new System.Collections.Generic.List<ConditionNode>();

        [XmlElement("")]
        public System.Collections.Generic.List<ActionNode> action = new System.Collections.Generic.List<ActionNode>();

        public void SetActions(ActionStage stage)
        {
            for (var i = 0; i < condition.Count; i++)
            {
                ConditionNode node = condition[i];

                // Null entries are skipped, so a blank XML element adds nothing to the stage.
                if (node != null)
                {
                    stage.Conditions.Add(node);
                    // This back-link lets each node reach its stage, for example through
                    // ParentStage.ActionOwner.
                    node.ParentStage = stage;
                }
            }

            for (var i = 0; i < action.Count; i++)
            {
                ActionNode tempNode = action[i];

                if (tempNode != null)
                {
                    stage.ActionQueue.Add(tempNode);
                    // Actions are queued in list order, so the order in the XML is the order in
                    // which they run.
                    tempNode.ParentStage = stage;
                }
            }
        }
    }
}
