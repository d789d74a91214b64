/*
 * A serializable action node with no members of its own. All of its behaviour comes from
 * ActionNode.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class AddQuestNode : ActionNode
    {
    }
}
