/*
 * Base condition whose state subclasses set; callers call Update, then read GetState.
 */
using UnityEngine;
using System;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// ConditionNode - Base trigger condition.
    /// </summary>
    [Serializable()]
    public class ConditionNode : Node
    {
        protected ConditionType Type;
        protected bool _state;

        public ActionStage ParentStage;

        /// <summary>
        /// Does nothing here, so _state stays as set elsewhere.
        /// </summary>
        public virtual void Update()
        {
        }
        
        public virtual bool GetState()
        {
            return _state;
        }
    }
}
