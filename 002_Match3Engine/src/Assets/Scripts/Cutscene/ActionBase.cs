/*
 * Base type for the steps a cutscene stage runs. A runner calls Create first to attach the action
 * to its ActionStage, then Start, then Update each frame, and checks IsCompleted to know when to
 * move on. Subclasses override Start, Update, Finish and ForceFinish and call the base versions to
 * keep CurrentState right. In debug mode every state change is logged as an error so it shows up
 * clearly in the console.
 */
using System;
using Assets.Scripts.Quests;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[Serializable]
	public class ActionBase
	{
		/// <summary>
		/// Reads through ParentStage, so Create (or serialized data) must set ParentStage before
		/// this is used.
		/// </summary>
		public Quest ParentQuest
		{
			get
			{
				return ParentStage.ParentQuest;
			}
		}

		/// <summary>
		/// Counts both Running and RunningDetached as running, unlike IsRunning, which accepts only
		/// Running.
		/// </summary>
		public bool isRunning()
		{
			if (CurrentState == State.Running || CurrentState == State.RunningDetached)
			{
				return true;
			}
			return false;
		}

		public virtual void Start()
		{
			if (ResourceManager.GetGeneralSettings().DebugMode)
			{
				Debug.LogErrorFormat("Action {0} Started", GetType());
			}
			// A detached action switches to RunningDetached straight after Running, so IsRunning
			// is false for it while isRunning stays true.
			CurrentState = State.Running;
			if (DoNotWaitForFinish)
			{
				CurrentState = State.RunningDetached;
				if (ResourceManager.GetGeneralSettings().DebugMode)
				{
					Debug.LogErrorFormat("Action {0} DoNotWaitForFinish", GetType());
				}
			}
		}

		public virtual void Finish()
		{
			CurrentState = State.Completed;
			if (ResourceManager.GetGeneralSettings().DebugMode)
			{
				Debug.LogErrorFormat("Action {0} finished", GetType());
			}
		}

		public virtual void ForceFinish()
		{
			CurrentState = State.Completed;
			if (ResourceManager.GetGeneralSettings().DebugMode)
			{
				Debug.LogErrorFormat("Action {0} finished forcefully", GetType().ToString());
			}
		}

		public virtual void Update()
		{
		}

		/// <summary>
		/// Resets DoNotWaitForFinish on every Create, so any value set earlier is lost.
		/// </summary>
		public virtual void Create(Quest parent, ActionStage stage)
		{
			DoNotWaitForFinish = false;
			ParentStage = stage;
		}

		public bool IsRunning()
		{
			return CurrentState == State.Running;
		}

		public bool IsCompleted()
		{
			bool completed = CurrentState == State.Completed;
			// In debug mode this logs on every call that finds the action completed, not only the
			// first one.
			if (ResourceManager.GetGeneralSettings().DebugMode)
			{
				if (completed)
				{
					Debug.LogErrorFormat("Action {0} Completed", GetType());
				}
			}
			return completed;
		}

		public State CurrentState;

		public bool DoNotWaitForFinish;

		public ActionStage ParentStage;

		/// <summary>
		/// Waiting is the enum's zero value, so an action that has not been started reports
		/// Waiting.
		/// </summary>
		public enum State
		{
			Waiting,

			Running,

			RunningDetached,

			Completed
		}
	}
}
