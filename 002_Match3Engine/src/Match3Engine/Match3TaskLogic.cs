/*
 * Abstract base for level task logic. It supplies empty virtual hooks and coroutines that end at
 * once, so a subclass overrides only the steps it needs. Prior gives each instance an order
 * through CompareTo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    public abstract class Match3TaskLogic : IMatch3TaskLogic, Match3Engine.Core.EventSystem.IEventHandler, IComparable<IMatch3TaskLogic>
    {
	    [SerializeField] protected int m_Prior;
	    public int Prior
	    {
		    get { return m_Prior; }
		    set { m_Prior = value; }
	    }
	    /// <summary>
	    /// Defaults to allowing the restart popup. Subclasses can override it to return false.
	    /// </summary>
	    public virtual bool CanShowRestartLevelPopup => true;

	    public virtual IEnumerator FinishLevelRoutine()
        {
	        yield break;
        }
		public virtual IEnumerator NoTimeRoutine()
        {
	        yield break;
        }
        public virtual IEnumerator NoMovesRoutine()
        {
	        yield break;
        }
        /// <summary>
        /// This one is not virtual, so subclasses cannot override it and it always ends at once.
        /// </summary>
        public IEnumerator UnshuffleFinishLevelRoutine()
        {
	        yield break;
        }
       

        public virtual void StartLevel()
        {
        }

        public virtual void TryExitFromLevel(Action doTryAgain, Action doExit, UIBaseWindow parentWindow = null)
        {
		}

        public virtual void QuitLevel()
        {
		}

        public virtual IEnumerator SetExtraBoosters()
        {
          yield break;
        }
		
		public virtual void FirstMove()
		{
		}

		public virtual void CalculateRewardsAfterFinish(List<Match3Level.LevelReward> rewards)
		{
		}

		public virtual void SendRewardsAfterConvert(List<Match3Level.LevelReward> rewards)
		{
		}
		public virtual void SendRewardsBeforeConvert(List<Match3Level.LevelReward> rewards)
		{
		}

		public virtual void ExplosiveChainEnd(Vector3 pos, int length)
		{
		}

		public virtual void AddCollectItem(int slotId, int count)
		{
		}

		public virtual void EndSession()
		{
		}

		/// <summary>
		/// Sorting uses Prior alone, with lower values first. For example, 2 against 5 returns -1,
		/// and equal priorities return 0.
		/// </summary>
		public int CompareTo(IMatch3TaskLogic other)
        {
	        if (Prior == other.Prior)
		        return 0;
	        return Prior > other.Prior ? 1 : -1;
        }
    }
}
