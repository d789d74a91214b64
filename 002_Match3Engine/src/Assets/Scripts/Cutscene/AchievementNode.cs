/*
 * Base for achievement nodes: it holds a state flag and a type, and it gives subclasses virtual
 * hooks that return no condition and the stored flag.
 */
using System;
using System.Xml.Serialization;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class AchievementNode : ActionNode
    {
        protected bool _state;
        protected AchievementType Type;

        public virtual AchievementNode GetCondition()
        {
            return null;
        }

        public virtual bool GetState()
        {
            return _state;
        }
    }
}
