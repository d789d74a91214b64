/*
 * Base event part for match-3 level logic, where each level lifecycle step is a virtual method
 * that raises a matching event. The coroutine methods call their synchronous counterpart and
 * finish in the same frame. Subclasses can override a routine to wait or add work before or
 * instead of raising the event. Defaults allow the restart popup, report the logic as available
 * and active, and let the player exit without asking. Instances are ordered by Prior through
 * CompareTo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3Engine;
using UnityEngine;

public abstract class Match3TaskLogicEventPart : EventPart, IMatch3TaskLogic
{
	[SerializeField]
	protected int m_Prior;

	public int Prior
	{
		get => m_Prior;
		set => m_Prior = value;
	}

	/// <summary>
	/// Subclasses override these flags to block the restart popup or to turn the logic off.
	/// </summary>
	public virtual bool CanShowRestartLevelPopup => true;

	public virtual bool IsLogicAvailable() => true;

	public event Action OnCompleteLevel;

	public event Action OnStartLevel;

	public event Action<List<Match3Level.LevelReward>> OnSendRewardsBeforeConvert;

	public event Action<List<Match3Level.LevelReward>> OnSendRewardsAfterConvert;

	public event Action OnTimeRoutine;

	public event Action OnNoMovesRoutine;

	public event Action OnQuitLevel;

	public event Action OnSetExtraBoosters;

	public event Action OnFirstMove;

	public event Action OnUnshuffleFinishLevel;

	public event Action<Vector3, int> OnExplosiveChainEnd;

	public event Action<int, int> OnAddCollectItem;

	/// <summary>
	/// Each routine does its work synchronously and yields nothing, so a caller running it as a
	/// coroutine resumes on the same frame.
	/// </summary>
	public virtual IEnumerator FinishLevelRoutine()
	{
		CompleteLevel();
		yield break;
	}

	public virtual IEnumerator NoTimeRoutine()
	{
		TimeOver();
		yield break;
	}

	public virtual IEnumerator NoMovesRoutine()
	{
		NoMoves();
		yield break;
	}

	public virtual IEnumerator UnshuffleFinishLevelRoutine()
	{
		UnshuffleFinishLevel();
		yield break;
	}

	public virtual void StartLevel()
	{
		EventHelper.SafeCall(this.OnStartLevel);
	}

	public virtual void QuitLevel()
	{
		EventHelper.SafeCall(this.OnQuitLevel);
	}

	public virtual void CompleteLevel()
	{
		EventHelper.SafeCall(this.OnCompleteLevel);
	}

	public virtual void TimeOver()
	{
		EventHelper.SafeCall(this.OnTimeRoutine);
	}

	public virtual void NoMoves()
	{
		EventHelper.SafeCall(this.OnNoMovesRoutine);
	}

	public virtual void UnshuffleFinishLevel()
	{
		// This event is raised with a null-conditional invoke, not through EventHelper.SafeCall
		// like the other events.
		this.OnUnshuffleFinishLevel?.Invoke();
	}

	/// <summary>
	/// By default no rewards are calculated and the list is left as passed in.
	/// </summary>
	public virtual void CalculateRewardsAfterFinish(List<Match3Level.LevelReward> rewards) { }

	public virtual void SendRewardsAfterConvert(List<Match3Level.LevelReward> rewards)
	{
		EventHelper.SafeCall(this.OnSendRewardsAfterConvert, rewards);
	}

	public virtual void SendRewardsBeforeConvert(List<Match3Level.LevelReward> rewards)
	{
		EventHelper.SafeCall(this.OnSendRewardsBeforeConvert, rewards);
	}

	public virtual IEnumerator SetExtraBoosters()
	{
		yield break;
	}

	public virtual void FirstMove()
	{
		EventHelper.SafeCall(this.OnFirstMove);
	}

	public virtual void ExplosiveChainEnd(Vector3 pos, int length)
	{
		EventHelper.SafeCall(this.OnExplosiveChainEnd, pos, length);
	}

	public virtual void AddCollectItem(int slotId, int count)
	{
		EventHelper.SafeCall(this.OnAddCollectItem, slotId, count);
	}

	/// <summary>
	/// Sorts by Prior in ascending order, e.g. Prior 3 against 5 gives -1, and 5 against 3 gives 1.
	/// </summary>
	public int CompareTo(IMatch3TaskLogic other)
	{
		if (Prior == other.Prior)
		{
			return 0;
		}

		return Prior > other.Prior ? 1 : -1;
	}

	/// <summary>
	/// The default always allows the exit at once; denied is never called and parentWindow is not
	/// used.
	/// </summary>
	public virtual void TryExitFromLevel(Action success, Action denied, UIBaseWindow parentWindow)
	{
		success?.Invoke();
	}

	public virtual void EndSession()
	{
	}

	public virtual bool IsActive() => true;
}
