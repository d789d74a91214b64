/*
 * Base state machine for a cutscene action. Start moves a node from Waiting to Running, or to
 * RunningDetached when DoNotWaitForFinish is set. Finish and ForceFinish move it to Completed.
 * Subclasses override these hooks, Update and Create, and call the base versions so CurrentState
 * stays in step.
 */
using System;
using System.ComponentModel;
using Assets.Scripts.Quests;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class ActionNode : Node
    {
        [DefaultValue(false)]
        public bool DoNotWaitForFinish;
        /// <summary>
        /// Kept out of serialization because it only tracks runtime progress.
        /// </summary>
        [NonSerialized]
        public State CurrentState = State.Waiting;

        /// <summary>
        /// Needs ParentStage to be set, normally by Create.
        /// </summary>
        public Quest ParentQuest
        {
            get { return ParentStage.ParentQuest; }
        }

        public ActionStage ParentStage;


        public enum State
        {
            Waiting,
            Running,
            RunningDetached,
            Completed
        }

        /// <summary>
        /// True for both running states, so unlike IsRunning it also counts detached runs.
        /// </summary>
        public bool isRunning()
        {
            if (CurrentState == State.Running || CurrentState == State.RunningDetached)
                return true;
            return false;
        }

        public virtual void Start()
        {
            CurrentState = State.Running;
            if (DoNotWaitForFinish)
                CurrentState = State.RunningDetached;
        }

        public virtual void Finish()
        {
            CurrentState = State.Completed;
        }

        /// <summary>
        /// Logs the forced finish only when the general settings enable debug mode.
        /// </summary>
        public virtual void ForceFinish()
        {
            CurrentState = State.Completed;
            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.LogFormat("Action {0} finished forcefully", GetType().ToString());
            }
        }

        public virtual void Update()
        {
        }

        /// <summary>
        /// Resets DoNotWaitForFinish, so a node set up through Create starts attached unless this
        /// is changed afterwards.
        /// </summary>
        public virtual void Create(Quest parent, ActionStage stage)
        {
            DoNotWaitForFinish = false;
            ParentStage = stage;
        }

        /// <summary>
        /// True only for State.Running, so a RunningDetached node returns false here.
        /// </summary>
        public bool IsRunning()
        {
            return CurrentState == State.Running;
        }

        public bool IsCompleted()
        {
            return CurrentState == State.Completed;
        }
    }
}
