/*
 * Serializable stage description holding a list of action nodes; SetActions loads them into a
 * runtime ActionStage, setting each node to Waiting and linking it back to that stage.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    // class for stage saving 
    [XmlRoot( "stage" )]
    public class ActionStageNode: Node, IActionsContainer
    {
		public bool enable = true;

        // name of stage
        [XmlAttribute( "name" )]
        public string stageName = "stage";

        [XmlElement( "" )]
        public List<ActionNode> action = new List<ActionNode>();

        public void SetActions(ActionStage stage)
        {
            for ( int i = 0; i < action.Count; ++i )
            {
                var node = action[i];

                // Null entries are skipped, so the stage queue can receive fewer nodes than the
                // list holds; the order is kept.
                if ( node == null )
                {
                    continue;
                }

                node.CurrentState = ActionNode.State.Waiting;

                stage.ActionQueue.Add( node );

                node.ParentStage = stage;
            }
        }
    }
}
